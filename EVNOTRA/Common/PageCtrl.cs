/*
 * Builds an HTML pager whose links point to files named N.htm. It shows page numbers in groups of
 * ten, surrounded by first, previous, next and last links.
 */
using System;
using System.Text;

namespace EVNOTRA.Common
{
	public class PageCtrl
	{
		public PageCtrl()
		{
		}
		/// <summary>
		/// 分页
		/// </summary>
		public static string CreatePageCtrl(int TotalPage,int CurrentPage)
		{

			StringBuilder sb=new StringBuilder();


			
			// For TotalPage 23 and CurrentPage 14 this gives currentrow 1 and maxrow 3. Pages 11
			// to 20 are listed, the left ellipsis links to 10.htm and the right ellipsis links to
			// 21.htm.
			int currentrow=(CurrentPage-1)/10;//第几组"1-10"
			int maxrow=Convert.ToInt32(Math.Ceiling(Convert.ToDouble(TotalPage)/10));//最大组数

			int fromindex=currentrow*10+1;//从几开始(1,11...)
			int toindex=currentrow*10+10;//到几结束(10,20...)
			int grupminusone=(currentrow-1)*10+10;//上一组
			int gruppadd=(currentrow+1)*10+1;//下一组
			

			int endpage=0;
			
			sb.Append("<div class=\"pagectrl\">");


			// On the first page, the first and previous entries are written as anchors with no
			// href.
			if(CurrentPage>1)
			{
				sb.Append("<a href=\""+(1).ToString()+".htm\">首页</a>");
				sb.Append("<a href=\""+(CurrentPage-1).ToString()+".htm\">上一页</a>");
			}
			else
			{
				sb.Append("<a>首页</a>");
				sb.Append("<a>上一页</a>");
			}
			if(currentrow>0)
			{
				sb.Append("<a href=\""+grupminusone.ToString()+".htm\">...</a>");
			}


			if(TotalPage>=toindex)
				endpage=toindex;
			else
				endpage=TotalPage;

			for(int i=fromindex;i<=endpage;i++)
			{
				if(i==CurrentPage)
					sb.Append("<a class=\"currentpage\"  href=\""+i.ToString()+".htm\">"+i.ToString()+"</a>");				
				else
					sb.Append("<a href=\""+i.ToString()+".htm\">"+i.ToString()+"</a>");	
			}

			// The right ellipsis appears only while a later group of ten exists.
			if (currentrow<maxrow-1)
			{
				sb.Append("<a href=\""+gruppadd.ToString()+".htm\">...</a>");
			}
			if(TotalPage>CurrentPage)
			{
				sb.Append("<a href=\""+(CurrentPage+1).ToString()+".htm\">下一页</a>");
				sb.Append("<a href=\""+TotalPage.ToString()+".htm\">最后一页</a>");
			}
			else
			{
				sb.Append("<a>下一页</a>");
				sb.Append("<a>最后一页</a>");
			}

			sb.Append("</div>");

			
			return sb.ToString();
		}

	}
}
