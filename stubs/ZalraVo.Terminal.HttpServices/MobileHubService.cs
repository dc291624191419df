// Stand-in for the ZalraVo mobile hub HTTP service, which is not part of this commit: it lists the trading servers, ranks symbols by an indicator and gives the broker's default terminal settings from mobilehub.json.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// mobilehub.json: "symbolGroups" (the servers), "indicators" (per indicator name a list of
    /// {Symbol, Value}, the same for every server and period) and "settings" ({name, forced, value}).
    /// </summary>
    internal static class MobileHubService
    {
        public static void Map(WebApplication app, DataFolder folder)
        {
            var data = folder.Load("mobilehub.json");
            app.MapGet("/api/symbolGroups", () => Json.Ok(Json.Select(data["symbolGroups"], i => true)));

            // The highest values first; the flag after the count turns the order round.
            app.MapGet("/api/allsymbolsIndicator/{server}/{indicator}/{count}/{ascending}/{period}", (string indicator, int count, bool ascending) =>
            {
                var items = Json.Select(data["indicators"]?[indicator], i => true).OrderByDescending(i => (double?)i["Value"]);
                return Json.Ok(new JsonArray((ascending ? items.Reverse() : items).Take(count).Select(i => i.DeepClone()).ToArray()));
            });

            // Only POST is served under v3, so the client's GET probe finds the route (405).
            app.MapPost("/api/v3/terminal/configurations", async (HttpRequest r) =>
            {
                var names = (await Json.ReadAsync(r))?["fieldNames"]?.AsArray().Select(n => (string)n).ToList();
                return Json.Ok(new JsonObject { ["settings"] = Json.Select(data["settings"], s => names == null || names.Contains((string)s["name"])) });
            });
            app.MapGet("/api/v2/terminal/configurations", () => Json.Ok(new JsonObject { ["settings"] = Json.Select(data["settings"], s => true) }));
        }
    }
}
