/*
 * Talks to the remote service over HTTP with RestSharp. Authenticate posts login form fields and,
 * on success, lets AuthResponse write the token and service into the shared SingletonData. The
 * four list methods request repair/list or shop/list, newest first, 50 per page. They deserialize
 * the JSON into response objects, convert each one to a data object and store the list in
 * SingletonData. Each list method runs its blocking request inside Task.Run, catches every
 * exception, and reports the outcome as a string: "true", "single_page", "last_page" or "false".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RestSharp;
using Newtonsoft.Json;
using RenraVik.Api.Response;
using RenraVik.Data;
using RenraVik.Data.Sell;

namespace RenraVik.Api
{
    class ApiManager
    {
        /// <summary>
        /// Read from the application settings on every access, so each new RestClient uses the
        /// ApiUrl value current at that moment.
        /// </summary>
        private static string API_BASE_URL => Properties.Settings.Default.ApiUrl;

        /// <summary>
        /// Returns true only after loadSingletone has run; a body of exactly "0", an unparsable
        /// body or any exception gives false.
        /// </summary>
        public static bool Authenticate(string username, string password)
        {

            var client = new RestClient(API_BASE_URL);
            var authRequest = new RestRequest("auth/login", Method.POST);
            authRequest.AddParameter("LoginForm[email]", username);
            authRequest.AddParameter("LoginForm[pass]", password);
            authRequest.AddParameter("LoginForm[client]", "kkt");

            try
            {
                // Any failure after this point ends in the catch and yields false, including an
                // empty body that deserializes to null and then throws on loadSingletone.
                var rawResponse = client.Execute(authRequest);
                var rawJson = rawResponse.Content;
                // A body of exactly "0" counts as rejected credentials and returns before any JSON
                // parsing.
                if(rawJson == "0")
                {
                    return false;
                }
                AuthResponse authResponse = JsonConvert.DeserializeObject<AuthResponse>(rawJson);
                // loadSingletone writes the token and converted service into SingletonData; a
                // reply without a service object throws there and falls to the catch.
                return authResponse.loadSingletone();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the newest 50 repairs, sorted by descending id, and replaces
        /// SingletonData.Instance.repairs with them. Returns "true" when the server reports more
        /// than one page, "single_page" when it reports one or fewer, and "false" on any exception.
        /// </summary>
        public static async Task<string> LoadRepairs(string token)
        {

            return await Task.Run(() =>
            {
                try
                {
                    var client = new RestClient(API_BASE_URL);
                    var request = new RestRequest("repair/list", Method.GET);
                    request.AddParameter("token", token);
                    request.AddParameter("sort", "-id");
                    request.AddParameter("per-page", "50");
                    var response = client.Execute(request);
                    // First throws when the X-Pagination-Page-Count header is absent (the name
                    // match ignores case), so such a response ends as "false", like a non-numeric
                    // header value.
                    var pageCountHeader = response.Headers.First(h => h.Name.Equals("X-Pagination-Page-Count", StringComparison.OrdinalIgnoreCase));
                    // Example: a header value of "3" takes this branch and returns "true"; "1" or
                    // "0" takes the else branch. Both branches parse and store the list the same
                    // way, and only the returned string differs.
                    if (Convert.ToInt32(pageCountHeader.Value) > 1)
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<RepairResponse>>(rawJson);
                        var listRepair = listResponse.ConvertAll(x => x.toRepair());
                        // Assigns a new list, so the repairs held before are replaced, not merged.
                        SingletonData.Instance.repairs = listRepair;
                        return "true";
                    }
                    else
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<RepairResponse>>(rawJson);
                        var listRepair = listResponse.ConvertAll(x => x.toRepair());
                        SingletonData.Instance.repairs = listRepair;
                        return "single_page";
                    }
                }
                catch (Exception)
                {
                    return "false";
                }
            });
        }

        /// <summary>
        /// Loads the page number the caller gives, 50 repairs per page, and like LoadRepairs
        /// replaces SingletonData.Instance.repairs with only that page's items. Returns "last_page"
        /// when Page equals the server's page count, "true" otherwise, and "false" on any
        /// exception.
        /// </summary>
        public static async Task<string> LoadRepairsMore(string token, int Page)
        {
            return await Task.Run(() =>
            {
                try
                {
                    var client = new RestClient(API_BASE_URL);
                    var request = new RestRequest("repair/list", Method.GET);
                    request.AddParameter("token", token);
                    request.AddParameter("sort", "-id");
                    request.AddParameter("per-page", "50");
                    request.AddParameter("page", Page);
                    var response = client.Execute(request);
                    var pageCountHeader = response.Headers.First(h => h.Name.Equals("X-Pagination-Page-Count", StringComparison.OrdinalIgnoreCase));
                    // Exact equality: with a page count of 4, Page 4 gives "last_page", while Page
                    // 2, or a Page past the end such as 5, gives "true".
                    if (Page == Convert.ToInt32(pageCountHeader.Value))
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<RepairResponse>>(rawJson);
                        var listRepair = listResponse.ConvertAll(x => x.toRepair());
                        SingletonData.Instance.repairs = listRepair;
                        return "last_page";
                    }
                    else
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<RepairResponse>>(rawJson);
                        var listRepair = listResponse.ConvertAll(x => x.toRepair());
                        SingletonData.Instance.repairs = listRepair;
                        return "true";
                    }
                }
                catch (Exception)
                {
                    return "false";
                }
            });
        }

        /// <summary>
        /// Same flow as LoadRepairs against shop/list. The newest 50 sales are deserialized as
        /// SellListResponse, converted with toSell and stored in SingletonData.Instance.sells. The
        /// result is "true", "single_page" or "false" by the same page-count rule.
        /// </summary>
        public static async Task<string> LoadSales(string token)
        {
            return await Task.Run(() =>
            {
                try
                {
                    var client = new RestClient(API_BASE_URL);
                    var request = new RestRequest("shop/list", Method.GET);
                    request.AddParameter("token", token);
                    request.AddParameter("sort", "-id");
                    request.AddParameter("per-page", "50");
                    var response = client.Execute(request);
                    var pageCountHeader = response.Headers.First(h => h.Name.Equals("X-Pagination-Page-Count", StringComparison.OrdinalIgnoreCase));
                    if (Convert.ToInt32(pageCountHeader.Value) > 1)
                    {
                        var rawJson = response.Content;
                        // If toSell throws for any single item, such as a sale whose parts list is
                        // null, the whole page is discarded and the method returns "false".
                        var listResponse = JsonConvert.DeserializeObject<List<SellListResponse>>(rawJson);
                        var listSell = listResponse.ConvertAll(x => x.toSell());
                        SingletonData.Instance.sells = listSell;
                        return "true";
                    }
                    else
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<SellListResponse>>(rawJson);
                        var listSell = listResponse.ConvertAll(x => x.toSell());
                        SingletonData.Instance.sells = listSell;
                        return "single_page";
                    }
                }
                catch (Exception)
                {
                    return "false";
                }
            });


        }
        /// <summary>
        /// Sales counterpart of LoadRepairsMore. It fetches the given page, overwrites
        /// SingletonData.Instance.sells with it, and returns "last_page" only when Page equals the
        /// header's page count.
        /// </summary>
        public static async Task<string> LoadMoreSales(string token, int Page)
        {
            return await Task.Run(() =>
            {
                try
                {
                    var client = new RestClient(API_BASE_URL);
                    var request = new RestRequest("shop/list", Method.GET);
                    request.AddParameter("token", token);
                    request.AddParameter("sort", "-id");
                    request.AddParameter("per-page", "50");
                    request.AddParameter("page", Page);
                    var response = client.Execute(request);
                    var pageCountHeader = response.Headers.First(h => h.Name.Equals("X-Pagination-Page-Count", StringComparison.OrdinalIgnoreCase));
                    if (Page == Convert.ToInt32(pageCountHeader.Value))
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<SellListResponse>>(rawJson);
                        var listSell = listResponse.ConvertAll(x => x.toSell());
                        SingletonData.Instance.sells = listSell;
                        return "last_page";
                    }
                    else
                    {
                        var rawJson = response.Content;
                        var listResponse = JsonConvert.DeserializeObject<List<SellListResponse>>(rawJson);
                        var listSell = listResponse.ConvertAll(x => x.toSell());
                        SingletonData.Instance.sells = listSell;
                        return "true";
                    }
                }
                catch (Exception)
                {
                    return "false";
                }
            });


        }
    }
}
