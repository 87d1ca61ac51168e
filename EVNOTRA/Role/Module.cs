/*
 * Reads and writes role records in systb_Role, a tree linked by parentid in which 0 means no
 * parent, and decides whether a set of roles holds a named right. Add and update pass the role
 * fields plus allow and forbid right lists to stored procedures that report through a text
 * @result. Reads build SQL text, load a DataSet through DACFL and map rows with
 * GetEntityByDataRow. GetRolesIds reads systb_roledata to find the roles tied to a record, and
 * CheckIsHaveRight asks Right.Module about forbid links on SYSTB_ROLE before allow links, so a
 * forbid on any listed role wins.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DACFL = EVNOTRA.DataAccess.CommonSql;
using SLIB = EVNOTRA.Common.StringLib;
using DFT = EVNOTRA.Common.DataFormat;
using PGSQL = EVNOTRA.Common.PageSql;
using CONFIG = EVNOTRA.Dictionary.ConfigHelper;
using FLIB = EVNOTRA.FileLib;
namespace EVNOTRA.Role
{
	/// <summary>
	/// EntityModule:主模块(提供相关对象的存取操作接口)
	/// </summary>
    public class Module
	{
        #region 构造函数

		/// <summary>
		/// Every member is static, so no instance is needed to call them.
		/// </summary>
		public Module()
		{
		}
		#endregion

        #region 数据读取方法
        /// <summary>
        /// 获得数据实体行
        /// </summary>
        /// <param name="datarow"></param>
        /// <returns></returns>
        private static Entity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }
            else
            {
                Entity entity = new Entity();
                // Columns are read by name; a query lacking id, parentid, title or content makes
                // the DataRow indexer throw.
                entity.id = DFT.FormatInt32(datarow["id"]);
                entity.parentid = DFT.FormatInt32(datarow["parentid"]);
                entity.title = DFT.FormatString(datarow["title"]);
                entity.content = DFT.FormatString(datarow["content"]);
                return entity;
            }
        }
        #endregion

        #region 数据操作方法
        /// <summary>
        /// 添加对象
        /// </summary>
        /// <param name="entity">键值对象</param>
        /// <command commandname="sysusp_role_insert" type="procedure">
        /// <input>
        /// <header>参数名</header>
        /// <data>描述</data>
        /// <header>@parentid</header>
        /// <data>所属角色的ID</data>
        /// <header>@title</header>
        /// <data>角色名称</data>
        /// <header>content</header>
        /// <data>角色描述</data>
        /// <header>@AllowRightsIDS</header>
        /// <data>允许的权限项</data>
        /// <header>@ForbiddenRightsIDS</header>
        /// <data>禁止的权限项</data>
        /// </input> 
        /// <output>
        /// <content>
        /// <header>@result</header>
        /// <data>返回结果描述</data>
        /// </content>
        /// </output>
        /// </command>
        public static string Add(Entity entity, string AllowRightsIDS, string ForbiddenRightsIDS)
        {
            // The array order fixes the indexes used below: five inputs at 0 to 4, then @result at
            // 5. parameters.Length - 1 gives that 5 as the count passed to RunProReturnString, so
            // a new input must go before @result.
            SqlParameter[] parameters ={
				new SqlParameter("@parentid",SqlDbType.Int) ,	
				new SqlParameter("@title", SqlDbType.NVarChar),	
				new SqlParameter("@content", SqlDbType.NVarChar),	
                new SqlParameter("@AllowRightsIDS",SqlDbType.NVarChar),
				new SqlParameter("@ForbiddenRightsIDS",SqlDbType.NVarChar),
				new SqlParameter("@result", SqlDbType.NVarChar, 200)};
            parameters[0].Value = DFT.FormatInt32(entity.parentid);
            parameters[1].Value = DFT.FormatString(entity.title);
            parameters[2].Value = DFT.FormatString(entity.content);
            // The two right lists are passed as given, with no DFT formatting and no character
            // check here; how they are read is up to sysusp_role_insert.
            parameters[3].Value = AllowRightsIDS;
            parameters[4].Value = ForbiddenRightsIDS;
            parameters[5].Direction = ParameterDirection.Output;
            return DACFL.RunProReturnString(CONFIG.GetConfigString("ConnectionString"), "sysusp_role_insert", parameters.Length - 1, parameters);
        }

        /// <summary>
        /// 更新对象
        /// </summary>
        /// <param name="entity">键值对象</param>
        /// <command commandname="sysusp_role_update" type="procedure">
        /// <input>
        /// <header>参数名</header>
        /// <data>描述</data>
        /// <header>@id</header>
        /// <data>编号</data>
        /// <header>@parentid</header>
        /// <data>所属角色的ID</data>
        /// <header>@title</header>
        /// <data>中文标题</data>
        /// <header>content</header>
        /// <data>角色描述</data>
        /// <header>@AllowRightsIDS</header>
        /// <data>允许的权限项，用户管理="A",管理修改删除="A,B,C"</data>
        /// <header>@ForbiddenRightsIDS</header>
        /// <data>禁止的权限项</data>
        /// </input> 
        /// <output>
        /// <content>
        /// <header>@result</header>
        /// <data>返回结果描述</data>
        /// </content>
        /// </output>
        /// </command>
        public static string update(Entity entity, string AllowRightsIDS, string ForbiddenRightsIDS)
        {
            //上级不能是本角色或其下级，否则 GetPath 沿环递归不止
            for (Entity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entity.id) return "上级角色不能是本角色或其下级角色";
            // Reached only when no ancestor of the proposed parent is this role. Example: role 4
            // whose proposed parent 9 has the chain 9, 2, then 0 may move; if 9's chain led back
            // to 4, the message would return and no procedure would run.
            SqlParameter[] parameters ={
				new SqlParameter("@id", SqlDbType.Int),
				new SqlParameter("@parentid",SqlDbType.Int) ,	
				new SqlParameter("@title", SqlDbType.NVarChar),	
				new SqlParameter("@content", SqlDbType.NVarChar),	
				new SqlParameter("@AllowRightsIDS",SqlDbType.NVarChar),	
				new SqlParameter("@ForbiddenRightsIDS",SqlDbType.NVarChar),
				new SqlParameter("@result", SqlDbType.NVarChar, 200)
										};
            // With @id in front the layout shifts by one: inputs at 0 to 5, @result at 6, and
            // Length - 1 passes 6.
            parameters[0].Value = DFT.FormatInt32(entity.id);
            parameters[1].Value = DFT.FormatInt32(entity.parentid);
            parameters[2].Value = DFT.FormatString(entity.title);
            parameters[3].Value = DFT.FormatString(entity.content);
            parameters[4].Value = AllowRightsIDS;
            parameters[5].Value = ForbiddenRightsIDS;
            parameters[6].Direction = ParameterDirection.Output;
            return DACFL.RunProReturnString(CONFIG.GetConfigString("ConnectionString"), "sysusp_role_update", parameters.Length - 1, parameters);
        }

        /// <summary>
        /// 删除某条记录
        /// </summary>
        /// <param name="id">记录编号</param>
        /// <command commandname="sysusp_role_delete" type="procedure">
        /// <input>
        /// <header>参数名</header>
        /// <data>描述</data>
        /// <header>@id</header>
        /// <data>ID</data>
        /// </input> 
        /// <output>
        /// <content>
        /// <header>@result</header>
        /// <data>返回结果描述</data>
        /// </content>
        /// </output>
        /// </command>
        public static string Delete(int id)
        {
            // The count 1 is passed directly below, which is the index of @result in this
            // two-element array.
            SqlParameter[] parameters ={
                                      new SqlParameter("@id", SqlDbType.Int),
                                      new SqlParameter("@result", SqlDbType.NVarChar, 200)};
            parameters[0].Value = id;
            parameters[1].Direction = ParameterDirection.Output;
            return DACFL.RunProReturnString(CONFIG.GetConfigString("ConnectionString"), "sysusp_role_delete", 1, parameters);
        }
        #endregion

        #region 基本相关方法

        /// <summary>
        /// 根据条件查询记录总数
        /// </summary>
        /// <param name="where">查询条件，如果为null或空串则为无条件查询</param>
        /// <command commandname="systb_Role_GetRecordNumByCondition" type="sqltext">
        /// <input>
        /// <header>参数名</header>
        /// <data>描述</data>
        /// <header>@where</header>
        /// <data>查询条件，如果为null或空串则为无条件查询</data>
        /// </input> 
        /// <output>
        /// </output>
        /// </command>
        public static int GetRecordNumByCondition(string where)
        {
            // The where text goes to DACFL unchanged, and the table name is fixed to systb_Role.
            return DACFL.GetRecordNumByCondition( CONFIG.GetConfigString("ConnectionString"), "systb_Role", where);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// /// <param name="id">编号</param>
        /// <returns>数据实体</returns>
        public static Entity GetEntity(int id)
        {
            // An int id can only add digits and a sign to the SQL; an unknown id gives null
            // through GetEntityBySql.
            string sql = "select * from systb_Role where id=" + id.ToString();
            return GetEntityBySql(sql);
        }

        /// <summary>
        /// 根据Sql语句获得数据实体
        /// </summary>
        /// <returns>数据实体</returns>
        public static Entity[] GetEntitys(string SelectFieldName,
                                          int PageSize, //页大小，如果为0为不分页
                                          int PageIndex, //当前页的页码，如果为0时为第一页，如果大于最大页数则显示最后一页
                                          string orderfldName,
                                          int OrderType, //排序方式0:asc,否则为desc
                                          string strWhere)
        {
            // PageSql builds the paged query text, which runs without parameters before its rows
            // are mapped.
            string sql = PGSQL.GetPageSql( "systb_Role", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(sql);
        }

        #endregion

        #region 扩展方法

        #endregion
        #region 特殊方法

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        public static Entity GetEntityBySql(string strsql)
        {
            // A null params array runs the statement without parameters.
            return GetEntityBySql(strsql, null);
        }

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        public static Entity GetEntityBySql(string strsql, params SqlParameter[] pm)
        {
            DataSet ds = DACFL.ExecuteSqlReturnDataSet(CONFIG.GetConfigString("ConnectionString"), strsql, pm);
            // Only the first row becomes an entity; no rows gives null.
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
        /// 获得一个对象实体
        /// </summary>
        public static Entity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        public static Entity[] GetEntitysBySql(string strsql, params SqlParameter[] pm)
        {
            DataSet ds = DACFL.ExecuteSqlReturnDataSet(CONFIG.GetConfigString("ConnectionString"), strsql, pm);
            // An empty result gives a zero-length array; null comes back only when DACFL returns
            // no DataSet.
            if (ds != null)
            {
                int count = ds.Tables[0].Rows.Count;
                Entity[] entitys = new Entity[count];
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // Disposing happens after mapping, since entities keep their own values.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 判断是否为根节点
        /// </summary>
        /// <param name="id">要判断的节点</param>
        /// <returns>根节点返回true</returns>
        public static bool IsRoot(int id)
        {
            // The id must exist, because GetEntity returns null for unknown ids and parentid would
            // then be read from null.
            if (GetEntity(id).parentid == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断是否有子节点
        /// </summary>
        /// <param name="id">要判断的节点</param>
        /// <returns>是否有子节点</returns>
        public static bool IsHaveChild(int id)
        {
            // Loads all direct child rows only to check whether there is at least one.
            if (GetChilds(id).Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获得子节点集合
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Entity[] GetChilds(int id)
        {
            // Direct children only; deeper levels need repeated calls.
            string sql = "select * from systb_role where  parentid=" + id.ToString();
            return GetEntitysBySql(sql);
        }

        /// <summary>
        /// 修改父节点
        /// </summary>
        /// <param name="entityid">子节点id</param>
        /// <param name="newparentid">父节点id</param>
        /// <returns>修改成功为true,否则为false(如果子节点或父节点不存在将返回false)</returns>
        public static bool ChangeParentId(int entityid, int newparentid)
        {
            //上级不能是本角色或其下级，否则 GetPath 沿环递归不止
            for (Entity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entityid) return false;
            // Runs only after the ancestor walk above has found no loop; both ids are ints, so the
            // text holds only numbers.
            string sql = "update systb_role set parentid=" + newparentid.ToString() + " where id=" + entityid.ToString();
            int ret = DACFL.ExecuteSqlReturnRowsAffected(CONFIG.GetConfigString("ConnectionString"), sql);
            // False comes from a refused move or from an entityid that matches no row.
            if (ret > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取树路径
        /// </summary>
        /// <param name="entityid"></param>
        /// <returns></returns>
        public static string GetPath(int entityid)
        {
            // 0 is the top-level marker; a root's path is only its title because the recursion
            // stops at parentid 0 without adding the marker.
            if (entityid == 0)
            {
                return "[顶级]";
            }
            else
            {
                Entity entity = GetEntity(entityid);
                if (entity == null) return "";
                if (entity.parentid != 0)
                {
                    // Example: role 12 Editor under role 5 Staff, whose parentid is 0, gives
                    // Staff-Editor; a missing ancestor contributes an empty string, giving
                    // -Editor.
                    return GetPath(entity.parentid) + "-" + entity.title;
                }
                else
                {
                    return entity.title;
                }
            }
        }
        #endregion

        #region 权限验证

		/// <summary>
		/// 取得该角色的名称
		/// </summary>
		/// <param name="ids"></param>
		/// <returns>取得该角色的名称</returns>
		public static string GetTitlesByIds(string ids)
		{
            // Empty input and the single id 0 return an empty string with no query.
            if (ids.Trim().Length == 0) { return ""; }
            if (ids == "0") { return ""; }
            ids = EVNOTRA.Common.StringLib.TrimRightDot(ids);
            foreach (char c in ids)
            {
                // Digits, commas and spaces are the only characters allowed, because ids is placed
                // inside IN(...) as text; for 1,4 the query is select title from systb_role where
                // id in(1,4).
                if (!char.IsDigit(c) && c != ',' && c != ' ') { return ""; }
            }
            string sql = "select title from systb_role where id in(" + ids + ")";
            return DACFL.ExecuteSqlReturnColumnStrings(CONFIG.GetConfigString("ConnectionString"), sql, 0);
		}

		/// <summary>
		/// 获取记录对应的角色ID列表
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="TableRecordId"></param>
		/// <returns>角色ID列表</returns>
		public static string GetRolesIds(string tablename, int TableRecordId)
		{
            // No type filter applies here, unlike the right lookups; the table name is trimmed,
            // upper-cased and has quotes doubled before matching, and the role ids come back
            // through ExecuteSqlReturnColumnStrings.
            string sql = "select roleid from systb_roledata where  tablename='"+tablename.Trim().ToUpper().Replace("'", "''")+"' and tableid="+TableRecordId.ToString();
            return DACFL.ExecuteSqlReturnColumnStrings(CONFIG.GetConfigString("ConnectionString"), sql, 0);
		}

        /// <summary>
        /// 权限验证
        /// </summary>
        /// <param name="RoleIds">可用角色IDS</param>
        /// <param name="RightTitle">权限</param>
        /// <returns></returns>
        public static bool CheckIsHaveRight(string RoleIds, string RightTitle)
        {
            // Only the empty string is caught here; whitespace-only or non-numeric lists are
            // turned down inside Right.Module.CheckIsHaveRight, which returns false for them.
            if (RoleIds == "") return false;
            //先判断检查不允许项
            if (EVNOTRA.Right.Module.CheckIsHaveRight("SYSTB_ROLE", RoleIds, RightTitle, false))
            {
                // Forbid is checked first and wins: if any listed role has a forbid link for
                // RightTitle, the answer is false even when another role allows it. Example: roles
                // 2,4 where 2 allows and 4 forbids gives false.
                return false;
            }
            //再判断检查允许项
            if (EVNOTRA.Right.Module.CheckIsHaveRight("SYSTB_ROLE", RoleIds, RightTitle, true))
            {
                // Reached only when no role forbids the right; one allow link among the roles is
                // enough.
                return true;
            }
            // With neither link the right is denied by default.
            return false;
        }
        #endregion
    }
}
