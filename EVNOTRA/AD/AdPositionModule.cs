/*
 * Maps rows of the systb_AdPosition table to AdPositionEntity objects. Writes go through three
 * stored procedures, and each returns the string read back through its @result output parameter.
 * The entity reads (by id, whole table and paged) build SQL text and pass it to GetEntityBySql or
 * GetEntitysBySql. Those two load a DataSet using the ConnectionString setting and turn its rows
 * into entities through GetEntityByDataRow. The class holds no fields, and every operation is a
 * static method, so calls need no set order.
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
    /// AdPositionModule 的摘要说明
    /// </summary>
    public class AdPositionModule
    {
        /// <summary>
        /// Holds no state; every operation below is reached without an instance.
        /// </summary>
        public AdPositionModule()
        {
        }

        /// <summary>
        /// 根据DataRow对象创建对象实体
        /// </summary>
        /// <param name="datarow">记录集</param>
        /// <returns>实体</returns>
        private static AdPositionEntity GetEntityByDataRow(DataRow datarow)
        {
            // A null row gives a null entity instead of an exception.
            if (datarow == null) return null;

            // All fourteen columns read below must exist in the row's table, or the DataRow
            // indexer throws, so any query fed to this mapper has to return every one of them.
            AdPositionEntity entity = new AdPositionEntity();

            entity.id = DataFormat.FormatInt32(datarow["id"]);
            entity.adtitle = DataFormat.FormatString(datarow["adtitle"]);
            entity.adFileName = DataFormat.FormatString(datarow["adFileName"]);
            entity.addesc = DataFormat.FormatString(datarow["addesc"]);
            // Width and height are kept as strings, matching the NVarChar parameters used when
            // they are written back.
            entity.adwidth = DataFormat.FormatString(datarow["adwidth"]);
            entity.adheight = DataFormat.FormatString(datarow["adheight"]);
            // adprice passes through Formatdouble here and goes back to the database as
            // SqlDbType.Money in Add and update.
            entity.adprice = DataFormat.Formatdouble(datarow["adprice"]);
            entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);
            entity.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);
            entity.record_status = DataFormat.FormatInt32(datarow["record_status"]);
            entity.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);
            entity.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);
            entity.record_orgid = DataFormat.FormatInt32(datarow["record_orgid"]);
            entity.record_updatetime = DataFormat.FormatDateTime(datarow["record_updatetime"]);

            return entity;
        }

        //添加
        public static string Add(AdPositionEntity entity)
        {
            // Ten input values are sent: id, record_deleted and both timestamps are not passed, so
            // whatever those columns receive on insert is decided on the database side.
            SqlParameter[] parameters = {
					new SqlParameter("@adtitle", SqlDbType.NVarChar),
					new SqlParameter("@adFileName", SqlDbType.NVarChar),
					new SqlParameter("@addesc", SqlDbType.NVarChar),
					new SqlParameter("@adwidth", SqlDbType.NVarChar),
					new SqlParameter("@adheight", SqlDbType.NVarChar),
					new SqlParameter("@adprice", SqlDbType.Money),
					new SqlParameter("@record_memid", SqlDbType.Int),
					new SqlParameter("@record_userid", SqlDbType.Int),
					new SqlParameter("@record_status", SqlDbType.Int),
					new SqlParameter("@record_orgid", SqlDbType.Int),
					new SqlParameter("@result",SqlDbType.NVarChar,200)
			
					};
            // Each value passes through DataFormat before binding, and parameters[i] pairs with
            // the i-th declaration above, so the two lists must keep the same order.
            parameters[0].Value = DataFormat.FormatString(entity.adtitle);
            parameters[1].Value = DataFormat.FormatString(entity.adFileName);
            parameters[2].Value = DataFormat.FormatString(entity.addesc);
            parameters[3].Value = DataFormat.FormatString(entity.adwidth);
            parameters[4].Value = DataFormat.FormatString(entity.adheight);
            parameters[5].Value = DataFormat.Formatdouble(entity.adprice);
            parameters[6].Value = DataFormat.FormatInt32(entity.record_memid);
            parameters[7].Value = DataFormat.FormatInt32(entity.record_userid);
            parameters[8].Value = DataFormat.FormatInt32(entity.record_status);
            parameters[9].Value = DataFormat.FormatInt32(entity.record_orgid);
            // Marking @result as output is what lets the procedure's value come back; its declared
            // size of 200 caps how many characters it can carry.
            parameters[10].Direction = ParameterDirection.Output;
            // The 10 passed here is the index of @result in the array, so if a parameter is added
            // or reordered, this index and the Direction line above must move together.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_AdPosition_insert", 10, parameters);
        }
        //修改
        public static string update(AdPositionEntity entity)
        {
            // Unlike Add, every column is sent, including id, record_deleted and both timestamps,
            // so the entity should be fully loaded (for example through GetEntity) before calling,
            // or its unset fields are sent as whatever DataFormat makes of them.
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int),
					new SqlParameter("@adtitle", SqlDbType.NVarChar),
					new SqlParameter("@adFileName", SqlDbType.NVarChar),
					new SqlParameter("@addesc", SqlDbType.NVarChar),
					new SqlParameter("@adwidth", SqlDbType.NVarChar),
					new SqlParameter("@adheight", SqlDbType.NVarChar),
					new SqlParameter("@adprice", SqlDbType.Money),
					new SqlParameter("@record_memid", SqlDbType.Int),
					new SqlParameter("@record_userid", SqlDbType.Int),
					new SqlParameter("@record_status", SqlDbType.Int),
					new SqlParameter("@record_deleted", SqlDbType.Int),
					new SqlParameter("@record_createtime", SqlDbType.DateTime),
					new SqlParameter("@record_orgid", SqlDbType.Int),
					new SqlParameter("@record_updatetime", SqlDbType.DateTime),
					new SqlParameter("@result",SqlDbType.NVarChar,200)
			
					};
            parameters[0].Value = DataFormat.FormatInt32(entity.id);
            parameters[1].Value = DataFormat.FormatString(entity.adtitle);
            parameters[2].Value = DataFormat.FormatString(entity.adFileName);
            parameters[3].Value = DataFormat.FormatString(entity.addesc);
            parameters[4].Value = DataFormat.FormatString(entity.adwidth);
            parameters[5].Value = DataFormat.FormatString(entity.adheight);
            parameters[6].Value = DataFormat.Formatdouble(entity.adprice);
            parameters[7].Value = DataFormat.FormatInt32(entity.record_memid);
            parameters[8].Value = DataFormat.FormatInt32(entity.record_userid);
            parameters[9].Value = DataFormat.FormatInt32(entity.record_status);
            parameters[10].Value = DataFormat.FormatInt32(entity.record_deleted);
            parameters[11].Value = DataFormat.FormatDateTime(entity.record_createtime);
            parameters[12].Value = DataFormat.FormatInt32(entity.record_orgid);
            parameters[13].Value = DataFormat.FormatDateTime(entity.record_updatetime);
            // @result is the last of fifteen parameters here, at index 14, which is also the index
            // handed to RunProReturnString.
            parameters[14].Direction = ParameterDirection.Output;
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_AdPosition_update", 14, parameters);
        }



        /// <summary>
        /// 根据唯一标识删除记录
        /// </summary>
        /// <param name="id">唯一标识</param>
        public static string Delete(int id)
        {
            // The id is bound as given, with no DataFormat pass.
            SqlParameter[] parameters = {
                    new SqlParameter("@id", SqlDbType.Int),
					new SqlParameter("@result", SqlDbType.NVarChar,200)

											};
            parameters[0].Value = id;
            parameters[1].Direction = ParameterDirection.Output;
            // Index 1 is the position of @result in this two-item array.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_AdPosition_delete", 1, parameters);
        }

        
        /// <summary>
        /// 返回表中符合自定义条件的记录总数
        /// </summary>
        /// <param name="where">条件</param>
        public static int GetRecordNumByCondition(string where)
        {
            // The where text goes to CommonSql unchanged, together with the table name.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_AdPosition", where);

        }

        /// <summary>
        /// 根据主健返回实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>实体</returns>
        public static AdPositionEntity GetEntity(int id)
        {
            // Because id is an int, the concatenated text is always a plain number; for example, 7
            // gives select * from systb_AdPosition where id=7, and no matching row gives null.
            string strsql = "select * from systb_AdPosition where id=" + id.ToString();
            return GetEntityBySql(strsql);
        }
        
        /// <summary>
        /// 返回所有实体对象列表
        /// </summary>
        public static AdPositionEntity[] GetAllEntitys()
        {
            // Reads every row with no filter or order; an empty table gives a zero-length array,
            // not null.
            string strsql = "select * from systb_AdPosition";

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
        public static AdPositionEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql builds the paged statement from the table name and the paging arguments.
            // Since each row is then mapped by GetEntityByDataRow, SelectFieldName must cover all
            // fourteen mapped columns, for example *.
            string strsql = PageSql.GetPageSql("systb_AdPosition", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }

        /// <summary>
        /// 根据sql语句返回实体
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>实体</returns>
        public static AdPositionEntity GetEntityBySql(string strsql)
        {
            // Passing null for the params array sends the query with no SQL parameters.
            return GetEntityBySql(strsql, null);
        }
        public static AdPositionEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            // Only the first row of the first table is used, so a query matching several records
            // returns whichever one the database yields first.
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // An empty result gives null.
            if (ds.Tables[0].Rows.Count > 0)
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            else return null;
        }


        /// <summary>
        /// 根据sql语句返回实体对象集
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>实体对象集</returns>
        public static AdPositionEntity[] GetEntitysBySql(string strsql)
        {
            // Sends the query with no SQL parameters.
            return GetEntitysBySql(strsql, null);
        }
        public static AdPositionEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);

            // A null DataSet returns null, while a DataSet with no rows returns an empty array, so
            // callers can tell the two cases apart.
            if (ds != null)
            {
                int intcount = ds.Tables[0].Rows.Count;
                // The array is sized to the row count up front, so its length always equals the
                // number of rows and no slot is left empty.
                AdPositionEntity[] entitys = new AdPositionEntity[intcount];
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
