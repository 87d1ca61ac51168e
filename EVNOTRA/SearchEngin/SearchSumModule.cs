/*
 * Provides read-only access to the SearchSum table through CommonSql with the configured
 * "ConnectionString". Each returned row becomes a SearchSumEntity holding its id, SearchWord and
 * Num columns.
 */
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.Dictionary;
namespace EVNOTRA.SearchEngin
{
	/// <summary>
	/// SearchSumModule 的摘要说明。
	/// </summary>
	public class SearchSumModule
	{
		#region private method
 
		/// <summary>
		/// A null row gives null. Each column is converted through DataFormat, into int for id and
		/// Num and into string for SearchWord.
		/// </summary>
		private static  SearchSumEntity GetEntityByDataRow(DataRow datarow)
		{
		  if(datarow==null)
		  {return null;}

		  SearchSumEntity entity=new SearchSumEntity();

				entity.id=DataFormat.FormatInt32(datarow["id"]);
				entity.SearchWord=DataFormat.FormatString(datarow["SearchWord"]);   
				entity.Num=DataFormat.FormatInt32(datarow["Num"]);   
			
				return entity;
		}
		#endregion

		#region public
		public static int GetRecordNumByCondition(string where)
		{
		 return DataAccess.CommonSql.GetRecordNumByCondition(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),"SearchSum",where);
		}

		public static SearchSumEntity GetEntity(int id)
		{
		 // The id is an int, so only its digits and sign are concatenated into the SQL text.
		 string strsql="select * from SearchSum where id="+id.ToString();
		 return GetEntityBySql(strsql);
		}
		public static SearchSumEntity[] GetAllEntitys()
		{
		 string strsql="select * from SearchSum";
		 return GetEntitysBySql(strsql);
		}
		public static SearchSumEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
		{
		 // The table name is fixed to SearchSum, and the remaining arguments are passed straight
		 // to PageSql for it to build the paged query.
		 string strsql=PageSql.GetPageSql("SearchSum",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
		 return GetEntitysBySql(strsql);
		}

		public static SearchSumEntity GetEntityBySql(string strsql)
		{
		 return GetEntityBySql(strsql,null); 
		}
		public static SearchSumEntity GetEntityBySql(string strsql, params SqlParameter[]  cmdParms)
		{
		 DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms); 
 
		 // Only the first row of the first table is mapped, and an empty result gives null.
		 if(ds.Tables[0].Rows.Count>0)
		 {
				return GetEntityByDataRow(ds.Tables[0].Rows[0]);
		 }
		 else
		 {
				return null;
		 }
		}
		 
		public static SearchSumEntity[] GetEntitysBySql(string strsql)
		{
		 return GetEntitysBySql(strsql,null); 
		}
		public static SearchSumEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
		{
		 DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);  
		 // A null DataSet gives null, while a query with no rows gives an empty array. The DataSet
		 // is disposed after its rows have been copied.
		 if(ds!=null)
		 {
				int iCount=ds.Tables[0].Rows.Count;
				SearchSumEntity[] entitys=new SearchSumEntity[iCount];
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
