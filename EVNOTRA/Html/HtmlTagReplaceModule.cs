/*
 * Data-access layer for the HtmlTagReplace table, whose rows pair a URL region id with a start
 * tag, end tag, containment flag and replacement HTML. Insert, update and delete run stored
 * procedures through CommonSql.RunProReturnString with a trailing @result output parameter whose
 * text is returned; reads build SQL text and go through GetEntityBySql or GetEntitysBySql, which
 * map rows via GetEntityByDataRow. Each call reads the connection string named ConnectionString
 * from configuration, and nothing is cached between calls.
 */
using System.Web;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
namespace EVNOTRA.Html
{
    public class HtmlTagReplaceModule
    {
        #region 数据库操作方法
        /// <summary>
        /// Maps eleven named columns; each must exist in the row, since DataRow's string indexer
        /// throws for an unknown name, and value conversion is left to DataFormat.
        /// </summary>
        private static HtmlTagReplaceEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }
            else
            {
                HtmlTagReplaceEntity entity = new HtmlTagReplaceEntity();
                entity.Id = DataFormat.FormatInt32(datarow["Id"]);
                entity.UrlRegionId = DataFormat.FormatInt32(datarow["UrlRegionId"]);
                entity.StartTag = DataFormat.FormatString(datarow["StartTag"]);
                entity.EndTag = DataFormat.FormatString(datarow["EndTag"]);
                entity.IsContainTag = DataFormat.FormatInt32(datarow["IsContainTag"]);
                entity.ReplaceToHtml = DataFormat.FormatString(datarow["ReplaceToHtml"]);
                entity.Record_Status = DataFormat.FormatInt32(datarow["Record_Status"]);
                entity.Record_Deleted = DataFormat.FormatInt32(datarow["Record_Deleted"]);
                entity.Record_Userid = DataFormat.FormatInt32(datarow["Record_Userid"]);
                entity.Record_CreateTime = DataFormat.FormatDateTime(datarow["Record_CreateTime"]);
                entity.Record_UpdateTime = DataFormat.FormatDateTime(datarow["Record_UpdateTime"]);
                return entity;
            }
        }
        public static string Add(HtmlTagReplaceEntity entity)
        {
            // Seven inputs plus @result; Id, Record_Deleted and both timestamps are not sent by
            // this method.
            SqlParameter[] parameters = new SqlParameter[8];
            int i = 0;
            parameters[i] = new SqlParameter("@UrlRegionId", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.UrlRegionId);
            i++;
            parameters[i] = new SqlParameter("@StartTag", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.StartTag);
            i++;
            parameters[i] = new SqlParameter("@EndTag", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.EndTag);
            i++;
            parameters[i] = new SqlParameter("@IsContainTag", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.IsContainTag);
            i++;
            parameters[i] = new SqlParameter("@ReplaceToHtml", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.ReplaceToHtml);
            i++;
            parameters[i] = new SqlParameter("@Record_Status", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Status);
            i++;
            parameters[i] = new SqlParameter("@Record_Userid", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Userid);
            i++;
            parameters[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            parameters[i].Direction = ParameterDirection.Output;
            // i ends at 7, the index of @result, which is the value passed as the third argument
            // here and, by the same rule, in update and Delete.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReplace_insert", i, parameters);
        }
        public static string update(HtmlTagReplaceEntity entity)
        {
            // Nine slots: the same seven fields as Add plus Id first, which identifies the row,
            // and @result last.
            SqlParameter[] parameters = new SqlParameter[9];
            int i = 0;
            parameters[i] = new SqlParameter("@Id", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.Id);
            i++;
            parameters[i] = new SqlParameter("@UrlRegionId", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.UrlRegionId);
            i++;
            parameters[i] = new SqlParameter("@StartTag", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.StartTag);
            i++;
            parameters[i] = new SqlParameter("@EndTag", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.EndTag);
            i++;
            parameters[i] = new SqlParameter("@IsContainTag", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.IsContainTag);
            i++;
            parameters[i] = new SqlParameter("@ReplaceToHtml", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.ReplaceToHtml);
            i++;
            parameters[i] = new SqlParameter("@Record_Status", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Status);
            i++;
            parameters[i] = new SqlParameter("@Record_Userid", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.Record_Userid);
            i++;
            parameters[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            parameters[i].Direction = ParameterDirection.Output;
            // Here i ends at 8, again the index of @result.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReplace_update", i, parameters);
        }

        public static string Delete(int id)
        {
            // Runs the delete procedure directly without reading the row first; whatever text the
            // procedure puts in @result is returned.
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@id", SqlDbType.Int);
            parameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            parameters[0].Value = id;
            parameters[1].Direction = ParameterDirection.Output;
            // 1 is the index of @result in this two-element array.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReplace_delete", 1, parameters);
        }

        public static int GetRecordNumByCondition(string where)
        {
            // The where text is passed to CommonSql unchanged together with the table name.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReplace", where);
        }

        public static HtmlTagReplaceEntity GetEntity(int id)
        {
            // id is an int, so only a number is appended to the query.
            string strsql = "select * from HtmlTagReplace where id=" + id;
            return GetEntityBySql(strsql);
        }

        public static HtmlTagReplaceEntity[] GetAllEntitys()
        {
            // Returns every row, including ones whose status or deleted flag would exclude them in
            // GetAllEntitysByUrlRegionId.
            string strsql = "select * from HtmlTagReplace";
            return GetEntitysBySql(strsql);
        }

        public static HtmlTagReplaceEntity[] GetAllEntitysByUrlRegionId(int UrlRegionId)
        {
            // Only rows with record_status 1 and record_deleted 0 for the given region are
            // returned; a region with no matching rows yields an empty array.
            string strsql = "select * from HtmlTagReplace where record_status=1 and record_deleted=0 and UrlRegionId=" + UrlRegionId;
            return GetEntitysBySql(strsql);
        }

        public static HtmlTagReplaceEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql.GetPageSql builds the paged query from the field list, page size and index,
            // order field and type, and where text.
            string strsql = PageSql.GetPageSql("HtmlTagReplace", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }

        public static HtmlTagReplaceEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql, null);
        }

        public static HtmlTagReplaceEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // Only the first row is mapped; no rows returns null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        public static HtmlTagReplaceEntity[] GetEntitysBySql(string strsql)
        {
            // Passes null parameters so the query runs as plain text.
            return GetEntitysBySql(strsql, null);
        }

        public static HtmlTagReplaceEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // A null data set returns null and an empty one returns a zero-length array, so
            // callers may see either.
            if (ds != null)
            {
                int recordcount = ds.Tables[0].Rows.Count;
                HtmlTagReplaceEntity[] result = new HtmlTagReplaceEntity[recordcount];
                if (recordcount > 0)
                {
                    for (int i = 0; i < recordcount; i++)
                    {
                        result[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // Disposed after every row has been mapped.
                ds.Dispose();
                return result;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
