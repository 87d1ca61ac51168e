/*
 * Builds SQL Server paging query strings with TOP but does not run them. One overload skips
 * earlier pages by excluding their ids with NOT IN; the other compares the sort field with the max
 * or min of the earlier rows. Both write the SQL to the current request's trace, so they need an
 * HttpContext.
 */
using System;
using System.Web;

namespace EVNOTRA.Common
{
	/// <summary>
	/// PageSql 的摘要说明。
	/// </summary>
	public class PageSql
	{
		public PageSql()
		{

		}


		/// <summary>
		/// 执行分页查询
		/// </summary>
		/// <param name="TableName">多表联合查询表集</param>
		/// <param name="strGetFields">需要返回的列</param>
		/// <param name="PageSize">页尺寸</param>
		/// <param name="PageIndex">页码</param>
		/// <param name="orderfldName">排序的字段</param>
		/// <param name="OrderType">排序规则</param>
		/// <param name="strWhere">查询条件(注意: 不要加where)</param>
		/// <param name="id">形如"detail.id"句柄</param>
		public static string GetPageSql(string TableName
			,string strGetFields
			,int PageSize
			,int PageIndex
			,string orderfldName
			,int OrderType
			,string strWhere
			,string id)
		{
			string strSQL="";
			string fldOrders="";
			// A blank condition becomes 1=1 so the text after where, and before and, stays valid;
			// a null strWhere throws on Trim.
			if(strWhere.Trim()==""){strWhere=" 1=1 ";}
			if(id==""){id="id";	}
			// Any nonzero OrderType sorts descending; 0 sorts ascending.
			if(OrderType!=0)
				fldOrders=" order by [" + orderfldName + "] desc";
			else
				fldOrders=" order by [" + orderfldName + "] asc";
				
			if (PageIndex == 1)
				strSQL = "select top " + PageSize.ToString() + " " +   strGetFields + " from [" + TableName + "] where " + strWhere + " " + fldOrders;
			else
			{
				// Example: PageSize 10 and PageIndex 3 select the top 10 rows whose id is not
				// among the first 20 rows in the same order.
				string tmpStr="  " + id + " not in ( ";
				tmpStr += "select top " + Convert.ToString(PageSize*(PageIndex-1)) + " " + id + " from [" + TableName + "] where " + strWhere + " " + fldOrders;
				tmpStr += " ) ";
				strSQL = "select top " + PageSize.ToString() + " " +   strGetFields + " from [" + TableName + "] where " + tmpStr + " and " + strWhere + " " + fldOrders;
			}
			HttpContext.Current.Trace.Write(strSQL);
			return strSQL ;
		}

		public static string GetPageSql(string TableName
			,string strGetFields
			,int PageSize
			,int PageIndex
			,string orderfldName
			,int OrderType
			,string strWhere)
		{
			string strSQL="";
			string tmpStr="";	//初始降序标记
			string orderType="";	//初始降序标记
			if(OrderType!=0)
			{
				// Descending pages continue below the smallest sort value of the earlier rows, and
				// ascending pages continue above the largest. This relies on the sort field not
				// repeating across a page boundary.
				tmpStr="<(select min";
				orderType=" order by [" + orderfldName + "] desc";
			}
			else
			{
				tmpStr=">(select max";
				orderType=" order by [" + orderfldName + "] asc";
			}
			if(strWhere.Trim()==""){strWhere=" 1=1 ";}

			if (PageIndex == 1)
				strSQL = "select top " + PageSize.ToString() + " " +   strGetFields + " from [" + TableName + "] where " + strWhere + " " + orderType;
			else
				strSQL = "select top " + PageSize.ToString() + " " +   strGetFields + " from [" + TableName + "] where [" + orderfldName + "]" + tmpStr + "([" + orderfldName + "]) from (select top " + Convert.ToString((PageIndex - 1) * PageSize) + " [" + orderfldName + "] from [" + TableName + "] where " + strWhere + " " + orderType + ") as tblTmp) and " + strWhere + " " + orderType;
			HttpContext.Current.Trace.Write(strSQL);
			return strSQL ;
		}
		

	}
}
