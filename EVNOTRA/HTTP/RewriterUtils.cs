/*
 * URL rewriting helpers: RewriteUrl merges the incoming query string into a target URL, splits off
 * the path, maps it to a physical file and rewrites the request path; ResolveUrl expands a leading
 * '~' against the application path.
 */
using System;
using System.Web;

namespace EVNOTRA.HTTP
{
    /// <summary>
    /// URL重写辅助方法
    /// </summary>
    internal class RewriterUtils
    {
        internal static void RewriteUrl(HttpContext context, string sendToUrl)
        {
            string sendToUrlLessQString;
            string filePath;
            RewriteUrl(context, sendToUrl, out sendToUrlLessQString, out filePath);
        }

        internal static void RewriteUrl(HttpContext context, string sendToUrl, out string sendToUrlLessQString, out string filePath)
        {
            // Appends the current query string with '&' or '?' as needed; e.g. target /a.aspx?x=1
            // and request query y=2 give /a.aspx?x=1&y=2, then path /a.aspx and query x=1&y=2.
            if (context.Request.QueryString.Count > 0)
            {
                if (sendToUrl.IndexOf('?') != -1)
                    sendToUrl = sendToUrl + "&" + context.Request.QueryString.ToString();
                else
                    sendToUrl = sendToUrl + "?" + context.Request.QueryString.ToString();
            }

            string queryString = string.Empty;
            sendToUrlLessQString = sendToUrl;
            if (sendToUrl.IndexOf('?') > 0)
            {
                sendToUrlLessQString = sendToUrl.Substring(0, sendToUrl.IndexOf('?'));
                queryString = sendToUrl.Substring(sendToUrl.IndexOf('?') + 1);
            }

            filePath = context.Server.MapPath(sendToUrlLessQString);
            // An empty path-info argument is passed, so only the path and query change.
            context.RewritePath(sendToUrlLessQString, string.Empty, queryString);
        }

        internal static string ResolveUrl(string appPath, string url)
        {
            // Non-tilde URLs return unchanged; e.g. with appPath /app, both ~/x and ~x give
            // /app/x, while with appPath / they give /x.
            if (url.Length == 0 || url[0] != '~')
                return url;

            if (url.Length == 1)
                return appPath;

            if (url[1] == '/' || url[1] == '\\')
            {
                if (appPath.Length > 1)
                    return appPath + "/" + url.Substring(2);
                else
                    return "/" + url.Substring(2);
            }
            else
            {
                if (appPath.Length > 1)
                    return appPath + "/" + url.Substring(1);
                else
                    return appPath + url.Substring(1);
            }
        }
    }
}
