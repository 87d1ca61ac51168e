/*
 * An HTTP module that runs at the start of each request. It tests the request path against the
 * cached rewrite rules in file order and rewrites the request using the first rule that matches.
 */
using System;
using System.Web;
using System.IO;
using System.Text.RegularExpressions;
using EVNOTRA.Dictionary;
using EVNOTRA.DataAccess;
using System.Web.Caching;
namespace EVNOTRA.HTTP
{
	public class UrlReWriteModule : IHttpModule
	{
		
		public void Init(HttpApplication application) 
		{
			application.BeginRequest += new EventHandler(this.Application_BeginRequest);
		}

		protected void Application_BeginRequest(Object sender, EventArgs e) 
		{
			// Create HttpApplication and HttpContext objects to access
			// request and response properties.
			HttpApplication app = (HttpApplication)sender;
			HttpContext context = app.Context;         
			this.Rewrite(app.Request.Path, app);
		}

		private void Rewrite(string requestedPath, HttpApplication app) 
		{
			RewriterRuleEntity [] RuleArr=RewriterRuleModule.GetRewriterConfig();
			for(int i=0;i<RuleArr.Length;i++)
			{
				String lookFor = RuleArr[i].LookFor;
				String sendToUrl = RuleArr[i].SendTo;  
              
				// The ^ and $ anchors make the whole path match, not a substring. For example, a
				// LookFor resolving to /news/(\d+)\.aspx matches /news/12.aspx, and re.Replace
				// turns a SendTo of ~/show.aspx?id=$1 into ~/show.aspx?id=12 before that result is
				// resolved again.
				String lookForPattern = "^" + RewriterUtils.ResolveUrl(app.Context.Request.ApplicationPath, lookFor) + "$";

				//如果请求的请求的URL与LookFor配置相匹配时 ,执行重写操作以实现URL Rewrite）
				Regex re = new Regex(lookForPattern,RegexOptions.IgnoreCase);
				if (re.IsMatch(requestedPath))
				{
					String sendToUrlLocation = RewriterUtils.ResolveUrl(app.Context.Request.ApplicationPath, re.Replace(requestedPath, sendToUrl));
					RewriterUtils.RewriteUrl(app.Context,sendToUrlLocation);
					break;
				}
			}//end for
			
		 
		}
		public void Dispose() 
		{
		}
		

	}
}
