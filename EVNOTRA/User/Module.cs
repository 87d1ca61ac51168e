/*
 * Reads users from table systb_user. GetEntityById runs a parameterized select by id through
 * CommonSql, using the connection string from the "ConnectionString" setting. It maps the first
 * returned row with GetEntityByDataRow and returns null when no row matches. GetUserRealNameCn
 * builds on it and turns that null into "". Each column value passes through a DataFormat
 * converter rather than a direct cast.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.User
{
    /// <summary>
    /// 用户数据操作（表 systb_user）
    /// </summary>
    public class Module
    {
        public Module()
        {
        }

        /// <summary>
        /// 根据DataRow，获取Entity
        /// </summary>
        private static Entity GetEntityByDataRow(DataRow datarow)
        {
            // A null row gives a null Entity, not an empty one.
            if (datarow == null) return null;
            Entity entity = new Entity();
            // The row must carry every column read below, because DataRow's string indexer throws
            // ArgumentException for an unknown column name; select * satisfies this only while the
            // table has all of them.
            entity.id = DataFormat.FormatInt32(datarow["id"]);
            entity.UserName = DataFormat.FormatString(datarow["UserName"]);
            entity.UserPwd = DataFormat.FormatString(datarow["UserPwd"]);
            entity.memid = DataFormat.FormatInt32(datarow["memid"]);
            entity.orgid = DataFormat.FormatInt32(datarow["orgid"]);
            entity.money = DataFormat.Formatdouble(datarow["money"]);
            entity.ExperienceValue = DataFormat.FormatInt32(datarow["ExperienceValue"]);
            entity.LoginNum = DataFormat.FormatInt32(datarow["LoginNum"]);
            entity.ComeFrom = DataFormat.FormatInt32(datarow["ComeFrom"]);
            entity.UserRealNameCn = DataFormat.FormatString(datarow["UserRealNameCn"]);
            entity.UserRealNameEn = DataFormat.FormatString(datarow["UserRealNameEn"]);
            entity.sex = DataFormat.FormatInt32(datarow["sex"]);
            entity.age = DataFormat.FormatInt32(datarow["age"]);
            entity.education = DataFormat.FormatInt32(datarow["education"]);
            entity.Birthday = DataFormat.FormatDateTime(datarow["Birthday"]);
            entity.tel = DataFormat.FormatString(datarow["tel"]);
            entity.phone = DataFormat.FormatString(datarow["phone"]);
            entity.shenfenzheng = DataFormat.FormatString(datarow["shenfenzheng"]);
            entity.fex = DataFormat.FormatString(datarow["fex"]);
            entity.area = DataFormat.FormatInt32(datarow["area"]);
            entity.address = DataFormat.FormatString(datarow["address"]);
            entity.postcode = DataFormat.FormatString(datarow["postcode"]);
            entity.qq = DataFormat.FormatString(datarow["qq"]);
            entity.msn = DataFormat.FormatString(datarow["msn"]);
            entity.RegEmail = DataFormat.FormatString(datarow["RegEmail"]);
            entity.record_MemoLinkID1 = DataFormat.FormatInt32(datarow["record_MemoLinkID1"]);
            entity.record_MemoString1 = DataFormat.FormatString(datarow["record_MemoString1"]);
            entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);
            entity.record_orgid = DataFormat.FormatInt32(datarow["record_orgid"]);
            entity.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);
            entity.record_status = DataFormat.FormatInt32(datarow["record_status"]);
            entity.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);
            entity.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);
            return entity;
        }

        /// <summary>
        /// 根据用户ID获取用户，无此用户时返回null
        /// </summary>
        public static Entity GetEntityById(int id)
        {
            // The id is bound as a typed @id parameter, so it is never spliced into the SQL text.
            string sql = "select * from systb_user where id=@id";
            SqlParameter[] pm = new SqlParameter[1];
            pm[0] = new SqlParameter("@id", SqlDbType.Int);
            pm[0].Value = id;
            // The connection string is looked up again on every call.
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), sql, pm);
            try
            {
                // Only the first row is mapped; if several rows shared an id, the rest would be
                // ignored.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return GetEntityByDataRow(ds.Tables[0].Rows[0]);
                }
                return null;
            }
            finally
            {
                // The finally block runs after the return value has been built, so disposing the
                // DataSet here does not affect the Entity handed back.
                ds.Dispose();
            }
        }

        /// <summary>
        /// 用户的中文真实姓名，无此用户时返回""
        /// </summary>
        public static string GetUserRealNameCn(int userid)
        {
            Entity entity = GetEntityById(userid);
            // A missing user gives "" rather than null, so callers can use the result as text
            // directly.
            if (entity == null) return "";
            return DataFormat.FormatString(entity.UserRealNameCn);
        }
    }
}
