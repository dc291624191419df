// Stand-in for the ZalraVo news HTTP service, which is not part of this commit: it answers the latest articles of a kind (LiveNews, LiveCryptoNews, Analytics) from news.json.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace ZalraVo.Terminal.HttpServices
{
    /// <summary>
    /// news.json: per article type a list of {Title, Link, Description, PubDate, Author, Category,
    /// Guid}; the newest come first.
    /// </summary>
    internal static class NewsService
    {
        public static void Map(WebApplication app, DataFolder folder)
        {
            var data = folder.Load("news.json");
            app.MapGet("/Article/Collection", (string articleTypeName, int? pageSize) =>
            {
                var articles = Json.Select(articleTypeName == null ? null : data[articleTypeName], a => true).OrderByDescending(a => (string)a["PubDate"]);
                return Json.Ok(new JsonObject { ["Articles"] = new JsonArray(articles.Take(pageSize ?? 25).Select(a => a.DeepClone()).ToArray()) });
            });
        }
    }
}
