// Stand-in for the ZalraVo alert service HTTP service, which is not part of this commit: it logs trading accounts in with a bearer token and keeps each login's alerts, e-mail, Telegram and notification settings in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// The routes under /api/v1. alerts.json gives the specification, the notification settings
    /// of a new login, and the alerts each login starts with.
    /// </summary>
    internal sealed class AlertService
    {
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

        private readonly object _locker = new object();
        private readonly JsonObject _data;
        private readonly Accounts _accounts;
        private readonly Dictionary<string, (string Login, DateTime Expires)> _tokens = new Dictionary<string, (string, DateTime)>();
        private readonly Dictionary<string, Store> _stores = new Dictionary<string, Store>();
        private long _lastId;

        private sealed class Store
        {
            public JsonArray Alerts;
            /// <summary>
            /// E-mail, Telegram and notification settings by their path.
            /// </summary>
            public readonly Dictionary<string, JsonNode> Settings = new Dictionary<string, JsonNode>();
        }

        private AlertService(DataFolder data, Accounts accounts)
        {
            _data = data.Load("alerts.json");
            _accounts = accounts;
            var alerts = _data["alerts"]?.AsObject().SelectMany(login => login.Value.AsArray());
            _lastId = alerts?.Select(a => (long)a["Id"]).DefaultIfEmpty().Max() ?? 0;
        }

        public static void Map(WebApplication app, DataFolder data, Accounts accounts)
        {
            var service = new AlertService(data, accounts);
            app.MapPost("/api/v1/login/tts", async (HttpRequest r) => service.Login(await Json.ReadAsync(r)));
            app.MapGet("/api/v1/specification/info", (HttpRequest r) => service.Use(r, s => Json.Ok(service._data["specification"])));
            app.MapGet("/api/v1/alerts", (HttpRequest r) => service.Use(r, s => Json.Ok(s.Alerts)));
            app.MapGet("/api/v1/alerts/snapshot", (HttpRequest r) => service.Use(r, s =>
                Json.Ok(new JsonArray(s.Alerts.Select(a => new JsonObject { ["Id"] = a["Id"].DeepClone(), ["Modified"] = a["Modified"]?.DeepClone() }).ToArray()))));
            app.MapPost("/api/v1/alerts", async (HttpRequest r) =>
            {
                var alert = (await Json.ReadAsync(r))?.AsObject();
                return service.Use(r, s => service.Add(s, alert));
            });
            app.MapPut("/api/v1/alerts", async (HttpRequest r) =>
            {
                var alert = (await Json.ReadAsync(r))?.AsObject();
                return service.Use(r, s => Modify(s, alert));
            });
            app.MapDelete("/api/v1/alerts", async (HttpRequest r) =>
            {
                var alert = await Json.ReadAsync(r);
                return service.Use(r, s => s.Alerts.Remove(Find(s, alert)) ? Results.Ok() : Results.NotFound());
            });
            app.MapPost("/api/v1/alerts/test", async (HttpRequest r) =>
            {
                var alert = await Json.ReadAsync(r);
                return service.Use(r, s => string.IsNullOrEmpty((string)alert?["Condition"]) ? Results.BadRequest() : Results.Ok());
            });
            service.MapSettings(app, "/api/v1/email", "SmtpHost");
            service.MapSettings(app, "/api/v1/telegram", "BotToken");
            app.MapGet("/api/v1/settings/tts", (HttpRequest r) => service.Use(r, s =>
                Json.Ok(s.Settings.GetValueOrDefault("/api/v1/settings/tts") ?? service._data["settings"] ?? new JsonObject { ["Notifications"] = new JsonObject() })));
            app.MapPost("/api/v1/settings/tts", async (HttpRequest r) =>
            {
                var settings = await Json.ReadAsync(r);
                return service.Use(r, s => Json.Ok(s.Settings["/api/v1/settings/tts"] = settings));
            });
        }

        /// <summary>
        /// GET, PUT and DELETE keep one settings object; its test passes when the wrapped
        /// settings name the field that sending needs.
        /// </summary>
        private void MapSettings(WebApplication app, string path, string requiredField)
        {
            app.MapGet(path, (HttpRequest r) => Use(r, s => s.Settings.TryGetValue(path, out var settings) ? Json.Ok(settings) : Results.NotFound()));
            app.MapPut(path, async (HttpRequest r) =>
            {
                var settings = await Json.ReadAsync(r);
                return Use(r, s => { s.Settings[path] = settings; return Results.Ok(); });
            });
            app.MapDelete(path, (HttpRequest r) => Use(r, s => s.Settings.Remove(path) ? Results.Ok() : Results.NotFound()));
            app.MapPost(path + "/test", async (HttpRequest r) =>
            {
                var wrapper = await Json.ReadAsync(r);
                return Use(r, s => string.IsNullOrEmpty((string)wrapper?["Settings"]?[requiredField]) ? Results.BadRequest() : Results.Ok());
            });
        }

        private IResult Login(JsonNode body)
        {
            if (_accounts.Check((string)body?["Tts"], (string)body?["Login"], (string)body?["Password"]) != true)
                return Results.Unauthorized();

            var token = Guid.NewGuid().ToString("N");
            var expires = DateTime.UtcNow + TokenLifetime;
            lock (_locker)
                _tokens[token] = ((string)body["Login"], expires);
            return Json.Ok(new JsonObject { ["Token"] = token, ["Expires"] = expires });
        }

        /// <summary>
        /// Runs the action on the store of the login whose live token the request bears.
        /// </summary>
        private IResult Use(HttpRequest request, Func<Store, IResult> action)
        {
            var header = request.Headers.Authorization.ToString();
            lock (_locker)
            {
                if (!header.StartsWith("Bearer ") || !_tokens.TryGetValue(header.Substring(7), out var token) || token.Expires < DateTime.UtcNow)
                    return Results.Unauthorized();

                if (!_stores.TryGetValue(token.Login, out var store))
                {
                    store = new Store { Alerts = (JsonArray)(_data["alerts"]?[token.Login]?.DeepClone() ?? new JsonArray()) };
                    _stores.Add(token.Login, store);
                }
                return action(store);
            }
        }

        private IResult Add(Store store, JsonObject alert)
        {
            if (alert == null)
                return Results.BadRequest();

            var now = DateTime.UtcNow;
            alert["Id"] = ++_lastId;
            alert["Created"] = now;
            alert["Modified"] = now;
            store.Alerts.Add(alert);
            return Json.Ok(alert);
        }

        private static IResult Modify(Store store, JsonObject alert)
        {
            var old = Find(store, alert);
            if (old == null)
                return Results.NotFound();

            alert["Created"] = old["Created"]?.DeepClone();
            alert["Modified"] = DateTime.UtcNow;
            store.Alerts[store.Alerts.IndexOf(old)] = alert;
            return Json.Ok(alert);
        }

        private static JsonNode Find(Store store, JsonNode alert)
        {
            var id = (long?)alert?["Id"];
            return store.Alerts.FirstOrDefault(a => (long)a["Id"] == id);
        }
    }
}
