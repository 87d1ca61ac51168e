/*
 * Keeps the UrlWatchPage list of watched URLs with their source titles. Writes go through the
 * UrlWatchPage_insert, _update and _delete stored procedures and return each procedure's @result
 * output string. Reads run SQL text through CommonSql and map each result row through
 * GetEntityByDataRow. FinishParse only stamps record_updatetime on a row, and that column is never
 * mapped back into the entity.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.SearchEngin;

namespace EVNOTRA.Html
{
    #region class UrlWatchPageModule Extract by CommonSqlGenerator
    public class UrlWatchPageModule
    {
        public UrlWatchPageModule()
        { 
        }
        #region 取实体信息
        /// <summary>
        /// Maps six columns. record_updatetime is not read, so the stamp FinishParse sets is not
        /// visible through these entities. A null row gives null, and any missing column makes the
        /// DataRow indexer throw.
        /// </summary>
        private static UrlWatchPageEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }

            UrlWatchPageEntity entity = new UrlWatchPageEntity();
            entity.Id = EVNOTRA.Common.DataFormat.FormatInt32(datarow["Id"]);
            entity.comefromtitle = EVNOTRA.Common.DataFormat.FormatString(datarow["comefromtitle"]);
            entity.url = EVNOTRA.Common.DataFormat.FormatString(datarow["url"]);
            entity.record_status = EVNOTRA.Common.DataFormat.FormatInt32(datarow["record_status"]);
            entity.record_deleted = EVNOTRA.Common.DataFormat.FormatInt32(datarow["record_deleted"]);
            entity.record_createtime = EVNOTRA.Common.DataFormat.FormatDateTime(datarow["record_createtime"]);
            return entity;
        }
        #endregion

        #region 插入记录

        /// <summary>
        /// Unlike the HtmlTagReferrense insert, this one sends Id and record_createtime from the
        /// entity. The procedure therefore receives whatever the caller set, including an Id of 0
        /// when it was never assigned.
        /// </summary>
        public static string Add(UrlWatchPageEntity entity)
        {
			SqlParameter[] parameters = {
						new SqlParameter("@Id", SqlDbType.Int),
						new SqlParameter("@comefromtitle", SqlDbType.NVarChar),
						new SqlParameter("@url", SqlDbType.NVarChar),
						new SqlParameter("@record_status", SqlDbType.Int),
						new SqlParameter("@record_deleted", SqlDbType.Int),
						new SqlParameter("@record_createtime", SqlDbType.DateTime),
						new SqlParameter("@result", SqlDbType.NVarChar,200)
};
						
			// The six inputs advance para to 6, the index of @result, which is then marked as
			// output and passed on.
			int para=0;
			parameters[para].Value = DataFormat.FormatInt32(entity.Id);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatString(entity.comefromtitle);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatString(entity.url);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatInt32(entity.record_status);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatInt32(entity.record_deleted);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatDateTime(entity.record_createtime);
			para=para+1;			
			parameters[para].Direction = ParameterDirection.Output;
			
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchPage_insert", para, parameters );
        }

        #endregion

        #region 更新记录
        /// <summary>
        /// Takes the same parameters in the same order as Add, so para again ends at 6; only the
        /// procedure name differs.
        /// </summary>
        public static string update(UrlWatchPageEntity entity)
        {
			SqlParameter[] parameters = {
						new SqlParameter("@Id", SqlDbType.Int),
						new SqlParameter("@comefromtitle", SqlDbType.NVarChar),
						new SqlParameter("@url", SqlDbType.NVarChar),
						new SqlParameter("@record_status", SqlDbType.Int),
						new SqlParameter("@record_deleted", SqlDbType.Int),
						new SqlParameter("@record_createtime", SqlDbType.DateTime),
						new SqlParameter("@result", SqlDbType.NVarChar,200)
};
						
			int para=0;
			parameters[para].Value = DataFormat.FormatInt32(entity.Id);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatString(entity.comefromtitle);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatString(entity.url);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatInt32(entity.record_status);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatInt32(entity.record_deleted);
			para=para+1;			
			parameters[para].Value = DataFormat.FormatDateTime(entity.record_createtime);
			para=para+1;			
			parameters[para].Direction = ParameterDirection.Output;
			
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchPage_update", para, parameters );
        }

        #endregion

        #region 删除记录
        public static string Delete(int id)
        {
            SqlParameter[] parameters = {					
				new SqlParameter("@id", SqlDbType.Int),
				new SqlParameter("@result", SqlDbType.NVarChar,200)
			};
			     
			parameters[0].Value = id;			
			parameters[1].Direction = ParameterDirection.Output;
			
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchPage_delete", 1, parameters );
        }
        #endregion
        
        #region 返回记录总数
        /// <summary>
        /// The where text reaches CommonSql as given, together with the UrlWatchPage table name.
        /// </summary>
        public static int GetRecordNumByCondition(string where)
        {
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchPage", where);
        }
        #endregion

        #region 取单一实体信息
        /// <summary>
        /// No status filter applies, so inactive and deleted rows are also returned by id. Returns
        /// null when the id is absent.
        /// </summary>
        public static UrlWatchPageEntity GetEntity(int id)
        {
             string strsql="select * from UrlWatchPage where id=" + id.ToString();
            return GetEntityBySql(strsql);
        }

        /// <summary>
        /// Unlike GetEntity, this returns only active, undeleted rows (record_status 1,
        /// record_deleted 0).
        /// </summary>
        public static UrlWatchPageEntity[] GetAllEntitys()
        {
            string strsql = "select * from UrlWatchPage where record_status=1 and record_deleted=0";
            return GetEntitysBySql(strsql);
        }

        /// <summary> 根据分页传入的参数获取实体数据集合 </summary>
        public static UrlWatchPageEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // SelectFieldName must include the six mapped columns, or row mapping throws.
            string strPageSQLString = PageSql.GetPageSql("UrlWatchPage", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strPageSQLString);
        }


        public static UrlWatchPageEntity GetEntityBySql(string strsql)
        {
            // The null literal binds as a null params array.
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// Only the first row is mapped. Returns null when the result table is empty.
        /// </summary>
        public static UrlWatchPageEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
                return null;
        }
        public static UrlWatchPageEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        /// <summary>
        /// Returns null only when no DataSet comes back. Otherwise it returns an array the size of
        /// the row count, possibly zero-length, with row i at index i.
        /// </summary>
        public static UrlWatchPageEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds != null)
            {
                int count = ds.Tables[0].Rows.Count;
                UrlWatchPageEntity[] entitys = new UrlWatchPageEntity[count];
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
        #region 修改解析状态已经解析

        /// <summary>
        /// 已经解析
        /// </summary>
        /// <param name="entity"></param>
        public static void FinishParse(UrlWatchPageEntity entity)
        {
 
            // Only record_updatetime changes, and it is set from the database server's getdate(),
            // not the application clock. Status and deletion flags stay as they are, and the
            // affected row count is discarded.
            string strsql = "update UrlWatchPage set record_updatetime=getdate() where id=" + entity.Id.ToString();
            CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), strsql);
        }
        #endregion        
       
    }
    #endregion
}
