/*
 * Logs search words to the SearchLog table and reads the log back. Both Add overloads call the
 * SearchLog_Insert stored procedure with the word and the IP from EVNOTRA.Common.Web.GetIP, then
 * return its @result output string. Reads run SQL text through CommonSql and map rows with
 * GetEntityByDataRow. There is no update or delete here, and neither insert sends a search time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.SearchEngin
{
    #region class SearchLogModule Extract by CommonSqlGenerator
    public class SearchLogModule
    {
        public SearchLogModule()
        {
        }
        #region 取实体信息
        /// <summary>
        /// Maps the four columns id, SearchWord, SearchIp and SearchTime. A null row gives null.
        /// </summary>
        private static SearchLogEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }

            SearchLogEntity entity = new SearchLogEntity();
            entity.id = EVNOTRA.Common.DataFormat.FormatInt32(datarow["id"]);
            entity.SearchWord = EVNOTRA.Common.DataFormat.FormatString(datarow["SearchWord"]);
            entity.SearchIp = EVNOTRA.Common.DataFormat.FormatString(datarow["SearchIp"]);
            entity.SearchTime = EVNOTRA.Common.DataFormat.FormatDateTime(datarow["SearchTime"]);
            return entity;
        }
        #endregion

        #region 插入记录

        /// <summary>
        /// A word that is empty or only whitespace returns the text "SearchWord is empty" without
        /// touching the database. Callers can tell this case from a procedure result only by
        /// comparing the returned text. A null word makes Trim throw, and a valid word is sent
        /// untrimmed.
        /// </summary>
        public static string Add(string SearchWord)
        {
            if (SearchWord.Trim() == "")
            {
                return "SearchWord is empty";
            }

            SqlParameter[] parameters = {					
						new SqlParameter("@SearchWord", SqlDbType.NVarChar),
						new SqlParameter("@SearchIp", SqlDbType.NVarChar),
						new SqlParameter("@result", SqlDbType.NVarChar,200)
			};


            // The two inputs bring para to 2, the index of @result.
            int para = 0;
			parameters[para].Value = SearchWord;
			para=para+1;			
			parameters[para].Value = EVNOTRA.Common.Web.GetIP();
            para = para + 1;
            parameters[para].Direction = ParameterDirection.Output;
			
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "SearchLog_Insert", para, parameters );
        }


        /// <summary>
        /// Only entity.SearchWord is used; SearchIp and SearchTime are ignored and the IP comes
        /// from GetIP. There is no blank-word check here, so an empty word still reaches the
        /// procedure.
        /// </summary>
        public static string Add(SearchLogEntity entity)
        {
			SqlParameter[] parameters = {					
						new SqlParameter("@SearchWord", SqlDbType.NVarChar),
						new SqlParameter("@SearchIp", SqlDbType.NVarChar),
						new SqlParameter("@result", SqlDbType.NVarChar,200)
			};
			
			
			int para=0;
			parameters[para].Value = DataFormat.FormatString(entity.SearchWord);
			para=para+1;			
			parameters[para].Value = EVNOTRA.Common.Web.GetIP();
			para=para+1;			
			parameters[para].Direction = ParameterDirection.Output;
			
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "SearchLog_Insert", para, parameters );
        }

        #endregion

        #region 返回记录总数
        /// <summary>
        /// Counts SearchLog rows matching the caller's where text.
        /// </summary>
        public static int GetRecordNumByCondition(string where)
        {
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "SearchLog", where);
        }
        #endregion

        #region 取单一实体信息
        public static SearchLogEntity GetEntity(int id)
        {
            string strsql = "select * from SearchLog where id=" + id.ToString();
            return GetEntityBySql(strsql);
        }

        /// <summary>
        /// Reads the whole log with no filter, so the result grows with every search logged.
        /// </summary>
        public static SearchLogEntity[] GetAllEntitys()
        {
            string strsql = "select * from SearchLog";
            return GetEntitysBySql(strsql);
        }

        /// <summary> 根据分页传入的参数获取实体数据集合 </summary>
        public static SearchLogEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // SelectFieldName must include the four mapped columns.
            string strPageSQLString = PageSql.GetPageSql("SearchLog", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strPageSQLString);
        }


        public static SearchLogEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// Only the first row is mapped. Returns null when the table is empty.
        /// </summary>
        public static SearchLogEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
                return null;
        }
        public static SearchLogEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        /// <summary>
        /// Returns null only when no DataSet comes back. Otherwise it returns an array the size of
        /// the row count, which may be zero-length.
        /// </summary>
        public static SearchLogEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds != null)
            {
                int count = ds.Tables[0].Rows.Count;
                SearchLogEntity[] entitys = new SearchLogEntity[count];
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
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
    #endregion
}
