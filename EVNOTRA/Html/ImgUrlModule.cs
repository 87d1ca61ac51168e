/*
 * Scans HTML for img tags with a double-quoted src and collects each non-empty src, paired with
 * the base URL, into an ImgUrlList. WashHref separately strips tag and attribute text from a
 * fragment.
 */
using System;
using System.Text.RegularExpressions;
using EVNOTRA.Common;
using EVNOTRA.FileLib;
namespace EVNOTRA.Html
{
	public class ImgUrlModule
	{
        public static ImgUrlList GetImgUrlListFromHtml(string baseurl,string strHtml)
        {
			ImgUrlList list = new ImgUrlList();
            string Pattern="";
            // Only double-quoted src values are captured, in group 1; single-quoted or unquoted
            // src attributes are not matched.
            Pattern="<img[^>]*?src=[\"](.*?)[\"].*?>";
			Regex r = new Regex(Pattern);
			MatchCollection mc = r.Matches(strHtml);
			System.Collections.IEnumerator rm = mc.GetEnumerator ();
			while (rm.MoveNext() && rm.Current!=null)
			{
				Match m=(Match)rm.Current;
                string t = m.Groups[1].Value;
				if (t.Length>0)
				{
					list.Add(new ImgUrlEntity(baseurl.ToString(),t));
                    FSO.WriteLine("e:/logo/logimg.txt", t);
		
				}
			}
			return list;
        
           
       }
        public static string WashHref(string HrefValue)
        {
		 // For example, <img src="a.jpg"> comes out as " a.jpg", because the space between the
		 // removed pieces is never trimmed.
		 HrefValue=Regex.Replace(HrefValue,"<img","",RegexOptions.IgnoreCase);
		 HrefValue=Regex.Replace(HrefValue,"src=","",RegexOptions.IgnoreCase);
		 HrefValue=HrefValue.Replace(">","");
		 HrefValue=HrefValue.Replace("\"","");
		 HrefValue=HrefValue.Replace("'","");
         return HrefValue;
        }
    }
}
