/*
 * Writes, reads, counts and clears rows of the systb_log table. SaveLog builds a parameterised
 * insert whose user id, member id and real name come from the current user's cookie data and whose
 * IP comes from Web.GetIP, so it relies on the current request. Reads run SQL against the
 * ConnectionString setting through GetEntityBySql or GetEntitysBySql, and both turn rows into
 * Entity objects with GetEntityByDataRow. No state is kept between calls.
 */
using System;

using System.Web;
using System.Data;
using System.Data.SqlClient;


using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;

namespace EVNOTRA.Log
{
    public class Module
    {


        public Module()
        {
        }
        /// <summary>
        /// 根据Datarow得到信息实体类
        /// </summary>
        /// <param name="datarow">DataRow类型，表示数据表的一行信息</param>
        /// <returns>一个Entity类型的实体类，表示和该行数据对应的一个实体类</returns>
        private static Entity GetEntityByDataRow(DataRow datarow)
        {
            // A null row yields null, not an empty Entity.
            if (datarow == null)
            {
                return null;
            }

            // Each column named below must exist in the row's table, because the DataRow indexer
            // throws for an unknown column.
            Entity entity = new Entity();
            entity.id = DataFormat.FormatInt32(datarow["id"]);


            entity.logtype = DataFormat.FormatInt32(datarow["logtype"]);
            entity.logContent = DataFormat.FormatString(datarow["logContent"]);
            entity.loguserid = DataFormat.FormatInt32(datarow["loguserid"]);
            entity.logusername = DataFormat.FormatString(datarow["logusername"]);
            entity.logip = DataFormat.FormatString(datarow["logip"]);

            entity.recordtime = DataFormat.FormatDateTime(datarow["recordtime"]);

            entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);



            return entity;
        }



        public static void SaveLog(object logtype, string logContent)
        {
            // Only the user name is taken here. The three-argument overload reads the user id and
            // member id from the same cookie data itself.
            string username = User.UserCookieStruct.GetEntity.UserName;
            SaveLog(logtype, username, logContent);

        }
        /// <summary>
        /// The username argument fills only logusername. loguserid, record_memid and the real-name
        /// prefix always come from the cookie's user, whatever name is passed.
        /// </summary>
        public static void SaveLog(object logtype, string username, string logContent)
        {
            // Only fixed column and parameter names are concatenated. Every value goes in through
            // the SqlParameter array below.
            string SqlStr = "";
            SqlStr += "insert into systb_log";
            SqlStr += "(";
            SqlStr += "[logtype],";
            SqlStr += "[logContent],";
            SqlStr += "[loguserid],";
            SqlStr += "[logusername],";
            SqlStr += "[logip],";
            SqlStr += "[record_memid],";
            SqlStr += "[recordtime]";
            SqlStr += ")";
            SqlStr += "values";
            SqlStr += "(";
            SqlStr += "@logtype,";
            SqlStr += "@logContent,";
            SqlStr += "@loguserid,";
            SqlStr += "@logusername,";
            SqlStr += "@logip,";
            SqlStr += "@record_memid,";
            SqlStr += "@recordtime";
            SqlStr += ")";
            //参数数组
            SqlParameter[] parameter = new SqlParameter[]{
				new SqlParameter("@logtype", SqlDbType.Int)
				,new SqlParameter("@logContent", SqlDbType.NVarChar)
				,new SqlParameter("@loguserid", SqlDbType.Int)
				,new SqlParameter("@logusername", SqlDbType.NVarChar)
				,new SqlParameter("@logip", SqlDbType.NVarChar)
				,new SqlParameter("@record_memid", SqlDbType.Int)
				,new SqlParameter("@recordtime", SqlDbType.DateTime)             
                                        };

            // Array slots are used by position, so index 0 to 6 must keep the order of the
            // parameter list above.
            parameter[0].Value = DataFormat.FormatInt32(logtype);
            // One extra query per log entry looks up the current user to get the real name.
            EVNOTRA.User.Entity user = EVNOTRA.User.Module.GetEntityById(EVNOTRA.User.UserCookieStruct.GetEntity.UserId);
            string RealUserName = "";
            if (user != null)
            {
                RealUserName = user.UserRealNameCn;
            }
            // Real name R and content C give "R，C" with a full-width comma. If no user is found,
            // the text starts with the comma alone.
            parameter[1].Value = RealUserName + "，" + logContent;
            parameter[2].Value = EVNOTRA.User.UserCookieStruct.GetEntity.UserId;
            parameter[3].Value = username;
            parameter[4].Value = DataFormat.FormatString(Web.GetIP());
            parameter[5].Value = EVNOTRA.User.UserCookieStruct.GetEntity.memid;
            // The time is the web server's local clock at the moment of the insert.
            parameter[6].Value = DateTime.Now;

            //执行添加记录
            CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), SqlStr, parameter);


        }

        /// <summary>
        /// 清除所有记录
        /// </summary>
        /// <returns>int 表示受影响的记录数</returns>
        public static int clear()
        {
            // There is no WHERE clause, so every log row is removed. The return value is the
            // number deleted.
            string sqlStr = "delete from systb_log";

            return CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), sqlStr);
        }
        /// <summary>
        /// 得到分类和包含某一关键字的记录数
        /// </summary>
        /// <returns>int，指定条件下的记录数</returns>
        public static int GetRecordNumByCondition(string where)
        {
            // The where text goes into the count query as it is given, so the caller writes it as
            // valid SQL.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_Log", where);
        }
        /// <summary>
        /// 获取指定ID的实体类
        /// </summary>
        /// <param name="id">日志记录id</param>
        /// <returns>一个实例类</returns>
        public static Entity GetEntity(int id)
        {
            // id is an int, so the concatenated text can only be a number.
            string sqlStr = "select * from systb_Log where id=" + id;

            return GetEntityBySql(sqlStr);
        }
        /// <summary>
        /// 获取实体类数组（用于分页，查询语句请参照pageSql.GetPageSql）
        /// </summary>
        /// <param name="SelectFieldName">string，查询的字段</param>
        /// <param name="PageSize">int，每一页记录的条数</param>
        /// <param name="PageIndex">int，当前是第几页</param>
        /// <param name="orderfldName">string，排序字段</param>
        /// <param name="OrderType">int，排序方式</param>
        /// <param name="strWhere">string，查询条件</param>
        /// <returns>Entity[] 分类实体类数组</returns>
        public static Entity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // SelectFieldName must include every column GetEntityByDataRow reads, or the mapping
            // throws.
            string SqlStr = PageSql.GetPageSql("systb_Log", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(SqlStr);
        }
        /// <summary>
        /// 根据SQL语句，返回一个实体类
        /// </summary>
        /// <param name="strsql">string，查询语句</param>
        /// <returns>返回一个实体类，如果没有记录，则返回null</returns>
        public static Entity GetEntityBySql(string strsql)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);

            // Only the first row is mapped. Any other rows are ignored.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);

            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 根据sql语句，返回实体类数组
        /// </summary>
        /// <param name="strsql">string，查询语句</param>
        /// <returns>返回实体类数组，如果查询结果为空，则返回null</returns>
        public static Entity[] GetEntitysBySql(string strsql)
        {
            Entity[] Entitys;
            DataSet EntityTables = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            // Null comes back only when no DataSet is returned. A query with no rows gives a
            // zero-length array.
            if (EntityTables != null)
            {
                int count = EntityTables.Tables[0].Rows.Count;
                Entitys = new Entity[count];

                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {

                        Entitys[i] = GetEntityByDataRow(EntityTables.Tables[0].Rows[i]);
                    }
                }
                // The entities are built before the DataSet is disposed, so the returned array
                // does not depend on it.
                EntityTables.Dispose();
                return Entitys;
            }
            else
            {
                return null;
            }
        }
    }
}
