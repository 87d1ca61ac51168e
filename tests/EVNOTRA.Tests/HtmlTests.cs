/*
 * Covers the crawler side of the code. It fetches a page from a local HTTP listener and reads its
 * title, text, links and images. It also turns HTML into text or strips unwanted elements, maps
 * URLs to mirror file paths, and walks a character-level tokenizer. The remaining tests add,
 * update, read back and delete rows in the tables for watched sites and pages, URL regions with
 * their tag rules, and collected URLs and keywords, using GUID-based names. Serve runs a one-page
 * server that each test closes in finally.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.Html;
using EVNOTRA.Spider;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Fetching a page, HTML to text and mirror paths, spider rule tables, the HTML tokenizer.</summary>
	public class HtmlTests
	{
		/// <summary>Serves html on 127.0.0.1 at a free port until the listener is closed.</summary>
		internal static HttpListener Serve(string html, out string prefix)
		{
			// Port 0 lets the system choose a free port. The probe is stopped so HttpListener can
			// bind that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			HttpListener l = new HttpListener();
			l.Prefixes.Add(prefix);
			l.Start();
			// Every request gets the same page, whatever its path. The loop ends when Close makes
			// GetContext throw, which the empty catch absorbs. IsBackground keeps the thread from
			// holding the test process open.
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext c = l.GetContext();
						byte[] b = Encoding.UTF8.GetBytes(html);
						c.Response.ContentType = "text/html; charset=utf-8";
						c.Response.OutputStream.Write(b, 0, b.Length);
						c.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			return l;
		}

		internal static int NewId(string result)
		{
			Assert.StartsWith("保存成功,", result);
			// The prefix is four characters and a comma, so the id starts at index 5.
			return int.Parse(result.Substring(5));
		}

		/// <summary>
		/// This is used for direct SQL checks that the modules do not expose.
		/// </summary>
		static string Db { get { return ConfigHelper.GetConfigString("ConnectionString"); } }

		[Fact]
		public void FetchesPageHtmlTextTitleLinksAndImages()
		{
			string prefix;
			HttpListener l = Serve("<html><head><title>新闻页</title></head><body><p>正文 text</p>"
				+ "<a href=\"sub/b.htm\">B</a> <a HREF=\"Docs/C.htm\">C</a> <link href=\"s.css\">\n"
				+ "<img src=\"i.gif\"><img src=\"/p/Two.jpg\" alt=\"two\"></body></html>", out prefix);
			try
			{
				// The page is fetched as dir/a.htm, so relative links resolve under dir/.
				HtmlPageEntity page = HtmlPageModule.GetHtmlPageEntityFromUrl(prefix + "dir/a.htm");
				Assert.Equal("新闻页", page.Title);
				Assert.Contains("<p>正文 text</p>", page.WebClientHtml);
				Assert.Contains("正文 text", page.Txt);
				Assert.DoesNotContain("<", page.Txt);
				UrlAddressList links = page.AllPageHref;
				// Only the two anchors count; the link tag's s.css does not. The uppercase HREF is
				// still found.
				Assert.Equal(2, links.Count);
				UrlAddressEntity link = (UrlAddressEntity)links.List[0];
				Assert.Equal(prefix + "dir/sub/b.htm", link.Url_AbS);
				Assert.Equal(prefix + "dir/Docs/C.htm", ((UrlAddressEntity)links.List[1]).Url_AbS);
				Assert.True(link.IsAvaliablePageLink(link.Url_HREF));
				Assert.False(link.IsAvaliablePageLink("http://elsewhere.example/x.htm"));
				ImgUrlList imgs = page.AllPageImgSrc;
				Assert.Equal(2, imgs.Count);
				Assert.Equal(prefix + "dir/i.gif", ((ImgUrlEntity)imgs.List[0]).Url_AbS);
				// A root-relative src resolves against the host root, not dir/.
				Assert.Equal(prefix + "p/Two.jpg", ((ImgUrlEntity)imgs.List[1]).Url_AbS);
			}
			finally { l.Close(); }
			// A page that cannot be fetched gives an empty text, and a malformed address no page at all.
			Assert.Equal("", HtmlPageModule.GetHtmlPageEntityFromUrl(prefix + "gone.htm").WebClientHtml);
			Assert.Equal("", new HtmlPageEntity("not a url").WebClientHtml);
			Assert.False(UrlAddressModule.CheckUrlIsRight("a.htm"));
			// WashHref returns the attribute value with a leading space, without the tag or the
			// quotes.
			Assert.Equal(" /p/Two.jpg", ImgUrlModule.WashHref("<IMG src=\"/p/Two.jpg\">"));
		}

		[Fact]
		public void ConvertsHtmlToTextCleansItAndMapsMirrorPaths()
		{
			string html = "<html><head><style>p{color:red}</style><script>var x=1;</script></head>"
				+ "<body><p>Hello&nbsp;<b>World</b></p></body></html>";
			Assert.Equal("Hello World", ConvertHtml.ConvertHTML2Text(html));
			// Unlike ConvertHTML2Text, this variant keeps &nbsp; as U+00A0 rather than a plain
			// space.
			Assert.Equal("Hello\u00a0World", ConvertHtml.ConvertHTML2TextMs(html));
			Assert.Equal("Hello World", ConvertHtml.ConvertHTML2TextRegex2(html).Trim());
			// Each script or style block is removed on its own, so text between two blocks
			// survives.
			Assert.Equal("A B", ConvertHtml.ConvertHTML2TextRegex2("<script>a()</script>A<script>b()</script> <style>p{}</style>B<style>b{}</style>"));
			// Anchor tags are dropped but their text is kept, while script and iframe are removed
			// with their content.
			Assert.Equal("see link. ok", ConvertHtml.FilterDocContent("see <a href=\"x.htm\">link</a>.<script>bad()</script> ok<iframe src=\"f\"></iframe>"));
			Assert.Equal("<p>Article</p>", ConvertHtml.ClearHtmlGetRidOfScript("<script>a()</script><p>Article</p><script>b()</script>"));
			Assert.Equal("a bc", ConvertHtml.ClearHtmlGetRidOfFrame("<iframe>1</iframe>a<iframe>2</iframe> b<frame>3</frame>c<frame>4</frame>"));
			Assert.Equal("ab", ConvertHtml.ClearHtmlGetRidOfObject("<object>1</object>a<object>2</object>b"));
			Assert.Equal("<p>a</p>", HtmlPageModule.WipeHtml("<p>a</p><script>alert(1)</script><iframe src=\"x\"></iframe>"));
			// Event attributes are renamed to _disibledevent, which disables them but keeps their
			// value. A space before '=' is handled too.
			Assert.Equal("<p>Click on the link</p><a _disibledevent=\"f()\" href=\"a.htm\">A</a>",
				HtmlPageModule.WipeHtml("<p>Click on the link</p><a onclick=\"f()\" href=\"a.htm\">A</a>"));
			Assert.Equal("<a _disibledevent=\"f()\">A</a>", HtmlPageModule.WipeHtml("<a onclick =\"f()\">A</a>"));
			Assert.Equal("<p>A</p>B<p>C</p>", HtmlPageModule.WipeHtml("<body><script>a()</script><p>A</p><script>b()</script>B<iframe>1</iframe><p>C</p><iframe>2</iframe></body>"));
			Assert.StartsWith("<a href=\"a.htm\">A</a>", HtmlPageModule.WipeHtml("<a href=\"a.htm\">A</a> <a href=\"javascript:f()\">B</a>"));

			string root = Path.Combine(Path.GetTempPath(), "evnotra-mirror-" + Guid.NewGuid().ToString("N"));
			// The query is dropped and path segments become folders under root, joined with
			// backslashes. The folders are created on the way.
			string file = ConvertPath.convertFilename(new Uri("http://h.example/a/b/c.htm?x=1"), root);
			Assert.Equal(root + "\\a\\b\\c.htm", file);
			Assert.True(Directory.Exists(Path.Combine(root, "a", "b")));
			// A path ending in '/' maps to index.html.
			Assert.Equal(root + "\\a\\index.html", ConvertPath.convertFilename(new Uri("http://h.example/a/"), root));
			Directory.Delete(root, true);
		}

		[Fact]
		public void TokenizesTagsAttributesCommentsAndText()
		{
			// Parse returns the next text character, or (char)0 when it has reached a tag. GetTag
			// then gives that tag's name and attributes, and BuildTag rebuilds the tag text.
			// Attribute lookup ignores case, and the unquoted value big is read as well.
			ParseHTML p = new ParseHTML();
			p.Source = "Hi <a href=\"x.htm\" class=big>Link</a><!-- note --><br>!";
			string text = "", tags = "", built = "";
			AttributeList first = null;
			while (!p.Eof())
			{
				char ch = p.Parse();
				if (ch != (char)0) { text += ch; continue; }
				AttributeList tag = p.GetTag();
				if (first == null) { first = tag; built = p.BuildTag(); }
				tags += tag.Name + "|";
			}
			Assert.Equal("Hi Link!", text);
			Assert.Equal("a|/a|!-- note --|br|", tags);
			Assert.Equal("x.htm", first["HREF"].Value);
			Assert.Equal("big", first["class"].Value);
			Assert.Equal("<a href=\"x.htm\" class=big>", built);
		}

		[Fact]
		public void KeepsWatchedSitesAndPages()
		{
			string g = Guid.NewGuid().ToString("N");
			UrlWatchSiteEntity site = new UrlWatchSiteEntity();
			site.Title = "site " + g; site.Desc = "d"; site.Record_Status = 1;
			site.Id = NewId(UrlWatchSiteModule.Add(site));
			site.Desc = "changed";
			Assert.Equal("保存成功", UrlWatchSiteModule.update(site));
			Assert.Equal("changed", UrlWatchSiteModule.GetEntity(site.Id).Desc);
			// The condition is raw SQL, so the title is quoted by hand.
			Assert.Equal(1, UrlWatchSiteModule.GetRecordNumByCondition("title='site " + g + "'"));
			Assert.Equal("删除成功", UrlWatchSiteModule.Delete(site.Id));
			Assert.Null(UrlWatchSiteModule.GetEntity(site.Id));

			UrlWatchPageEntity page = new UrlWatchPageEntity();
			page.url = "http://w.example/" + g; page.comefromtitle = "list"; page.record_status = 1;
			page.record_createtime = new DateTime(2021, 3, 4);
			page.Id = NewId(UrlWatchPageModule.Add(page));
			Assert.Contains(UrlWatchPageModule.GetAllEntitys(), e => e.Id == page.Id);
			// record_deleted hides the page from GetAllEntitys, while GetEntity still returns it.
			page.record_deleted = 1;
			Assert.Equal("保存成功", UrlWatchPageModule.update(page));
			Assert.DoesNotContain(UrlWatchPageModule.GetAllEntitys(), e => e.Id == page.Id);
			UrlWatchPageEntity read = UrlWatchPageModule.GetEntity(page.Id);
			Assert.Equal(new DateTime(2021, 3, 4), read.record_createtime);
			// Uri parses the stored url, so its path is the GUID.
			Assert.Equal(g, read.Uri.AbsolutePath.Trim('/'));
			// FinishParse stamps record_updatetime, which is checked straight in the table.
			UrlWatchPageModule.FinishParse(read);
			Assert.True(CommonSql.ExecuteSqlReturnExists(Db, "select * from UrlWatchPage where record_updatetime is not null and id=" + page.Id));
			Assert.Equal("删除成功", UrlWatchPageModule.Delete(page.Id));
			Assert.Null(UrlWatchPageModule.GetEntity(page.Id));
		}

		[Fact]
		public void KeepsRegionsTagRulesAndReplaceRules()
		{
			string g = Guid.NewGuid().ToString("N");
			UrlRegionEntity region = new UrlRegionEntity();
			// The pattern is matched against the URL. Because of \d+, list.htm does not match, and
			// status 0 turns the region off.
			region.Title = "r" + g; region.UrlRegexExpressions = "/news-" + g + "/\\d+\\.htm$"; region.Record_Status = 1; region.Desc = "d";
			region.Id = NewId(UrlRegionModule.Add(region));
			Assert.Equal(region.Id, UrlRegionModule.GetUrlRegionEntityByUrl("http://x.example/news-" + g + "/1.htm").Id);
			Assert.Null(UrlRegionModule.GetUrlRegionEntityByUrl("http://x.example/other-" + g + "/1.htm"));
			Assert.Null(UrlRegionModule.GetUrlRegionEntityByUrl("http://x.example/news-" + g + "/list.htm"));
			region.Record_Status = 0;
			Assert.Equal("保存成功", UrlRegionModule.update(region));
			Assert.Null(UrlRegionModule.GetUrlRegionEntityByUrl("http://x.example/news-" + g + "/1.htm"));

			HtmlTagReferrenseEntity tag = new HtmlTagReferrenseEntity();
			tag.UrlRegionId = region.Id; tag.StartTag = "<h1>"; tag.EndTag = "</h1>"; tag.Record_Status = 1;
			tag.Id = NewId(HtmlTagReferrenseModule.Add(tag));
			// The region property reads active rules on each access, so the later update to status
			// 0 empties it.
			HtmlTagReferrenseEntity[] tags = region.AllHtmlTagReferrenseEntity;
			Assert.Single(tags);
			// The last argument decides whether the start and end tags are kept.
			Assert.Equal("Title", HtmlTagReferrenseModule.GetInnerHtml("<body><h1>Title</h1></body>", tags[0], false));
			Assert.Equal("<h1>Title</h1>", HtmlTagReferrenseModule.GetInnerHtml("<body><h1>Title</h1></body>", tags[0], true));
			// A blank end tag returns the whole HTML.
			tag.EndTag = " ";
			Assert.Equal("<p>all</p>", HtmlTagReferrenseModule.GetInnerHtml("<p>all</p>", tag, false));
			tag.Record_Status = 0;
			Assert.Equal("保存成功", HtmlTagReferrenseModule.update(tag));
			Assert.Empty(region.AllHtmlTagReferrenseEntity);
			Assert.Equal("删除成功", HtmlTagReferrenseModule.Delete(tag.Id));
			Assert.Null(HtmlTagReferrenseModule.GetEntity(tag.Id));

			HtmlTagReplaceEntity rep = new HtmlTagReplaceEntity();
			rep.UrlRegionId = region.Id; rep.StartTag = "<font"; rep.EndTag = "</font>"; rep.ReplaceToHtml = ""; rep.Record_Status = 1;
			rep.Id = NewId(HtmlTagReplaceModule.Add(rep));
			rep.ReplaceToHtml = "<span>";
			Assert.Equal("保存成功", HtmlTagReplaceModule.update(rep));
			Assert.Equal("<span>", region.AllHtmlTagReplaceEntity[0].ReplaceToHtml);
			Assert.Equal("删除成功", HtmlTagReplaceModule.Delete(rep.Id));
			Assert.Empty(region.AllHtmlTagReplaceEntity);
			Assert.Equal("删除成功", UrlRegionModule.Delete(region.Id));
			Assert.Null(UrlRegionModule.GetEntity(region.Id));
		}

		[Fact]
		public void KeepsCollectedUrlsAndTheirKeywords()
		{
			string url = "http://u.example/" + Guid.NewGuid().ToString("N") + ".htm";
			UrlBaseEntity b = new UrlBaseEntity();
			b.url = url;
			// TodayNum counts today's rows, so it grows after the Add.
			int before = UrlBaseModule.TodayNum();
			b.id = NewId(UrlBaseModule.Add(b));
			Assert.True(UrlBaseModule.TodayNum() > before);
			Assert.True(new UrlBaseModule().urlExist(url));
			Assert.True(new UrlAddressEntity(url, url).isExistInDb);
			b.url = url + "?2";
			b.record_createtime = new DateTime(2019, 1, 2);
			Assert.Equal("保存成功", UrlBaseModule.update(b));
			// Update writes record_createtime as given, and the old url no longer exists
			// afterwards.
			Assert.Equal(new DateTime(2019, 1, 2), UrlBaseModule.GetEntity(b.id).record_createtime);
			Assert.False(new UrlBaseModule().urlExist(url));
			Assert.Equal("删除成功", UrlBaseModule.Delete(b.id));
			Assert.Null(UrlBaseModule.GetEntity(b.id));

			UrlKeywordEntity k = new UrlKeywordEntity(url, "a,b");
			k.id = NewId(UrlKeywordModule.Add(k));
			k.keyword = "c";
			Assert.Equal("保存成功", UrlKeywordModule.update(k));
			Assert.Equal("c", UrlKeywordModule.GetKeyWordByUrl(url));
			Assert.Equal("删除成功", UrlKeywordModule.Delete(k.id));
			// An unknown url gives an empty string.
			Assert.Equal("", UrlKeywordModule.GetKeyWordByUrl(url));
		}
	}
}
