using System;
using System.Text.RegularExpressions;


namespace EVNOTRA.Html
{
	public class UrlAddressModule
	{
		public static bool CheckUrlIsRight(string UrlsString)
		{
			try
			{
				// A relative address such as "a.htm" fails here, because this Uri constructor only
				// accepts absolute addresses.
				Uri u=new Uri(UrlsString);
				return true;
			}
			catch
			{
				return false;
			}
		}
		public static string  WashHref(string HrefValue)
		{
			HrefValue=Regex.Replace(HrefValue,"href=","",RegexOptions.IgnoreCase);
			HrefValue=HrefValue.Replace(">","");
			HrefValue=HrefValue.Replace("\"","");
			HrefValue=HrefValue.Replace("'","");
			return HrefValue;
		}
		public static UrlAddressList AllPageAHref(string baseurl,string strHtml)
		{
			UrlAddressList urllist=new UrlAddressList();

			 
			string _linkOneRegexPattern="";
			// The lookahead drops fragment, mailto, javascript and location links, and any link
			// whose own address contains css or "this.".
			_linkOneRegexPattern = @"(?:[hH][rR][eE][fF]\s*=)" // find start of URL tag
				+@"(?:[\s""']*)" // optional whitespace and optional single or double quote
				+@"(?!#|[Mm]ailto|[lL]ocation.|[jJ]avascript|[^\s>""']*css|[^\s>""']*this\.)" // don't want will just result in index.html
				+@"(?<url>.*?)(?:[\s>""'])"; // url is here

			Regex _hrefMatch=new Regex(_linkOneRegexPattern);
			MatchCollection matches=_hrefMatch.Matches(strHtml);
			foreach (Match match in matches)
			{ 
				string href=UrlAddressModule.WashHref(match.Value);
				if(href.Length>0)
					urllist.Add(new UrlAddressEntity(baseurl,href));
			} 
			
			return urllist;
		}

	}
}
