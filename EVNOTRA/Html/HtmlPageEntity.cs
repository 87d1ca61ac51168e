/*
 * Wraps one web page address and fetches its HTML on first use, then caches it. The text, title,
 * link list and image list are all computed on each access from that cached HTML, with the page
 * address used to resolve relative references.
 */
using System;
using System.Web;
using System.Text;
 
using EVNOTRA.Common;
 
namespace EVNOTRA.Html
{
	/// <summary>
	/// HtmlPageEntity 的摘要说明。
	/// </summary>
	public class HtmlPageEntity
	{
		private Uri m_Url;
		private System.Text.Encoding html_Encoding;
		

		public Uri Url
		{
			get{return m_Url;}
			set{m_Url=value;}
		}
		public System.Text.Encoding HtmlEncoding
		{
			get
			{
				if(html_Encoding==null)
				{return System.Text.Encoding.Default;}
				else
				{return html_Encoding;}
			}
			set{html_Encoding=value;}
		}
		 
		private string m_WebClientHtml="";
		public HtmlPageEntity(Uri myUrl)
		{
			m_Url=myUrl;
		}
		/// <summary>
		/// A string that Uri cannot parse is caught here, leaving Url null, and WebClientHtml then
		/// returns "".
		/// </summary>
		public HtmlPageEntity(string stringurl)
		{
		  try
		  {
			  Uri u=new Uri(stringurl);
			  m_Url=u;
		  }
		  catch
		  {
			m_Url=null;
		  }
		}
		public string WebClientHtml
		{
			get
			{
				if(m_Url==null)  return ""; 
				// The cache counts as empty when the stored HTML is blank after trimming, so a
				// page that returns only whitespace is fetched again on every access.
				if(m_WebClientHtml.Trim()=="")
				{
					// The raw html_Encoding field is passed here, not the HtmlEncoding property,
					// so the value may be null.
					m_WebClientHtml=Web.GetHtmlFromWebClientUrl(Url.ToString()	,html_Encoding   );
				}
				return m_WebClientHtml;
			}
		}

		//转化成文本
		public string Txt
		{
			get
			{
				return  ConvertHtml.ConvertHTML2Text(WebClientHtml);  
			}
		}

		//获取题目
		public string Title
		{
			get
			{
				return StringLib.GetHtmlTitle(WebClientHtml);
			}
		}

		
		//不能超过的keyword的数量
		public int KeyWordsMaxSaveCount
		{get{return 3;}}
		
		//获取对该本页面的地址
		public UrlAddressList AllPageHref
		{
			get
			{return   UrlAddressModule.AllPageAHref(this.Url.ToString(),this.WebClientHtml);        
			}
		}

		//所有的图片
		public ImgUrlList AllPageImgSrc
		{
			get{return ImgUrlModule.GetImgUrlListFromHtml(this.Url.ToString(),this.WebClientHtml);}
		}
	}
}
