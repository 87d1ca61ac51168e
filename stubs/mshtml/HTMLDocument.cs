// Stand-in for the Windows COM "Microsoft HTML Object Library" (interop assembly mshtml), which has
// no Linux form. It defines only what EVNOTRA's ConvertHtml.ConvertHTML2TextMs calls: HTMLDocumentClass,
// IHTMLDocument2.write/close/body and the body's innerText, as plain managed classes. innerText is a
// plain stand-in for the browser's HTML engine: the written markup with its tags taken out.
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace mshtml
{
	public interface IHTMLElement
	{
		string innerText { get; }
	}

	public interface IHTMLDocument2
	{
		void write(params object[] psarray);
		void close();
		IHTMLElement body { get; }
	}

	public class HTMLDocumentClass : IHTMLDocument2
	{
		private readonly StringBuilder written = new StringBuilder();
		private HTMLBodyElement bodyElement = new HTMLBodyElement("");

		/// <summary>Appends each element's text to the document.</summary>
		public void write(params object[] psarray)
		{
			if (psarray == null)
				return;
			foreach (object o in psarray)
				written.Append(o);
		}

		/// <summary>Ends writing: the body now holds what was written.</summary>
		public void close()
		{
			bodyElement = new HTMLBodyElement(written.ToString());
		}

		public IHTMLElement body
		{
			get { return bodyElement; }
		}
	}

	public class HTMLBodyElement : IHTMLElement
	{
		private static readonly RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.Singleline;
		private readonly string html;

		public HTMLBodyElement(string html)
		{
			this.html = html ?? "";
		}

		/// <summary>
		/// The text of the body: comments, script and style dropped, whitespace collapsed as a browser
		/// renders it, br and block tags made line breaks, other tags removed, entities decoded.
		/// Null when there is no text, as the browser gives.
		/// </summary>
		public string innerText
		{
			get
			{
				string s = html;
				Match m = Regex.Match(s, @"<body\b[^>]*>(.*?)(</body\s*>|$)", Opt);
				if (m.Success)
					s = m.Groups[1].Value;
				s = Regex.Replace(s, @"<!--.*?-->", "", Opt);
				s = Regex.Replace(s, @"<(script|style|head|title)\b.*?</\1\s*>", "", Opt);
				s = Regex.Replace(s, @"\s+", " ");
				s = Regex.Replace(s, @"<br\b[^>]*>", "\n", Opt);
				s = Regex.Replace(s, @"</?(p|div|h[1-6]|li|ul|ol|dl|dt|dd|tr|table|blockquote|pre|hr|form|center|address)\b[^>]*>", "\n\n", Opt);
				s = Regex.Replace(s, @"<[^>]*>", "");
				s = WebUtility.HtmlDecode(s);
				s = Regex.Replace(s, @" *\n *", "\n");
				s = Regex.Replace(s, @"\n{3,}", "\n\n").Trim(' ', '\n');
				return s.Length == 0 ? null : s.Replace("\n", "\r\n");
			}
		}
	}
}
