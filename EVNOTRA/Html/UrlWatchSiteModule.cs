/*
 * Maps rows of the UrlWatchSite table to UrlWatchSiteEntity objects. Insert, update and delete
 * each call a stored procedure and return the string read back through its @result output
 * parameter. The entity reads build SQL text and pass it to GetEntityBySql or GetEntitysBySql,
 * which load a DataSet using the configured ConnectionString and convert rows through
 * GetEntityByDataRow. The class has no fields, so its static methods can be called in any order.
 */
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Html
{
    /// <summary>
    /// UrlWatchSiteModule 的摘要说明
    /// </summary>
    public class UrlWatchSiteModule
    {
        /// <summary>
        /// Holds no state; every operation is static.
        /// </summary>
        public UrlWatchSiteModule()
        {
        }

        /// <summary>
        /// 根据DataRow对象创建对象实体
        /// </summary>
        /// <param name="datarow">记录集</param>
        /// <returns>实体</returns>
        private static UrlWatchSiteEntity GetEntityByDataRow(DataRow datarow)
        {
            // A null row gives a null entity.
            if (datarow == null) return null;

            UrlWatchSiteEntity entity = new UrlWatchSiteEntity();

            // All eight columns read here must be present in the row, or the DataRow indexer
            // throws; queries feeding this mapper need them all, for example by selecting *.
            entity.Id = DataFormat.FormatInt32(datarow["Id"]);
            entity.Title = DataFormat.FormatString(datarow["Title"]);
            // Desc is also a T-SQL keyword, so a hand-written query naming this column needs it in
            // brackets.
            entity.Desc = DataFormat.FormatString(datarow["Desc"]);
            entity.Record_Createtime = DataFormat.FormatDateTime(datarow["Record_Createtime"]);
            entity.Record_Updatetime = DataFormat.FormatDateTime(datarow["Record_Updatetime"]);
            entity.Record_Userid = DataFormat.FormatInt32(datarow["Record_Userid"]);
            entity.Record_Status = DataFormat.FormatInt32(datarow["Record_Status"]);
            entity.Record_Deleted = DataFormat.FormatInt32(datarow["Record_Deleted"]);
            
            return entity;
        }

        //添加
        public static string Add(UrlWatchSiteEntity entity)
        {
            // Only title, description, user id and status are sent; id, the deleted flag and both
            // timestamps are not passed on insert.
            SqlParameter[] parameters = {
					new SqlParameter("@Title", SqlDbType.NVarChar),
					new SqlParameter("@Desc", SqlDbType.NVarChar),
					new SqlParameter("@Record_Userid", SqlDbType.Int),
					new SqlParameter("@Record_Status", SqlDbType.Int),
					new SqlParameter("@result",SqlDbType.NVarChar,200)
			
					};
            parameters[0].Value = DataFormat.FormatString(entity.Title);
            parameters[1].Value = DataFormat.FormatString(entity.Desc);
            parameters[2].Value = DataFormat.FormatInt32(entity.Record_Userid);
            parameters[3].Value = DataFormat.FormatInt32(entity.Record_Status);
            parameters[4].Direction = ParameterDirection.Output;
            // The 4 is the index of @result in the array; keep it and the Direction line in step
            // if parameters change.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchSite_insert", 4, parameters);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns>执行结果</returns>
        public static string update(UrlWatchSiteEntity entity)
        {


            // Only id, title, description and status are sent, so this call does not send the
            // entity's user id, deleted flag or timestamps.
            SqlParameter[] parameters = {
					new SqlParameter("@Id", SqlDbType.Int),
					new SqlParameter("@Title", SqlDbType.NVarChar),
					new SqlParameter("@Desc", SqlDbType.NVarChar),
					new SqlParameter("@Record_Status", SqlDbType.Int),
					new SqlParameter("@result",SqlDbType.NVarChar,200)
			
					};
            parameters[0].Value = DataFormat.FormatInt32(entity.Id);
            parameters[1].Value = DataFormat.FormatString(entity.Title);
            parameters[2].Value = DataFormat.FormatString(entity.Desc);
            parameters[3].Value = DataFormat.FormatInt32(entity.Record_Status);
            parameters[4].Direction = ParameterDirection.Output;
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchSite_update", 4, parameters);
        }

        /// <summary>
        /// 根据唯一标识删除记录
        /// </summary>
        /// <param name="id">唯一标识</param>
        public static string Delete(int id)
        {
            SqlParameter[] parameters = {
                    new SqlParameter("@id", SqlDbType.Int),
					new SqlParameter("@result", SqlDbType.NVarChar,200)

											};
            // The id is bound as given, without a DataFormat pass.
            parameters[0].Value = id;
            parameters[1].Direction = ParameterDirection.Output;
            // Index 1 is the position of @result in this two-item array.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchSite_delete", 1, parameters);
        }

        /// <summary>
        /// 返回表中符合自定义条件的记录总数
        /// </summary>
        /// <param name="where">条件</param>
        public static int GetRecordNumByCondition(string where)
        {
            // The where text is handed to CommonSql unchanged for the UrlWatchSite table.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "UrlWatchSite", where);

        }

        /// <summary>
        /// 根据主健返回实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>实体</returns>
        public static UrlWatchSiteEntity GetEntity(int id)
        {

            // id is an int, so the text always ends in a plain number, such as where id=12; no
            // match returns null.
            string strsql = "select * from UrlWatchSite where id=" + id.ToString();
            return GetEntityBySql(strsql);

        }
        
        /// <summary>
        /// 返回所有实体对象列表
        /// </summary>
        public static UrlWatchSiteEntity[] GetAllEntitys()
        {
            // Reads every row with no filter or order; an empty table gives a zero-length array.
            string strsql = "select * from UrlWatchSite";

            return GetEntitysBySql(strsql);
        }
        /// <summary>
        /// 根据分页条件返回实体对象集
        /// </summary>
        /// <param name="SelectFieldName">选择显示的字段,*代表所有字段</param>
        /// <param name="PageSize">页面大小或要返回的记录条数</param>
        /// <param name="PageIndex">要显示的页码，如页码小于等于0时，则整个表全部记录</param>
        /// <param name="orderfldName">排序字段名称</param>
        /// <param name="OrderType">每页排序方式 0为升序 1为降序</param>
        /// <param name="strWhere">查询条件部分，不加“where”</param>
        /// <returns>实体对象集</returns>
        public static UrlWatchSiteEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // Since the rows go through GetEntityByDataRow, SelectFieldName must include all eight
            // mapped columns.
            string strsql = PageSql.GetPageSql("UrlWatchSite", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }

        /// <summary>
        /// 根据sql语句返回实体
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>实体</returns>
        public static UrlWatchSiteEntity GetEntityBySql(string strsql)
        {
            // Passing null sends the query with no SQL parameters.
            return GetEntityBySql(strsql, null);
        }
        public static UrlWatchSiteEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // Only the first row is mapped; no rows gives null.
            if (ds.Tables[0].Rows.Count > 0)
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            else return null;
        }


        /// <summary>
        /// 根据sql语句返回实体对象集
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>实体对象集</returns>
        public static UrlWatchSiteEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }
        public static UrlWatchSiteEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);

            // A null DataSet gives null, while an empty one gives a zero-length array.
            if (ds != null)
            {
                int intcount = ds.Tables[0].Rows.Count;
                // The array length equals the row count, so every slot is filled by the loop.
                UrlWatchSiteEntity[] entitys = new UrlWatchSiteEntity[intcount];
                if (intcount > 0)
                {
                    for (int i = 0; i < intcount; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // Disposed only after every row has been copied into an entity.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }
    }
}
