/*
 * Reads and writes UrlRegion rows, each holding a site id, title, CSS path, description and URL
 * regex. Writes call the UrlRegion_insert, UrlRegion_update and UrlRegion_delete procedures
 * through CommonSql.RunProReturnString and return the text those procedures put in @result. Reads
 * run SQL against the UrlRegion table and map each row to a UrlRegionEntity through
 * GetEntityByDataRow. Every method reads the connection string from the ConnectionString setting
 * at call time. GetUrlRegionEntityByUrl picks the first active region whose regex matches a given
 * URL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Html 
{
    /// <summary>
    /// 采集作用区域
    /// </summary>
    public class UrlRegionModule { 
    	public UrlRegionModule() { 
    	} 

        /// <summary>
        /// 由数据行生成实体
        /// </summary>
        /// <param name="datarow"></param>
        /// <returns></returns>
        private static UrlRegionEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }

            UrlRegionEntity entity = new UrlRegionEntity();
            entity.Id = DataFormat.FormatInt32(datarow["Id"]);
            entity.SiteId = DataFormat.FormatInt32(datarow["SiteId"]);
            entity.Title = DataFormat.FormatString(datarow["Title"]);
            entity.CssStylePath = DataFormat.FormatString(datarow["CssStylePath"]);
            entity.Desc = DataFormat.FormatString(datarow["Desc"]);
            entity.UrlRegexExpressions = DataFormat.FormatString(datarow["UrlRegexExpressions"]);
            entity.Record_Createtime = DataFormat.FormatDateTime(datarow["Record_Createtime"]);
            entity.Record_Updatetime = DataFormat.FormatDateTime(datarow["Record_Updatetime"]);
            entity.Record_Userid = DataFormat.FormatInt32(datarow["Record_Userid"]);
            entity.Record_Status = DataFormat.FormatInt32(datarow["Record_Status"]);
            entity.Record_Deleted = DataFormat.FormatInt32(datarow["Record_Deleted"]);
            return entity;
        }

        #region ModuleModule函数扩展覆盖
        /// <summary>
        /// 添加列记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string Add(UrlRegionEntity entity)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@SiteId", SqlDbType.Int),
                new SqlParameter("@Title", SqlDbType.NVarChar),
                new SqlParameter("@CssStylePath", SqlDbType.NVarChar),
                new SqlParameter("@Desc", SqlDbType.NVarChar),
                new SqlParameter("@UrlRegexExpressions", SqlDbType.NVarChar),
                new SqlParameter("@Record_Userid",SqlDbType.Int),
                new SqlParameter("@Record_Status",SqlDbType.Int),
                new SqlParameter("@result",SqlDbType.NVarChar,200)
            };

            int i = 0;

            parameters[i].Value = DataFormat.FormatInt32(entity.SiteId);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.Title);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.CssStylePath);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.Desc);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.UrlRegexExpressions);
            i++;
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Userid);
            i++;
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Status);
            i++;

            parameters[i].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlRegion_insert", i, parameters);
        }

        /// <summary>
        /// 更新列记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string update(UrlRegionEntity entity)
        {
            // Same positional scheme as Add, with @Id first and Record_Userid not sent. Seven
            // inputs again leave i at 7, the @result slot whose text is returned.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@Id", SqlDbType.Int),
                new SqlParameter("@SiteId", SqlDbType.Int),
                new SqlParameter("@Title", SqlDbType.NVarChar),
                new SqlParameter("@CssStylePath", SqlDbType.NVarChar),
                new SqlParameter("@Desc", SqlDbType.NVarChar),
                new SqlParameter("@UrlRegexExpressions", SqlDbType.NVarChar),
                new SqlParameter("@Record_Status",SqlDbType.Int),
                new SqlParameter("@result",SqlDbType.NVarChar,200)
            };

            int i = 0;

            parameters[i].Value = DataFormat.FormatInt32(entity.Id);
            i++;
            parameters[i].Value = DataFormat.FormatInt32(entity.SiteId);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.Title);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.CssStylePath);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.Desc);
            i++;
            parameters[i].Value = DataFormat.FormatString(entity.UrlRegexExpressions);
            i++;
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Status);
            i++;

            parameters[i].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlRegion_update", i, parameters);
        }

        /// <summary>
        /// 删除指定列
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string Delete(int id)
        {
            SqlParameter[] parameters = new SqlParameter[]
	        {
	            new SqlParameter("@id",SqlDbType.Int),
                new SqlParameter("@result",SqlDbType.NVarChar,200)
	        };

            parameters[0].Value = id;
            parameters[1].Direction = ParameterDirection.Output;
            // @result sits at index 1, which is passed as the position to read back after
            // UrlRegion_delete runs.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "UrlRegion_delete", 1, parameters);
        }

        /// <summary>
        /// 获取记录数，根据条件
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public static int GetRecordNumByCondition(string where)
        {
            // Counts UrlRegion rows; a blank where counts all of them, deleted ones included.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "UrlRegion", where);
        }


        /// <summary>
        /// 获取一个实体类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static UrlRegionEntity GetEntity(int id)
        {
            // Looks up by id without any status or deletion filter, so a deleted row is still
            // returned, and no match gives null. The id is an int, so the SQL text holds only its
            // digits.
            string strsql = "select * from UrlRegion where id=" + id.ToString();
            return GetEntityBySql(strsql);
        }

        /// <summary>
        /// 获取一个实体类的集合
        /// </summary>
        /// <returns></returns>
        public static UrlRegionEntity[] GetAllEntitys()
        {
            // Selects only rows with record_status 1 and record_deleted 0, in whatever order the
            // database returns them.
            string strsql = "select * from UrlRegion where record_status=1 and record_deleted=0";

            return GetEntitysBySql(strsql);
        }

        /// <summary>
        /// 获取分页数据集合
        /// </summary>
        /// <param name="SelectFieldName"></param>
        /// <param name="PageSize"></param>
        /// <param name="PageIndex"></param>
        /// <param name="orderfldName"></param>
        /// <param name="OrderType"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public static UrlRegionEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // The paging SQL is built by PageSql.GetPageSql from these arguments, and its rows are
            // mapped like those of any other query.
            string strsql = PageSql.GetPageSql("UrlRegion", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }

        /// <summary>
        /// 根据SQL获取一个实体
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public static UrlRegionEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// 根据SQL获取一个实体
        /// </summary>
        /// <param name="strsql"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static UrlRegionEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used; any further rows are ignored.
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据SQL获取实体集合
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public static UrlRegionEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }
        /// <summary>
        /// 根据SQL获取实体集合
        /// </summary>
        /// <param name="strsql"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static UrlRegionEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds != null)
            {
                int count = ds.Tables[0].Rows.Count;
                // One entity per row, in result order; zero rows give an empty array rather than
                // null.
                UrlRegionEntity[] entitise = new UrlRegionEntity[count];
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        entitise[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                ds.Dispose();
                return entitise;
            }
            else
            {
                return null;
            }
        }
        #endregion ModuleModule函数扩展覆盖

        /// <summary>
        /// 根据URL找到相应的URL规则列
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static UrlRegionEntity GetUrlRegionEntityByUrl(string url)
        {
            // Tests the URL against the regex of each active, non-deleted region and returns the
            // first match, or null when none matches. The query has no ORDER BY, so when several
            // patterns match, the winner depends on database row order. IsMatch finds a match
            // anywhere unless the pattern is anchored: the pattern list_\d+ matches
            // /news/list_2.html.
            UrlRegionEntity[] entitys = GetAllEntitys();
            for (int i = 0; i < entitys.Length; i++)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(url, entitys[i].UrlRegexExpressions))
                {
                    return entitys[i];
                }
            }
            return null;
        }


    }


}
