/*
 * Exercises the article, article-class and content-block modules against the database and the site
 * folder, checking stored rows, published pages and rendered HTML. xUnit builds a new instance for
 * each test, so the constructor sets up a request and refreshes the article page template before
 * every Fact. The helpers create classes and articles whose titles carry a random suffix from U(),
 * so tests do not find each other's rows. They read the new id back out of the message that Add
 * returns. Published pages are read back from disk as GB2312 text and searched for the expected
 * titles and bodies.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using EVNOTRA.Dictionary;
using EVNOTRA.Doc;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Articles, article classes, publishing, {%doclist%} tags and content blocks.</summary>
	public class DocTests
	{
		/// <summary>
		/// Pages and content blocks are read back with this encoding. Reading them any other way
		/// would garble the Chinese text the asserts look for.
		/// </summary>
		static readonly Encoding GB = Encoding.GetEncoding("GB2312");

		public DocTests()
		{
			TestWeb.Request();
			// The article page template ships with the main code; DocTemplatePhysicsFullPath names the file it is read from.
			Directory.CreateDirectory(Path.GetDirectoryName(WebConfig.DocTemplatePhysicsFullPath));
			// Overwrite is set so that a copy left by an earlier test replaces the file instead of
			// raising an IOException.
			File.Copy(Template(), WebConfig.DocTemplatePhysicsFullPath, true);
		}

		/// <summary>
		/// CallerFilePath fills in this source file's path at compile time. The template is
		/// therefore found relative to the source tree (two folders up, then EVNOTRA/template), not
		/// relative to the build output folder.
		/// </summary>
		static string Template([CallerFilePath] string self = "")
		{
			return Path.Combine(Path.GetDirectoryName(self), "../../EVNOTRA/template/doc.shtml");
		}

		/// <summary>
		/// The "N" format gives 32 hex digits with no dashes. Ten of them are enough to keep titles
		/// from different tests and runs apart.
		/// </summary>
		internal static string U() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

		/// <summary>
		/// A successful save returns the fixed prefix, a comma and the new id, so splitting on ','
		/// puts the id at index 1. For example, the prefix followed by ",42" gives 42. A refused
		/// save fails the assert and shows the refusal message.
		/// </summary>
		internal static int NewId(string result)
		{
			Assert.StartsWith("保存成功,", result);
			return int.Parse(result.Split(',')[1]);
		}

		/// <summary>
		/// A status of 1 makes an active class. Tests pass 0 to get a stopped class, which the
		/// menus and id lists below leave out unless asked.
		/// </summary>
		internal static int AddClass(string title, int parentid = 0, int status = 1)
		{
			return NewId(DocClassModule.Add(new DocClassEntity { title = title, parentid = parentid, record_status = status }));
		}

		internal static int AddDoc(string title, int classid, int status = 1)
		{
			// The body is "正文" plus the title, so a test can find an article's own body text in
			// its published page.
			return NewId(DocModule.Add(new DocEntity { title = title, content = "正文" + title, author = "作者", keyword = "", comeurl = "", classid = classid, record_status = status }));
		}

		// PostgreSQL returns rows of a query without "order by" in no fixed order
		static string[] Set(string list)
		{
			// Sorting both sides with the same ordinal comparer lets two comma lists be compared
			// as sets. For example, "5,3,4" becomes ["3","4","5"].
			string[] a = list.Split(',');
			Array.Sort(a, StringComparer.Ordinal);
			return a;
		}

		static string Page(int id)
		{
			// The path comes from the module itself. This helper only reads back whatever was last
			// published for that id.
			return File.ReadAllText(DocModule.GetFilePhysicsFullPath(id), GB);
		}

		[Fact]
		public void Doc_AddUpdateDelete()
		{
			string t = "文章" + U();
			int cid = AddClass("类" + t);
			int id = AddDoc(t, cid);
			// This overload looks the article up by title, while the overload used after the
			// update looks it up by id.
			DocEntity d = DocModule.GetEntity(t);
			Assert.Equal(id, d.id);
			Assert.Equal("正文" + t, d.content);
			Assert.Equal(1, DocModule.GetRecordNumByCondition("classid=" + cid));

			d.title = t + "改";
			d.content = "新正文";
			Assert.StartsWith("保存成功", DocModule.update(d));
			d = DocModule.GetEntity(id);
			Assert.Equal(t + "改", d.title);
			Assert.Equal("新正文", d.content);
			// Saving the update also rewrites the published file, so the new title is found in it.
			Assert.Contains(t + "改", Page(id));   // update republishes the page

			Assert.Equal("删除成功", DocModule.Delete(id));
			// A missing id gives null rather than an empty entity.
			Assert.Null(DocModule.GetEntity(id));
		}

		[Fact]
		public void Doc_AddRefusesBadTitleAndContent()
		{
			string t = "文章" + U();
			// A title of only a space counts as empty, so the check is not a plain length test.
			Assert.Equal("标题不能为空", DocModule.Add(new DocEntity { title = " ", content = "x" }));
			Assert.Equal("标题有问题", DocModule.Add(new DocEntity { title = "<b>" + t, content = "x" }));
			Assert.Equal("内容不能为空", DocModule.Add(new DocEntity { title = t, content = " " }));
			// Class 0 is accepted here, so the duplicate check below is reached only on the title.
			AddDoc(t, 0);
			Assert.Equal("已经存在这篇文章", DocModule.Add(new DocEntity { title = t, content = "x" }));
			// The condition string takes named parameters, which lets the title go in without
			// quoting.
			Assert.Equal(1, DocModule.GetRecordNumByCondition("title=@t", new[] { new System.Data.SqlClient.SqlParameter("@t", t) }));
		}

		[Fact]
		public void Doc_ApproveMoveHitsStatus()
		{
			string t = "文章" + U();
			int c1 = AddClass("类1" + t), c2 = AddClass("类2" + t);
			// Both articles start as drafts (status 0). The orphan has class 0.
			int id = AddDoc(t, c1, 0), orphan = AddDoc(t + "无类", 0, 0);
			HttpContext.Current = null;   // Mono's HttpCookie reads the web config of the current request, which a test has not
			// The approver's id comes from the "User" cookie of the current request. It is set to
			// 77 so the recorded approver can be checked.
			HttpCookie user = new HttpCookie("User");
			user.Values["UserId"] = "77";
			TestWeb.Request(cookie: user);

			// Approving sets status 1, stores the cookie's user id and publishes the page, which
			// the Page check below confirms.
			DocModule.shenhe(id);
			DocModule.shenhe(orphan);   // an article without a class is not approved
			DocEntity d = DocModule.GetEntity(id);
			Assert.Equal(1, d.record_status);
			Assert.Equal(77, d.record_userid);
			Assert.Equal(0, DocModule.GetEntity(orphan).record_status);
			Assert.Contains(t, Page(id));

			DocModule.moveToClass(id, c2);
			Assert.Equal(c2, DocModule.GetEntity(id).classid);
			// Each call adds one to allhits, so two calls from a new article give 2.
			Assert.True(DocModule.UpDocHits(id));
			Assert.True(DocModule.UpDocHits(id));
			Assert.Equal(2, DocModule.GetEntity(id).allhits);
			Assert.True(DocModule.ChangeDocStatus(id, 2));
			Assert.Equal(2, DocModule.GetEntity(id).record_status);
			// An unknown id makes ChangeDocStatus return false instead of throwing.
			Assert.False(DocModule.ChangeDocStatus(-1, 1));
		}

		[Fact]
		public void Doc_ListsAndIdLists()
		{
			string t = "文章" + U();
			int parent = AddClass("父" + t), child = AddClass("子" + t, parent);
			int a = AddDoc(t + "a", parent), b = AddDoc(t + "b", parent), c = AddDoc(t + "c", parent), e = AddDoc(t + "e", child);

			// The arguments are: fields, page size 2, page index, order field and order type. Type
			// 1 gives descending ids, so page 1 holds c and b and page 2 holds a.
			DocEntity[] p1 = DocModule.GetEntitys("*", 2, 1, "id", 1, "classid=" + parent);
			DocEntity[] p2 = DocModule.GetEntitys("*", 2, 2, "id", 1, "classid=" + parent);
			Assert.Equal(new[] { c, b }, Array.ConvertAll(p1, x => x.id));
			Assert.Equal(new[] { a }, Array.ConvertAll(p2, x => x.id));
			// This overload takes a class title. Order type 0 sorts ascending, so the first two
			// are a and b. An unknown title gives null, not an empty array.
			Assert.Equal(new[] { a, b }, Array.ConvertAll(DocModule.GetEntitys("父" + t, 2, "id", 0), x => x.id));
			Assert.Null(DocModule.GetEntitys("无此类" + t, 2, "id", 0));
			Assert.Single(DocModule.GetEntitys("select * from systb_doc where classid=" + child));

			// The child's article e is left out here. Passing true as the second argument adds the
			// subclasses' articles, which gives 4 ids.
			Assert.Equal(Set(a + "," + b + "," + c), Set(DocModule.GetDocIdsByClassId(parent)));
			// The SQL sets "order by id", so this list can be compared as a string without Set.
			Assert.Equal(a + "," + b + "," + c + "," + e, DocModule.GetDocIdsBySql("select id from systb_doc where classid in(" + parent + "," + child + ") order by id"));
			Assert.Equal(4, DocModule.GetDocIdsByClassId(parent, true).Split(',').Length);
			Assert.Equal(new[] { e.ToString() }, DocModule.GetDocIdArrayBySql("select id from systb_doc where classid=" + child));
			// Other tests may have added rows, so only a lower bound holds.
			Assert.True(DocModule.GetMaxid() >= e);
			// The leading commas stop e from matching the tail of a longer id, for example 12
			// inside 112.
			Assert.Contains("," + e, "," + DocModule.GetAllDocIds());
		}

		[Fact]
		public void Doc_PublishPageAndListHtml()
		{
			string t = "发布" + U();
			int parent = AddClass("父" + t), cid = AddClass("栏目" + t, parent);
			int id = AddDoc(t, cid), draft = AddDoc(t + "草稿", cid, 0);

			// the page lies under html/news/yyyy/M/d/<id%1000>/<id>.shtml, in GB2312, filled from the template
			DocEntity d = DocModule.GetEntity(id);
			DateTime ct = d.record_createtime;
			// Month and day are appended as plain ints, so they are not zero-padded. For example,
			// id 1234 lands in folder 234 and is named 1234.shtml.
			string path = WebConfig.WebSitePhysicsRootPath + "html/news/" + ct.Year + "/" + ct.Month + "/" + ct.Day + "/" + (id % 1000) + "/" + id + ".shtml";
			Assert.Equal(path, DocModule.GetFilePhysicsFullPath(id));
			string page = File.ReadAllText(path, GB);
			Assert.Contains("<title>" + t + "</title>", page);
			// The page carries the class path, with titles joined by '-' the same way GetPath
			// joins them.
			Assert.Contains("父" + t + "-栏目" + t, page);
			Assert.Contains("正文" + t, page);
			Assert.Contains(ct.ToString("yyyy-MM-dd"), page);
			// Any '@' left in the page is taken to mean a template field was not filled.
			Assert.DoesNotContain("@", page);
			Assert.DoesNotContain(t + "草稿", Page(draft));   // an unapproved article's page is blanked
			Assert.Equal("http://localhost/html/news/" + ct.Year + "/" + ct.Month + "/" + ct.Day + "/" + (id % 1000) + "/" + id + ".shtml", d.href);

			// the list shows approved articles only, with class name, date, hits and a "more" link
			string html = DocModule.GetDocListHtml(1, cid, 0, 10, 0, "id", 1, 1, 1, 1, 1, "news", 1);
			Assert.Contains("<ul class=\"news\"><li>[<div class=\"classtitle\">栏目" + t + "</div>]", html);
			Assert.Contains("href=\"" + d.href + "\">" + t + "</a>", html);
			Assert.Contains("<div class=\"recordtime\">" + ct.ToString("yyyy-MM-dd") + "</div>", html);
			// No hits have been counted yet, so the count shows 0.
			Assert.Contains("<div class=\"allhits\">0</div>", html);
			Assert.Contains("<div class=\"listmore\"><a href=\"http://localhost/doc/list/" + cid + "/1.htm\">更多", html);
			Assert.DoesNotContain("草稿", html);
			// The parent holds no articles itself, yet with these arguments the child class's
			// article appears. The flags for class name, date and hits are off, and the link has
			// no target attribute, hence the double space.
			Assert.Contains("<a  href=\"" + d.href + "\">" + t + "</a>", DocModule.GetDocListHtml(1, parent, 1, 10, 0, "id", 1, 0, 0, 0, 0, "n", 0));
			// With these arguments nothing from the child class is listed, and the parent has no
			// own articles, so the result is an empty string.
			Assert.Equal("", DocModule.GetDocListHtml(1, parent, 0, 10, 0, "id", 1, 0, 0, 0, 0, "n", 1));
		}

		[Fact]
		public void DocListTag_RendersDocList()
		{
			string t = "标签" + U();
			int cid = AddClass("类" + t);
			int id = AddDoc(t, cid);
			// The tag fields are positional: the class id comes first, the line count 5 is third
			// and the css class is last.
			string template = "<div>{%doclist(" + cid + ",0,5,0,id,1,0,1,0,0,NewsList)%}</div>";
			// GetTagCores returns the text between {% and %}, here the doclist(...) call.
			string core = TagCommonModule.GetTagCores(template)[0];
			DocListTagEntity tag = DocListTagModule.GetEntityByDocListCore(core);
			Assert.Equal(cid, tag.classid);
			Assert.Equal(5, tag.linenumber);
			Assert.Equal("NewsList", tag.cssname);

			string html = DocListTagModule.GetHtmlByDocListTagCoreString(1, 0, core, 0);
			Assert.Contains("<ul class=\"NewsList\"><li><div class=\"doctitle\">", html);
			Assert.Contains(t + "</a>", html);
			// class 0 in the tag lists the caller's class; too few fields or another tag give nothing
			Assert.Equal(html, DocListTagModule.GetHtmlByDocListTagCoreString(1, cid, "DocList(0,0,5,0,id,1,0,1,0,0,NewsList)", 0));
			Assert.Equal("", DocListTagModule.GetHtmlByDocListTagCoreString(1, cid, "doclist(0,0,5)", 0));
			Assert.Equal("", DocListTagModule.GetHtmlByDocListTagCoreString(1, cid, "config.a.b", 0));
			// doclistcake tags in a class template are replaced by the list
			string page = DocModule.TransTemplateDocListCakeTagToData("<p>{%doclistcake(0,0,5,0,id,1,0,1,0,0,lst)%}</p>", cid);
			Assert.StartsWith("<p><ul class=\"lst\">", page);
			Assert.Contains(t + "</a>", page);
			Assert.DoesNotContain("{%", page);
		}

		[Fact]
		public void DocClass_TreeLinksMenusAndTags()
		{
			string t = U();
			// The tree is root, then child, then grand, with stop as a stopped (status 0) child of
			// root.
			int root = AddClass("根" + t), child = AddClass("子" + t, root), grand = AddClass("孙" + t, child);
			int stop = AddClass("停" + t, root, 0);
			Assert.Equal("根" + t + "-子" + t + "-孙" + t, DocClassModule.GetPath(grand));
			Assert.Equal("[顶级]", DocClassModule.GetPath(0));
			// The parent int.MaxValue does not exist, yet GetPath still returns a path ending in
			// the class's own title.
			Assert.EndsWith("孤" + t, DocClassModule.GetPath(AddClass("孤" + t, int.MaxValue)));
			// A trailing comma in the id list is tolerated.
			Assert.Equal(Set("根" + t + ",子" + t), Set(DocClassModule.GetTitlesByIds(root + "," + child + ",")));
			// The asserts show the second flag adds the class itself and the third adds stopped
			// classes. GetChildids stays at direct children, while GetAllChildids also reaches
			// grand.
			Assert.Equal(root + "," + child, DocClassModule.GetChildids(root, true, false));
			Assert.Equal(Set(child + "," + stop), Set(DocClassModule.GetChildids(root, false, true)));
			Assert.Equal(Set(root + "," + child + "," + grand + "," + stop), Set(DocClassModule.GetAllChildids(root, true, true)));
			Assert.Equal(Set(child + "," + grand + "," + stop), Set(DocClassModule.GetAllChildids(root, false, true)));
			Assert.True(DocClassModule.IsHaveChild(child, true));
			Assert.False(DocClassModule.IsHaveChild(grand, true));
			Assert.Equal(child, DocClassModule.GetEntity("子" + t).id);
			Assert.True(DocClassModule.CheckExistByTitle("孙" + t));
			Assert.Equal(grand + "", DocClassModule.GetClassIdsByClassTitle("孙" + t));
			// Root has two direct children, child and stop, and child shares its level with stop.
			Assert.Equal(2, DocClassModule.GetEntitysByClassid(root).Length);
			Assert.Equal(2, DocClassModule.GetSameLevelEntitys(child).Length);

			DocClassEntity e = DocClassModule.GetEntity(child);
			e.parentid = grand;
			Assert.NotEqual("保存成功", DocClassModule.update(e));   // not under its own child
			e.parentid = root;
			e.intro = "简介";
			Assert.Equal("保存成功", DocClassModule.update(e));
			AddDoc("文" + t, child);
			AddDoc("文2" + t, child, 0);
			// With both flags off, only the approved article in child counts. With both on,
			// counting from root reaches both of child's articles, the draft included.
			Assert.Equal(1, DocClassModule.GetDocNumByClassId(child, false, false));
			Assert.Equal(2, DocClassModule.GetDocNumByClassId(root, true, true));

			string href = DocClassModule.GetIndexPageHref(child);
			Assert.Equal("http://localhost/doc/index/" + child + ".htm", href);
			Assert.Equal("<a  target=\"_blank\"  href=\"" + href + "\">子" + t + "</a>", DocClassModule.GetIndexPageLink(child, true));
			Assert.Equal("http://localhost/doc/list/" + child + "/2.htm", DocClassModule.GetListPageHref(child, 2));
			string tpl = DocClassModule.TransDocClassTag("{%docclass.id%}|{%docclass.title%}|{%docclass.intro%}|{%docclass.link%}", child);
			Assert.Equal(child + "|子" + t + "|简介|" + DocClassModule.GetIndexPageLink(child, true), tpl);
			string menu = DocClassModule.TransMenuTag("<div id=\"Nav\">{%ChildLevelMenu%}</div>", root);
			// The child menu lists only child, because stop has status 0.
			Assert.Equal("<div id=\"Nav\"><ul><li>" + DocClassModule.GetIndexPageLink(child, false) + "</li></ul></div>", menu);
			string list = DocClassModule.TransPageListDataTag(DocClassModule.TransDocClassTag(DocClassModule.TransMenuTag("<h1>{%DocClass.Title%}</h1>{%PageListData%}", child), child), child, 1);
			Assert.StartsWith("<h1>子" + t + "</h1><ul class=\"pagelist\">", list);   // tags match in any case
			int news = AddClass("News" + t);
			// The root-level menu lists top-level classes, so a new root class appears whatever
			// class is passed.
			Assert.Contains("<li>" + DocClassModule.GetIndexPageLink(news, false) + "</li>", DocClassModule.TransMenuTag("{%RootLevelMenu%}", root));
		}

		[Fact]
		public void DocClass_DeleteRefusedUntilEmpty()
		{
			string t = U();
			int root = AddClass("根" + t), child = AddClass("子" + t, root), other = AddClass("另" + t);
			int id = AddDoc("文" + t, child);
			// A class with subclasses is refused first, then a class with articles, so deletion
			// must go bottom-up.
			Assert.Equal("请先删除下属类别", DocClassModule.Delete(root));
			Assert.Equal("请先删除关联文章", DocClassModule.Delete(child));
			// The move returns true when it moved articles. The repeat returns false because child
			// is now empty.
			Assert.True(DocClassModule.MoveClassArticle(child, other));
			Assert.Equal(other, DocModule.GetEntity(id).classid);
			Assert.False(DocClassModule.MoveClassArticle(child, other));
			Assert.Equal("删除成功", DocClassModule.Delete(child));
			Assert.Equal("删除成功", DocClassModule.Delete(root));
			Assert.Null(DocClassModule.GetEntity(root));
		}

		[Fact]
		public void DocCake_ClassesBlocksAndRendering()
		{
			string t = U();
			int cc = NewId(DocCakeClassModule.Add(new DocCakeClassEntity { title = "块类" + t, record_status = 1 }));
			int cc2 = NewId(DocCakeClassModule.Add(new DocCakeClassEntity { title = "子块类" + t, parentid = cc }));
			Assert.Equal("块类" + t + "-子块类" + t, DocCakeClassModule.GetPath(cc2));
			// The parent does not exist, but the path still ends in the class's own title.
			Assert.EndsWith("孤块类" + t, DocCakeClassModule.GetPath(NewId(DocCakeClassModule.Add(new DocCakeClassEntity { title = "孤块类" + t, parentid = int.MaxValue }))));
			Assert.True(DocCakeClassModule.IsRoot(cc));
			Assert.True(DocCakeClassModule.IsHaveChild(cc));
			Assert.Equal("子块类" + t, DocCakeClassModule.GetTitlesByIds(cc2 + ","));
			DocCakeClassEntity ce = DocCakeClassModule.GetEntity(cc2);
			ce.parentid = cc2;
			Assert.NotEqual("保存成功", DocCakeClassModule.update(ce));   // not under itself
			ce.parentid = cc;
			ce.intro = "说明";
			Assert.Equal("保存成功", DocCakeClassModule.update(ce));
			Assert.Equal("说明", DocCakeClassModule.GetEntity(cc2).intro);
			Assert.Equal(1, DocCakeClassModule.GetRecordNumByCondition("parentid=" + cc));

			int dc = AddClass("类" + t);
			int a = AddDoc("甲" + t, dc), b = AddDoc("乙" + t, dc);
			AddDoc("丙" + t, dc, 0);
			// DocClassIds keeps the non-numeric entry as given. In StrCode, the part inside braces
			// repeats once per article, with @title and @id filled in.
			DocCakeEntity cake = new DocCakeEntity { Title = "块" + t, FileName = "home" + t, CakeClassid = cc2, DocClassIds = dc + ",x", PageSize = 5, PageIndex = 1,
				OrderFields = "id", OrderType = 0, StrCode = "<ul>{<li>@title</li>}</ul><p>{@id;}</p>", record_status = 1 };
			int id = NewId(DocCakeModule.Add(cake));
			cake = DocCakeModule.GetEntity(id);
			Assert.Equal(dc + ",x", cake.DocClassIds);
			cake.Intro = "首页块";
			Assert.Equal("保存成功", DocCakeModule.update(cake));
			Assert.Equal(id, DocCakeModule.GetEntitysBySql("select * from systb_doccake where cakeclassid=" + cc2)[0].id);

			string file = WebConfig.DocCakeSaveFolderPhysicsFullPath + "home" + t + ".html";
			// Success returns the fixed prefix followed by the full file path written.
			Assert.Equal("生成成功" + file, DocCakeModule.GreatDocCakeHtml(DocCakeModule.GetEntity(id)));
			string html = File.ReadAllText(file, GB).TrimEnd();
			// The draft 丙 is left out, and order type 0 lists a before b. TrimEnd drops any
			// trailing line break in the file.
			Assert.Equal("<ul><li>甲" + t + "</li><li>乙" + t + "</li></ul><p>" + a + ";" + b + ";</p>", html);
			cake.FileName = "../out" + t;
			// A file name containing ".." is refused before anything is written.
			Assert.Equal("保存文件名无效", DocCakeModule.GreatDocCakeHtml(cake));
			cake.FileName = "home" + t;
			File.Delete(file);
			Directory.CreateDirectory(file);   // a folder in the way: the page cannot be written
			Assert.Equal("生成失败" + file, DocCakeModule.GreatDocCakeHtml(cake));
			// An unknown id gives false.
			Assert.False(DocCakeModule.GreatDocCakeHtmlById(-1));

			Assert.Equal("删除成功", DocCakeModule.Delete(id));
			Assert.Null(DocCakeModule.GetEntity(id));
			Assert.Equal("删除成功", DocCakeClassModule.Delete(cc2));
			// Deleting cc2 leaves cc with no children.
			Assert.False(DocCakeClassModule.IsHaveChild(cc));
		}
	}
}
