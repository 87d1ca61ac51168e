/*
 * Reads and writes rows of the Advice table as AdviceEntity objects through static calls. Every
 * query takes its connection string from the ConnectionString app setting via ConfigHelper and
 * runs through CommonSql. Add, update and Delete report success when more than zero rows were
 * affected. The readers build SQL text, run it into a DataSet and map each DataRow with
 * GetEntityByDataRow, so a single-record lookup keeps only the first returned row.
 * GetEntityByClassTitle only matches rows with parentid 0, while GetHuifu lists the rows under a
 * given parentid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using EVNOTRA.Common;

namespace EVNOTRA.Advice
{
	public class AdviceModule
	{

		public AdviceModule()
		{
		}
				
		/// <summary>
		/// 由数据表中得到单个实例
		/// </summary>
		private static AdviceEntity  GetEntityByDataRow(DataRow datarow)
		{
			// A null row gives null rather than an empty entity. Every column read below must
			// exist in the row, because indexing a DataRow by a missing column name throws, so a
			// query that selects fewer than these ten fields cannot be mapped.
			if(datarow==null)
			{
				return null;
			}
			else
			{
				AdviceEntity entity=new AdviceEntity();
				entity.id=DataFormat.FormatInt32(datarow["id"]);
entity.userid=DataFormat.FormatInt32(datarow["userid"]);
entity.parentid=DataFormat.FormatInt32(datarow["parentid"]);
entity.username=DataFormat.FormatString(datarow["username"]);
entity.title=DataFormat.FormatString(datarow["title"]);
entity.content=DataFormat.FormatString(datarow["content"]);
entity.classtitle=DataFormat.FormatString(datarow["classtitle"]);
entity.pagehref=DataFormat.FormatString(datarow["pagehref"]);
entity.filepath=DataFormat.FormatString(datarow["filepath"]);
entity.recordtime=DataFormat.FormatDateTime(datarow["recordtime"]);
return entity;

			}
		}
		
		/// <summary>
		/// 添加一个实例，并返回成功与否
		/// </summary>
		public static bool Add(AdviceEntity entity) 
		{ 
			// Only an exactly empty title is rejected; a null title or one made of spaces passes
			// this check.
			if(entity.title=="")
				return false;
			// Each column and each placeholder is appended with a trailing comma, and TrimRightDot
			// runs on the text before each closing parenthesis is added.
			string sql="";
			sql+="insert into Advice";
			sql+="(";
            sql+="[userid],";
            sql+="[parentid],";
            sql+="[username],";
            sql+="[title],";
            sql+="[content],";
            sql+="[classtitle],";
			sql+="[pagehref],";	
			sql+="[filepath],";	
			sql+="[recordtime],";	
			sql=StringLib.TrimRightDot(sql);
			sql+=")";
			sql+="values";
			sql+="(";
            sql+="@userid,";
            sql+="@parentid,";
            sql+="@username,";
            sql+="@title,";
            sql+="@content,";
            sql+="@classtitle,";
			sql+="@pagehref,";	
			sql+="@filepath,";	
			sql+="@recordtime,";	
			sql=StringLib.TrimRightDot(sql);
			sql+=")";

			// Parameters are bound to placeholders by name, so their order here can differ from
			// the column order; the indexes used below follow this array, not the SQL.
			SqlParameter[] parms={
			 new SqlParameter("@userid",SqlDbType.Int),
 new SqlParameter("@username",SqlDbType.NVarChar),
 new SqlParameter("@title",SqlDbType.NVarChar),
 new SqlParameter("@content",SqlDbType.NVarChar),
 new SqlParameter("@classtitle",SqlDbType.NVarChar),
 new SqlParameter("@pagehref",SqlDbType.NVarChar),
 new SqlParameter("@filepath",SqlDbType.NVarChar),
 new SqlParameter("@recordtime",SqlDbType.DateTime),
 new SqlParameter("@parentid",SqlDbType.Int)
			                     };
			parms[0].Value=DataFormat.FormatInt32(entity.userid,0);
parms[1].Value=DataFormat.FormatString(entity.username,"");
parms[2].Value=DataFormat.FormatString(entity.title,"");
parms[3].Value=DataFormat.FormatString(entity.content,"");
parms[4].Value=DataFormat.FormatString(entity.classtitle,"");
parms[5].Value=DataFormat.FormatString(entity.pagehref,"");
parms[6].Value=DataFormat.FormatString(entity.filepath,"");
// The stored time is always the moment of insertion, and entity.recordtime is ignored.
parms[7].Value=DateTime.Now;
			parms[8].Value=DataFormat.FormatInt32(entity.parentid,0);
            int rowsAffected=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),sql,parms);
			if(rowsAffected>0)
			{
				return true;
			}
			else
			{
				return false;
			}
	    }
		
		/// <summary>
		/// 根据属性，更新记录，并返回成功与否
		/// </summary>
		public static bool update(AdviceEntity entity) 
		{ 
				// Every column except parentid and id is rewritten, so this method cannot move a
				// record under a different parent.
				string sql="";
				sql+="update Advice set ";
				sql+="[userid]=@userid,";
				sql+="[username]=@username,";
				sql+="[title]=@title,";
				sql+="[content]=@content,";
				sql+="[classtitle]=@classtitle,";
				sql+="[pagehref]=@pagehref,";
				sql+="[filepath]=@filepath,";
sql+="[recordtime]=@recordtime,";

				sql=StringLib.TrimRightDot(sql);
				sql+=" where id=@id";
				SqlParameter[] parms={
										 new SqlParameter("@id",SqlDbType.Int),
										 new SqlParameter("@userid",SqlDbType.Int),
				 new SqlParameter("@username",SqlDbType.NVarChar),
				 new SqlParameter("@title",SqlDbType.NVarChar),
				 new SqlParameter("@content",SqlDbType.NVarChar),
				 new SqlParameter("@classtitle",SqlDbType.NVarChar),
				 new SqlParameter("@pagehref",SqlDbType.NVarChar),
				 new SqlParameter("@filepath",SqlDbType.NVarChar),
				 new SqlParameter("@recordtime",SqlDbType.DateTime)
					  };
					  // Unlike Add, the values go through the one-argument format calls with no
					  // explicit defaults, and recordtime comes from the entity instead of the
					  // clock.
					  parms[0].Value=DataFormat.FormatInt32(entity.id);
				parms[1].Value=DataFormat.FormatInt32(entity.userid);
parms[2].Value=DataFormat.FormatString(entity.username);
parms[3].Value=DataFormat.FormatString(entity.title);
parms[4].Value=DataFormat.FormatString(entity.content);
parms[5].Value=DataFormat.FormatString(entity.classtitle);
parms[6].Value=DataFormat.FormatString(entity.pagehref);
parms[7].Value=DataFormat.FormatString(entity.filepath);
parms[8].Value=DataFormat.FormatDateTime(entity.recordtime);
				string connstr=System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"].ToString();
				// Returns false when no row has the given id.
				int rowsAffected=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),sql,parms);
				if(rowsAffected>0)
				{
					return true;
				}
				else
				{
					return false;
				}
		}


		/// <summary>
		/// 根据Id删除数据表中对应的实例
		/// </summary>
		public static bool Delete(int id)
		{
			// An id of 0 is rejected before any query runs.
			if(id==0)
				return false;

			string sql="delete  Advice  where id="+id.ToString();
			int rowsAffected=DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),sql);
			if(rowsAffected>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Checks whether a different record already uses the title. The row with the given id is
		/// excluded, so when record 7 is edited its own title does not count, and an id that no row
		/// has checks the whole table.
		/// </summary>
		public static bool isExistByTitle(string title,int id)
		{
			string sql="select * from Advice where  title=@title and id<>"+id.ToString();
			SqlParameter[] parms={
			 new SqlParameter("@title",SqlDbType.NVarChar)};
			parms[0].Value=title;
			return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnExists(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),sql,parms);
		}

		/// <summary>
		/// 返回满足条件的数据的记录数
		/// </summary>
		public static int GetRecordNumByCondition(string where)
		{

			// The where text is passed on to CommonSql unchanged.
			return DataAccess.CommonSql.GetRecordNumByCondition(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"Advice",where);
		}
		
		/// <summary>
		/// 得到单个的实例
		/// </summary>
		public static AdviceEntity GetEntity(int id)
		{
			string sql="select * from Advice where id="+id.ToString();
			return GetEntityBySql(sql);
		}
		public static AdviceEntity GetEntityByClassTitle(string ClassTitle)
		{
			// Single quotes in the class title are doubled so they fit inside the quoted literal.
			// When several top-level rows match, the one with the earliest recordtime wins because
			// only the first row is kept.
			string sql="select * from Advice where parentid=0 and ClassTitle='"+ClassTitle.ToString().Replace("'","''")+"' order by recordtime asc";
			return GetEntityBySql(sql);
		}

		public static AdviceEntity[] GetHuifu(int parentid)
		{
			// Returns every row under the given parentid, oldest first, as an array that is empty
			// when there are none.
			string sql="select * from Advice where parentid="+parentid.ToString()+"  order by recordtime asc";
			return GetEntitysBySql(sql);
		}
		/// <summary>
		/// 得到记录集的实例
		/// </summary>
		public static AdviceEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
		{
			//得到查询数据库的SQL语句
			string strsql=PageSql.GetPageSql("Advice",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
			//根据SQL语句,得到返回的实例
			return GetEntitysBySql(strsql);


		}


		//根据SQL语句,得到返回的实例
		private static AdviceEntity GetEntityBySql(string strsql)
		{
			DataSet ds= DataAccess.CommonSql.ExecuteSqlReturnDataSet(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql);
			// Returns the mapped first row of the first table, or null when the query found no
			// rows.
			if(ds.Tables[0].Rows.Count>0)
			{
				return GetEntityByDataRow(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
			
		}
		public static AdviceEntity[] GetEntitysBySql(string strsql)
		{
			//根据SQL语句,得到数据集
			DataSet ds=DataAccess.CommonSql.ExecuteSqlReturnDataSet(Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql);
			// A missing DataSet gives null, while a query with no rows gives an empty array, so
			// callers must tell the two apart.
			if(ds!=null)
			{
				//得到记录集的长度
				int len=ds.Tables[0].Rows.Count;

				//定义用于返回数据的数组
				AdviceEntity[] entitys=new AdviceEntity[len] ;

				if(len>0)
				{
					for(int i=0;i<len;i++)
					{
						entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]) ;
					}
				}

				//释放DataSet对象（不能清除相关SqlCommand对象的参数）
				ds.Dispose();

				//返回数据
				return entitys;
			}
			else
			{
				return null;
			}
		}
	}
}
