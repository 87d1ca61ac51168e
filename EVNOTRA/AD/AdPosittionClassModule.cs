/*
 * Reads and writes advertising-position category rows in systb_AdPositionClass, which form a tree
 * through each row's parentid, with 0 treated as top level. Inserts, updates and deletes run
 * stored procedures and return the text of their @result output parameter. Reads build SQL text
 * and turn result rows into entities through one shared row mapper. The tree helpers walk parent
 * links with one GetEntity query per level, both to build a title path and to refuse a new parent
 * that would close a loop. Every query uses the ConnectionString configuration value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.DataAccess;
using EVNOTRA.Common;
using EVNOTRA.Dictionary;

namespace EVNOTRA.AD
{
	/// <summary>
	/// 类名：AdPosittionClassModule
	/// </summary>
	public class AdPosittionClassModule
	{
		public AdPosittionClassModule()
		{}
		
		#region 数据访问
		/// <summary>
		/// Returns null for a null row, otherwise a new entity filled from eleven columns read by
		/// name. DataRow throws ArgumentException when a column name is absent from the table, so
		/// any query fed through here must return all of these columns, including a paged query
		/// with a custom SelectFieldName.
		/// </summary>
		private static AdPosittionClassEntity GetEntityByDataRow(DataRow datarow)
		{ 
			AdPosittionClassEntity myEntity =null;
			if(datarow!=null)
             {
myEntity = new AdPosittionClassEntity();  
				         myEntity.id = DataFormat.FormatInt32(datarow["id"]);
				         myEntity.parentid = DataFormat.FormatInt32(datarow["parentid"]);
				         myEntity.title = DataFormat.FormatString(datarow["title"]);
				         myEntity.content = DataFormat.FormatString(datarow["content"]);
				         myEntity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);
				         myEntity.record_orgid = DataFormat.FormatInt32(datarow["record_orgid"]);
				         myEntity.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);
				         myEntity.record_status = DataFormat.FormatInt32(datarow["record_status"]);
				         myEntity.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);
				         myEntity.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);
				         myEntity.record_updatetime = DataFormat.FormatDateTime(datarow["record_updatetime"]);
			}
    	 	return myEntity;
		}
		
        /// <summary>
        /// 增加广告位类别
        /// </summary>
        public static string Add(AdPosittionClassEntity entity)
        {
            // The entries are filled by index below, so the array order is the contract: inserting
            // a parameter shifts every later index, including the output slot.
            SqlParameter[] cmdParms = new SqlParameter[]{
					new SqlParameter("@id", SqlDbType.Int),
					new SqlParameter("@parentid", SqlDbType.Int),
					new SqlParameter("@title", SqlDbType.NVarChar),
					new SqlParameter("@content", SqlDbType.NVarChar),
					new SqlParameter("@record_memid", SqlDbType.Int),
					new SqlParameter("@record_orgid", SqlDbType.Int),
					new SqlParameter("@record_userid", SqlDbType.Int),
					new SqlParameter("@record_status", SqlDbType.Int),
					new SqlParameter("@record_deleted", SqlDbType.Int),
					new SqlParameter("@record_createtime", SqlDbType.DateTime),
					new SqlParameter("@record_updatetime", SqlDbType.DateTime),
					new SqlParameter("@result",SqlDbType.NVarChar, 200) };
			cmdParms[0].Value =DataFormat.FormatInt32(entity.id);
			cmdParms[1].Value =DataFormat.FormatInt32(entity.parentid);
			cmdParms[2].Value =DataFormat.FormatString(entity.title);
			cmdParms[3].Value =DataFormat.FormatString(entity.content);
			cmdParms[4].Value =DataFormat.FormatInt32(entity.record_memid);
			cmdParms[5].Value =DataFormat.FormatInt32(entity.record_orgid);
			cmdParms[6].Value =DataFormat.FormatInt32(entity.record_userid);
			cmdParms[7].Value =DataFormat.FormatInt32(entity.record_status);
			cmdParms[8].Value =DataFormat.FormatInt32(entity.record_deleted);
			cmdParms[9].Value =DataFormat.FormatDateTime(entity.record_createtime);
			cmdParms[10].Value =DataFormat.FormatDateTime(entity.record_updatetime);
               // @result is the only output parameter, and the 11 passed next matches its position
               // in the array; Delete passes 1 for the same reason.
               cmdParms[11].Direction = ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_AdPositionClass_insert",11, cmdParms);
        }
		/// <summary>
		/// 更新广告位类别
		/// </summary>
		public static string update(AdPosittionClassEntity entity)
		{
			//上级不能是本类别或其下级，否则 GetPath 沿环递归不止
			for (AdPosittionClassEntity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entity.id) return "上级类别不能是本类别或其下级类别";
            // Reached only when the walk up from the proposed parent never meets this id. For
            // example, moving 5 under 7 while 7's parent is 5 visits 7, then 5, and returns the
            // message instead. The walk stops at the first id with no row, so it relies on the
            // stored ancestors ending somewhere.
            SqlParameter[] cmdParms = new SqlParameter[]{
					new SqlParameter("@id", SqlDbType.Int),
					new SqlParameter("@parentid", SqlDbType.Int),
					new SqlParameter("@title", SqlDbType.NVarChar),
					new SqlParameter("@content", SqlDbType.NVarChar),
					new SqlParameter("@record_memid", SqlDbType.Int),
					new SqlParameter("@record_orgid", SqlDbType.Int),
					new SqlParameter("@record_userid", SqlDbType.Int),
					new SqlParameter("@record_status", SqlDbType.Int),
					new SqlParameter("@record_deleted", SqlDbType.Int),
					new SqlParameter("@record_createtime", SqlDbType.DateTime),
					new SqlParameter("@record_updatetime", SqlDbType.DateTime),
					new SqlParameter("@result",SqlDbType.NVarChar, 200) };
			cmdParms[0].Value =DataFormat.FormatInt32(entity.id);
			cmdParms[1].Value =DataFormat.FormatInt32(entity.parentid);
			cmdParms[2].Value =DataFormat.FormatString(entity.title);
			cmdParms[3].Value =DataFormat.FormatString(entity.content);
			cmdParms[4].Value =DataFormat.FormatInt32(entity.record_memid);
			cmdParms[5].Value =DataFormat.FormatInt32(entity.record_orgid);
			cmdParms[6].Value =DataFormat.FormatInt32(entity.record_userid);
			cmdParms[7].Value =DataFormat.FormatInt32(entity.record_status);
			cmdParms[8].Value =DataFormat.FormatInt32(entity.record_deleted);
			cmdParms[9].Value =DataFormat.FormatDateTime(entity.record_createtime);
			cmdParms[10].Value =DataFormat.FormatDateTime(entity.record_updatetime);
               cmdParms[11].Direction = ParameterDirection.Output;
			// Uses the same parameter layout and output index as Add and differs only in the
			// procedure name, so a change to one array must be made in the other as well.
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_AdPositionClass_update",11, cmdParms);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public static string Delete(int id)
		{
            SqlParameter[] cmdParms = new SqlParameter[]{
					new SqlParameter("@id", SqlDbType.Int),
					new SqlParameter("@result",SqlDbType.NVarChar, 200) };
			cmdParms[0].Value =id;
               cmdParms[1].Direction = ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_AdPositionClass_delete",1, cmdParms);

		}

		/// <summary>
		/// 记录总个数
		/// </summary>
		/// <returns></returns>
		public static int GetRecordNumByCondition(string where )
		{
			// The where text is passed on unchanged to CommonSql, together with the table name.
			return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"),"systb_AdPositionClass",where);
		}

		#endregion  ExtensionMethod

		#region 分类列表

		/// <summary>
		/// 得到一个实体
		/// </summary>
		public static AdPosittionClassEntity GetEntity(int id)
		{
			// Because the parameter is an int, only digits and a possible minus sign reach the SQL
			// text. Returns null when no row has this id, which is also how the parent walks in
			// update and ChangeParentId stop.
			string strsql="select * from systb_AdPositionClass where id="+id.ToString();
			return GetEntityBySql(strsql);

		}


		/// <summary>
		/// 返回所有的记录
		/// </summary>
		public static AdPosittionClassEntity[] GetAllEntitys()
		{
			string strsql="select * from systb_AdPositionClass";
			return GetEntitysBySql(strsql);
		}


		/// <summary>
		/// 返回指定数量的记录
		/// </summary>
		public static AdPosittionClassEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
		{
			// PageSql.GetPageSql builds the paging query from these arguments. The rows still go
			// through GetEntityByDataRow, so SelectFieldName must cover every mapped column.
			string strsql=PageSql.GetPageSql("systb_AdPositionClass",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
			return GetEntitysBySql(strsql);
		}

		#endregion
		
		#region  执行简单SQL语句
		/// <summary>
		/// Maps only the first row returned and gives null when the query returns no rows.
		/// </summary>
		public static AdPosittionClassEntity GetEntityBySql(string strsql)
		{ 
			return GetEntityBySql(strsql,null);
		}
		
		
		public static  AdPosittionClassEntity GetEntityBySql(string strsql,params SqlParameter[] cmdParms)
		{
			AdPosittionClassEntity myEntity=null;
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);
			if(ds.Tables[0].Rows.Count>0)
			{
				myEntity = GetEntityByDataRow(ds.Tables[0].Rows[0]);
			}	
			return myEntity;
		}


       

		public static AdPosittionClassEntity[] GetEntitysBySql(string strsql)
		{
			return GetEntitysBySql(strsql,null);
		}
		
		/// <summary>
		/// Returns an empty array for zero rows and null only when CommonSql returns no DataSet.
		/// The DataSet is disposed after every row has been mapped.
		/// </summary>
		public static AdPosittionClassEntity[] GetEntitysBySql(string strsql,params SqlParameter[] cmdParms)
		{
			 
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);
			if (ds != null)
			{
				int intResultCount=ds.Tables[0].Rows.Count;
				AdPosittionClassEntity[] entitys=new AdPosittionClassEntity[intResultCount];
				if(intResultCount > 0)
				{
					for(int i=0;i<intResultCount;i++)
					{
						entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
					}
				}
			   ds.Dispose();
				return entitys;
			}
			else
			{
				return  null;
			}
		}

		#endregion

		#region  树型处理 方法


		/// <summary>
		/// 查询是否有存在的子类
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static Boolean IsHaveChild(int id)
		{
			Boolean myIsHave=false;
			// True when GetChilds finds at least one row whose parentid equals id.
			AdPosittionClassEntity[] myArrayChild=GetChilds(id);
			if(myArrayChild.Length>0)
			{
				myIsHave=true;
			}
			return myIsHave;
		}

		/// <summary>
		/// 通过父类的id，查子类
		/// 返回AdPosittionClass具体的分类对象
		/// </summary>
		/// 
		public static AdPosittionClassEntity[] GetChilds(int id)
		{
			// Returns direct children only; deeper levels need further calls with each child's id.
			// Passing 0 lists the rows stored with parentid 0.
			string strsql="select * from systb_AdPositionClass where  parentid="+id.ToString()+"";
			return GetEntitysBySql(strsql);
		}


		#endregion

		#region 分类目录移动

		/// <summary>
		/// 改变上级ID
		/// </summary>
		/// <param name="entityid"></param>
		/// <param name="newparentid"></param>
		/// <returns></returns>
		public static Boolean ChangeParentId(int entityid,int newparentid)
		{
			//上级不能是本类别或其下级，否则 GetPath 沿环递归不止
			for (AdPosittionClassEntity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entityid) return false;
			// Runs only after the same ancestor walk as update. Returns true when at least one row
			// changed, so an unknown entityid gives false, just like a rejected move.
			string strsql="update systb_AdPositionClass set parentid="+newparentid.ToString()+" where id="+entityid.ToString()+"";
			int rows=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			if(rows>0)
			{
				return true;
			}
			else
			{
				return false;		
			}
		}

		#endregion

		#region 生成index字段

		/// <summary>
		/// Builds the path by recursing up to the top-level ancestor and joining titles with '-'.
		/// For example, id 3 titled C under id 2 titled B under 0 gives GetPath(2) + '-C', which is
		/// 'B-C'. Id 0 gives '[顶级]', and an id with no row gives an empty string.
		/// </summary>
		public static string GetPath(int entityid)
		{
			if(entityid==0)
			{
				return "[顶级]";
			}
			else
			{
				AdPosittionClassEntity m=GetEntity(entityid);
				if(m==null)return "";
				if(m.parentid!=0)
				{
					return GetPath(m.parentid)+"-"+m.title;
				}
				else
				{
					return m.title;
				}
			}
		}		
		#endregion 

		#region   小工具

		/// <summary>
		/// Turns a comma-separated id list into the titles of those rows. Blank input, or exactly
		/// '0', returns an empty string without running a query.
		/// </summary>
		public static string GetTitlesByIds(string ids)
		{
			if(ids.Trim().Length==0)return "";
			if(ids=="0")return "";
			ids=StringLib.TrimRightDot(ids);
			string[] idParts=ids.Split(',');
			// Each part is reparsed as an integer, and any part that does not parse becomes 0. So
			// '3, x,5' becomes '3,0,5', and only integers are spliced into the IN list.
			for(int i=0;i<idParts.Length;i++)
			{
				int idValue;
				idParts[i]=int.TryParse(idParts[i].Trim(),out idValue)?idValue.ToString():"0";
			}
			ids=string.Join(",",idParts);
			string strsql="select title from systb_AdPositionClass where id in("+ids+")";
			return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"),strsql,0);
		}


		#endregion

	}
}
