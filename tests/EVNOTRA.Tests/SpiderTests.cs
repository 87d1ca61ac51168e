/*
 * Exercises the parsed-page table, the extraction of fetched HTML into that table by per-region
 * tag rules, and the full-text index built from it, all against the configured database and index
 * folder. The helpers insert rows directly. Each test puts a fresh Guid into its URLs and region
 * expressions, so rows left by earlier runs neither match nor collide.
 */
using System;
using System.Data.SqlClient;
using EVNOTRA.Dictionary;
using EVNOTRA.Html;
using EVNOTRA.SearchEngin;
using EVNOTRA.Spider;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Parsed pages and extraction by region rules, the full-text index of parsed pages
	/// (one class, so the index rebuild never meets a page being deleted).</summary>
	public class SpiderTests
	{
		/// <summary>
		/// Uses a parameter rather than pasting the URL into the SQL text.
		/// </summary>
		static ParseDataEntity ByUrl(string url)
		{
			return ParseDataModule.GetEntityBySql("select * from ParseData where url=@url", new SqlParameter("@url", url));
		}

		/// <summary>
		/// Fills classname and keyword with fixed values so that only URL, title and content differ
		/// between calls.
		/// </summary>
		static ParseDataEntity Page(string url, string title, string content)
		{
			ParseDataEntity e = new ParseDataEntity();
			e.url = url; e.title = title; e.content = content; e.classname = "c"; e.keyword = "k";
			return e;
		}

		/// <summary>
		/// Rules are a flat list of triples (type, start tag, end tag). Region(expr, "0",
		/// "&lt;h1&gt;", "&lt;/h1&gt;") adds one rule, and Region(expr) adds a region with none. A
		/// rule count that is not a multiple of three throws IndexOutOfRangeException. Each rule is
		/// tied to the region through the id that HtmlTests.NewId yields.
		/// </summary>
		static int Region(string expr, params string[] rules)
		{
			UrlRegionEntity r = new UrlRegionEntity();
			r.Title = "region"; r.UrlRegexExpressions = expr; r.Record_Status = 1;
			int id = HtmlTests.NewId(UrlRegionModule.Add(r));
			for (int i = 0; i < rules.Length; i += 3)
			{
				HtmlTagReferrenseEntity t = new HtmlTagReferrenseEntity();
				t.UrlRegionId = id; t.TagReferType = int.Parse(rules[i]); t.StartTag = rules[i + 1]; t.EndTag = rules[i + 2]; t.Record_Status = 1;
				HtmlTests.NewId(HtmlTagReferrenseModule.Add(t));
			}
			return id;
		}

		[Fact]
		public void KeepsParsedPages()
		{
			// The Guid makes the URL unique, so CheckExistByUrl reflects only this run.
			string url = "http://p.example/" + Guid.NewGuid().ToString("N") + ".htm";
			ParseDataEntity e = Page(url, "T", "<p>body</p>");
			e.contentdate = new DateTime(2020, 1, 2); e.PageRank = 3;
			e.id = HtmlTests.NewId(ParseDataModule.Add(e));
			Assert.True(ParseDataModule.CheckExistByUrl(url));
			// GetAddIds returns a comma-separated id list; the split must contain the new row's
			// id.
			Assert.Contains(e.id.ToString(), ParseDataModule.GetAddIds().Split(','));
			e.title = "T2";
			// update reports its outcome as a message string rather than a bool.
			Assert.Equal("保存成功", ParseDataModule.update(e));
			ParseDataEntity read = ParseDataModule.GetEntity(e.id);
			Assert.Equal("T2", read.title);
			Assert.Equal(new DateTime(2020, 1, 2), read.contentdate);
			Assert.Equal(3, read.PageRank);
			// Deleting must remove both the row and the URL lookup, which the next two asserts
			// check.
			Assert.Equal("删除成功", ParseDataModule.Delete(e.id));
			Assert.Null(ParseDataModule.GetEntity(e.id));
			Assert.False(ParseDataModule.CheckExistByUrl(url));

			// Each invalid page is rejected with its own message, and the final check confirms
			// that none of them was stored.
			Assert.Equal("标题有问题", ParseDataModule.Add(Page(url, "<!DOCTYPE html>", "x")));
			Assert.Equal("url不能为空", ParseDataModule.Add(Page(" ", "t", "x")));
			Assert.Equal("内容不能为空", ParseDataModule.Add(Page(url, "t", " ")));
			Assert.False(ParseDataModule.CheckExistByUrl(url));
		}

		[Fact]
		public void ExtractsFetchedPagesByTheirRegionRules()
		{
			string g = Guid.NewGuid().ToString("N");
			// Rule types as this test shows them: 0 gives the title, 1 the content, 2 the date, 3
			// the classname.
			Region("/full-" + g + "/", "0", "<h1>", "</h1>", "1", "<div id=\"c\">", "</div>",
				"2", "<span class=\"d\">", "</span>", "3", "<em>", "</em>");
			string url = "http://s.example/full-" + g + "/1.htm";
			// The em and date span come before the content div, so extraction does not depend on
			// rule order. Markup inside a match is stripped: "Big <b>News</b>" becomes "Big News".
			ParseDataCtrlCenter.SaveTextToDB("<html><body><h1>Big <b>News</b></h1><span class=\"d\">2020-05-06</span>"
				+ "<em>Sport</em><div id=\"c\"><p>Story text</p></div></body></html>", new Uri(url));
			ParseDataEntity e = ByUrl(url);
			Assert.Equal("Big News", e.title);
			Assert.Equal("Story text", e.content);
			Assert.Equal(new DateTime(2020, 5, 6), e.contentdate);
			Assert.Equal("Sport", e.classname);
			// A page already stored is skipped.
			ParseDataCtrlCenter.SaveTextToDB("<h1>Other</h1><div id=\"c\">new</div>", new Uri(url));
			Assert.Equal("Big News", ByUrl(url).title);
			// Exactly one row carries this URL after the second save.
			Assert.Equal(1, ParseDataModule.GetRecordNumByCondition("url='" + url + "'"));

			// Without a title and a content rule, the whole page's text is the content and its start the title.
			Region("/bare-" + g + "/", "3", "<em>", "</em>");
			url = "http://s.example/bare-" + g + "/1.htm";
			ParseDataCtrlCenter.SaveTextToDB("<p>Only text here</p><em>X</em>", new Uri(url));
			e = ByUrl(url);
			// The text of the p and the em is joined with no separator.
			Assert.Equal("Only text hereX", e.content);
			Assert.Equal("Only text hereX", e.title);
			Assert.Equal("X", e.classname);

			// A URL of no region, or of a region without rules, is not stored.
			Region("/norule-" + g + "/");
			// The none- URL matches no region at all, while norule- matches a region that has no
			// rules.
			foreach (string u in new[] { "http://s.example/none-" + g + "/1.htm", "http://s.example/norule-" + g + "/1.htm" })
			{
				ParseDataCtrlCenter.SaveTextToDB("<h1>t</h1>", new Uri(u));
				Assert.False(ParseDataModule.CheckExistByUrl(u));
			}
		}

		[Fact]
		public void IndexesParsedPages()
		{
			string path = ConfigHelper.GetConfigString("indexpath");
			// A folder name derived from the configured path is expected not to exist.
			Assert.False(Creater.IsExistIndexFolder(path + "-none"));
			Creater.CreateNewIndex(path);
			Assert.True(Creater.IsExistIndexFolder(path));
			string g = Guid.NewGuid().ToString("N");
			ParseDataModule.Add(Page("http://i.example/1-" + g, "one", "<p>first page</p>"));
			ParseDataEntity one = ByUrl("http://i.example/1-" + g);
			// Adding a row to the database does not put it in the index; only the rebuild from the
			// database does.
			Assert.False(Creater.IsExistSingleParseDataEntityInIndex(one));
			Creater.CreateNewIndexFromdb();
			Assert.True(Creater.IsExistSingleParseDataEntityInIndex(one));

			ParseDataModule.Add(Page("http://i.example/2-" + g, "two", "second page"));
			ParseDataEntity two = ByUrl("http://i.example/2-" + g);
			Assert.False(Creater.IsExistSingleParseDataEntityInIndex(two));
			// A page that cannot be indexed does not keep the index locked for the next one.
			Assert.Throws<ArgumentNullException>(() => Creater.AddSingleParseDataEntityIntoIndex(new ParseDataEntity(), path));
			Creater.AddSingleParseDataEntityIntoIndex(two, path);
			Assert.True(Creater.IsExistSingleParseDataEntityInIndex(two));

			// Removing one page from the index leaves the other in place.
			Creater.DeleteSingleParseDataEntityFromIndex(one);
			Assert.False(Creater.IsExistSingleParseDataEntityInIndex(one));
			Assert.True(Creater.IsExistSingleParseDataEntityInIndex(two));
			// Only the database rows are removed here; page two's index entry stays.
			ParseDataModule.Delete(one.id);
			ParseDataModule.Delete(two.id);
		}
	}
}
