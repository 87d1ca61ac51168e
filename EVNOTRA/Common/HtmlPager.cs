/*
 * Assembles a complete HTML document as one string from a title, keyword and description meta
 * tags, a body, and lists of stylesheet and script paths. Callers set the properties and register
 * paths with AddCss and AddJavaScript before they call CreatePage. CreatePage reads all of these
 * once and emits the links in the order they were added.
 */
using System;
using System.Text ;

namespace EVNOTRA.Common
{
	public class HtmlPager
	{
		private int m_id;
		private string m_title;
		private string m_keyword;
		private string m_description;
		private string m_body;
		private bool m_isprotect;
		/* css路径  */
		private string[] m_csspath=new string[] {	};
		/* Javascript路径 */
		private string[] m_javascriptpath =new string[] { };
		

		public HtmlPager()
		{
		}
		public void AddCss(string path)
		{
			// A path that CheckStrExistInArray already finds in the list is not added again, so
			// each stylesheet is written at most once.
			if(StringLib.CheckStrExistInArray(m_csspath,path))
			{
				return;
			}
			m_csspath=StringLib.AddStrIntoArray(m_csspath,path);
		}
		public void AddJavaScript(string path)
		{
			if(StringLib.CheckStrExistInArray(m_javascriptpath,path))
			{
				return;
			}
			m_javascriptpath=StringLib.AddStrIntoArray(m_javascriptpath,path);
		}
		public string CreatePage()
		{
			// Lines are separated by CRLF, and the charset meta tag always declares gb2312
			// whatever the property values contain.
			string Q="\r\n";
					
			//创建页
			System.Text.StringBuilder sb=new System.Text.StringBuilder(); 
			sb.Append("<html>" + Q);
			sb.Append("<head>" + Q);
			sb.Append("<title>" + this.title + "</title>" + Q);
			sb.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\">" + Q);
			sb.Append("<meta name=\"keywords\" content=\"" + m_keyword + "\">" + Q);
			sb.Append("<meta name=\"description\" content=\"" + m_description + "\">" + Q);
			
			int i=0;

			// Both path arrays start empty, so when nothing has been added no link or script tags
			// are written.
			for(i=0;i<m_csspath.Length;i++)
			{
				sb.Append("<link rel=\"stylesheet\"  href=\""+m_csspath[i].ToString()+"\" type=\"text/css\" media=\"all\"></link>" + Q);
			}

			for(i=0;i<m_javascriptpath.Length;i++)
			{
				sb.Append("<script language=\"JavaScript\" type=\"text/javascript\" src=\""+m_javascriptpath[i].ToString()+"\"></script>" + Q);
			}
			sb.Append("</head>" + Q);
			sb.Append("<body>" + Q);
			sb.Append(this.body + Q);
			sb.Append("</body>" + Q);
			sb.Append("</html>" + Q);

			return sb.ToString() ;
		}
		public int id
		{
			get{return m_id;}
			set{m_id=value;}
		}
		public string title
		{
			get{return m_title;}
			set{m_title=value;}
		}
		public string keyword
		{
			get{return m_keyword;}
			set{m_keyword=value;}
		}
		public string description
		{
			get{return m_description;}
			set{m_description=value;}
		}
		public string body
		{
			get{return m_body;}
			set{m_body=value;}
		}
		public bool isprotect
		{
			get{return m_isprotect;}
			set{m_isprotect=value;}
		}
	}
}
