/*
 * Reads and writes rows of table systb_SingleTxt through the CommonSql helpers, reading the
 * connection string from config key "ConnectionString" on every call. Lookups by id or title run a
 * query, take the first row of the first table and map it with GetEntityByDataRow, returning null
 * when no row matches. The "OutoCreate" methods first look a title up and, if it is missing,
 * insert it with CreateEntityReturnNewId, then return its id or content. Updates go through stored
 * procedure sysusp_SingleTxt_update, whose @result output is returned as a string.
 */
namespace EVNOTRA.Dictionary
{
    using System.Web;
    using System.Data;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using EVNOTRA.Common;
    using EVNOTRA.DataAccess;

    /// <summary>
    /// 广告单文本内容表（如关于我们）。
    /// </summary>
    public class SingleTxtModule
    {

        /// <summary>
        /// The class holds no state, and every other member is static, so instances are never
        /// needed.
        /// </summary>
        public SingleTxtModule()
        {
        }
        #region OA自动生成代码

        /// <summary>
        /// 根据datarow得到文章表（如关于我们）entity实例
        /// </summary>
        private static SingleTxtEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }
            else
            {
                SingleTxtEntity entity = new SingleTxtEntity();
                // Only id, title, content and record_memid are copied; any other columns returned
                // by select * are ignored.
                entity.id = DataFormat.FormatInt32(datarow["id"]);
				entity.title = DataFormat.FormatString(datarow["title"]);
				entity.content = DataFormat.FormatString(datarow["content"]);
				entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);
				return entity;
            }
        }

        #region 更新文章表（如关于我们）entity实例

        /// <summary>
        /// 更新文章表（如关于我们）entity实例
        /// </summary>
        public static string update(SingleTxtEntity entity)
        {
            #region 构造SqlParameter
            // Only id, title and content are sent as inputs, so record_memid cannot be changed
            // through this method; @result is a 200-character output.
            SqlParameter[] parms = new SqlParameter[4];
			parms[0] = new SqlParameter("@id", SqlDbType.Int);
			parms[1] = new SqlParameter("@title", SqlDbType.NVarChar);
			parms[2] = new SqlParameter("@content", SqlDbType.Text);
			parms[3] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
			// parmsIndex advances over the three inputs and ends at 3, the slot of @result, which
			// is why that same value both marks the output direction and is passed to
			// RunProReturnString.
			int parmsIndex = 0;
			parms[parmsIndex++].Value = entity.id;
			// The title goes through DataFormat.FormatString while the content is assigned exactly
			// as given.
			parms[parmsIndex++].Value = DataFormat.FormatString(entity.title);
			parms[parmsIndex++].Value = entity.content;
			parms[parmsIndex].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(
                ConfigHelper.GetConfigString("ConnectionString"), "sysusp_SingleTxt_update",
                parmsIndex, parms
                );
            #endregion
        }

        #endregion
        #endregion

        #region 根据id得到文章表（如关于我们）entity实例

        /// <summary>
        /// 根据id得到文章表（如关于我们）entity实例
        /// </summary>
        public static SingleTxtEntity GetEntity(int id)
        {
            // id is an int, so concatenation can only produce a numeric literal; for example, 5
            // gives "select * from systb_SingleTxt where id=5".
            string strsql = "select * from systb_SingleTxt where id=" + id.ToString();
            return GetEntityBySql(strsql);
        }

        #endregion

        #region 根据Title得到文章表（如关于我们）entity实例

        /// <summary>
        /// 根据Title得到文章表（如关于我们）entity实例
        /// </summary>
        public static SingleTxtEntity GetEntityByTitle(string title)
        {
            // The title is bound as a parameter rather than concatenated, so its text is matched
            // literally.
            string strsql = "select * from systb_SingleTxt where title=@title";
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = new SqlParameter("@title", SqlDbType.NVarChar);
            parms[0].Value = title;
            return GetEntityBySql(strsql, parms);
        }

        #endregion

        #region 根据Title得到Id，如果不存在会自动创建。
        /// <summary>
        /// 根据Title得到Id，如果不存在会自动创建。
        /// </summary>
        public static int GetIdByTitleOutoCreate(string title)
        {
            // When several rows share a title, only the first row returned is used, because
            // GetEntityBySql maps just row 0.
            SingleTxtEntity entity = GetEntityByTitle(title);
            if (entity == null)
            {
                return CreateEntityReturnNewId(title);
            }
            else
            {
                return entity.id;
            }
        }
        #endregion

        #region 根据Title得到内容，如果不存在会自动创建。
        /// <summary>
        /// 根据Title得到内容，如果不存在会自动创建。
        /// </summary>
        public static string GetContentByTitleOutoCreate(string title)
        {
            SingleTxtEntity entity = GetEntityByTitle(title);
            if (entity == null)
            {
                int id = CreateEntityReturnNewId(title);
                // After inserting, the row is read back by its new id, so the returned content is
                // what was stored, i.e. the title followed by "的内容".
                return GetEntity(id).content;
            }
            else
            {
                return entity.content;
            }
        }
        #endregion

        #region 插入单页文章表（如关于我们）实例，返回新纪录编码

        /// <summary>
        /// 插入单页文章表（如关于我们）实例，返回新纪录编码
        /// </summary>
        public static int CreateEntityReturnNewId(string title)
        {
            // A new row gets default content built from its title, and record_memid is always set
            // to 1. The new id comes from ExecuteInsertSqlReturnNewId.
            string sql = "INSERT INTO systb_SingleTxt([title],[content],[record_memid])VALUES(@title,@content,@memid)";
            SqlParameter[] parms = new SqlParameter[3];
            parms[0] = new SqlParameter("@title", SqlDbType.NVarChar);
            parms[0].Value = title;
            parms[1] = new SqlParameter("@content", SqlDbType.NVarChar);
            parms[1].Value = title + "的内容";
            parms[2] = new SqlParameter("@memid", SqlDbType.Int);
            parms[2].Value = 1;
            return CommonSql.ExecuteInsertSqlReturnNewId(
                ConfigHelper.GetConfigString("ConnectionString"),
                sql, parms
                );
        }

        #endregion

        #region 根据Id获取内容
        /// <summary>
        /// 根据Id获取内容
        /// </summary>
        public static string GetContent(int id)
        {
            // Returns an empty string for a missing id, whereas GetEntity returns null in that
            // case.
            SingleTxtEntity entity = GetEntity(id);
            if (entity != null)
            {
                return entity.content;
            }
            else
            {
                return "";
            }
        }
        #endregion

        #region 根据SQL语句得到文章表（如关于我们）Entity
        /// <summary>
        /// 根据SQL语句得到文章表（如关于我们）entity实例
        /// </summary>
        public static SingleTxtEntity GetEntityBySql(string strsql)
        {
            // The null passes as the params array itself, so the query runs with cmdParms null,
            // meaning no parameters.
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// 根据SQL语句得到文章表（如关于我们）entity实例
        /// </summary>
        public static SingleTxtEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(
                ConfigHelper.GetConfigString("ConnectionString"), 
                strsql, cmdParms
                );

            // Only the first row is mapped; a query matching several rows yields just that one,
            // and zero rows yields null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        #endregion


        #region 根据SQL语句得到文章表（如关于我们）EntityAarry
        /// <summary>
        /// 根据SQL语句得到文章表（如关于我们）EntityAarry
        /// </summary>
        public static SingleTxtEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }
        /// <summary>
        /// 根据SQL语句得到文章表（如关于我们）EntityAarry
        /// </summary>
        public static SingleTxtEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(
                ConfigHelper.GetConfigString("ConnectionString"),
                strsql, cmdParms
                );

            // A null DataSet gives null, while zero rows give an empty array, so callers can tell
            // the two outcomes apart.
            if (ds != null)
            {
                int rowCount = ds.Tables[0].Rows.Count;
                SingleTxtEntity[] entitys = new SingleTxtEntity[rowCount];
                if (rowCount > 0)
                {
                    for (int i = 0; i < rowCount; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The DataSet is disposed only after every row has been mapped, so the entities
                // already hold their values.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
