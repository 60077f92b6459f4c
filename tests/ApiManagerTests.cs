/*
 * Checks ApiManager against the stub backend: login stores the token and service in SingletonData,
 * and the repair and sale loaders report their paging state as a string while replacing the shared
 * lists. ApiManagerTests uses the stock data file, whose lists fit on one page. PagedListsTests
 * writes a temporary copy with 120 repairs and 60 sales, so the loaders have to walk several
 * pages. Each class starts its own server when constructed and stops it in Dispose, so every test
 * gets a fresh backend.
 */
using System.Text.Json.Nodes;
using ApiServer;
using RenraVik.Api;
using RenraVik.Data;
using Xunit;

namespace Tests
{
    public class ApiManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts and disposes its own
        /// server; Backend.Start also points ApiUrl at it.
        /// </summary>
        readonly Server server = Backend.Start(Backend.DataFile);

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void LoginRightAndWrong()
        {
            // Cleared first so the next assertion proves that a failed login leaves no token,
            // rather than passing on a token left by an earlier test.
            SingletonData.Instance.AuthToken = null;
            Assert.False(ApiManager.Authenticate("kassir@service.example", "wrong"));
            Assert.Null(SingletonData.Instance.AuthToken);

            Assert.True(ApiManager.Authenticate("kassir@service.example", "kassa123"));
            Assert.Equal(Backend.Token, SingletonData.Instance.AuthToken);
            Assert.Equal("Сервисный центр «Ремонт»", SingletonData.Instance.Service.name);
        }

        [Fact]
        public async Task ListsOnOnePageComeNewestFirst()
        {
            Assert.Equal("single_page", await ApiManager.LoadRepairs(Backend.Token));
            Assert.Equal(new[] { 103, 102, 101 }, SingletonData.Instance.repairs.Select(r => r.id));
            Assert.True(SingletonData.Instance.repairs[0].workDones[0].work.enabled);
            Assert.Equal("single_page", await ApiManager.LoadSales(Backend.Token));
            Assert.Equal(new[] { 202, 201 }, SingletonData.Instance.sells.Select(s => s.id));
        }

        [Fact]
        public async Task BadTokenLoadsNothing()
        {
            // An invalid token gives the string "false" for both loaders rather than an exception.
            Assert.Equal("false", await ApiManager.LoadRepairs("bad-token"));
            Assert.Equal("false", await ApiManager.LoadSales("bad-token"));
        }
    }

    // 120 ремонтов и 60 продаж, по 50 на странице
    public class PagedListsTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps this rewritten data apart from other runs; Dispose deletes the file.
        /// </summary>
        readonly string dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        readonly Server server;

        public PagedListsTests()
        {
            JsonObject data = JsonNode.Parse(File.ReadAllText(Backend.DataFile)).AsObject();
            // The first stock record of each list serves as the template for every copy.
            data["repairs"] = Copies(data["repairs"][0], 120);
            data["sales"] = Copies(data["sales"][0], 60);
            File.WriteAllText(dataFile, data.ToJsonString());
            server = Backend.Start(dataFile);
        }

        static JsonArray Copies(JsonNode record, int count)
        {
            var copies = new JsonArray();
            for (int id = 1; id <= count; id++)
            {
                // DeepClone is required because a JsonNode can belong to only one parent, so
                // adding the same node twice would throw.
                JsonNode copy = record.DeepClone();
                copy["id"] = id;
                copies.Add(copy);
            }
            return copies;
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(dataFile);
        }

        [Fact]
        public async Task RepairsLoadPageByPageUpToLastPage()
        {
            Assert.Equal("true", await ApiManager.LoadRepairs(Backend.Token));
            // Each page replaces the list instead of appending to it: ids 120 down to 71, then 70
            // to 21, then the remaining 20 with "last_page".
            Assert.Equal(Enumerable.Range(71, 50).Reverse(), SingletonData.Instance.repairs.Select(r => r.id));
            Assert.Equal("true", await ApiManager.LoadRepairsMore(Backend.Token, 2));
            Assert.Equal(Enumerable.Range(21, 50).Reverse(), SingletonData.Instance.repairs.Select(r => r.id));
            Assert.Equal("last_page", await ApiManager.LoadRepairsMore(Backend.Token, 3));
            Assert.Equal(Enumerable.Range(1, 20).Reverse(), SingletonData.Instance.repairs.Select(r => r.id));
        }

        [Fact]
        public async Task SalesLoadPageByPageUpToLastPage()
        {
            Assert.Equal("true", await ApiManager.LoadSales(Backend.Token));
            Assert.Equal(Enumerable.Range(11, 50).Reverse(), SingletonData.Instance.sells.Select(s => s.id));
            // The first page of 50 holds sales 60 to 11, so page 2 holds 10 to 1 and is already
            // the last.
            Assert.Equal("last_page", await ApiManager.LoadMoreSales(Backend.Token, 2));
            Assert.Equal(Enumerable.Range(1, 10).Reverse(), SingletonData.Instance.sells.Select(s => s.id));
        }
    }
}
