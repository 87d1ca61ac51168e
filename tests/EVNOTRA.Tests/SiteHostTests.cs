using System;
using System.Configuration;
using System.IO;
using System.Net;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>
	/// The example site EVNOTRA/site, served by scripts/test.sh at ExampleSiteUrl, and the
	/// page, path and small helpers called directly.
	/// </summary>
	public class SiteHostTests
	{
		public SiteHostTests()
		{
			new DocTests();   // its set-up: a web request, and the article template that DocModule.Add publishes with
		}

		// status code and body of a GET to the example site, with the cookie "User" when userId is given
		static Tuple<int, string> Get(string path, string userId = null)
		{
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["ExampleSiteUrl"] + path);
			req.Timeout = 120000;   // the first request compiles the page
			if (userId != null) req.Headers.Add("Cookie", "User=UserId=" + userId);
			HttpWebResponse res;
			try { res = (HttpWebResponse)req.GetResponse(); }
			catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
			using (res)
			using (StreamReader r = new StreamReader(res.GetResponseStream()))
				return Tuple.Create((int)res.StatusCode, r.ReadToEnd());
		}

		[Fact]
		public void Site_PagedListThroughRewrittenUrl()
		{
			string t = "Site" + DocTests.U();
			int cid = DocTests.AddClass(t);
			DocTests.AddDoc(t + "a", cid);
			DocTests.AddDoc(t + "b", cid);
			DocTests.AddDoc(t + "c", cid);

			// ~/docs/(\d+)\.htm goes to ~/Docs.aspx?page=$1, and the request's size and classid follow it
			string body = Get("docs/2.htm?size=2&classid=" + cid, "1").Item2;
			Assert.Contains("<li>" + t + "a</li>", body);
			Assert.DoesNotContain(t + "c", body);
			Assert.Contains("<a class=\"currentpage\"  href=\"2.htm\">2</a>", body);
			Assert.Contains("<li>" + t + "c</li><li>" + t + "b</li>", Get("DOCS/1.htm?size=2&classid=" + cid, "1").Item2);
			// a rule whose target has no query string gets the request's one after "?"
			Assert.Contains("<li>" + t + "c</li><li>" + t + "b</li><li>" + t + "a</li>", Get("docs/?classid=" + cid, "1").Item2);
			Assert.Equal(404, Get("docs/x.htm").Item1);   // no rule matches
		}

		[Fact]
		public void PageBase_TurnsAwayRequestWithoutUser()
		{
			Tuple<int, string> r = Get("docs/1.htm");
			Assert.Equal(200, r.Item1);
			Assert.Equal("请重新登陆", r.Item2);
			Assert.Equal("请重新登陆", Get("docs/1.htm", "0").Item2);
			Assert.Contains("<ul>", Get("docs/1.htm?size=1", "5").Item2);
		}

		[Fact]
		public void PageHelpers_MakeTheirHtml()
		{
			HtmlPager p = new HtmlPager { title = "T", keyword = "k", description = "d", body = "<p>b</p>" };
			p.AddCss("a.css");
			p.AddCss("a.css");
			p.AddJavaScript("a.js");
			string html = p.CreatePage();
			Assert.Contains("<title>T</title>", html);
			Assert.Contains("<meta name=\"keywords\" content=\"k\">", html);
			Assert.Single(html.Split(new[] { "a.css" }, StringSplitOptions.None), s => s.Contains("</link>"));
			Assert.Contains("src=\"a.js\"", html);
			Assert.Contains("<body>\r\n<p>b</p>\r\n</body>", html);

			BarMenu m = new BarMenu(3) { bartitle = "Menu" };
			m.AddHtmlToContent("<a>1</a>");
			m.AddHtmlToContent("<a>2</a>");
			string bar = m.GetHtml();
			Assert.Contains("id=\"bartitle3\" onclick=\"deploy('barcontent3')\" >Menu</div>", bar);
			Assert.Contains("id=\"barcontent3\" style=\"display:none;\">\r\n<a>1</a><a>2</a>", bar);

			// 25 pages seen from page 12: the group 11-20 with "..." links to 10 and 21
			string c = PageCtrl.CreatePageCtrl(25, 12);
			Assert.StartsWith("<div class=\"pagectrl\"><a href=\"1.htm\">首页</a><a href=\"11.htm\">上一页</a><a href=\"10.htm\">...</a><a href=\"11.htm\">11</a>", c);
			Assert.EndsWith("<a href=\"20.htm\">20</a><a href=\"21.htm\">...</a><a href=\"13.htm\">下一页</a><a href=\"25.htm\">最后一页</a></div>", c);
			// the last group stops at the last page and has no "..." after it
			Assert.EndsWith("<a class=\"currentpage\"  href=\"25.htm\">25</a><a>下一页</a><a>最后一页</a></div>", PageCtrl.CreatePageCtrl(25, 25));
			Assert.Equal("<div class=\"pagectrl\"><a>首页</a><a>上一页</a><a>下一页</a><a>最后一页</a></div>", PageCtrl.CreatePageCtrl(0, 1));
		}

		[Fact]
		public void SettingsAndSitePaths()
		{
			Assert.Equal("http://localhost/", ConfigHelper.GetConfigString("WebSiteUrlRootPath"));
			Assert.Equal("d", ConfigHelper.GetConfigString("NoSuchKey", "d"));
			Assert.Equal(0, ConfigHelper.GetConfigInt("WebSiteUrlRootPath"));   // not a number
			Assert.False(ConfigHelper.GetConfigBool("NoSuchKey"));
			Assert.Equal(0m, ConfigHelper.GetConfigDecimal("WebSiteUrlRootPath"));

			// outside a web host Mono's HttpRuntime.AppDomainAppPath is null, and the configured root is used
			Assert.Equal("/tmp/evnotra-tests/site/", WebConfig.AppPath);
			Assert.Equal("/tmp/evnotra-tests/site/", WebConfig.WebSitePhysicsRootPath);
			Assert.Equal(ConfigurationManager.AppSettings["ConnectionString"], WebConfig.ConnectionString);
			Assert.Equal(@"c:\a\", WebConfig.CheckPath(@"c:\a"));
			Assert.Equal("/a/", WebConfig.CheckPath("/a/"));
			TestWeb.Request("http://localhost/a.aspx?x=1");
			Assert.Equal("http://localhost/a.aspx?x=1", WebConfig.WebAppAbsoluteUrl);
		}

		[Fact]
		public void DatesIpCacheAndConsole()
		{
			Assert.Equal(29, DateTimeLib.GetTheDayNumOfMonth(2024, 2));
			Assert.Equal(31, DateTimeLib.GetTheDayNumOfMonth(2023, 12));
			Assert.Equal(0, DateTimeLib.GetTheDayNumOfMonth(2023, 13));
			Assert.True(DateTimeLib.CheckIsDateTime("2024-02-29"));
			Assert.False(DateTimeLib.CheckIsDateTime("2023-02-29"));
			Assert.False(DateTimeLib.CheckIsDateTime(null));
			DateTime a = new DateTime(2024, 1, 1), b = new DateTime(2024, 1, 31);
			Assert.True(DateTimeLib.CheckDateTimeIsBetweenTwoData(a, a, b));   // both ends are inside
			Assert.True(DateTimeLib.CheckDateTimeIsBetweenTwoData(b, a, b));
			Assert.False(DateTimeLib.CheckDateTimeIsBetweenTwoData(b.AddSeconds(1), a, b));
			Assert.False(DateTimeLib.CheckDateTimeIsBetweenTwoData(a.AddSeconds(-1), a, b));
			DateTime now = DateTime.Now;
			Assert.StartsWith("" + now.Year + now.Month, DateTimeLib.GetTodayString());

			Assert.Equal("3232235778", IP.Convert.ConvertIpToNumString("192.168.1.2"));
			Assert.Equal("4294967295", IP.Convert.ConvertIpToNumString("255.255.255.255"));

			string key = "k" + DocTests.U();
			System.Web.HttpContext.Current = null;   // Mono's cache reads the web config of the current request, which a test has not
			Assert.Null(DataCache.GetCache(key));
			DataCache.SetCache(key, "v");
			Assert.Equal("v", DataCache.GetCache(key));

			TextWriter old = Console.Out;
			StringWriter w = new StringWriter();
			Console.SetOut(w);
			try { ConsoleInfo.showinfo.ShowInfo("步骤"); }
			finally { Console.SetOut(old); }
			Assert.Equal("步骤" + Environment.NewLine, w.ToString());
		}
	}
}
