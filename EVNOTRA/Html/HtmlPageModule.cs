/*
 * Cuts script, iframe and frameset blocks and body tags out of HTML, renames inline event
 * attributes, and removes href prefixes ending in a script scheme; page entities are built from a
 * Uri, with the string overload parsing first.
 */
using System;
using System.Text.RegularExpressions;

namespace EVNOTRA.Html
{
	public class HtmlPageModule
	{
		/// <summary>
		/// 去除Script,设定url跳转,替换样式
		/// </summary>
		public static string WipeHtml(string html)
		{
			Regex script = new Regex(@"<script[\s\S]+?</script *>", RegexOptions.IgnoreCase);
			// For href="javascript:go()" the match ends at the colon, leaving go()" behind.
			Regex hhref = new Regex(@" href *= *[^\s>]*script *:", RegexOptions.IgnoreCase);
			Regex hstyle = new Regex(@" on[a-z]+ *=", RegexOptions.IgnoreCase);
			Regex hiframe = new Regex(@"<iframe[\s\S]+?</iframe *>", RegexOptions.IgnoreCase);
			Regex hframeset = new Regex(@"<frameset[\s\S]+?</frameset *>", RegexOptions.IgnoreCase);
			Regex hbody = new Regex(@"</?body[^>]*>", RegexOptions.IgnoreCase);

			html = script.Replace(html, "");
			html = hhref.Replace(html, "");
			// onclick=x becomes _disibledevent=x, so the value stays but no longer names an event.
			html = hstyle.Replace(html, " _disibledevent=");
			html = hiframe.Replace(html, "");
			html = hframeset.Replace(html, "");
			html = hbody.Replace(html, "");
			return html;
		}

		public static HtmlPageEntity GetHtmlPageEntityFromUrl(string strUrlAbsolute)
		{
			// The Uri constructor throws on relative or malformed text.
			Uri UrlAbsolute = new Uri(strUrlAbsolute);
			return GetHtmlPageEntityFromUrl(UrlAbsolute);
		}

		public static HtmlPageEntity GetHtmlPageEntityFromUrl(Uri UrlAbsolute)
		{
			return new HtmlPageEntity(UrlAbsolute);
		}
	}
}
