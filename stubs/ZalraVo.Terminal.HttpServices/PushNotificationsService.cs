// Stand-in for the ZalraVo push notification HTTP service, which is not part of this commit: it connects trading accounts with a token and takes their messages, which it writes to the console instead of sending them to a phone.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// Form posts under api/push; every answer is {Result, Message, Token} with the service's
    /// result code as text ("0" success).
    /// </summary>
    internal sealed class PushNotificationsService
    {
        private const string Success = "0";
        private const string InvalidPassword = "1";
        private const string InvalidToken = "6";
        private const string InvalidLogin = "12";

        private readonly Accounts _accounts;
        /// <summary>
        /// The token of each "server/login".
        /// </summary>
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();

        private PushNotificationsService(Accounts accounts)
        {
            _accounts = accounts;
        }

        public static void Map(WebApplication app, Accounts accounts)
        {
            var service = new PushNotificationsService(accounts);
            app.MapPost("/api/push/Connect", async (HttpRequest r) => service.Connect(await r.ReadFormAsync(), false));
            app.MapPost("/api/push/RefreshAuthToken", async (HttpRequest r) => service.Connect(await r.ReadFormAsync(), true));
            app.MapPost("/api/push/SendMessage", async (HttpRequest r) => service.Send(await r.ReadFormAsync()));
        }

        /// <summary>
        /// Checks the login and gives a new token; a refresh must also bear the current one.
        /// </summary>
        private IResult Connect(IFormCollection form, bool refresh)
        {
            var key = form["Tts"] + "/" + form["Login"];
            var check = _accounts.Check(form["Tts"], form["Login"], form["Password"]);
            if (check != true)
                return Answer(check == null ? InvalidLogin : InvalidPassword, "Login failed", null);

            lock (_tokens)
            {
                if (refresh && (!_tokens.TryGetValue(key, out var old) || old != form["OldToken"]))
                    return Answer(InvalidToken, "Unknown token", null);
                return Answer(Success, "", _tokens[key] = Guid.NewGuid().ToString("N"));
            }
        }

        private IResult Send(IFormCollection form)
        {
            var key = form["Tts"] + "/" + form["Login"];
            lock (_tokens)
            {
                if (!_tokens.TryGetValue(key, out var token) || token != form["AuthenticationToken"])
                    return Answer(InvalidToken, "Unknown token", null);
            }
            Console.WriteLine($"Push to {key}: {form["Topic"]}: {form["Body"]} ({form["EventType"]})");
            return Answer(Success, "", null);
        }

        private static IResult Answer(string result, string message, string token)
        {
            return Json.Ok(new JsonObject { ["Result"] = result, ["Message"] = message, ["Token"] = token });
        }
    }
}
