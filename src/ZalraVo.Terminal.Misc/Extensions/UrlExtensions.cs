/*
 * Small helpers for URLs: expiring a cookie, joining path parts with one slash between them, and
 * removing a query string.
 */
using System;
using System.Windows;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class UrlExtensions
    {
        public static void DeleteCookie(Uri url, string name)
        {
            try
            {
                // An expiry one day in the past, written in RFC 1123 form ("R"), makes the cookie
                // store drop the cookie. Any failure is ignored.
                var expireTime = DateTime.UtcNow - TimeSpan.FromDays(1);
                var data = string.Format("{0}=; expires={1};", name, expireTime.ToString("R"));
                Application.SetCookie(url, data);
            }
            catch { }
        }

        public static string CombineUrl(params string[] uriParts)
        {
            var uri = string.Empty;
            if (uriParts != null && uriParts.Length > 0)
            {
                char[] trims = new[] { '\\', '/' };
                uri = (uriParts[0] ?? string.Empty).TrimEnd(trims);
                for (var i = 1; i < uriParts.Length; i++)
                    uri = string.Format("{0}/{1}", uri.TrimEnd(trims), (uriParts[i] ?? string.Empty).TrimStart(trims));
            }
            return uri;
        }

        public static string RemoveQueryFromUrl(this string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;

            if (url.IndexOf('?') < 0)
                return url;

            // For "a/b?x=1" this returns "a/b". Everything from the first '?' onward is dropped.
            return url.Substring(0, url.IndexOf('?'));
        }
    }
}
