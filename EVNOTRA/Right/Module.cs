/*
 * Reads and writes permission records in systb_Right, a tree in which each row points to its
 * parent through parentid and 0 means no parent. Inserts, updates and deletes go through stored
 * procedures that report through a text @result. Reads build SQL text, load a DataSet through
 * CommonSql and map rows with GetEntityByDataRow. GetPath and the ancestor checks walk upward with
 * one query per node. The last three methods read systb_rightdata, which ties rights to records of
 * other tables by upper-cased table name, record id and a type of 1 for allow or 0 for forbid;
 * Role.Module builds its permission check on CheckIsHaveRight.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace EVNOTRA.Right
{
	public class Module
	{
		/// <summary>
		/// 按 DataRow 转换成 Entity 对象
		/// </summary>
		/// <param name="datarow">DataRow</param>
		private static Entity GetEntityByDataRow(DataRow datarow)
		{
			if(datarow==null)
			{
				return null;
			}
			Entity entity=new Entity();
			// Columns are read by name, so any query whose rows reach here must return id,
			// parentid, title and content; a narrower SelectFieldName in GetEntitys makes the
			// DataRow indexer throw.
			entity.id=EVNOTRA.Common.DataFormat.FormatInt32(datarow["id"]);
			entity.parentid=EVNOTRA.Common.DataFormat.FormatInt32(datarow["parentid"]);
			entity.title=EVNOTRA.Common.DataFormat.FormatString(datarow["title"]);
			entity.content=EVNOTRA.Common.DataFormat.FormatString(datarow["content"]);
			return entity;
		}

		/// <summary>
		/// 增加
		/// </summary>
		public static string Add(Entity entity)
		{
			// rows does double duty: it indexes the slot being filled, and after three increments
			// it equals 3, the index of @result, which is passed to RunProReturnString as its
			// count argument. A new input parameter needs a larger array and must go before
			// @result so the count still points at it.
			int rows=0;
			SqlParameter[] prams=new SqlParameter[4];
			prams[rows]=new SqlParameter("@parentid",SqlDbType.Int);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatInt32(entity.parentid);
			rows++;
			prams[rows]=new SqlParameter("@title",SqlDbType.NVarChar);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatString(entity.title);
			rows++;
			prams[rows]=new SqlParameter("@content",SqlDbType.NVarChar);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatString(entity.content);
			rows++;
			// Only @result is an output, and its size of 200 caps the text the procedure can
			// report.
			prams[rows]=new SqlParameter("@result",SqlDbType.NVarChar,200);
			prams[rows].Direction=ParameterDirection.Output;
			return EVNOTRA.DataAccess.CommonSql.RunProReturnString(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"sysusp_right_insert" ,rows,prams);
		}
		/// <summary>
		/// 修改
		/// </summary>
		public static string update(Entity entity)
		{
			//上级不能是本权限或其下级，否则 GetPath 沿环递归不止
			for (Entity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entity.id) return "上级权限不能是本权限或其下级权限";
			// Reached only when the upward walk from the new parent ends at an id with no row
			// without meeting entity.id. Example: moving id 5 under 8 whose chain is 8, 3, then
			// parentid 0 passes; if 8's parent were 5, the loop would return the message before
			// any write.
			int rows=0;
			SqlParameter[] prams=new SqlParameter[5];
			// Same layout as Add with @id in front, so rows ends at 4, again the index of @result.
			prams[rows]=new SqlParameter("@id",SqlDbType.Int);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatInt32(entity.id);
			rows++;
			prams[rows]=new SqlParameter("@parentid",SqlDbType.Int);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatInt32(entity.parentid);
			rows++;
			prams[rows]=new SqlParameter("@title",SqlDbType.NVarChar);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatString(entity.title);
			rows++;
			prams[rows]=new SqlParameter("@content",SqlDbType.NVarChar);
			prams[rows].Value=EVNOTRA.Common.DataFormat.FormatString(entity.content);
			rows++;
			prams[rows]=new SqlParameter("@result",SqlDbType.NVarChar,200);
			prams[rows].Direction=ParameterDirection.Output;
			return EVNOTRA.DataAccess.CommonSql.RunProReturnString(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"sysusp_right_update" ,rows,prams);
		}
		/// <summary>
		/// 删除
		/// </summary>
		/// <returns>"出现数据库错误：[消息内容]"或"OK!"</returns>
		public static string Delete(int id)
		{
			// The count is fixed at 1 by hand, matching @result at index 1 as in Add and update.
			SqlParameter[] prams=new SqlParameter[2];
			prams[0]	 =new SqlParameter("@id",SqlDbType.Int);
			prams[1]	 =new SqlParameter("@result",SqlDbType.NVarChar,200);
			prams[0].Value=id;
			prams[1].Direction=ParameterDirection.Output;
			return EVNOTRA.DataAccess.CommonSql.RunProReturnString(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"sysusp_right_delete" ,1,prams);
		}
		/// <summary>
		/// 统计记录数
		/// </summary>
		public static int GetRecordNumByCondition(string where)
		{
			// The where text is forwarded unchanged to CommonSql together with the table name.
			return EVNOTRA.DataAccess.CommonSql.GetRecordNumByCondition(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"systb_Right" ,where);
		}
		/// <summary>
		/// 按记录ID返回对象
		/// </summary>
		public static Entity GetEntity(int id)
		{
			// id is an int, so concatenation can only add digits and an optional minus sign to the
			// SQL.
			string strSql="select * from systb_Right where id="+id.ToString();
			return GetEntityBySql(strSql);
		}
		/// <summary>
		/// 按标题返回对象
		/// </summary>
		public static Entity GetEntityByTitle(string title)
		{
			// The title is bound as a parameter and matched exactly; when several rows share a
			// title, GetEntityBySql keeps only the first one returned.
			string strSql="select * from systb_Right where title=@title";
			SqlParameter[] prams={new SqlParameter("@title",title)};
			return GetEntityBySql(strSql,prams);
		}

		/// <summary>
		/// 按标题返回ID
		/// </summary>
		public static int GetIDByTitle(string title)
		{
			// 0 stands for no match, the same value the tree uses for no parent.
			Entity entity=GetEntityByTitle(title);
			if(entity==null)
			{
				return 0;
			}
			else
				return entity.id;
		}
		/// <summary>
		/// 按条件返回对象集
		/// </summary>
		public static Entity[] GetEntitys(string SelectFieldName,int PageSize, int PageIndex, string orderfldName,int OrderType,string strWhere)
		{
			string strSql=EVNOTRA.Common.PageSql.GetPageSql("systb_Right",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType ,strWhere);
			return GetEntitysBySql(strSql);
		}
		/// <summary>
		/// 按SQL语句返回Entity对象，动态SQL语句
		/// </summary>
		public static Entity GetEntityBySql(string strsql)
		{
			return GetEntityBySql(strsql,null);
		}
		/// <summary>
		/// 按SQL语句返回Entity对象，带参数SQL语句
		/// </summary>
		public static Entity GetEntityBySql(string strsql,params SqlParameter[] cmdParams)
		{
			DataSet ds=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString") , strsql,cmdParams);
			// Only the first row is mapped; extra rows are ignored and an empty result gives null.
			if(ds.Tables[0].Rows.Count>0)
			{
				return GetEntityByDataRow(ds.Tables[0].Rows[0]);
			}
			else
				return null;
		}

		/// <summary>
		/// 按SQL语句返回Entity对象集合
		/// </summary>
		public static Entity[] GetEntitysBySql(string strsql)
		{
			return GetEntitysBySql(strsql,null);
		}
		/// <summary>
		/// 按SQL语句返回Entity对象集合
		/// </summary>
		public static Entity[] GetEntitysBySql(string strsql,params SqlParameter[] cmdParams)
		{
			DataSet ds=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString") , strsql,cmdParams);
			// An empty result gives a zero-length array, not null; null comes back only when
			// CommonSql yields no DataSet.
			if(ds!=null)
			{
				int rows=ds.Tables[0].Rows.Count;
				Entity[] entitys=new Entity[rows];
				if(rows>0)
				{
					for(int i=0;i<rows;i++)
					{
						entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]);
					}
				}
				// Entities hold their own field values, so the DataSet can be disposed before they
				// are returned.
				ds.Dispose();//关闭
				return entitys;
			}
			else	
			{
				return null;
			}
		}
		/// <summary>
		/// 是否是根节点
		/// </summary>
		public static bool IsRoot(int id)
		{
			// The id must name an existing row: GetEntity returns null for an unknown id, and
			// reading parentid from it would throw.
			if(GetEntity(id).parentid==0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 判断是否存在子节点
		/// </summary>
		public static bool IsHaveChild(int id)
		{
			if(GetChilds(id).Length>0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 取子节点
		/// </summary>
		public static Entity[] GetChilds(int id)
		{
			string strSql="select * from systb_right where "
				+" parentid="+id.ToString();
			return GetEntitysBySql(strSql);
		}

		/// <summary>
		/// 按ID修改其父结点ParentID
		/// </summary>
		/// <param name="entityid"></param>
		/// <param name="newparentid"></param>
		/// <returns></returns>
		public static bool ChangeParentId(int entityid,int newparentid)
		{
			//上级不能是本权限或其下级，否则 GetPath 沿环递归不止
			for (Entity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entityid) return false;
			// The update runs only after the ancestor walk, so a move that would close a loop
			// never reaches the table.
			string strsql="update systb_right set parentid="+newparentid.ToString() +" where id="+entityid.ToString();
			int i=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql);
			// True when at least one row changed; an entityid that matches no row updates nothing
			// and gives false.
			if(i>0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 按Module的Id取得他的路接，递归
		/// </summary>
		/// <param name="entityid"></param>
		/// <returns></returns>
		public static string GetPath(int entityid)
		{
			// 0 is the top-level marker; a root's own path is just its title, since the recursion
			// stops at parentid 0 without adding the marker.
			if(entityid==0)
			{
				return "[顶级]";
			}
			else
			{
				Entity entity=GetEntity(entityid);
				// A missing record yields an empty string, so a chain broken at a missing parent
				// gives a result such as -Edit.
				if(entity==null) {return "";}
				if(entity.parentid!=0)
				{
					// Example: id 7 titled Edit has parent 3 titled Users whose parentid is 0;
					// GetPath(3) returns Users, so GetPath(7) returns Users-Edit.
					return GetPath(entity.parentid)+"-"+entity.title;	//递归
				}
				else
				{
					return entity.title;
				}

			}
		}

		/// <summary>
		/// 按逗号隔开的ID组字符，返回相对应的标题组字符
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		public static string GetTitlesByIds(string ids)
		{
			// Empty input and the single id 0 both return an empty string without querying.
			if(ids.Trim().Length==0)
			{
				return "";
			}
			if(ids=="0")
			{
				return "";
			}
			ids=EVNOTRA.Common.StringLib.TrimRightDot(ids);
			foreach(char c in ids)
			{
				// Any character other than a digit, comma or space returns an empty string, since
				// ids is spliced into IN(...) as text; for 3,5,8 the query becomes select title
				// from systb_right where id in(3,5,8).
				if(!char.IsDigit(c) && c!=',' && c!=' ') {return "";}
			}
			string strsql="select title from systb_right where id in("+ids+")";
			return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,0);
		}


		/// <summary>
		/// 按记录ID返回权限ID组，例如AllowRightIds
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="TableRecordId"></param>
		/// <param name="TypeIsAllow"></param>
		/// <returns></returns>
		public static string GetRightsIds(string tablename,int TableRecordId,bool TypeIsAllow)
		{							
			// Type 1 selects allow links and 0 forbid links. The table name is trimmed,
			// upper-cased and has single quotes doubled, so systb_role is looked up as SYSTB_ROLE.
			int RightType=TypeIsAllow==true?1:0;
			string strsql;
			strsql="select rightid from systb_rightdata where"
				+" type="+RightType.ToString() 
				+" and tablename='"+ tablename.Trim().ToUpper().Replace("'","''") +"'"
				+" and tableid="+TableRecordId.ToString();
			return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,0);
		}

		/// <summary>
		/// 按表名id返回权限名组，例如AllowRight
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="TableRecordId"></param>
		/// <param name="TypeIsAllow"></param>
		/// <returns></returns>
		public static string GetRightsTitles(string tablename,int TableRecordId,bool TypeIsAllow)
		{							
			// Same filters as GetRightsIds, joined to systb_right to return titles in place of
			// ids.
			int RightType=TypeIsAllow==true?1:0;
			string strsql="select systb_right.title from  ";
				strsql+=" systb_rightdata inner join systb_right on  systb_right.id=systb_rightdata.RightID";
				strsql+=" where systb_rightdata.type="+RightType.ToString() ;
				strsql+=" and systb_rightdata.tablename='"+ tablename.Trim().ToUpper().Replace("'","''") +"'";
				strsql+=" and systb_rightdata.tableid="+TableRecordId.ToString();
			return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,0);
		}
		
		/// <summary>
		/// 按表名id返回是否存在权限名组
		/// example：Evnotra.Right.Module.CheckIsHaveRight("SYSTB_ROLE",RoleIdInString,"FORBID_TBSYSTB_ROLE1",false)
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="TableRecordIds"></param>
		/// <param name="rightname"></param>
		/// <param name="TypeIsAllow"></param>
		/// <returns></returns>
		public static bool CheckIsHaveRight(string tablename,string TableRecordIds,string rightname,bool TypeIsAllow)
		{							
			// An empty or non-numeric list returns false without querying, since TableRecordIds is
			// spliced into IN(...) as text.
			if(TableRecordIds.Trim().Length==0) return false;
			foreach(char c in TableRecordIds)
			{
				if(!char.IsDigit(c) && c!=',' && c!=' ') return false;
			}
			int RightType=TypeIsAllow==true?1:0;//1 allow 0 forbidden
			string strsql="select systb_right.title from  ";
				strsql+=" systb_rightdata inner join systb_right on  systb_right.id=systb_rightdata.RightID";
				strsql +=" where 1=1 ";
				// The right is matched by its title, with quotes doubled, not by its id.
				strsql+=" and systb_right.title='"+ rightname.ToString().Replace("'","''") +"'";
				strsql+=" and systb_rightdata.type="+RightType.ToString() ;
				strsql+=" and systb_rightdata.tablename='"+ tablename.Trim().ToUpper().Replace("'","''") +"'";
				strsql+=" and systb_rightdata.tableid in("+TableRecordIds+")";
			// Only existence matters, so one linked record among TableRecordIds is enough.
			// Example: ids 2,4 with type 0 and a forbid link on record 4 returns true.
			return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnExists(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql);
		}
	}
}
