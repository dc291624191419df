// Stand-in for the ZalraVo crypto data HTTP service, which is not part of this commit: it answers the statistics and descriptions of crypto assets from crypto.json.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// crypto.json: "assets", each with its assetId, assetName, stats and description.
    /// </summary>
    internal static class CryptoDataService
    {
        public static void Map(WebApplication app, DataFolder folder)
        {
            var data = folder.Load("crypto.json");
            app.MapPost("/api/assets/search", async (HttpRequest r) =>
            {
                var names = (await Json.ReadAsync(r))?["assetNames"]?.AsArray().Select(n => (string)n).ToList();
                return names == null ? Results.BadRequest() : Json.Ok(Json.Select(data["assets"], a => names.Any(n => Json.SameText(a["assetId"], n))));
            });
        }
    }
}
