/*
 * Reads and writes rows of the systb_AdPositionSell table as AdPositionSelEntity objects, with
 * every member static and no state beyond the connection string looked up under the key
 * "ConnectionString" on each call. Add, update and Delete build positional SqlParameter arrays
 * ending in a 200-character output parameter @result, run a stored procedure through
 * CommonSql.RunProReturnString, and return its string. The read methods build SQL text, execute it
 * into a DataSet through CommonSql.ExecuteSqlReturnDataSet, and turn rows into entities with
 * GetEntityByDataRow. GetEntity and GetAllEntitys funnel into GetEntityBySql and GetEntitysBySql,
 * and GetEntitys first has PageSql build a paged query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.AD
{
    /// <summary>
    /// AdPositionSellModule 的摘要说明
    /// </summary>
    public class AdPositionSellModule
    {
        /// <summary>
        /// The constructor holds no state; every member is static, so callers never need an
        /// instance.
        /// </summary>
        public AdPositionSellModule()
        { }

        /// <summary>
        /// 根据数据行得到实体
        /// </summary>
        /// <param name="datarow">
        /// 数据行
        /// </param>
        /// <returns>
        /// dataentity
        /// </returns>
        private static AdPositionSelEntity GetEntityByDataRow(DataRow datarow)
        {
            // A null row yields a null entity rather than an exception, so callers may pass a
            // missing row straight through.
            if (datarow == null)
                return null;

            AdPositionSelEntity entity = new AdPositionSelEntity();

            // Columns are looked up by name, and DataRow's string indexer throws ArgumentException
            // for a name the result lacks, so every query mapped here must return all nineteen
            // columns read below, including when SelectFieldName in GetEntitys narrows the field
            // list.
            entity.id = DataFormat.FormatInt32(datarow["id"]);
            entity.adpositionid = DataFormat.FormatInt32(datarow["adpositionid"]);
            entity.userid = DataFormat.FormatInt32(datarow["userid"]);
            // Each column goes through the DataFormat helper that matches its entity field:
            // FormatInt32 for ids, flags and styles, FormatDateTime for times, Formatdouble for
            // the three money columns, and FormatString for adurl and adhtml.
            entity.starttime = DataFormat.FormatDateTime(datarow["starttime"]);
            entity.endtime = DataFormat.FormatDateTime(datarow["endtime"]);
            entity.adprice = DataFormat.Formatdouble(datarow["adprice"]);
            entity.totalmoney = DataFormat.Formatdouble(datarow["totalmoney"]);
            entity.AllreadyPayMoney = DataFormat.Formatdouble(datarow["AllreadyPayMoney"]);
            entity.paystyle = DataFormat.FormatInt32(datarow["paystyle"]);
            entity.adstyle = DataFormat.FormatInt32(datarow["adstyle"]);
            entity.adurl = DataFormat.FormatString(datarow["adurl"]);
            entity.adhtml = DataFormat.FormatString(datarow["adhtml"]);
            entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);
            entity.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);
            entity.record_status = DataFormat.FormatInt32(datarow["record_status"]);
            entity.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);
            entity.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);
            entity.record_orgid = DataFormat.FormatInt32(datarow["record_orgid"]);
            entity.record_updatetime = DataFormat.FormatDateTime(datarow["record_updatetime"]);
            return entity;
        }

        #region  基本方法

        #region  Add
        /// <summary>
        /// 添加数据实体
        /// </summary>
        /// <param name="entity">
        /// 数据用户实体
        /// </param>
        public static string Add(AdPositionSelEntity entity)
        {
            // There are twenty slots: nineteen input values in the same order as
            // GetEntityByDataRow's columns, then the @result output parameter in slot 19.
            SqlParameter[] cmdParms = new SqlParameter[20];

            // parmsIndex is advanced just before each new parameter, so it always points at the
            // slot just filled; each ++ at the start of a line must stay paired with the
            // assignment after it, or every later slot shifts.
            int parmsIndex = 0;
            // @id is sent on insert as well; what the stored procedure does with it is decided
            // inside the procedure.
            cmdParms[parmsIndex] = new SqlParameter("@id", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.id);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adpositionid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.adpositionid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@userid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.userid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@starttime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.starttime);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@endtime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.endtime);
            // Money parameters receive double values from Formatdouble, and ADO.NET converts them
            // to the SQL money type when the command runs.
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adprice", SqlDbType.Money);
            cmdParms[parmsIndex].Value = DataFormat.Formatdouble(entity.adprice);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@totalmoney", SqlDbType.Money);
            cmdParms[parmsIndex].Value = DataFormat.Formatdouble(entity.totalmoney);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@AllreadyPayMoney", SqlDbType.Money);
            cmdParms[parmsIndex].Value = DataFormat.Formatdouble(entity.AllreadyPayMoney);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@paystyle", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.paystyle);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adstyle", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.adstyle);
            // With no explicit size on NVarChar, ADO.NET sizes the input parameter from the
            // string's length, so long adhtml text is not cut to a fixed width here.
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adurl", SqlDbType.NVarChar);
            cmdParms[parmsIndex].Value = DataFormat.FormatString(entity.adurl);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adhtml", SqlDbType.NVarChar);
            cmdParms[parmsIndex].Value = DataFormat.FormatString(entity.adhtml);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_memid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_memid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_userid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_userid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_status", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_status);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_deleted", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_deleted);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_createtime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.record_createtime);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_orgid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_orgid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_updatetime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.record_updatetime);
            // After this increment parmsIndex is 19: it started at 0 for @id and rose once per
            // parameter up to @record_updatetime at 18.
            parmsIndex++; 

            // The declared size of 200 caps the text the procedure can hand back through this
            // output parameter.
            cmdParms[parmsIndex] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            cmdParms[parmsIndex].Direction = ParameterDirection.Output;

            // The value 19 passed here matches both the number of input parameters and the index
            // of @result; Delete passes 1 in the same position for its single input.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_AdPositionSell_insert", parmsIndex, cmdParms);
        }
        #endregion

        #region  Update
        /// <summary>
        /// 更新数据实体
        /// </summary>
        /// <param name="entity">
        /// 数据用户实体
        /// </param>
        public static string update(AdPositionSelEntity entity)
        {
            // Builds the same twenty parameters as Add, in the same order, and only the procedure
            // name differs, so a column added to one must also be added to the other and to
            // GetEntityByDataRow.
            SqlParameter[] cmdParms = new SqlParameter[20];

            int parmsIndex = 0;
            cmdParms[parmsIndex] = new SqlParameter("@id", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.id);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adpositionid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.adpositionid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@userid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.userid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@starttime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.starttime);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@endtime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.endtime);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adprice", SqlDbType.Money);
            cmdParms[parmsIndex].Value = DataFormat.Formatdouble(entity.adprice);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@totalmoney", SqlDbType.Money);
            cmdParms[parmsIndex].Value = DataFormat.Formatdouble(entity.totalmoney);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@AllreadyPayMoney", SqlDbType.Money);
            cmdParms[parmsIndex].Value = DataFormat.Formatdouble(entity.AllreadyPayMoney);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@paystyle", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.paystyle);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adstyle", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.adstyle);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adurl", SqlDbType.NVarChar);
            cmdParms[parmsIndex].Value = DataFormat.FormatString(entity.adurl);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@adhtml", SqlDbType.NVarChar);
            cmdParms[parmsIndex].Value = DataFormat.FormatString(entity.adhtml);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_memid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_memid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_userid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_userid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_status", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_status);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_deleted", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_deleted);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_createtime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.record_createtime);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_orgid", SqlDbType.Int);
            cmdParms[parmsIndex].Value = DataFormat.FormatInt32(entity.record_orgid);
            parmsIndex++; cmdParms[parmsIndex] = new SqlParameter("@record_updatetime", SqlDbType.DateTime);
            cmdParms[parmsIndex].Value = DataFormat.FormatDateTime(entity.record_updatetime);
            parmsIndex++; 

            // As in Add, @result fills slot 19 once parmsIndex has been stepped past
            // @record_updatetime.
            cmdParms[parmsIndex] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            cmdParms[parmsIndex].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_AdPositionSell_update", parmsIndex, cmdParms);
        }
        #endregion

        #region  Delete

        /// <summary>
        /// 删除数据实体
        /// </summary>
        /// <param name="id">
        /// 数据实体id
        /// </param>
        public static string Delete(int id)
        {
            // Only the row id and the @result output are needed; the count argument of 1 below
            // again equals both the number of inputs and the index of @result.
            SqlParameter[] parms = new SqlParameter[2];

            parms[0] = new SqlParameter("@id", SqlDbType.Int);
            parms[1] = new SqlParameter("@result", SqlDbType.NVarChar, 200);

            parms[0].Value = id;
            parms[1].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_AdPositionSell_delete", 1, parms);
        }

        #endregion

        #region  统计数据的条数GetRecordNumByCondition

        /// <summary>
        /// 统计数据的条数
        /// </summary>
        /// <param name="where">
        /// 查询条件
        /// </param>
        /// <returns>
        /// int
        /// </returns>
        public static int GetRecordNumByCondition(string where)
        {

            // The condition text reaches CommonSql unchanged, together with the fixed table name
            // systb_AdPositionSell.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_AdPositionSell", where);
        }
        #endregion

        #endregion

        #region  Select
        #region   得到数据实体GetEntity

        /// <summary>
        /// 得到数据实体
        /// </summary>
        /// <param name="id">
        /// 数据库的id
        /// </param>
        /// <returns>
        /// AdPositionSelEntity
        /// </returns>
        public static AdPositionSelEntity GetEntity(int id)
        {
            // Because id is an int, the text holds only its digits and an optional minus sign; for
            // example, id 42 gives "select * from systb_AdPositionSell where id=42". An id with no
            // row yields null from GetEntityBySql.
            string strsql = "select * from systb_AdPositionSell where id=" + id.ToString();

            return GetEntityBySql(strsql);
        }
        #endregion

        #region 得到所有数据实体

        /// <summary>
        /// 得到多个实体
        /// </summary>
        /// <returns>
        /// AdPositionSelEntity[]
        /// </returns>
        public static AdPositionSelEntity[] GetAllEntitys()
        {
            // Loads every row with no filter, order or paging, so the array grows with the table.
            string strsql = "select * from systb_AdPositionSell";

            return GetEntitysBySql(strsql);
        }
        #endregion

        #region   得到所有数据实体GetEntitys

        /// <summary>
        /// 得到多个实体
        /// </summary>
        /// <param name="SelectFieldName">
        /// 所查询的字段
        /// </param>
        /// <param name="PageSize">
        /// 页长
        /// </param>
        /// <param name="PageIndex">
        /// 页数
        /// </param>
        /// <param name="orderfldName">
        /// 排序字段
        /// </param>
        /// <param name="OrderType">
        /// 排序类型，0升序，1降序
        /// </param>
        /// <param name="strWhere">
        /// 选择条件
        /// </param>
        /// <returns>
        /// AdPositionSelEntity[]
        /// </returns>
        public static AdPositionSelEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql.GetPageSql turns the table name, field list, page size and number, order
            // field and direction, and filter into one SQL string, which GetEntitysBySql then runs
            // and maps.
            string strsql = PageSql.GetPageSql("systb_AdPositionSell", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);

            return GetEntitysBySql(strsql);
        }
        #endregion

        #region  得到数据实体GetEntityBySql

        /// <summary>
        /// 根据sql语句得到实体
        /// </summary>
        /// <param name="strsql">
        /// sql语句
        /// </param>
        /// <returns>
        /// AdPositionSelEntity
        /// </returns>
        public static AdPositionSelEntity GetEntityBySql(string strsql)
        {
            // Passes null as the params array so the query runs without SQL parameters.
            return GetEntityBySql(strsql, null);
        }
        public static AdPositionSelEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {

            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // Only the first row is mapped and any further rows are ignored; without an ORDER BY
            // in strsql, the database decides which row comes first.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                // No matching row gives null, so callers must test the result before use.
                return null;
            }
        }
        #endregion

        #region  得到多个数据实体GetEntitysBySql

        /// <summary>
        /// Runs strsql with no SQL parameters by passing null as the params array.
        /// </summary>
        public static AdPositionSelEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }
        public static AdPositionSelEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // A null DataSet is passed on to the caller as a null array.
            if (ds != null)
            {
                int rowscount = ds.Tables[0].Rows.Count;
                // The array is sized from the row count, so a query with no rows yields an empty
                // array rather than null.
                AdPositionSelEntity[] entitys = new AdPositionSelEntity[rowscount];
                if (rowscount > 0)
                {
                    for (int i = 0; i < rowscount; i++)
                    {
                        // Entities keep the DataSet's row order; for example, three rows fill
                        // entitys[0] to entitys[2] in the order the query returned them.
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The DataSet is disposed only after every row has been copied into an entity, and
                // the entities do not depend on it afterwards.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }
        #endregion
        #endregion
    }
}
