/*
 * Maps rows of the UrlBase table to UrlBaseEntity objects and back; every database call goes
 * through CommonSql with the ConnectionString setting, read again on each call. Writes call the
 * stored procedures urlbase_insert, urlbase_update and urlbase_delete, each with a trailing
 * 200-character @result output parameter whose index is passed along. Reads build SQL text, run it
 * into a DataSet and turn rows into entities through GetEntityByDataRow, which the single-row,
 * multi-row and paged queries share. urlExist is the only instance member, and it binds its value
 * as a parameter instead of splicing it into the text.
 */
using System;
using System.Web;
using System.Data;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;

using System.Data.SqlClient;
namespace EVNOTRA.Html
{
    public class UrlBaseModule
    {
        public UrlBaseModule()
        { }

        #region private methods

        /// <summary>
        /// 将数据行构造为实体
        /// </summary>
        /// <param name="datarow">数据表行</param>
        /// <returns>构造的实体</returns>
        private static UrlBaseEntity GetEntityByDataRow(DataRow datarow)
        {
            // A null row yields null; otherwise the row must carry id, url and record_createtime
            // columns, or the DataRow indexer throws ArgumentException.
            if (datarow == null) return null;
            UrlBaseEntity entityUrlBase = new UrlBaseEntity();
            // 主键属性

            entityUrlBase.id = DataFormat.FormatInt32(datarow["id"]);

            entityUrlBase.url = DataFormat.FormatString(datarow["url"]);

            entityUrlBase.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);


            return entityUrlBase;
        }

        #endregion

        #region 方法


        /// <summary>
        /// 添加一条记录
        /// </summary>
        /// <param name="entity">实体模型</param>
        /// <returns></returns>
        public static string Add(UrlBaseEntity entity)
        {
            // Sized to exactly the parameters filled below; adding an input means growing this
            // array too, or the @result assignment runs past its end.
            SqlParameter[] cmdParms = new SqlParameter[2];
            int counter = 0;

            cmdParms[counter] = new SqlParameter("@url", SqlDbType.NVarChar);
            cmdParms[counter].Value = DataFormat.FormatString(entity.url);
            counter++;

            // No value is set here: Output direction lets the procedure fill it, with room for 200
            // characters.
            cmdParms[counter] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            cmdParms[counter].Direction = ParameterDirection.Output;

            // counter is 1 here, which is the index of @result, because it is not incremented
            // after the output slot; the string from RunProReturnString is returned unchanged.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "urlbase_insert", counter, cmdParms);
        }


        /// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string update(UrlBaseEntity entity)
        {
            // Four slots for id, url, record_createtime and @result; unlike Add, the entity's
            // creation time is passed to the procedure as well.
            SqlParameter[] cmdParms = new SqlParameter[4];
            int counter = 0;

            cmdParms[counter] = new SqlParameter("@id", SqlDbType.Int);
            cmdParms[counter].Value = DataFormat.FormatInt32(entity.id);
            counter++;

            cmdParms[counter] = new SqlParameter("@url", SqlDbType.NVarChar);
            cmdParms[counter].Value = DataFormat.FormatString(entity.url);
            counter++;

            cmdParms[counter] = new SqlParameter("@record_createtime", SqlDbType.DateTime);
            cmdParms[counter].Value = DataFormat.FormatDateTime(entity.record_createtime);
            counter++;

            cmdParms[counter] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            cmdParms[counter].Direction = ParameterDirection.Output;

            // counter ends at 3, the index of @result.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "urlbase_update", counter, cmdParms);
        }


        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id">记录主键</param>
        /// <returns></returns>
        public static string Delete(int id)
        {
            SqlParameter[] cmdParms =
                {
                   new SqlParameter("@id",SqlDbType.Int),

                   new SqlParameter("@result",SqlDbType.NVarChar, 200)
                };

            cmdParms[0].Value = id;
            cmdParms[1].Direction = ParameterDirection.Output;
            // The literal 1 plays the part counter plays in Add and update: the index of @result.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "urlbase_delete", 1, cmdParms);
        }


        /// <summary>
        /// 得到符合条件的记录数
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <returns>数量</returns>
        public static int GetRecordNumByCondition(string where)
        {

            // where is handed on unchanged for table UrlBase; TodayNum shows its form, a bare
            // condition without the WHERE keyword.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "UrlBase", where);
        }

        /// <summary>
        /// 今日记录
        /// </summary>
        /// <returns></returns>
        public static int TodayNum()
        {
            // datediff in days against getdate() is 0 only when record_createtime falls on the
            // database server's current calendar day; e.g. a row from 23:59 yesterday gives -1 and
            // is not counted.
            string strWhere = " datediff(d,getdate(),record_createtime)=0";
            return UrlBaseModule.GetRecordNumByCondition(strWhere);
        }
        /// <summary>
        /// 得到第一条记录实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static UrlBaseEntity GetEntity(int id)
        {
            // id is an int, so the concatenated text holds only a number; the result is null when
            // no row has that id.
            string strsql = "select * from UrlBase where id=" + id;
            return GetEntityBySql(strsql);
        }


        /// <summary>
        /// 得到所有数据实体
        /// </summary>
        /// <returns>所有数据实体</returns>
        public static UrlBaseEntity[] GetAllEntitys()
        {
            string strsql = "select * from UrlBase";
            return GetEntitysBySql(strsql);
        }


        /// <summary>
        /// 获取UrlBase实体分页显示记录
        /// </summary>
        /// <param name="selFldName">选择字段名称</param>
        /// <param name="PageSize">每页的记录个数</param>
        /// <param name="PageIndex">指定页的页码</param>
        /// <param name="orderfldName">排序的字段列</param>
        /// <param name="OrderType">排序方式</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns>每页记录实体表</returns>
        public static UrlBaseEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // SelectFieldName must include id, url and record_createtime, because every returned
            // row is mapped through GetEntityByDataRow.
            string strsql = PageSql.GetPageSql("UrlBase", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }


        /// <summary>
        /// 得到第一条数据实体
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>一个数据实体对象</returns>
        public static UrlBaseEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql, null);
        }

        /// <summary>
        /// 得到第一条数据实体
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <param name="cmdParms">查询参数</param>
        /// <returns>一个数据实体对象</returns>
        public static UrlBaseEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);

            // Only the first row of the first table is used; zero rows give null.
            if (ds.Tables[0].Rows.Count > 0)
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 得到所有数据实体
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>数据实体数组</returns>
        public static UrlBaseEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        /// <summary>
        /// 得到所有数据实体
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <param name="cmdParms">查询参数</param>
        /// <returns>数据实体数组</returns>
        public static UrlBaseEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);

            // A null DataSet yields null, while a query matching nothing yields an empty array, so
            // callers can tell the two apart.
            if (ds != null)
            {
                int cnt = ds.Tables[0].Rows.Count;
                UrlBaseEntity[] entitys = new UrlBaseEntity[cnt];

                if (cnt > 0)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // Disposed only after every row has been turned into an entity; the entities hold
                // the values, not the rows.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An instance method, unlike the rest, so it is called on a new UrlBaseModule(); it
        /// returns true when at least one row has exactly this url.
        /// </summary>
        public bool urlExist(string url)
        {
            string strsql = "select top 1 * from urlbase where url=@url";
            SqlParameter urlParm = new SqlParameter("@url", SqlDbType.NVarChar);
            // A null url is sent as DBNull, which url=@url does not match under SQL Server's
            // default ANSI_NULLS setting, so the answer is false.
            urlParm.Value = (object)url ?? DBNull.Value;
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, urlParm);
            if (ds == null) return false;
            // Tables.Count is checked before indexing, so a DataSet without tables also gives
            // false.
            bool exists = ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
            ds.Dispose();
            return exists;
        }

        #endregion
    }
}
