// Заглушка (stand-in) бэкенда сервиса (https://sysapi.example), которого здесь нет: HttpListener на 127.0.0.1,
// отдаёт то, что лежит в data.json рядом (или в файле из второго аргумента): вход (auth/login),
// списки ремонтов (repair/list) и продаж (shop/list) по страницам с заголовками X-Pagination-*.
// Запуск: dotnet ApiServer.dll ПОРТ [ФАЙЛ_ДАННЫХ]
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace ApiServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
            new Server(dataFile).Start(int.Parse(args[0]));
            Console.WriteLine("API: http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class Server : IDisposable
    {
        readonly JsonObject data;
        readonly HttpListener listener = new HttpListener();

        public Server(string dataFile)
        {
            data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Handle(context);
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string method = context.Request.HttpMethod;
            if (path == "auth/login" && method == "POST")
                Login(context);
            else if (path == "repair/list" && method == "GET")
                List(context, "repairs");
            else if (path == "shop/list" && method == "GET")
                List(context, "sales");
            else
                Answer(context, 404, "{\"name\":\"Not Found\",\"status\":404}");
        }

        void Login(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            JsonNode user = data["users"].AsArray().FirstOrDefault(u =>
                (string)u["email"] == form["LoginForm[email]"] && (string)u["password"] == form["LoginForm[pass]"]);
            if (user == null)
            {
                Answer(context, 200, "0");
                return;
            }
            var auth = new JsonObject
            {
                ["access_token"] = (string)user["access_token"],
                ["user"] = user["user"].DeepClone(),
                ["service"] = data["service"].DeepClone()
            };
            Answer(context, 200, auth.ToJsonString());
        }

        void List(HttpListenerContext context, string name)
        {
            var query = context.Request.QueryString;
            if (!data["users"].AsArray().Any(u => (string)u["access_token"] == query["token"]))
            {
                Answer(context, 401, "{\"name\":\"Unauthorized\",\"status\":401}");
                return;
            }
            List<JsonNode> records = data[name].AsArray().ToList();
            string sort = query["sort"] ?? "";
            string field = sort.TrimStart('-');
            if (field != "")
                records = sort.StartsWith("-") ? records.OrderByDescending(r => Number(r[field])).ToList() : records.OrderBy(r => Number(r[field])).ToList();
            int perPage = int.TryParse(query["per-page"], out int p) && p > 0 ? p : 20;
            int page = int.TryParse(query["page"], out p) && p > 0 ? p : 1;
            int pageCount = (records.Count + perPage - 1) / perPage;
            var pageRecords = new JsonArray(records.Skip((page - 1) * perPage).Take(perPage).Select(r => r.DeepClone()).ToArray());

            context.Response.Headers.Add("X-Pagination-Total-Count", records.Count.ToString());
            context.Response.Headers.Add("X-Pagination-Page-Count", pageCount.ToString());
            context.Response.Headers.Add("X-Pagination-Current-Page", page.ToString());
            context.Response.Headers.Add("X-Pagination-Per-Page", perPage.ToString());
            Answer(context, 200, pageRecords.ToJsonString());
        }

        static double Number(JsonNode node)
        {
            return node is JsonValue value && value.TryGetValue(out double number) ? number : 0;
        }

        static void Answer(HttpListenerContext context, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }
}
