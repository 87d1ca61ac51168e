/*
 * Exercises the document, picture, attachment-record and file helper modules against the database
 * and the upload folder. Tests build classes with a unique suffix, add records under them, and
 * check paths, paging and derived values. Each test ends by deleting something and checking it is
 * gone. Attachment records come from AddFile, which writes a real file first so that sizes and
 * file removal can be checked on disk. The constructor runs TestWeb.Request before every test,
 * since xUnit builds a new instance for each one.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using EVNOTRA.Dictionary;
using EVNOTRA.FileLib;
using EVNOTRA.Pic;
using EVNOTRA.Writ;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Downloadable documents, pictures, attachment records and file helpers.</summary>
	public class ContentTests
	{
		public ContentTests()
		{
			TestWeb.Request();
		}

		static string U() { return DocTests.U(); }
		static int NewId(string result) { return DocTests.NewId(result); }

		// an attachment record and its file under WritUploadFolderPhysicsFullPath
		static int AddFile(string table, int recordId, string relPath, int size)
		{
			string full = WebConfig.WritUploadFolderPhysicsFullPath + relPath;
			// WriteAllText needs the folder to exist. size ASCII 'x' characters make a file of
			// size bytes, so the stored sizes can be compared in bytes.
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			File.WriteAllText(full, new string('x', size));
			// The file name is passed twice, then the size, the extension, the path relative to
			// the upload folder, the owning table and the owning record id.
			return NewId(FileBaseModule.Add(FileBaseModule.GetEntityByPeoper(Path.GetFileName(relPath), Path.GetFileName(relPath), size, ".txt", relPath, table, recordId)));
		}

		// a posted file of one byte, made the way Mono's request parser makes it
		static HttpPostedFile Upload(string name)
		{
			// The constructor is not public, so it is reached by reflection with the name, a
			// content type, a one-byte stream and the longs 0 and 1. A signature mismatch throws
			// MissingMethodException.
			return (HttpPostedFile)Activator.CreateInstance(typeof(HttpPostedFile), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
				new object[] { name, "application/octet-stream", new MemoryStream(new byte[1]), 0L, 1L }, null);
		}

		[Fact]
		public void Writ_ClassesDocumentsAndAttachments()
		{
			string t = U();
			int root = NewId(WritClassModule.Add(new WritClassEntity { title = "Root" + t, content = "" }));
			int sub = NewId(WritClassModule.Add(new WritClassEntity { title = "Sub" + t, parentid = root }));
			Assert.Equal("Root" + t + "-Sub" + t, WritClassModule.GetPath(sub));
			// A parent id that matches no row still yields a path that ends with the class's own
			// title.
			Assert.EndsWith("Lost" + t, WritClassModule.GetPath(NewId(WritClassModule.Add(new WritClassEntity { title = "Lost" + t, parentid = int.MaxValue }))));
			Assert.True(WritClassModule.IsRoot(root));
			Assert.True(WritClassModule.IsHaveChild(root));
			// The blank and "x" entries are skipped here and only sub's title comes back, unlike
			// the picture classes below.
			Assert.Equal("Sub" + t, WritClassModule.GetTitlesByIds(sub + ", x,"));
			WritClassEntity c = WritClassModule.GetEntity(sub);
			Assert.False(WritClassModule.ChangeParentId(root, sub));   // not under its own child
			c.parentid = sub;
			// A class cannot be its own parent. The following update with parent root succeeds and
			// saves the new content.
			Assert.NotEqual("保存成功", WritClassModule.update(c));
			c.parentid = root;
			c.content = "notes";
			Assert.Equal("保存成功", WritClassModule.update(c));
			Assert.Equal("notes", WritClassModule.GetEntity(sub).content);
			// Moving sub to 0 makes it a root, so root is left with no children.
			Assert.True(WritClassModule.ChangeParentId(sub, 0));
			Assert.False(WritClassModule.IsHaveChild(root));

			int id = NewId(WritModule.Add(new WritEntity { classid = sub, title = "文档" + t, author = "作者", version = "1.0", record_status = 1 }));
			WritEntity w = WritModule.GetEntity(id);
			w.memo = "说明";
			w.star = 5;
			Assert.Equal("保存成功", WritModule.update(w));
			w = WritModule.GetEntitys("*", 10, 1, "id", 1, "classid=" + sub)[0];
			Assert.Equal("说明", w.memo);
			Assert.Equal(5, w.star);

			string dir = "writ/" + t + "/";
			// RefreshNumAndTotalSize counts only attachments whose table is systb_Writ and whose
			// record is id. a and b give 2 files and 100+50=150 bytes, while c under systb_other
			// is left out.
			int f1 = AddFile("systb_Writ", id, dir + "a.txt", 100), f2 = AddFile("systb_Writ", id, dir + "b.txt", 50);
			int other = AddFile("systb_other", id, dir + "c.txt", 10);
			Assert.Equal("保存成功", WritModule.RefreshNumAndTotalSize(id));
			w = WritModule.GetEntity(id);
			Assert.Equal(2, w.FileCount);
			Assert.Equal(150, w.FileTotalSize);

			// deleting a document removes its own attachments, records and files, and nothing else
			Assert.Equal("删除成功", WritModule.Delete(id));
			Assert.Null(WritModule.GetEntity(id));
			Assert.Null(FileBaseModule.GetEntity(f1));
			Assert.Null(FileBaseModule.GetEntity(f2));
			Assert.False(File.Exists(WebConfig.WritUploadFolderPhysicsFullPath + dir + "a.txt"));
			Assert.NotNull(FileBaseModule.GetEntity(other));
			Assert.Equal("删除成功", WritClassModule.Delete(sub));
			Assert.Equal(0, WritClassModule.GetRecordNumByCondition("id=" + sub));
		}

		[Fact]
		public void Pic_ClassesPicturesPathsAndHtml()
		{
			string t = U();
			int root = NewId(PicClassModule.Add(new PicClassEntity { title = "图库" + t, content = "", record_status = 1 }));
			int sub = NewId(PicClassModule.Add(new PicClassEntity { title = "风景" + t, content = "", parentid = root }));
			Assert.Equal("图库" + t + "-风景" + t, PicClassModule.GetPath(sub));
			// a class cannot be put under itself or its own child
			Assert.False(PicClassModule.ChangeParentId(root, sub));
			PicClassEntity pr = PicClassModule.GetEntity(root);
			pr.parentid = root;
			Assert.NotEqual("保存成功", PicClassModule.update(pr));
			Assert.Equal("图库" + t, PicClassModule.GetPath(root));
			Assert.False(PicClassModule.IsRoot(sub));
			Assert.True(PicClassModule.IsHaveChild(root));
			Assert.Equal("风景" + t, PicClassModule.GetTitlesByIds(sub + ","));
			// Here a non-numeric entry makes the whole result empty rather than being skipped.
			Assert.Equal("", PicClassModule.GetTitlesByIds(sub + ",x"));
			PicClassEntity pc = PicClassModule.GetEntity(sub);
			pc.content = "山水";
			Assert.Equal("保存成功", PicClassModule.update(pc));
			Assert.True(PicClassModule.ChangeParentId(sub, 0));
			Assert.True(PicClassModule.IsRoot(sub));

			// picsize is a double and 12.5 is exact in binary, so it compares equal after reading
			// back.
			int id = NewId(Module.Add(new Entity { picclassid = sub, pictitle = "山" + t, picext = ".jpg", fileName = "20240101123", picsize = 12.5, picdesc = "" }));
			Entity p = Module.GetEntity(id);
			Assert.Equal(12.5, p.picsize);
			p.pictitle = "峰" + t;
			Assert.Equal("保存成功", Module.updatepicinfo(p));
			Assert.Equal("峰" + t, Module.GetEntitys("*", 5, 1, "id", 1, "picclassid=" + sub)[0].pictitle);
			Assert.Equal(1, Module.GetRecordNumByCondition("picclassid=" + sub));

			// big and small pictures lie under Images_Upload/{big|small}/<name%1000>/<name><ext>
			Assert.Equal(WebConfig.AppPath + "Images_Upload/big\\123\\20240101123.jpg", Module.GetUploadPicPath(id, true));
			Assert.Equal("", Module.GetUploadPicPath(-1, true));
			// With both flags false the small picture is addressed under "../". With both true and
			// a host prefix, the big one is addressed under that prefix.
			Assert.Equal("../Images_Upload/small\\123\\20240101123.jpg", Module.GetUploadPicWebPath(id, false, false));
			Assert.Equal("http://img/Images_Upload/big\\123\\20240101123.jpg", Module.GetUploadPicWebPath(id, true, true, "http://img/"));
			string html = Module.GetPicHTML(id, false, false);
			// With a false first flag the img is wrapped in a link to pic_view.aspx. Note that the
			// expected src and alt have no space between them.
			Assert.StartsWith("<a target=_blank href=\"pic_view.aspx?id=" + id + "\"><img ", html);
			Assert.Contains("src='../Images_Upload/small\\123\\20240101123.jpg'alt='峰" + t + "'", html);
			Assert.DoesNotContain("<a ", Module.GetPicHTML(id, true, false));
			p.pictitle = "It's <b>";
			Assert.Equal("保存成功", Module.updatepicinfo(p));
			// The title is HTML-encoded into the single-quoted alt, so the apostrophe becomes
			// &#39; and cannot end the attribute early.
			Assert.Contains("alt='It&#39;s &lt;b&gt;'", Module.GetPicHTML(id, true, false));

			Assert.Equal("删除成功", Module.Delete(id));
			Assert.Null(Module.GetEntity(id));
			Assert.Equal("删除成功", PicClassModule.Delete(sub));
		}

		[Fact]
		public void FileBase_RecordsAndFiles()
		{
			string t = U();
			string rel = "lib/" + t + "/f.txt";
			int id = AddFile("systb_x", 9, rel, 20);
			FileBaseEntity e = FileBaseModule.GetEntity(id);
			Assert.Equal(20, e.FileSaveSize);
			// The full path is the upload folder plus the stored relative path, and the file at
			// that path is gone after Delete.
			Assert.Equal(WebConfig.WritUploadFolderPhysicsFullPath + rel, e.FilePhySicsFullPath);
			Assert.Equal(id, FileBaseModule.GetEntitys("*", 5, 1, "id", 0, "FileSavePath like 'lib/" + t + "/%'")[0].id);
			Assert.Equal(1, FileBaseModule.GetRecordNumByCondition("FileSavePath='" + rel + "'"));

			Assert.Equal("删除成功", FileBaseModule.Delete(id));
			Assert.False(File.Exists(e.FilePhySicsFullPath));
			Assert.Null(FileBaseModule.GetEntity(id));
			// Deleting a missing id does not fail. It answers with a separate already-deleted
			// text.
			Assert.Equal("已经删除", FileBaseModule.Delete(id));
			int a = AddFile("systb_x", 9, rel, 1), b = AddFile("systb_x", 9, rel + "2", 1);
			// Delete also takes a comma list of ids, trailing comma included, and removes both
			// records.
			Assert.Equal("删除成功", FileBaseModule.Delete(a + "," + b + ","));
			Assert.Equal(0, FileBaseModule.GetRecordNumByCondition("FileSavePath like 'lib/" + t + "/%'"));
		}

		[Fact]
		public void FSO_TextFilesAndHelpers()
		{
			string dir = WebConfig.WritUploadFolderPhysicsFullPath + "fso/" + U() + "/";
			string path = dir + "sub/a.txt";
			// The fso, key and sub folders do not exist yet, so WriteStringFile creates them
			// before writing.
			Assert.True(FSO.WriteStringFile(path, "中文"));
			Assert.False(FSO.WriteStringFile(dir + "sub", "x"));   // a folder cannot be written as a file
			FSO.WriteLine(path, "第二行");
			// The file holds LF-ended lines in GB2312, while GetString gives each line back ended
			// with CRLF.
			Assert.Equal("中文\r\n第二行\r\n", FSO.GetString(path));
			Assert.Equal("中文\n第二行\n", File.ReadAllText(path, Encoding.GetEncoding("GB2312")));
			// A missing file yields a not-found text with the path instead of an exception.
			Assert.Equal("没有找到文件" + dir + "none.txt\r\n", FSO.GetString(dir + "none.txt"));
			Assert.True(FSO.CheckFileDirExist(dir + "sub"));

			new FSO().MoveFile(path, dir + "b.txt");
			Assert.False(FSO.CheckFileExist(path));
			Assert.True(FSO.CheckFileExist(dir + "b.txt"));
			// After the move, dir holds b.txt and an empty sub, so the flat count is 1. Adding
			// sub/c.txt makes the recursive count 2.
			Assert.Equal(1, new FSO().GetDirFilesCount(dir, false));
			FSO.WriteStringFile(dir + "sub/c.txt", "");
			Assert.Equal(2, new FSO().GetDirFilesCount(dir, true));
			FSO.DeleteFile(dir + "b.txt");
			Assert.False(FSO.CheckFileExist(dir + "b.txt"));

			// Matching ignores case and the leading dot, and the list may be split by ';' or ','
			// with spaces around items.
			Assert.True(FSO.FindExtInExtList(".JPG", "gif; jpg,png"));
			Assert.False(FSO.FindExtInExtList(".exe", "gif;jpg"));
			// Both slash kinds split segments, and the last segment comes back even when it is a
			// file name.
			Assert.Equal("c.aspx", FSO.GetLastFolderName("\\a/b\\c.aspx"));
			int total = 0;
			// An allowed extension returns the target path inside dir, while an .aspx upload
			// throws.
			Assert.Equal(Path.Combine(dir, "a.doc"), FSO.VerifyUpFile(Upload("a.doc"), dir, ref total));
			Assert.Throws<Exception>(() => FSO.VerifyUpFile(Upload("a.aspx"), dir, ref total));
			// Four folders of 4, 1-2, 1-2 and 1-3 digits, then the name with its space removed, an
			// underscore and 18 digits before the extension.
			Assert.Matches(@"^\d{4}\\\d{1,2}\\\d{1,2}\\\d{1,3}\\myfile_\d{18}\.txt$", FSO.BuildUploadFilePath("my file", ".txt"));
		}
	}
}
