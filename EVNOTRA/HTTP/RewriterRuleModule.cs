/*
 * Loads the URL rewrite rules from WebUrlReWrite.Config under the site root and keeps them in the
 * application cache. A file dependency ties the cache entry to that file, so editing the file
 * evicts the entry and the next call parses the file again.
 */
using System;
using System.Xml;
using System.Web;
using System.Collections;
using EVNOTRA.DataAccess;
using EVNOTRA.Common;
using EVNOTRA.Dictionary;
using System.Web.Caching;

namespace EVNOTRA.HTTP
{
	public class RewriterRuleModule
	{
		
		public static RewriterRuleEntity [] GetRewriterConfig() 
		{
            string cachekey="SetURL_Config";
             if(HttpRuntime.Cache[cachekey]==null)
			{
			//使用Cache
			string configFile = WebConfig.WebSitePhysicsRootPath +"WebUrlReWrite.Config";
			//设置文件缓存依赖
			CacheDependency cd= new CacheDependency(configFile);
			ArrayList objRewriterRuleArray=new ArrayList();
			XmlDocument doc = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities named in the file.
			doc.XmlResolver = null;
			doc.Load(configFile);
			foreach (XmlNode n in doc.SelectNodes("RewriterConfig/Rules/RewriterRule"))
				if (n.NodeType != XmlNodeType.Comment)
					objRewriterRuleArray.Add(new RewriterRuleEntity(n));
			HttpRuntime.Cache.Insert(cachekey,objRewriterRuleArray,cd,DateTime.MaxValue,TimeSpan.Zero);

			}
          
            return(RewriterRuleEntity[]) ((ArrayList)HttpRuntime.Cache[cachekey]).ToArray(typeof(RewriterRuleEntity));
		}
		
	}
}
