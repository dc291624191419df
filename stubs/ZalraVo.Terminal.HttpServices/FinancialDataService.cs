// Stand-in for the ZalraVo financial data HTTP service, which is not part of this commit: it answers corporate events, IPOs, earnings and company figures from financialdata.json.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// financialdata.json holds one list per route name; each item names its Symbol.
    /// </summary>
    internal static class FinancialDataService
    {
        private static readonly string[] SearchLists = { "upcoming-earnings", "earnings", "symbols", "companies" };
        private static readonly string[] SymbolLists =
        {
            "earnings", "balance-sheet", "cash-flow", "fund-ownership", "insider-roster", "institutional-ownership",
            "insider-transactions", "insider-summary", "splits", "upcoming-splits", "dividends", "upcoming-dividends"
        };

        public static void Map(WebApplication app, DataFolder folder)
        {
            var data = folder.Load("financialdata.json");
            app.MapGet("/api/mergers-and-acquisitions", () => Json.Ok(Json.Select(data["mergers-and-acquisitions"], i => true)));
            app.MapGet("/api/v2/upcoming-ipos", () => Json.Ok(Json.Select(data["upcoming-ipos"], i => true)));
            app.MapGet("/api/v2/ipos", (int? perPage) =>
                Json.Ok(new JsonArray(Json.Select(data["ipos"], i => true).Take(perPage ?? 250).Select(i => i.DeepClone()).ToArray())));

            foreach (var list in SearchLists)
                app.MapPost($"/api/{list}/search", async (HttpRequest r) => Json.Ok(Json.Select(data[list], Search(await Json.ReadAsync(r)))));
            foreach (var list in SymbolLists)
                app.MapGet($"/api/{list}/{{symbol}}", (string symbol) => Json.Ok(Json.Select(data[list], i => Json.SameText(i["Symbol"], symbol))));

            app.MapGet("/api/symbols/{symbol}", (string symbol) =>
            {
                var item = Json.Select(data["symbols"], i => Json.SameText(i["Symbol"], symbol)).FirstOrDefault();
                return item == null ? Results.NotFound() : Json.Ok(item);
            });
        }

        /// <summary>
        /// The body {"symbols": [...], "propertyFilters": {"Symbol": pattern}}: an empty symbol list
        /// takes every symbol, and the pattern is a regular expression the symbol must match.
        /// </summary>
        private static Func<JsonNode, bool> Search(JsonNode body)
        {
            var symbols = body?["symbols"]?.AsArray().Select(s => (string)s).ToList();
            var pattern = (string)body?["propertyFilters"]?["Symbol"];
            return item =>
            {
                var symbol = (string)item["Symbol"] ?? "";
                return (symbols == null || symbols.Count == 0 || symbols.Contains(symbol, StringComparer.OrdinalIgnoreCase))
                       && (pattern == null || Regex.IsMatch(symbol, pattern, RegexOptions.None, TimeSpan.FromSeconds(1)));
            };
        }
    }
}
