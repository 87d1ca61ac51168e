/*
 * Reads and writes HtmlTagReferrense rows, each pairing a start and end tag, plus previous-page
 * and next-page tags, with a URL region, and uses such a pair to cut text out of fetched HTML.
 * Writes go through the HtmlTagReferrense_Insert, _update and _delete stored procedures and return
 * their @result output string. Reads build SQL text, run it through CommonSql and map each row
 * with GetEntityByDataRow. Every database call looks up the "ConnectionString" setting through
 * ConfigHelper, and the class keeps no state, so its static methods can be called in any order.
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

namespace EVNOTRA.Html
{
    #region class HtmlTagReferrenseModule
    /// <summary>
    /// Stateless: the constructor does nothing and every operation is static.
    /// </summary>
    public class HtmlTagReferrenseModule
    {
        public HtmlTagReferrenseModule()
        { 
        }
        #region 取实体信息
        /// <summary>
        /// Maps one row to an entity by reading fifteen named columns. The row's table must contain
        /// every one of them, or the DataRow indexer throws, so a paged query that selects a
        /// narrower field list cannot be mapped here. A null row gives null.
        /// </summary>
        private static HtmlTagReferrenseEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }

            HtmlTagReferrenseEntity entity = new HtmlTagReferrenseEntity();
            entity.Id = EVNOTRA.Common.DataFormat.FormatInt32(datarow["Id"]);
            entity.UrlRegionId = EVNOTRA.Common.DataFormat.FormatInt32(datarow["UrlRegionId"]);
            entity.StartTag = EVNOTRA.Common.DataFormat.FormatString(datarow["StartTag"]);
            entity.EndTag = EVNOTRA.Common.DataFormat.FormatString(datarow["EndTag"]);
            entity.TagReferType = EVNOTRA.Common.DataFormat.FormatInt32(datarow["TagReferType"]);
            entity.Record_Status = EVNOTRA.Common.DataFormat.FormatInt32(datarow["Record_Status"]);
            entity.Record_Deleted = EVNOTRA.Common.DataFormat.FormatInt32(datarow["Record_Deleted"]);
            entity.Record_Userid = EVNOTRA.Common.DataFormat.FormatInt32(datarow["Record_Userid"]);
            entity.IsContentMultiPage = EVNOTRA.Common.DataFormat.FormatInt32(datarow["IsContentMultiPage"]);
            entity.PrePageTitle = EVNOTRA.Common.DataFormat.FormatString(datarow["PrePageTitle"]);
            entity.PrePageStartTag = EVNOTRA.Common.DataFormat.FormatString(datarow["PrePageStartTag"]);
            entity.PrePageEndTag = EVNOTRA.Common.DataFormat.FormatString(datarow["PrePageEndTag"]);
            entity.NextPageTitle = EVNOTRA.Common.DataFormat.FormatString(datarow["NextPageTitle"]);
            entity.NextPageStartTag = EVNOTRA.Common.DataFormat.FormatString(datarow["NextPageStartTag"]);
            entity.NextPageEndTag = EVNOTRA.Common.DataFormat.FormatString(datarow["NextPageEndTag"]);
            
            return entity;
        }
        #endregion

        #region 插入记录

        public static string Add(HtmlTagReferrenseEntity entity)
        {
            // Values are filled by position below, so this array order is a contract. Adding or
            // reordering a parameter here needs the same change in the assignment sequence, and
            // @result must stay last.
            SqlParameter[] parameters = {
                        new SqlParameter("@UrlRegionId", SqlDbType.Int),
                        new SqlParameter("@StartTag", SqlDbType.NVarChar),
                        new SqlParameter("@EndTag", SqlDbType.NVarChar),
                        new SqlParameter("@TagReferType", SqlDbType.Int),
                        new SqlParameter("@Record_Status", SqlDbType.Int),
                        new SqlParameter("@Record_Userid", SqlDbType.Int),
                        new SqlParameter("@IsContentMultiPage", SqlDbType.Int),
                        new SqlParameter("@PrePageTitle", SqlDbType.NVarChar),
                        new SqlParameter("@PrePageStartTag", SqlDbType.NVarChar),
                        new SqlParameter("@PrePageEndTag", SqlDbType.NVarChar),
                        new SqlParameter("@NextPageTitle", SqlDbType.NVarChar),
                        new SqlParameter("@NextPageStartTag", SqlDbType.NVarChar),
                        new SqlParameter("@NextPageEndTag", SqlDbType.NVarChar),
                        new SqlParameter("@result", SqlDbType.NVarChar, 200)
};

            // para moves one slot per value. After the thirteen inputs it is 13, the index of
            // @result; that slot is marked as output and the same number is passed on to
            // RunProReturnString.
            int para = 0;
            parameters[para].Value = DataFormat.FormatInt32(entity.UrlRegionId);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.StartTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.EndTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.TagReferType);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.Record_Status);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.Record_Userid);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.IsContentMultiPage);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.PrePageTitle);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.PrePageStartTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.PrePageEndTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.NextPageTitle);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.NextPageStartTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.NextPageEndTag);
            para = para + 1;
            parameters[para].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReferrense_Insert", para, parameters);
        }

        #endregion

        #region 更新记录
        public static string update(HtmlTagReferrenseEntity entity)
        {
            SqlParameter[] parameters = {
                        new SqlParameter("@Id", SqlDbType.Int),
                        new SqlParameter("@UrlRegionId", SqlDbType.Int),
                        new SqlParameter("@StartTag", SqlDbType.NVarChar),
                        new SqlParameter("@EndTag", SqlDbType.NVarChar),
                        new SqlParameter("@TagReferType", SqlDbType.Int),
                        new SqlParameter("@Record_Status", SqlDbType.Int),
                        new SqlParameter("@Record_Userid", SqlDbType.Int),
                        new SqlParameter("@IsContentMultiPage", SqlDbType.Int),
                        new SqlParameter("@PrePageTitle", SqlDbType.NVarChar),
                        new SqlParameter("@PrePageStartTag", SqlDbType.NVarChar),
                        new SqlParameter("@PrePageEndTag", SqlDbType.NVarChar),
                        new SqlParameter("@NextPageTitle", SqlDbType.NVarChar),
                        new SqlParameter("@NextPageStartTag", SqlDbType.NVarChar),
                        new SqlParameter("@NextPageEndTag", SqlDbType.NVarChar),
                        new SqlParameter("@result", SqlDbType.NVarChar, 200)
};

            int para = 0;
            parameters[para].Value = DataFormat.FormatInt32(entity.Id);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.UrlRegionId);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.StartTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.EndTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.TagReferType);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.Record_Status);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.Record_Userid);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatInt32(entity.IsContentMultiPage);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.PrePageTitle);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.PrePageStartTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.PrePageEndTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.NextPageTitle);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.NextPageStartTag);
            para = para + 1;
            parameters[para].Value = DataFormat.FormatString(entity.NextPageEndTag);
            para = para + 1;
            parameters[para].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReferrense_update", para, parameters);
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

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReferrense_delete", 1, parameters);
        }
        #endregion

        #region 返回记录总数
        /// <summary>
        /// Counts HtmlTagReferrense rows matching the caller's where text, which is handed to
        /// CommonSql as given.
        /// </summary>
        public static int GetRecordNumByCondition(string where)
        {
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "HtmlTagReferrense", where);
        }
        #endregion

        #region 取单一实体信息
        /// <summary>
        /// The int id is formatted into the SQL text. No status or deletion filter applies, so
        /// inactive or deleted rows are returned too. Returns null when no row has this id.
        /// </summary>
        public static HtmlTagReferrenseEntity GetEntity(int id)
        {
            string strsql = "select * from HtmlTagReferrense where id=" + id.ToString();
            return GetEntityBySql(strsql);
        }

        /// <summary>
        /// Returns every row whatever its record_status and record_deleted, unlike
        /// GetAllEntitysByUrlRegionId.
        /// </summary>
        public static HtmlTagReferrenseEntity[] GetAllEntitys()
        {
            string strsql = "select * from HtmlTagReferrense";
            return GetEntitysBySql(strsql);
        }

        /// <summary>
        /// Returns only the region's rows with record_status 1 and record_deleted 0. A region with
        /// no such rows yields an empty array, not null.
        /// </summary>
        public static HtmlTagReferrenseEntity[] GetAllEntitysByUrlRegionId(int UrlRegionId)
        {
            string strsql = "select * from HtmlTagReferrense where record_status=1 and record_deleted=0 and UrlRegionId=" + UrlRegionId.ToString();
            return GetEntitysBySql(strsql);
        }

        /// <summary> 根据分页传入的参数获取实体数据集合 </summary>
        public static HtmlTagReferrenseEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql builds the paged query text from these arguments. SelectFieldName must still
            // include all fifteen mapped columns for GetEntityByDataRow to succeed.
            string strPageSQLString = PageSql.GetPageSql("HtmlTagReferrense", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strPageSQLString);
        }


        public static HtmlTagReferrenseEntity GetEntityBySql(string strsql)
        {
            // A null literal given for a params array binds as a null array, not as an array
            // holding one null, so CommonSql receives null for its parameters.
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// Maps only the first row of the first table and ignores any others. Returns null when
        /// that table is empty.
        /// </summary>
        public static HtmlTagReferrenseEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
                return null;
        }
        public static HtmlTagReferrenseEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        /// <summary>
        /// Returns null only when CommonSql returns no DataSet; an empty result gives a zero-length
        /// array, so callers must handle both cases. Rows are mapped in order, so array index i
        /// holds row i.
        /// </summary>
        public static HtmlTagReferrenseEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds != null)
            {
                int count = ds.Tables[0].Rows.Count;
                HtmlTagReferrenseEntity[] entitys = new HtmlTagReferrenseEntity[count];
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The DataSet is disposed only after every row has been mapped into an entity.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }
        #endregion

        ///<summary>
        ///取字符串的标记部分
        ///</summary>
        public static string GetInnerHtml(string strHtml, HtmlTagReferrenseEntity tag, bool isContainTag)
        {
            // When either tag is blank after trimming, the whole HTML comes back unchanged; for
            // example, a StartTag of "   " skips extraction entirely. Otherwise
            // StringLib.GetStrFromTxtByTwoKeystr receives the tags untrimmed, together with
            // isContainTag.
            if (tag.StartTag.Trim() == "" || tag.EndTag.Trim() == "")
                return strHtml;

            return EVNOTRA.Common.StringLib.GetStrFromTxtByTwoKeystr(strHtml, tag.StartTag, tag.EndTag, isContainTag);
        }

    }
    #endregion
}
