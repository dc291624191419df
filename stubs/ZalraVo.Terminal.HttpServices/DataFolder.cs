// Stand-in for the ZalraVo HTTP services, which are not part of this commit: reads their data files and the accounts they accept, and writes JSON answers.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// A folder of JSON files, one per service; a file may start with // comments. A missing file
    /// reads as an empty object, so its service answers with empty lists.
    /// </summary>
    internal sealed class DataFolder
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        private readonly string _path;

        public DataFolder(string path)
        {
            _path = path;
        }

        public JsonObject Load(string fileName)
        {
            var file = Path.Combine(_path, fileName);
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file), documentOptions: Options).AsObject() : new JsonObject();
        }
    }

    /// <summary>
    /// accounts.json: the logins of the trading servers, which the alert and push services check.
    /// </summary>
    internal sealed class Accounts
    {
        private readonly JsonArray _accounts;

        public Accounts(DataFolder data)
        {
            _accounts = data.Load("accounts.json")["accounts"]?.AsArray() ?? new JsonArray();
        }

        /// <summary>
        /// Null when the server has no such login, otherwise whether the password is right.
        /// </summary>
        public bool? Check(string server, string login, string password)
        {
            var account = _accounts.FirstOrDefault(a => (string)a["Server"] == server && (string)a["Login"] == login);
            if (account == null)
                return null;
            return ((string)account["Password"] ?? "") == (password ?? "");
        }
    }

    internal static class Json
    {
        public static IResult Ok(JsonNode node)
        {
            return Results.Content(node?.ToJsonString() ?? "null", "application/json");
        }

        /// <summary>
        /// The request body as JSON; null when it is empty.
        /// </summary>
        public static async Task<JsonNode> ReadAsync(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
        }

        /// <summary>
        /// A new array of copies of the items that pass the filter, so the data stays untouched.
        /// </summary>
        public static JsonArray Select(JsonNode list, Func<JsonNode, bool> filter)
        {
            var items = list?.AsArray() ?? new JsonArray();
            return new JsonArray(items.Where(filter).Select(i => i.DeepClone()).ToArray());
        }

        public static bool SameText(JsonNode node, string text)
        {
            return string.Equals((string)node, text, StringComparison.OrdinalIgnoreCase);
        }
    }
}
