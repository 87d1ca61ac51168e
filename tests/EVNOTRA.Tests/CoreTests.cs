/*
 * Runs the CommonSql data-access helpers and the Advice and SingleTxt modules against the database
 * named by the ConnectionString setting. Titles come from Unique, so lookups by title touch only
 * this run's rows. The CommonSql tests cover plain and parameterised SQL, scalars, readers,
 * datasets, stored procedures with output parameters, connection release and transactions. The
 * module tests go through add, lookup, update, paging and delete, including replies that hang
 * under a thread by parentid.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Advice;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using Xunit;

namespace EVNOTRA.Tests
{
	public class CoreTests
	{
		static readonly string Conn = ConfigHelper.GetConfigString("ConnectionString");
		/// <summary>
		/// prefix plus 10 hex characters of a new Guid.
		/// </summary>
		static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }
		/// <summary>
		/// Sets the SQL type explicitly, so values such as DBNull.Value or long text go in with the
		/// intended type instead of an inferred one.
		/// </summary>
		static SqlParameter P(string name, SqlDbType type, object value) { SqlParameter p = new SqlParameter(name, type); p.Value = value; return p; }

		[Fact]
		public void CommonSql_QueriesScalarsReadersAndProcedures()
		{
			Assert.True(CommonSql.CheckDbExist(Conn));
			string t = Unique("sql-");
			// 5000 characters check that long nvarchar content is stored whole. The reader below
			// reads back the full length.
			int id = CommonSql.ExecuteInsertSqlReturnNewId(Conn, "insert into Advice([title],[content]) values(@t,@c)",
				P("@t", SqlDbType.NVarChar, t), P("@c", SqlDbType.NVarChar, new string('长', 5000)));
			Assert.True(id > 0);
			Assert.Equal(t, CommonSql.GetObject(Conn, "select title from Advice where id=" + id));
			// The upper-cased title still finds the row, so the test expects the comparison to
			// ignore case.
			Assert.Equal(id, CommonSql.GetObject(Conn, "select id from Advice where title=@t", P("@t", SqlDbType.NVarChar, t.ToUpper())));
			Assert.Null(CommonSql.GetObject(Conn, "select title from Advice where id=-1"));
			// Other rows may exist, so the assertion only requires a maximum of at least id.
			Assert.True(CommonSql.GetMaxID(Conn, "Advice", "id") >= id);
			Assert.Equal(1, CommonSql.GetRecordNumByCondition(Conn, "Advice", "title='" + t + "'"));
			Assert.True(CommonSql.ExecuteSqlReturnExists(Conn, "select * from Advice where id=" + id));
			Assert.False(CommonSql.ExecuteSqlReturnExists(Conn, "select id from Advice where title=@t and id<>" + id, P("@t", SqlDbType.NVarChar, t)));
			Assert.Equal(1, CommonSql.ExecuteSqlReturnRowsAffected(Conn, "update Advice set userid=@u, recordtime=@d where id=" + id,
				P("@u", SqlDbType.Int, 7), P("@d", SqlDbType.DateTime, new DateTime(2020, 5, 6, 7, 8, 9))));
			using (SqlDataReader dr = CommonSql.ExecuteSqlReturnSqlDataReader(Conn, "select userid,recordtime,content from Advice where id=" + id))
			{
				Assert.True(dr.Read());
				Assert.Equal(7, dr.GetInt32(0));
				Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), dr.GetDateTime(1));
				Assert.Equal(5000, dr.GetString(2).Length);
			}
			DataSet ds = CommonSql.ExecuteSqlReturnDataSet(Conn, "select * from Advice where title=@t", P("@t", SqlDbType.NVarChar, t));
			Assert.Equal(id, ds.Tables[0].Rows[0]["id"]);
			CommonSql.ExecuteInsertSqlReturnNewId(Conn, "insert into Advice([title]) values('" + t + "b')");
			// Column index 1 picks title. The values are joined with commas in the query's id
			// order.
			Assert.Equal(t + "," + t + "b", CommonSql.ExecuteSqlReturnColumnStrings(Conn, "select id,title from Advice where title like '" + t + "%' order by id", 1));

			int pid = CommonSql.ExecuteInsertSqlReturnNewId(Conn, "insert into systb_SingleTxt([title]) values('" + t + "')");
			SqlParameter[] parms = { P("@id", SqlDbType.Int, pid), P("@title", SqlDbType.NVarChar, t), P("@content", SqlDbType.Text, "x"),
				new SqlParameter("@result", SqlDbType.NVarChar, 200) };
			parms[3].Direction = ParameterDirection.Output;
			// 3 is the index of the output parameter @result, and the helper returns its value.
			Assert.Equal("保存成功", CommonSql.RunProReturnString(Conn, "sysusp_SingleTxt_update", 3, parms));
			Assert.Equal("x", CommonSql.GetObject(Conn, "select content from systb_SingleTxt where id=" + pid));
			parms[1].Value = DBNull.Value;
			// A null title makes the procedure fail, and both helpers surface that failure as an
			// exception.
			Assert.ThrowsAny<Exception>(() => CommonSql.RunProReturnString(Conn, "sysusp_SingleTxt_update", 3, parms));
			Assert.ThrowsAny<Exception>(() => CommonSql.RunPro(Conn, "sysusp_SingleTxt_update", parms));
			// With one pooled connection and a two-second timeout, the second loop pass can open a
			// connection only if every disposed reader and every failed call released its own. A
			// leak would make it time out.
			string one = Conn + ";Max Pool Size=1;Connect Timeout=2";
			for (int i = 0; i < 2; i++)
			{
				using (SqlDataReader dr = CommonSql.ExecuteSqlReturnSqlDataReader(one, "select id from Advice where id=" + id)) Assert.True(dr.Read());
				using (SqlDataReader dr = CommonSql.ExecuteSqlReturnSqlDataReader(one, "select id from Advice where id=@id", P("@id", SqlDbType.Int, id))) Assert.True(dr.Read());
				using (SqlDataReader dr = CommonSql.RunProReturnSqlDataReader(one, "sysusp_SingleTxt_update", new IDataParameter[] { P("@id", SqlDbType.Int, pid), P("@title", SqlDbType.NVarChar, t) })) Assert.False(dr.Read());
				Assert.ThrowsAny<Exception>(() => CommonSql.RunProReturnSqlDataReader(one, "sysusp_SingleTxt_update", new IDataParameter[] { P("@id", SqlDbType.Int, pid), P("@title", SqlDbType.NVarChar, DBNull.Value) }));
			}
			int rows;
			// The return value is the new site's id, checked against the table. rows is not used.
			int site = CommonSql.RunProReturnRowsAffected(Conn, "UrlWatchSite_insert", new IDataParameter[] { P("@title", SqlDbType.NVarChar, t) }, out rows);
			Assert.Equal(site, CommonSql.GetObject(Conn, "select id from UrlWatchSite where title='" + t + "'"));
		}

		[Fact]
		public void CommonSql_TransactionRollsBackWholeListOnFailure()
		{
			string t = Unique("tx-");
			int id = CommonSql.ExecuteInsertSqlReturnNewId(Conn, "insert into Advice([title],[userid]) values('" + t + "',1)");
			ArrayList list = new ArrayList();
			list.Add("update Advice set userid=2 where id=" + id);
			list.Add("update Advice set userid=no_such_column where id=" + id);
			// The second statement names a missing column, so the whole list rolls back and userid
			// stays 1.
			Assert.ThrowsAny<Exception>(() => CommonSql.ExecuteSqlTran(Conn, list));
			Assert.Equal(1, CommonSql.GetObject(Conn, "select userid from Advice where id=" + id));
			list.RemoveAt(1);
			list.Add("update Advice set content='done' where id=" + id);
			CommonSql.ExecuteSqlTran(Conn, list);
			Assert.Equal(2, CommonSql.GetObject(Conn, "select userid from Advice where id=" + id));
			// OrderedDictionary keeps insertion order: setting 3 then multiplying by 10 gives 30,
			// and the reverse order would give 3. Each step gets its own SqlParameter, since one
			// parameter cannot sit in two commands' collections at once.
			OrderedDictionary steps = new OrderedDictionary();
			steps.Add("update Advice set userid=3 where id=@id", new SqlParameter[] { P("@id", SqlDbType.Int, id) });
			steps.Add("update Advice set userid=userid*10 where id=@id", new SqlParameter[] { P("@id", SqlDbType.Int, id) });
			CommonSql.ExecuteSqlTran(Conn, steps);
			Assert.Equal(30, CommonSql.GetObject(Conn, "select userid from Advice where id=" + id));
		}

		[Fact]
		public void Advice_ThreadsAndReplies()
		{
			string t = Unique("adv-"), c = Unique("cls-");
			AdviceEntity e = new AdviceEntity();
			e.title = t; e.classtitle = c; e.content = "问题"; e.username = "u";
			Assert.True(AdviceModule.Add(e));
			// Add answers false for an empty title.
			Assert.False(AdviceModule.Add(new AdviceEntity { title = "" }));
			AdviceEntity top = AdviceModule.GetEntityByClassTitle(c);
			Assert.Equal(t, top.title);
			Assert.True(AdviceModule.isExistByTitle(t, 0));
			// The second argument excludes that id, so the title's only row no longer counts.
			Assert.False(AdviceModule.isExistByTitle(t, top.id));
			top.content = "改过";
			Assert.True(AdviceModule.update(top));
			Assert.Equal("改过", AdviceModule.GetEntity(top.id).content);

			AdviceEntity reply = new AdviceEntity { title = t + "re", classtitle = c, parentid = top.id };
			Assert.True(AdviceModule.Add(reply));
			AdviceEntity[] replies = AdviceModule.GetHuifu(top.id);
			Assert.Single(replies);
			Assert.Equal(top.id, replies[0].parentid);
			// Adding a reply with the same classtitle still leaves the thread's first post as the
			// class's entry.
			Assert.Equal(top.id, AdviceModule.GetEntityByClassTitle(c).id);
			Assert.Equal(2, AdviceModule.GetRecordNumByCondition("classtitle='" + c + "'"));

			TestWeb.Request();
			// Page size 1, page 2, order flag 0 gives the second of the two rows, the reply.
			AdviceEntity[] page = AdviceModule.GetEntitys("*", 1, 2, "id", 0, "classtitle='" + c + "'");
			Assert.Equal(replies[0].id, page[0].id);
			Assert.True(AdviceModule.Delete(replies[0].id));
			// Id 0 matches no row, so Delete answers false.
			Assert.False(AdviceModule.Delete(0));
			Assert.Empty(AdviceModule.GetHuifu(top.id));
		}

		[Fact]
		public void SingleTxt_GetOrCreateUpdateAndContent()
		{
			string t = Unique("关于");
			// A missing title gets a row created whose content is the title followed by 的内容.
			Assert.Equal(t + "的内容", SingleTxtModule.GetContentByTitleOutoCreate(t));
			// The upper-cased title finds the row just made rather than creating a second one.
			int id = SingleTxtModule.GetIdByTitleOutoCreate(t.ToUpper());
			Assert.Equal(SingleTxtModule.GetEntityByTitle(t).id, id);
			SingleTxtEntity e = SingleTxtModule.GetEntity(id);
			e.content = "新内容";
			Assert.StartsWith("保存成功", SingleTxtModule.update(e));
			Assert.Equal("新内容", SingleTxtModule.GetContent(id));
			// Null content is saved and read back as "", as is the content of a missing id.
			e.content = null;
			Assert.Equal("保存成功", SingleTxtModule.update(e));
			Assert.Equal("", SingleTxtModule.GetContent(id));
			Assert.Equal("", SingleTxtModule.GetContent(-1));
		}
	}
}
