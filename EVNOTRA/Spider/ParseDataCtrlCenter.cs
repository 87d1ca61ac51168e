/*
 * Turns one downloaded page into a ParseDataEntity and stores it. It skips URLs that
 * ParseDataModule already holds and finds the UrlRegion configured for the URL. It then reads the
 * title, content, date and category from the page through that region's tag references. Empty
 * values are filled from the page itself before ParseDataModule.Add runs, and each step reports
 * its outcome to the console.
 */
using System;
using EVNOTRA.Common;
using EVNOTRA.Html;

namespace EVNOTRA.Spider
{
	public class ParseDataCtrlCenter
	{
		public static void  SaveTextToDB(string pageHtml, Uri uri)
		{
			string url=uri.ToString();
			string tagvalue="";
			bool handled=false;

			//==如果存在则跳出
			if(ParseDataModule.CheckExistByUrl(uri.ToString()))
			{
				ConsoleInfo.showinfo.ShowInfo("已经存在:" + url);
				return ;
			}

			UrlAddressEntity url_entity=new UrlAddressEntity(uri.ToString(),uri.ToString());	
			// This branch only logs a message; processing continues whether or not the address is
			// known.
			if(url_entity.isExistInDb)
			{
				ConsoleInfo.showinfo.ShowInfo("UrlRegion没有配置引用标签:" + url);
			}

			UrlRegionEntity region;

			try
			{
				region=UrlRegionModule.GetUrlRegionEntityByUrl(url) ;
			}
			catch(Exception ex)
			{
				ConsoleInfo.showinfo.ShowInfo("得到UrlRegion出错:" + url + ex.ToString());
				return;
			}
			if(region==null)
			{
				ConsoleInfo.showinfo.ShowInfo("没有配置这样的UrlRegion:" + url);
				return;
			}
			//==取得此URL设置的tagrefer
			HtmlTagReferrenseEntity[] TagReferLists;	
			try
			{
				TagReferLists=region.AllHtmlTagReferrenseEntity;	
			}
			catch(Exception ex)
			{
				ConsoleInfo.showinfo.ShowInfo("得到所有引用标签的时候出错:" + url + ex.ToString());
				return;
			}
			if(TagReferLists.Length>0)
			{
				tagvalue="";
				ParseDataEntity entity=new ParseDataEntity();
				entity.url=url;
				// The region title is the default category until a category tag reference replaces
				// it. When a type occurs more than once, a later reference overwrites an earlier
				// one.
				entity.classname=region.Title;

				for(int i=0;i<TagReferLists.Length;i++)
				{
					//==如果引用类型是标题
					if(TagReferLists[i].TagReferType==(int)HtmlTagReferrenEnum.标题)
					{
						tagvalue = HtmlTagReferrenseModule.GetInnerHtml(pageHtml, TagReferLists[i],false) ;
						ConsoleInfo.showinfo.ShowInfo("[" + HtmlTagReferrenEnum.标题.ToString() + "]" + tagvalue);
						entity.title=tagvalue.Trim();
						handled=true;
					}
					else if(TagReferLists[i].TagReferType==(int)HtmlTagReferrenEnum.内容)
					{
						tagvalue = HtmlTagReferrenseModule.GetInnerHtml(pageHtml, TagReferLists[i],false) ;
						ConsoleInfo.showinfo.ShowInfo("[" + HtmlTagReferrenEnum.内容.ToString() + "]内容（略）");
						entity.content=tagvalue;
						handled=true;
					}
					else if(TagReferLists[i].TagReferType==(int)HtmlTagReferrenEnum.时间)
					{
						tagvalue = HtmlTagReferrenseModule.GetInnerHtml(pageHtml, TagReferLists[i],false) ;
						if(!DateTimeLib.CheckIsDateTime(tagvalue))
						{
							// A date that cannot be parsed falls back to the current time. That
							// time is written out and parsed again as text in the current culture,
							// so sub-second precision is lost.
							tagvalue=System.DateTime.Now.ToString();
						}
						ConsoleInfo.showinfo.ShowInfo("[" + HtmlTagReferrenEnum.时间.ToString() + "]" + tagvalue);
						entity.contentdate=Convert.ToDateTime(tagvalue);
						handled=true;
					}
					else if(TagReferLists[i].TagReferType==(int)HtmlTagReferrenEnum.分类)
					{
						tagvalue = HtmlTagReferrenseModule.GetInnerHtml(pageHtml, TagReferLists[i],false) ;
						ConsoleInfo.showinfo.ShowInfo("[" + HtmlTagReferrenEnum.分类.ToString() + "]" + tagvalue);
						entity.classname=tagvalue;
						handled=true;
					}
				}

				// The ?? "" turns a null title or content, one that no reference set, into an
				// empty string before it is converted.
				entity.content=ConvertHtml.ConvertHTML2Text(entity.content ?? "");
				entity.title=ConvertHtml.ConvertHTML2Text(entity.title ?? "");


				if(entity.content.Trim()=="")
				{
					entity.content=ConvertHtml.ConvertHTML2Text(pageHtml);
				}
				// The title fallback runs after the content fallback, so GetStrLen may take its 80
				// characters from the whole page text.
				if(entity.title.Trim()=="")
				{
					entity.title=StringLib.GetStrLen(entity.content,80);
				}
				ConsoleInfo.showinfo.ShowInfo(ParseDataModule.Add(entity));
			}
			else
			{
				ConsoleInfo.showinfo.ShowInfo("UrlRegion没有配置引用标签:" + url);
			}
			// handled becomes true once any reference matches one of the four types. With no
			// references at all, both the missing-tag message and the failure message are logged.
			if(handled)
			{
				ConsoleInfo.showinfo.ShowInfo("处理成功:" + url);
			}
			else
			{
				ConsoleInfo.showinfo.ShowInfo("处理失败:" + url);
			}
				
			
		}

	}
}
