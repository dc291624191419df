// Stand-in for the ZalraVo account funding HTTP service, which is not part of this commit: it lists the trading servers whose demo accounts can be funded, from funding.json.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// funding.json: "servers", each {address, fundingEnabled}.
    /// </summary>
    internal static class AccountFundingService
    {
        public static void Map(WebApplication app, DataFolder folder)
        {
            var data = folder.Load("funding.json");
            app.MapGet("/api/servers", (bool? fundingEnabled) =>
                Json.Ok(new JsonObject { ["servers"] = Json.Select(data["servers"], s => fundingEnabled == null || (bool?)s["fundingEnabled"] == fundingEnabled) }));
        }
    }
}
