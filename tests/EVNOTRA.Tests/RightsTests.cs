/*
 * Tests the database-backed Org, Right, Role, User and Log modules through their static Module
 * calls against the configured connection string. Each test tags its titles with Key() so that its
 * like-conditions and lookups pick out this run's rows. User tests insert rows directly and build
 * the "User" cookie that the current-user code reads through TestWeb.Request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Logs, organisations, rights, roles, the current user and user look-ups.</summary>
	public class RightsTests
	{
		/// <summary>
		/// Eight hex characters taken from a new GUID.
		/// </summary>
		static string Key() { return Guid.NewGuid().ToString("N").Substring(0, 8); }
		static string Conn { get { return ConfigHelper.GetConfigString("ConnectionString"); } }

		/// <summary>Title lists come back in the table's order.</summary>
		static string[] Sorted(string csv)
		{
			// Sorting both sides ordinally makes the comparison independent of the order the table
			// returns.
			string[] a = csv.Split(',');
			Array.Sort(a, StringComparer.Ordinal);
			return a;
		}

		static int NewId(string result)
		{
			// The prefix is five characters including the comma, so "保存成功,42" gives 42.
			Assert.StartsWith("保存成功,", result);
			return int.Parse(result.Substring(5));
		}

		static int AddOrg(string name, int parentid)
		{
			Org.Entity e = new Org.Entity();
			e.org_name_cn = name; e.parentid = parentid; e.address = "addr";
			// Org's Add returns the new id as a bare number string, unlike Right and Role.
			return int.Parse(Org.Module.Add(e));
		}

		[Fact]
		public void Org_TreeAddUpdatePathTitlesDelete()
		{
			string k = Key();
			Org.Entity bad = new Org.Entity();
			bad.org_name_cn = "";
			// An empty org_name_cn is refused with a message instead of an id.
			Assert.Equal("中文简称不能为空", Org.Module.Add(bad));
			int head = AddOrg("Head" + k, 0), branch = AddOrg("Branch" + k, head);

			Org.Entity b = Org.Module.GetEntity(branch);
			Assert.Equal("addr", b.address);
			b.contract_name = "Li"; b.org_name_cn = "East" + k;
			Assert.Equal("", Org.Module.update(b));
			Assert.Equal("Li", Org.Module.GetEntity(branch).contract_name);
			// The path joins titles from the root down with "-".
			Assert.Equal("Head" + k + "-East" + k, Org.Module.GetPath(branch));
			Assert.True(Org.Module.IsRoot(head));
			Assert.True(Org.Module.IsHaveChild(head));
			Assert.Equal(Sorted("Head" + k + ",East" + k), Sorted(Org.Module.GetTitlesByIds(head + "," + branch)));
			// Any non-numeric id in the list makes the whole result empty.
			Assert.Equal("", Org.Module.GetTitlesByIds(head + ",x"));
			// The parent int.MaxValue does not exist; the path still ends with the org's own
			// title.
			Assert.EndsWith(k + "Orphan", Org.Module.GetPath(AddOrg(k + "Orphan", int.MaxValue)));

			TestWeb.Request();
			// The like-condition matches only names ending in k: Head and East, not the orphan.
			// Branch coming first shows that 1 sorts by id descending.
			Org.Entity[] page = Org.Module.GetEntitys("*", 10, 1, "id", 1, "org_name_cn like '%" + k + "'");
			Assert.Equal(branch, page[0].id);
			// Moving head under its own child is refused.
			Assert.False(Org.Module.ChangeParentId(head, branch));   // not under its own child
			// Parent 0 makes branch a root, after which head has no child.
			Assert.True(Org.Module.ChangeParentId(branch, 0));
			Assert.False(Org.Module.IsHaveChild(head));
			// Success is an empty string.
			Assert.Equal("", Org.Module.Delete(branch));
			Assert.Null(Org.Module.GetEntity(branch));
		}

		static int AddRight(string title, int parentid)
		{
			Right.Entity e = new Right.Entity();
			e.title = title; e.parentid = parentid; e.content = "c";
			return NewId(Right.Module.Add(e));
		}

		[Fact]
		public void Right_TreeLookupsDelete()
		{
			string k = Key();
			int users = AddRight("Users" + k, 0), edit = AddRight("EditUser" + k, users);

			Assert.Equal(edit, Right.Module.GetIDByTitle("EditUser" + k));
			Right.Entity e = Right.Module.GetEntityByTitle("EditUser" + k);
			e.title = "ChangeUser" + k;
			Assert.Equal("保存成功", Right.Module.update(e));
			Assert.Equal("Users" + k + "-ChangeUser" + k, Right.Module.GetPath(edit));
			Assert.Equal(edit, Assert.Single(Right.Module.GetChilds(users)).id);
			Assert.False(Right.Module.IsRoot(edit));
			Assert.Equal(Sorted("Users" + k + ",ChangeUser" + k), Sorted(Right.Module.GetTitlesByIds(users + "," + edit)));
			Assert.Equal("", Right.Module.GetTitlesByIds(users + ",x"));
			TestWeb.Request();
			// Both rights match the title condition.
			Assert.Equal(2, Right.Module.GetEntitys("*", 5, 1, "id", 0, "title like '%" + k + "'").Length);

			// A right cannot be moved under its own child.
			Assert.False(Right.Module.ChangeParentId(users, edit));   // not under its own child
			Assert.Equal("OK!", Right.Module.Delete(edit));
			// After deletion, looking up the title gives 0.
			Assert.Equal(0, Right.Module.GetIDByTitle("ChangeUser" + k));
			Assert.Equal(0, Right.Module.GetRecordNumByCondition("id=" + edit));
		}

		static int AddRole(string title, string allow, string forbid)
		{
			Role.Entity e = new Role.Entity();
			e.title = title; e.content = "c";
			return NewId(Role.Module.Add(e, allow, forbid));
		}

		[Fact]
		public void Role_RightsRecordedAndChecked()
		{
			string k = Key();
			int read = AddRight("Read" + k, 0), write = AddRight("Write" + k, 0), drop = AddRight("Drop" + k, 0);
			// The editor role allows read and write and forbids drop; the admin role allows drop.
			int editor = AddRole("Editor" + k, read + "," + write, drop.ToString());
			int admin = AddRole("Admin" + k, drop.ToString(), "");

			Role.Entity r = Role.Module.GetEntity(editor);
			Assert.Equal(read + "," + write, r.AllowRightsIDS);
			// The allowed list holds ids, while ForbiddenRights holds titles.
			Assert.Equal("Drop" + k, r.ForbiddenRights);
			// The table name is passed in lower case here and in upper case further down.
			Assert.Equal(drop.ToString(), Right.Module.GetRightsIds("systb_role", admin, true));
			// Right.Module's check finds Drop through the admin role even though the editor
			// forbids it. Role.Module's check below lets the forbid win for the same pair of
			// roles.
			Assert.True(Right.Module.CheckIsHaveRight("SYSTB_ROLE", editor + "," + admin, "Drop" + k, false));
			// A non-numeric id in the list makes the check false.
			Assert.False(Right.Module.CheckIsHaveRight("SYSTB_ROLE", editor + ",x", "Drop" + k, false));

			Assert.True(Role.Module.CheckIsHaveRight(editor.ToString(), "Write" + k));
			Assert.False(Role.Module.CheckIsHaveRight(editor.ToString(), "Drop" + k));
			Assert.True(Role.Module.CheckIsHaveRight(admin.ToString(), "Drop" + k));
			Assert.False(Role.Module.CheckIsHaveRight(editor + "," + admin, "Drop" + k));
			Assert.False(Role.Module.CheckIsHaveRight("", "Read" + k));

			r.parentid = admin;
			// The update replaces the allowed rights with write alone and clears the forbidden
			// ones. r's ForbiddenRightsIDS is rewritten to match.
			Assert.Equal("保存成功", Role.Module.update(r, write.ToString(), ""));
			Assert.False(Role.Module.CheckIsHaveRight(editor.ToString(), "Read" + k));
			Assert.Equal("", r.ForbiddenRightsIDS);
			Assert.Equal("Admin" + k + "-Editor" + k, Role.Module.GetPath(editor));
			Role.Entity orphan = new Role.Entity();
			orphan.title = "Orphan" + k; orphan.content = "c"; orphan.parentid = int.MaxValue;
			Assert.EndsWith("Orphan" + k, Role.Module.GetPath(NewId(Role.Module.Add(orphan, "", ""))));
			// A trailing comma in the id list is accepted.
			Assert.Equal(Sorted("Admin" + k + ",Editor" + k), Sorted(Role.Module.GetTitlesByIds(admin + "," + editor + ",")));
			Assert.False(Role.Module.ChangeParentId(admin, editor));   // not under its own child
			Assert.Equal("删除成功", Role.Module.Delete(editor));
			Assert.Null(Role.Module.GetEntity(editor));
			// Deleting the role also leaves no rights rows for it.
			Assert.Equal("", Right.Module.GetRightsIds("SYSTB_ROLE", editor, true));
		}

		static int AddUser(string name, string realName)
		{
			// Inserts a user with memid 5 and returns the new id.
			return CommonSql.ExecuteInsertSqlReturnNewId(Conn,
				"insert into systb_user([UserName],[UserRealNameCn],[RegEmail],[memid]) values(@n,@r,@e,5)",
				new SqlParameter("@n", name), new SqlParameter("@r", realName), new SqlParameter("@e", name + "@mail.example"));
		}

		/// <summary>
		/// The cookie carries the fields the current-user code reads; the name is URL-encoded.
		/// </summary>
		static HttpCookie Cookie(int id, string name)
		{
			HttpCookie c = new HttpCookie("User");
			c.Values["UserId"] = id.ToString();
			c.Values["UserName"] = HttpUtility.UrlEncode(name);
			c.Values["memid"] = "5";
			c.Values["Role"] = "2";
			return c;
		}

		[Fact]
		public void User_FromCookieAndLookups()
		{
			string k = Key();
			int id = AddUser("admin", "管理员" + k);
			int role = AddRole("Staff" + k, "", "");
			CommonSql.ExecuteSqlReturnRowsAffected(Conn, "insert into systb_roledata(roleid,tablename,tableid) values(" + role + ",'SYSTB_USER'," + id + ")");

			TestWeb.Request(cookie: Cookie(id, "admin"));
			User.UserCookieStruct u = User.UserCookieStruct.GetEntity;
			Assert.Equal(id, u.UserId);
			Assert.Equal("admin", u.UserName);
			Assert.True(u.isAdmin);
			Assert.Equal(5, u.memid);
			Assert.Equal(2, u.Role);
			// The cookie sets no organisation, so orgid is 0.
			Assert.Equal(0, u.orgid);

			User.Entity e = User.Module.GetEntityById(u.UserId);
			Assert.Equal("admin@mail.example", e.RegEmail);
			Assert.True(e.IsAdmin);
			// The role ids and titles come from the systb_roledata row inserted above.
			Assert.Equal(role.ToString(), e.rolesIDS);
			Assert.Equal("Staff" + k, e.rolesTitles);
			Assert.Equal("管理员" + k, User.Module.GetUserRealNameCn(id));
			// An unknown id gives an empty name and a null entity.
			Assert.Equal("", User.Module.GetUserRealNameCn(-1));
			Assert.Null(User.Module.GetEntityById(-1));

			// A request without a cookie gives the default user: id 0, empty name, not admin.
			TestWeb.Request();
			Assert.Equal(0, User.UserCookieStruct.GetEntity.UserId);
			Assert.Equal("", User.UserCookieStruct.GetEntity.UserName);
			Assert.False(User.UserCookieStruct.GetEntity.isAdmin);
		}

		[Fact]
		public void Log_SaveListClearAndPageView()
		{
			string k = Key();
			int id = AddUser("u" + k, "张" + k);
			TestWeb.Request(cookie: Cookie(id, "u" + k));
			// The two-argument form takes the user from the cookie and prefixes the content with
			// the real name and a full-width comma. The three-argument form stores the name it is
			// given.
			Log.Module.SaveLog(Log.Enum.LogType.用户登陆, "login " + k);
			Log.Module.SaveLog(Log.Enum.LogType.用户修改密码, "other", "pwd " + k);

			string where = "logContent like '%" + k + "'";
			Assert.Equal(2, Log.Module.GetRecordNumByCondition(where));
			Log.Entity[] logs = Log.Module.GetEntitys("*", 10, 1, "id", 0, where);
			Assert.Equal("张" + k + "，login " + k, logs[0].logContent);
			// The two log types are stored as 1 and 5.
			Assert.Equal(1, DataFormatInt(logs[0].logtype));
			Assert.Equal("u" + k, logs[0].logusername);
			Assert.Equal(id, logs[0].loguserid);
			Assert.Equal(5, logs[0].record_memid);
			Log.Entity second = Log.Module.GetEntity(logs[1].id);
			Assert.Equal("other", second.logusername);
			Assert.Equal(5, DataFormatInt(second.logtype));

			// clear removes every log row, so the count is at least this test's two.
			Assert.True(Log.Module.clear() >= 2);
			Assert.Equal(0, Log.Module.GetRecordNumByCondition(""));

			Log.PageView.WriteViewLog("http://site.example/" + k, "http://ref.example/");
			Assert.Equal(1, CommonSql.GetRecordNumByCondition(Conn, "systb_viewlog", "url='http://site.example/" + k + "' and urlrefer='http://ref.example/'"));
		}

		static int DataFormatInt(object o) { return EVNOTRA.Common.DataFormat.FormatInt32(o); }
	}
}
