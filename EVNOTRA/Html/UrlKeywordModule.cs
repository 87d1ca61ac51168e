/*
 * Static data access for the UrlKeyword table, using the configured "ConnectionString" on every
 * call. Writes go through stored procedures, which return their outcome in the output parameter
 * @result. Reads run SQL text through CommonSql, and each returned row is turned into a
 * UrlKeywordEntity by GetEntityByDataRow.
 */
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.Dictionary;
namespace EVNOTRA.Html
{
	/// <summary>
	/// UrlKeywordModule 的摘要说明。
	/// </summary>
	public class UrlKeywordModule
	{
		public UrlKeywordModule()
		{
		}
		#region private method
 
		/// <summary>
		/// Copies the id, url, keyword and two timestamp columns through DataFormat, which converts
		/// each column value to its field type. A null row gives null.
		/// </summary>
		private static  UrlKeywordEntity GetEntityByDataRow(DataRow datarow)
		{
		  if(datarow==null)
		  {return null;}

		  UrlKeywordEntity entity=new UrlKeywordEntity();

				entity.id=DataFormat.FormatInt32(datarow["id"]);
				entity.url=DataFormat.FormatString(datarow["url"]);   
				entity.keyword=DataFormat.FormatString(datarow["keyword"]);   
				entity.record_createtime=DataFormat.FormatDateTime(datarow["record_createtime"]);   
				entity.record_updatetime=DataFormat.FormatDateTime(datarow["record_updatetime"]);   
			
				return entity;
		}
		#endregion

		#region insert
		/// <summary>
		/// 插入数据
		/// </summary>
		/// <param name="entity">数据实体</param>
		public static string Add(UrlKeywordEntity entity)
		{
		  SqlParameter[] cmdParms=new SqlParameter[]{
				new SqlParameter("@url",SqlDbType.NVarChar)
				,new SqlParameter("@keyword",SqlDbType.NVarChar)
				,new SqlParameter("@result",SqlDbType.NVarChar,200)
				};

				// After the two values are assigned, k is 2, which is the index of @result. That
				// index is passed to RunProReturnString along with the array.
				int k=0;   

				cmdParms[k].Value=DataFormat.FormatString(entity.url);   
				k++;   
				cmdParms[k].Value=DataFormat.FormatString(entity.keyword);   
				k++;   

			 	// @result is the only output parameter; its value is what this method returns.
			 	cmdParms[k].Direction=ParameterDirection.Output;

			return DataAccess.CommonSql.RunProReturnString(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"), "UrlKeyword_insert" ,k, cmdParms);   
		}
		#endregion
		#region update
		/// <summary>
		/// 更新数据
		/// </summary>
		/// <param name="entity">数据实体</param>
		public static string update(UrlKeywordEntity entity)
		{
		  SqlParameter[] cmdParms=new SqlParameter[]{
				new SqlParameter("@id",SqlDbType.Int)
				,new SqlParameter("@url",SqlDbType.NVarChar)
				,new SqlParameter("@keyword",SqlDbType.NVarChar)
				,new SqlParameter("@result",SqlDbType.NVarChar,200)
				,null
				};

				int k=0;   

				cmdParms[k].Value=DataFormat.FormatInt32(entity.id);   
				k++;   
				cmdParms[k].Value=DataFormat.FormatString(entity.url);   
				k++;   
				cmdParms[k].Value=DataFormat.FormatString(entity.keyword);   
				k++;   

			 	cmdParms[k].Direction=ParameterDirection.Output;
	     
			return DataAccess.CommonSql.RunProReturnString(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"), "UrlKeyword_update" ,k, cmdParms);   
		}
		#endregion

		#region delete

		/// <summary>
		/// 根据ID删除数据
		/// </summary>
		/// <param name="id">ID</param>
		public static string Delete(int id)
		{
		  SqlParameter[] cmdParms=new SqlParameter[]{
			new SqlParameter("@id",SqlDbType.Int),
		    new SqlParameter("@result",SqlDbType.NVarChar,200)
		  };
		  // The 1 passed below is the index of the @result output parameter, matching the k
		  // argument used in Add and update.
		  cmdParms[0].Value=id;	
		  cmdParms[1].Direction=ParameterDirection.Output;

		  return DataAccess.CommonSql.RunProReturnString(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"UrlKeyword_delete",1,cmdParms);
		}
		#endregion
		#region public
		public static int GetRecordNumByCondition(string where)
		{
		 // The where text is handed to CommonSql as given, so it must be a valid SQL condition for
		 // the UrlKeyword table.
		 return DataAccess.CommonSql.GetRecordNumByCondition(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"UrlKeyword",where);
		}

		public static UrlKeywordEntity GetEntity(int id)
		{
		 // The id is an int, so only digits and an optional minus sign are concatenated into the
		 // query.
		 string strsql="select * from UrlKeyword where id="+id.ToString();
		 return GetEntityBySql(strsql);
		}
		//根据Url获取Entity
		public static UrlKeywordEntity GetEntityByUrl(string url)
		{
			string strsql="select * from UrlKeyword where url=@url";
			// The URL goes in as a SQL parameter, and a null URL is sent as an empty string. If
			// several rows share the URL, only the first row returned is used.
			return GetEntityBySql(strsql,new SqlParameter("@url",url==null?"":url));
		}

		public static string GetKeyWordByUrl(string url)
		{
			// Returns "" both when no row matches and when the matching row's keyword converts to
			// "".
			UrlKeywordEntity entity=GetEntityByUrl(url);
			if(entity!=null)
				return entity.keyword;
			return "";
		}

		public static UrlKeywordEntity[] GetAllEntitys()
		{
		 string strsql="select * from UrlKeyword";
		 return GetEntitysBySql(strsql);
		}
		public static UrlKeywordEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
		{
		 // The paging SQL is built by PageSql, with the field list, sort field and where text
		 // inserted as SQL fragments.
		 string strsql=PageSql.GetPageSql("UrlKeyword",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
		 return GetEntitysBySql(strsql);
		}

		public static UrlKeywordEntity GetEntityBySql(string strsql)
		{
		 // Passes a null parameter array, so the query runs with no SQL parameters.
		 return GetEntityBySql(strsql,null); 
		}
		public static UrlKeywordEntity GetEntityBySql(string strsql, params SqlParameter[]  cmdParms)
		{
		 DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms); 
 
		 // Only the first row is mapped; any further rows are ignored. An empty result gives null.
		 if(ds.Tables[0].Rows.Count>0)
		 {
				return GetEntityByDataRow(ds.Tables[0].Rows[0]);
		 }
		 else
		 {
				return null;
		 }
		}
		 
		public static UrlKeywordEntity[] GetEntitysBySql(string strsql)
		{
		 return GetEntitysBySql(strsql,null); 
		}
		public static UrlKeywordEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
		{
		 DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);  
		 // A null DataSet gives null, while a query with no rows gives an empty array. The DataSet
		 // is disposed once its rows have been copied into entities.
		 if(ds!=null)
		 {
				int iCount=ds.Tables[0].Rows.Count;
				UrlKeywordEntity[] entitys=new UrlKeywordEntity[iCount];
				if(iCount>0)
				{
				 for(int i=0;i<iCount;i++) 
				 {
					 entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]);
				 }
				}
				ds.Dispose();
		 return entitys;
		 }
		 else
		 {
		 return null;
		 }
		}
		 
		#endregion
	}
}
