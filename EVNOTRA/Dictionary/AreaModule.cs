/*
 * Reads and writes area rows that form a tree: each row's ParentCodeID holds another row's CodeID,
 * and 0 marks a top-level area. Insert, update and delete go through the stored procedures
 * area_insert, area_update and area_delete, which report back through an NVarChar(200) @result
 * output parameter. Reads build SQL text and pass it through GetEntityBySql or GetEntitysBySql,
 * which map rows with GetEntityByDataRow. GetPath, GetChilds, GetChildCodeids and ChangeParentId
 * follow ParentCodeID links, and update and ChangeParentId walk the ancestor chain before writing.
 * The connection string is read from the ConnectionString config key on every call.
 */
using System;
using System.Data;
using System.Data.SqlClient;



namespace EVNOTRA.Dictionary
{
	/// <summary>
	/// AreaModule 的摘要说明。
	/// </summary>
	public class AreaModule
	{
		public AreaModule()
		{
		}
        /// <summary>
        /// 构造实体
        /// </summary>
        /// <param name="datarow"></param>
        /// <returns></returns>
        private static AreaEntity GetEntityByDataRow(System.Data.DataRow datarow)
        {
            // A null row gives a null entity, so callers that get their row from a query must
            // handle a null result.
            if (datarow == null)
            {
                return null;
            }
            AreaEntity entity = new AreaEntity();
            // The column names read here must match the Area table's columns, because every read
            // in this class, including select * and the paged query, is mapped by this method.
            entity.id = EVNOTRA.Common.DataFormat.FormatInt32(datarow["id"]);
            entity.CodeID = EVNOTRA.Common.DataFormat.FormatInt32(datarow["CodeID"]);
            entity.ParentCodeID = EVNOTRA.Common.DataFormat.FormatInt32(datarow["ParentCodeID"]);
            entity.NameCn = EVNOTRA.Common.DataFormat.FormatString(datarow["NameCn"]);
            entity.NameEn = EVNOTRA.Common.DataFormat.FormatString(datarow["NameEn"]);
            entity.orderid = EVNOTRA.Common.DataFormat.FormatInt32(datarow["orderid"]);
            return entity;
        }
        /// <summary>
        /// 插入实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string Add(AreaEntity entity)
        {
         
            // The array order is the order the values are assigned below, and @result must stay
            // last because the index counter ends on it.
            SqlParameter[] Parameters ={
                                       new SqlParameter("@CodeID",System.Data.SqlDbType.Int),
                                       new SqlParameter("@ParentCodeID",System.Data.SqlDbType.Int),
                                       new SqlParameter("@NameCn",System.Data.SqlDbType.NVarChar),
                                       new SqlParameter("@NameEn",System.Data.SqlDbType.NVarChar),
                                       new SqlParameter("@orderid",System.Data.SqlDbType.Int),
                                       new SqlParameter("@result",System.Data.SqlDbType.NVarChar,200)
									  };
            // i steps through the five input parameters and finishes at 5, which is the position
            // of @result.
            int i = 0;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.CodeID);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.ParentCodeID);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatString(entity.NameCn);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatString(entity.NameEn);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.orderid);
            i++;

            // Only @result is marked as output. The stored procedure's message comes back through
            // it and is returned as this method's string.
            Parameters[i].Direction = ParameterDirection.Output;
            // The position of the output parameter, here 5, is passed together with the array.
            // Delete passes 1 in the same way.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "area_insert", i, Parameters);
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string update(AreaEntity entity)
        {
            //上级不能是本地区或其下级，否则 GetPath 沿环递归不止
            for (AreaEntity p = GetEntityByCodeID(entity.ParentCodeID); p != null; p = GetEntityByCodeID(p.ParentCodeID))
                if (p.CodeID == entity.CodeID) return "上级地区不能是本地区或其下级地区";

            // This point is reached only after the ancestor walk has found no loop. The id in the
            // first parameter picks the row to change.
            SqlParameter[] Parameters ={
                                       new SqlParameter("@id",System.Data.SqlDbType.Int),
                                       new SqlParameter("@CodeID",System.Data.SqlDbType.Int),
                                       new SqlParameter("@ParentCodeID",System.Data.SqlDbType.Int),
                                       new SqlParameter("@NameCn",System.Data.SqlDbType.NVarChar),
                                       new SqlParameter("@NameEn",System.Data.SqlDbType.NVarChar),
                                       new SqlParameter("@orderid",System.Data.SqlDbType.Int),
                                       new SqlParameter("@result",System.Data.SqlDbType.NVarChar,200)
									  };
            // As in Add, but @id takes index 0, so i finishes at 6, the position of @result.
            int i = 0;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.id);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.CodeID);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.ParentCodeID);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatString(entity.NameCn);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatString(entity.NameEn);
            i++;
            Parameters[i].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.orderid);
            i++;

            // @result, at index 6, carries the procedure's message back to the caller.
            Parameters[i].Direction = ParameterDirection.Output;
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "area_update", i, Parameters);
        }
        /// <summary>
        /// 根据Id 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string Delete(int id)
        {
            // Only the row id goes in, so deletion is by id, not by CodeID.
            SqlParameter[] Parameters ={
                                       new SqlParameter("@id",System.Data.SqlDbType.Int),
                                       new SqlParameter("@result",System.Data.SqlDbType.NVarChar,200)
									  };
            Parameters[0].Value = id;
            Parameters[1].Direction = ParameterDirection.Output;
            // 1 is the index of the @result output parameter within the two-element array.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "area_delete", 1, Parameters);
        }
        /// <summary>
        /// 根据条件获得记录条数
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>

        public static int GetRecordNumByCondition(string where)
        {
            // The where text is handed on as given, together with the fixed table name Area.
            return EVNOTRA.DataAccess.CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "Area", where);
        }



        /// <summary>
        /// 根据Id 获得实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static AreaEntity GetEntity(int id)
        {
            // The int is written into the SQL text directly, for example id 7 gives "select * from
            // Area where id=7".
            string strsql = "select * from " + "Area" + " where " + "id" + "=" + id.ToString() +"";
            return GetEntityBySql(strsql);
        }
        /// <summary>
        /// 根据codeid 获取实体
        /// </summary>
        /// <param name="CodeID"></param>
        /// <returns></returns>
        public static AreaEntity GetEntityByCodeID(int CodeID)
        {
            // This looks up by CodeID, the key that ParentCodeID values point to, not by the row
            // id.
            string strsql = "select * from " + "Area" + " where " + "CodeID" + "=" + CodeID.ToString() + "";
            return GetEntityBySql(strsql);
        }
        /// <summary>
        /// 根据父栏目获取子栏目
        /// </summary>
        /// <param name="ParentCodeID"></param>
        /// <returns></returns>
        public static AreaEntity[] GetChilds(int ParentCodeID)
        {
            // Only direct children are returned: rows whose ParentCodeID equals the argument.
            string strsql = "select * from " + "Area" + " where " + "ParentCodeID" + "=" + ParentCodeID.ToString() + "";
            return GetEntitysBySql(strsql);
        }
        /// <summary>
        /// 获取所有实体
        /// </summary>
        /// <returns></returns>
        public static AreaEntity[] GetAllEntitys()
        {
            // This selects every row with no filter or order, so the array follows whatever order
            // the database returns.
            string strsql="select * from Area";
            return GetEntitysBySql(strsql);
        }

        /// <summary>
        /// 获取实体分页
        /// </summary>
        /// <param name="SelectFieldName">字段组</param>
        /// <param name="PageSize">每页数目</param>
        /// <param name="PageIndex">第几页</param>
        /// <param name="orderfldName">排序字段</param>
        /// <param name="OrderType">排序方案 0顺序 1逆序</param>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        public static AreaEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql.GetPageSql builds the paged statement, and its result is mapped like any
            // other multi-row query.
            string strsql = EVNOTRA.Common.PageSql.GetPageSql("Area", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }
        /// <summary>
        /// 通过sql获取单个实体,语句返回结果
        /// </summary>
        /// <param name="strsql">语句只查表多条记录，只要第一条</param>
        /// <returns></returns>
        public static AreaEntity GetEntityBySql(string strsql)
        {

            // Passes null for the params array, so the statement runs without parameters.
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// 通过sql获取单个实体,参数化方式，返回的结果一至
        /// </summary>
        /// <param name="strsql"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static AreaEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            // Only the first table and first row are read. Any further matching rows are ignored.
            DataSet ds = EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // When there are no rows the result is null rather than an exception.
            if(ds.Tables[0].Rows.Count>0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 通过sql获取多个实体，语句返回结果
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public static AreaEntity[] GetEntitysBySql(string strsql)
        {
            // Passes null for the params array, so the statement runs without parameters.
            return GetEntitysBySql(strsql, null);
        }
        /// <summary>
        /// 通过sql获取多个实体，语句返回结果
        /// </summary>
        /// <param name="strsql"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static AreaEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            // A non-null result comes back as an array that has one entity per row, in row order.
            DataSet ds = EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds != null)
            {
                // When there are no rows the array has length 0, so the caller gets an empty
                // array, not null.
                int rowscount = ds.Tables[0].Rows.Count;
                AreaEntity[] entitys = new AreaEntity[rowscount];
                if (rowscount > 0)
                {
                    for (int i = 0; i < rowscount; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }

                }
                // The DataSet is disposed once all rows have been copied into entities.
                ds.Dispose();
                return entitys;
            }
            else
            {
                // null is returned only when the data access call returns no DataSet at all.
                return null;
            }
        }

        public static bool IsRoot(int id)
        {
            // A ParentCodeID of 0 marks a top-level area, the same test GetPath uses to stop
            // climbing.
            if(GetEntity(id).ParentCodeID==0)
            {
                return true;
            }
            return false;
        }
        public static AreaEntity[] GetChildEntitys(int codeid)
        {
            // This uses the same filter as GetChilds and returns direct children by parent CodeID.
            string strsql = "select * from area where  parentcodeid=" + codeid.ToString();
            return GetEntitysBySql(strsql);
        }
        /// <summary>
        /// 获取一个类别下的所有子类别
        /// </summary>
        /// <param name="ParentCodeId"></param>
        /// <param name="isIncludeSelfId"></param>
        /// <returns></returns>
        public static string GetChildCodeids(int ParentCodeId, bool isIncludeSelfId)
        {
            string strcodeids = "";
            string strsql = "";

            // This reaches only one level: codes of rows whose parentcodeid equals the argument.
            // Grandchildren are not included.
            strsql = "select Codeid  from Area where  parentcodeid=" + ParentCodeId.ToString() + " ";
            strcodeids = EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
            if (isIncludeSelfId)
            {
                // The caller's own code is put first. For example, parent 5 gives "5," followed by
                // the children string.
                strcodeids = ParentCodeId.ToString().Trim() + "," + strcodeids;

            }
            // The joined string is passed through StringLib.TrimRightDot before it is returned.
            strcodeids = EVNOTRA.Common.StringLib.TrimRightDot(strcodeids);
            return strcodeids;
        }
        /// <summary>
        /// 修改父类别
        /// </summary>
        /// <param name="entityid"></param>
        /// <param name="newparentid"></param>
        /// <returns></returns>
        public static bool ChangeParentId(int entityid, int newparentid)
        {
            //上级不能是本地区或其下级，否则 GetPath 沿环递归不止
            AreaEntity self = GetEntity(entityid);
            // newparentid is a CodeID while entityid is a row id. If no row has that id, self is
            // null, the check is skipped, and the update below matches no rows.
            for (AreaEntity p = GetEntityByCodeID(newparentid); p != null && self != null; p = GetEntityByCodeID(p.ParentCodeID))
                if (p.CodeID == self.CodeID) return false;
            // The update is a direct SQL statement, not a stored procedure, so no @result message
            // comes back.
            string strsql = "update area set ParentCodeID=" + newparentid.ToString() + " where id=" + entityid.ToString() + "";
            int count=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            // True means at least one row was updated, which is false for an unknown id.
            if(count>0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 通过类别id获取实体所在路径
        /// </summary>
        /// <param name="entityid"></param>
        /// <returns></returns>
        public static string GetPath(int entityid)
        {
            // The literal "[顶级]" is returned only when 0 is passed directly. Recursion never
            // reaches 0, because it stops at a ParentCodeID of 0.
            if (entityid == 0)
            {
                return "[顶级]";
            }
            else
            {
                // entityid is treated as a CodeID here, even though its name suggests a row id.
                AreaEntity entity = GetEntityByCodeID(entityid);
                if (entity == null)
                    return "";
                if(entity.ParentCodeID!=0)
                {
                    // Builds the path from the root down. For example, CodeID 12 named B, whose
                    // parent is CodeID 5 named A, whose parent is 0, gives "A-B".
                    return GetPath(entity.ParentCodeID) + "-" + entity.NameCn;
                }
                else
                {
                    return entity.NameCn;
                }
            }

        }
        /// <summary>
        /// 通过ID获取标题
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static string GetTitlesByIds(string ids)
        {
            // Empty or blank input gives "" without any query.
            if (ids.Trim().Length == 0)
            {
                return "";
            }
            // "0" alone gives "", matching the 0 that means no parent elsewhere in this class.
            if (ids == "0")
            {
                return "";
            }
            ids = EVNOTRA.Common.StringLib.TrimRightDot(ids);
            // Each part is parsed as an int and written back, so only digits and separators reach
            // the SQL text.
            string[] idparts = ids.Split(',');
            for (int k = 0; k < idparts.Length; k++)
            {
                int idvalue;
                // A single part that is not an int makes the whole result "", even if the other
                // parts are valid.
                if (!int.TryParse(idparts[k].Trim(), out idvalue))
                {
                    return "";
                }
                idparts[k] = idvalue.ToString();
            }
            // For example, "3, 7" becomes "3,7", giving "select NameCn from area where id
            // in(3,7)". The match is on row id, not CodeID.
            ids = string.Join(",", idparts);
            string strsql = "select NameCn from area where id in(" + ids + ")";
            return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
        }
        public static void CreateJsFile()
        {
        }
        public static int GetCodeID(string NameCn)
        {
            // The name is passed as a parameter instead of being joined into the SQL text.
            string strsql = "select CodeId from Area where NameCn=@NameCn";
            SqlParameter nameParameter = new SqlParameter("@NameCn", System.Data.SqlDbType.NVarChar);
            // A null name is sent as DBNull.
            nameParameter.Value = NameCn == null ? (object)DBNull.Value : NameCn;
            DataSet ds = EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, new SqlParameter[] { nameParameter });
            string strCodeID = "";
            if (ds != null)
            {
                // Only the first matching row's first column is used when several areas share a
                // name.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    strCodeID = EVNOTRA.Common.DataFormat.FormatString(ds.Tables[0].Rows[0][0]);
                }
                ds.Dispose();
            }
            // The code text is converted to an int before it is returned.
            return Convert.ToInt32(strCodeID);
        }
    }
}
