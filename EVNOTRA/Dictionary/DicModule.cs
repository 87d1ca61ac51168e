/*
 * Reads and writes the systb_dic table, a tree of entries in which each row points to its parent
 * through parentid and 0 marks a top-level entry. Writes go through the stored procedures
 * sysusp_dic_insert, sysusp_dic_update and sysusp_dic_delete, each called with an NVarChar output
 * parameter named @result. Reads build SQL text, run it through CommonSql and turn each row into a
 * DicEntity with GetEntityByDataRow. Most lookups end in GetEntity, GetEntityBySql or
 * GetEntitysBySql. Tree helpers such as GetPath, GetRootEntity and SelectedLevel recurse upward
 * through parentid and run one query per level. Most reads filter on record_deleted=0, so
 * soft-deleted rows look absent. Every database call reads the connection string named
 * ConnectionString from configuration.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;

namespace EVNOTRA.Dictionary
{
    public class DicModule
    {
        //系统参数表的数据操作类
        public DicModule()
        {
        
        }

        //根据数据行返回实体
        private static DicEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null) return null;
            // Only id, title, orderid, parentid and levellimit are copied; any other columns
            // returned by select * are ignored.
            DicEntity entity = new DicEntity();
            entity.id = DataFormat.FormatInt32(datarow["id"]);
            entity.title = DataFormat.FormatString(datarow["title"]);
            entity.orderid = DataFormat.FormatInt32(datarow["orderid"]);
            entity.parentid = DataFormat.FormatInt32(datarow["parentid"]);
            entity.levellimit = DataFormat.FormatInt32(datarow["levellimit"]);
            return entity;
        }

        //添加项目
        public static string Add(DicEntity entity)
        {
            //创建参数
            SqlParameter[] pm = new SqlParameter[7];
            // The index i walks the array once to create the parameters and, after being reset,
            // again to assign their values, so both blocks must list the parameters in the same
            // order.
            int i = 0;
            pm[i] = new SqlParameter("@title", SqlDbType.NVarChar);
            i++;
            pm[i] = new SqlParameter("@orderid", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@parentid", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@levellimit", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@record_memid", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@record_userid", SqlDbType.Int);
            i++;
            // @result is the last slot; it gets no input value and is only marked as an output
            // below.
            pm[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200); 

            //赋值
            i = 0;
            pm[i].Value = DataFormat.FormatString(entity.title);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.orderid);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.parentid);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.levellimit);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.record_memid);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.record_userid);
            i++;
            pm[i].Direction = ParameterDirection.Output;

            // After the value block i is 6, the index of @result, and it is passed with the array
            // to CommonSql.RunProReturnString; the string that call returns is this method's
            // result.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_dic_insert", i, pm);
        }

        //修改项目
        public static string update(DicEntity entity)
        {
            //创建参数
            SqlParameter[] pm = new SqlParameter[6];
            // Same layout as Add, but @id comes first and record_memid and record_userid are
            // absent; i ends at 5, the index of @result.
            int i = 0;
            pm[i] = new SqlParameter("@id", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@title", SqlDbType.NVarChar);
            i++;
            pm[i] = new SqlParameter("@orderid", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@parentid", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@levellimit", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
           
            //赋值
            i = 0;
            pm[i].Value = DataFormat.FormatInt32(entity.id);
            i++;
            pm[i].Value = DataFormat.FormatString(entity.title);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.orderid);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.parentid);
            i++;
            pm[i].Value = DataFormat.FormatInt32(entity.levellimit);
            i++;
            pm[i].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_dic_update", i, pm);
        }

        //删除
        public static string Delete(int id)
        {
            // If any non-deleted child exists, the method returns this fixed message and never
            // calls the procedure, so callers get a string in both cases.
            if (!CheckCanDelete(id))
                return "已经存在下级，不能删除";

            //创建参数
            SqlParameter[] pm = new SqlParameter[2];
            int i = 0;
            pm[i] = new SqlParameter("@id", SqlDbType.Int);
            i++;
            pm[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);

            //赋值
            i = 0;
            pm[i].Value = DataFormat.FormatInt32(id);
            i++;
            pm[i].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_dic_delete", i, pm);
        }

        //检查当前项目是否可以被删除
        public static bool CheckCanDelete(int id)
        {
            // A child is any row with record_deleted=0 whose parentid equals id, so deleted
            // children do not block deletion.
            if (IsHaveChild(id)) return false;
            return true;
        }

        //检查标识符是否存在
        public static bool isExistByTitle(string title,int id)
        {
            // The row whose id equals the passed id is excluded, so when an existing row is edited
            // its own title does not count as a duplicate.
            string sql = "select * from systb_dic where record_deleted=0 and title=@title and id<>" + id.ToString();
            //创建参数
            SqlParameter[] pm = new SqlParameter[1];
            pm[0] = new SqlParameter("@title", SqlDbType.NVarChar);

            //赋值
            pm[0].Value = title;

            return CommonSql.ExecuteSqlReturnExists(ConfigHelper.GetConfigString("ConnectionString"), sql, pm);
        }

        //根据ID返回实体
        public static DicEntity GetEntity(int id)
        {
            // Returns null when no non-deleted row has this id; several callers below dereference
            // the result directly, so they need the id to exist.
            string sql = "select * from systb_dic where record_deleted=0 and id=" + id.ToString();
            return GetEntityBySql(sql);
        }

        //根据Title返回实体
        public static DicEntity GetEntityByTitle(string title)
        {
            string sql = "select * from systb_dic where record_deleted=0 and title=@title";
            SqlParameter[] pm = new SqlParameter[1];
            int i = 0;
            // This SqlParameter constructor takes the value directly and infers the database type
            // from it, unlike the typed parameters used elsewhere.
            pm[i] = new SqlParameter("@title", title);
            i++;

            // If several rows share the title, GetEntityBySql uses the first row the query
            // returns.
            return GetEntityBySql(sql, pm);
        }

        //根据Title返回没ID
        public static int GetIdByTitle(string title)
        {
            // Returns 0 when no non-deleted row has the title.
            DicEntity tempEntity = GetEntityByTitle(title);
            if (tempEntity != null)
                return tempEntity.id;
            else
                return 0;
        }

        //根据Title返回没Path
        public static string GetPathByTitle(string title)
        {
            // Returns an empty string when the title is not found; otherwise returns the
            // dash-joined path from GetPath.
            DicEntity tempEntity = GetEntityByTitle(title);
            if (tempEntity != null)
            {
                return GetPath(tempEntity.id);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Climbs parentid links with one GetEntity call per level until it reaches a row whose
        /// parentid is 0. Example: selid 9 under 4 under 1 returns entity 1. Every id on the way
        /// must exist.
        /// </summary>
        public static DicEntity GetRootEntity(int selid)
        {
            DicEntity entity = GetEntity(selid);
            if (entity.parentid != 0)
            {
                return GetRootEntity(entity.parentid);
            }
            else
            {
                return entity;
            }
        }

        public static int Getlevellimit(int selid)
        {
            // The limit comes from the root of selid's tree, not from selid itself, so every entry
            // in one tree reports its root's value.
            return GetRootEntity(selid).levellimit;
        }

        public static string GetTitle(int id)
        {
            // Returns the title, or an empty string when the id has no non-deleted row.
            DicEntity entity = GetEntity(id);
            if (entity != null)
            {
                return entity.title;
            }
            else
            {
                return "";
            }
        }


        //得到全部项目的列表
        public static DicEntity[] GetAllEntity()
        {
            string sql = "select * from systb_dic where record_deleted=0";
            return GetEntitysBySql(sql);
        }

        //得到顶级项目的列表
        public static DicEntity[] GetAllRootEntity()
        {
            // Top-level entries are the rows whose parentid is 0.
            string sql = "select * from systb_dic where parentid=0 and record_deleted=0";
            return GetEntitysBySql(sql);
        }

        //根据类别名称得到下级项目的列表
        public static DicEntity[] GetEntitysOfClassTitle(string ClassTitle)
        {
            // The empty order string makes the overload below sort by orderid ascending.
            return GetEntitysOfClassTitle(ClassTitle, "");
        }

        //根据项目法典名称
        public static DicEntity[] GetEntitysOfClassTitle(string ClassTitle, string OrderFiledNameAndAscDesc)
        {
            // Returns null, not an empty array, when ClassTitle matches nothing; otherwise returns
            // the rows whose parentid is the matched entry's id.
            DicEntity tempEntity = GetEntityByTitle(ClassTitle);
            if (tempEntity == null) return null;
            int parentid = GetEntityByTitle(ClassTitle).id;
            string sql = "select * from systb_dic where parentid=" + parentid.ToString() + " and record_deleted=0 ";
            // The order text must not be null because Trim is called on it, and it is appended
            // after order by exactly as given. Example: class id 5 with an empty order gives
            // ...where parentid=5 and record_deleted=0, then order by orderid asc.
            if (OrderFiledNameAndAscDesc.Trim() == "")
            {
                OrderFiledNameAndAscDesc = " orderid asc";
            }

            sql = sql + " order by " + OrderFiledNameAndAscDesc;
            return GetEntitysBySql(sql);
        }

        //根据Title填充下拉框
        public static void FillEntitysToDropDownList(string ClassTitle, System.Web.UI.WebControls.DropDownList ddl, string SelectPleaseString)
        {
            FillEntitysToDropDownList(ClassTitle, ddl, SelectPleaseString, "");
        }

        //根据Title填充下拉框
        public static void FillEntitysToDropDownList(string ClassTitle, System.Web.UI.WebControls.DropDownList ddl, string SelectPleaseString, string OrderFiledNameAndAscDesc)
        {
            // The list is cleared first, so calling again replaces the items instead of appending;
            // an unknown ClassTitle leaves only the prompt, if one is given.
            ddl.Items.Clear();
            DicEntity[] entity = GetEntitysOfClassTitle(ClassTitle, OrderFiledNameAndAscDesc);
            if (entity != null)
            {
                for (int i = 0; i < entity.Length; i++)
                {
                    // Each item displays the title and uses the id as its value.
                    System.Web.UI.WebControls.ListItem listitem = new System.Web.UI.WebControls.ListItem(entity[i].title, entity[i].id.ToString());
                    ddl.Items.Add(listitem);
                }
            }
            // The prompt is inserted at index 0 after the list is filled, so it is always first; a
            // blank prompt adds nothing, and the prompt must not be null because Trim is called on
            // it.
            if (SelectPleaseString.Trim() != "")
            {
                ddl.Items.Insert(0, SelectPleaseString);
            }
        }

        //返回所有实体
        public static DicEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // Paged query text comes from PageSql.GetPageSql for systb_dic, and whatever rows that
            // query returns are mapped to entities.
            string sql = PageSql.GetPageSql("systb_dic", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(sql);
        }

        //根据SQL返回实体
        public static DicEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql, null);
        }

        //根据SQL返回实体
        public static DicEntity GetEntityBySql(string strsql, params SqlParameter[] pm)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, pm);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is mapped; a query with no rows gives null.
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;                
            }
        }

        //根据SQL返回实体数组
        public static DicEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        //根据SQL返回实体数组
        public static DicEntity[] GetEntitysBySql(string strsql, params SqlParameter[] pm)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, pm);
            // Returns null only when CommonSql returns no DataSet; zero rows give an empty array,
            // which lets IsHaveChild read Length. The DataSet is disposed once its rows have been
            // copied into entities.
            if (ds != null)
            {
                int TotalRecords = ds.Tables[0].Rows.Count;
                DicEntity[] entitys = new DicEntity[TotalRecords];
                if (TotalRecords > 0)
                {
                    for (int i = 0; i < TotalRecords; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }

        //是否为顶级
        public static bool IsRoot(int id)
        {
            if (GetEntity(id).parentid == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //是否有下级
        public static bool IsHaveChild(int id)
        {
            if (GetChilds(id).Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //得到下级列表
        public static DicEntity[] GetChilds(int id)
        {
            string sql;
            // Children come back sorted by orderid.
            sql = "select * from systb_dic where record_deleted=0 and parentid=" + id.ToString() + " ORDER BY [ORDERid]";
            return GetEntitysBySql(sql);
        }

        //指派新父级
        public static bool ChangeParentId(int entityid, int newparentid)
        {           
            //新父级不能是本项或其下级，否则 GetPath 沿环递归不止
            for (DicEntity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entityid) return false;
            // The update does not filter on record_deleted. It returns true when at least one row
            // changed and false when entityid matched no row.
            string sql = "update systb_dic set parentid=" + newparentid.ToString() + " where id=" + entityid.ToString();
            int result = CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), sql);
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //得到路径
        public static string GetPath(int entityid)
        {
            // The parent's path is built first by recursion and the entry's own title is appended
            // after a dash, so C under B under root A gives A-B-C. A missing id gives an empty
            // string.
            DicEntity temp = GetEntity(entityid);
            if (temp == null) return "";
            if (temp.parentid != 0)
            {
                return GetPath(temp.parentid) + "-" + temp.title;
            }
            else
            {
                return temp.title;
            }
        }

        //没有顶级名称的路径
        public static string GetPathWithoutRootName(int entityid)
        {
            // Works like GetPath but drops the root's title: the root gives an empty string, a
            // direct child gives only its own title, and C under B under root A gives B-C.
            DicEntity temp = GetEntity(entityid);
            if (temp == null) return "";
            if (temp.parentid != 0)
            {
                // The parent's path is computed here only to test whether it is blank; a blank
                // path means the parent is the root, so no leading dash is added.
                string parentPath=GetPathWithoutRootName(temp.parentid).Trim();
                if (parentPath != "")
                {
                    return GetPathWithoutRootName(temp.parentid) + "-" + temp.title;
                }
                else
                {
                    return temp.title;
                }
            }
            else
            {
                return "";
            }
        }

        //得到路径
        public static string GetPath(int rootid, int selid)
        {
            // A selid of 0 or below means nothing is selected, so only the root's title is
            // returned, and rootid must then exist.
            if (selid > 0)
            {
                return GetPath(selid);
            }
            else
            {
                return GetEntity(rootid).title;
            }
        }

        //得到父级路径
        public static string GetParentPath(int selid)
        {
            // A top-level entry gets the fixed label [顶级]; any other entry gets its parent's full
            // path from GetPath.
            if (GetEntity(selid).parentid==0)
            {
                return "[顶级]";
            }
            else
            {
                return GetPath(GetEntity(selid).parentid);
            }
        }

        //获得selected在所属类别中的标题层次，顶层为0
        public static int GetSelectedLevel(int selid)
        {
            // Counts the parent links above selid: a top-level entry gives 0, its child 1 and a
            // grandchild 2; a missing selid also gives 0.
            int level = 0;
            SelectedLevel(selid, ref level);
            return level;
        }

        //计算层次
        private static void SelectedLevel(int selid, ref int level)
        {
            DicEntity entity = GetEntity(selid);
            // The walk stops at a missing row or at a root; level is passed by ref so every
            // recursive call adds to the same counter.
            if (entity == null) return;
            if (entity.parentid != 0)
            {
                level = level + 1;
                SelectedLevel(entity.parentid, ref level);
            }
        }

        //根据ID列表得到标题列表
        public static string GetTitlesByIds(string ids)
        {
            // ids must not be null because Trim is called on it; an empty string and a lone "0"
            // both return an empty string.
            if (ids.Trim().Length == 0)
            {
                return "";
            }
            else if (ids == "0")
            {
                return "";
            }
            else
            {
                // The text left by StringLib.TrimRightDot is split on commas, and each part is
                // kept only if it parses as an int. Example: the parts " 3", "x" and "5" become
                // 3,5. If no part parses, the method returns an empty string.
                ids = StringLib.TrimRightDot(ids);
                string[] idArray = ids.Split(',');
                List<string> safeIds = new List<string>();
                foreach (string idText in idArray)
                {
                    int idValue;
                    if (int.TryParse(idText.Trim(), out idValue))
                    {
                        safeIds.Add(idValue.ToString());
                    }
                }
                if (safeIds.Count == 0)
                {
                    return "";
                }
                ids = string.Join(",", safeIds.ToArray());
                // This query does not filter on record_deleted and has no order by, so the titles
                // come in whatever order the database returns them;
                // CommonSql.ExecuteSqlReturnColumnStrings collects them from column 0.
                string sql = "select title from systb_Dic where id in("+ids+")";
                return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), sql, 0);
            }
        }

        //根据Title列表得到ID列表
        public static string GetIdsByTitles(string titles)
        {
            if (titles.Trim().Length == 0) return "";
            // Quotes are doubled before the wrapping quotes are added, so the added delimiters are
            // not doubled. Example: A'B，C becomes A''B,C, then A''B','C, and finally 'A''B','C'.
            titles = titles.Replace("'", "''");
            titles = titles.Replace("，", ",");
            titles = titles.Replace(",", "','");
            titles = "'" + titles + "'";
            string sql = "select id from systb_Dic where title in(" + titles + ")";
            // Like GetTitlesByIds, this query does not filter on record_deleted.
            return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), sql, 0);
        }
    }
}
