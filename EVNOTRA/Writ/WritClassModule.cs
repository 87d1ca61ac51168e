/*
 * Data layer for the systb_WritClass category tree, where each row points at its parent through
 * parentid and 0 marks a top-level class. Writes go through the sysusp_writclass_insert, _update
 * and _delete procedures with a trailing @result output parameter; reads build SQL text and map
 * rows with GetEntityByDataRow. The list queries GetAllEntitys, GetChilds and GetTitlesByIds keep
 * only rows whose record_deleted is 0, but GetEntity does not. So the walks built on GetEntity
 * (GetPath, IsRoot and the ancestor checks) also see deleted rows. Both parent-changing paths walk
 * the ancestors of the proposed parent before writing and refuse the change when the class itself
 * turns up.
 */
using System;
using System.Text;
using System.Web;
using System.Data;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;
using System.Data.SqlClient;


namespace EVNOTRA.Writ
{
	/// <summary> 
	/// WritClass实体表数据模块。
	/// </summary>
    public class WritClassModule
    {
		
		#region private methods
		
		/// <summary>
		/// 将数据行构造为实体
		/// </summary>
        /// <param name="datarow">数据表行</param>
		/// <returns>构造的实体</returns>
		private static WritClassEntity GetEntityByDataRow(DataRow datarow)
		{
			// Reads eleven columns by name; if any is missing from the row, the DataRow indexer
			// throws, so the queries feeding this must select them all.
			if (datarow == null) return null;
            WritClassEntity entityWritClass = new WritClassEntity();
            // 主键属性

			entityWritClass.id = DataFormat.FormatInt32(datarow["id"]);

			entityWritClass.parentid = DataFormat.FormatInt32(datarow["parentid"]);

            entityWritClass.title = DataFormat.FormatString(datarow["title"]);

            entityWritClass.content = DataFormat.FormatString(datarow["content"]);

			entityWritClass.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);

			entityWritClass.record_orgid = DataFormat.FormatInt32(datarow["record_orgid"]);

			entityWritClass.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);

			entityWritClass.record_status = DataFormat.FormatInt32(datarow["record_status"]);

			entityWritClass.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);

            entityWritClass.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);

            entityWritClass.record_updatetime = DataFormat.FormatDateTime(datarow["record_updatetime"]);


            return entityWritClass;
        }

		#endregion
		
        #region 方法


        /// <summary>
        /// 添加一条记录
        /// </summary>
        /// <param name="entity">实体模型</param>
        /// <returns></returns>
        public static string Add(WritClassEntity entity)
        {
		   // Eight slots: seven inputs and the @result output. id, record_deleted and both
		   // timestamps are not passed to the procedure.
		   SqlParameter[] cmdParms = new SqlParameter[8]; 
		   int counter = 0;
		
						cmdParms[counter] = new SqlParameter("@parentid", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.parentid);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@title", SqlDbType.VarChar);
						cmdParms[counter].Value = DataFormat.FormatString(entity.title);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@content", SqlDbType.VarChar);
						cmdParms[counter].Value = DataFormat.FormatString(entity.content);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@record_memid", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.record_memid);
						counter++;

						cmdParms[counter] = new SqlParameter("@record_orgid", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.record_orgid);
						counter++;
            
						cmdParms[counter] = new SqlParameter("@record_userid", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.record_userid);
						counter++;

						cmdParms[counter] = new SqlParameter("@record_status", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.record_status);
						counter++;

						 cmdParms[counter] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
						 cmdParms[counter].Direction = ParameterDirection.Output;
					
            // counter is 7 here, the index of @result.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_writclass_insert", counter, cmdParms);
        }
		
		
		/// <summary>
        /// 更新一条记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string update(WritClassEntity entity)
        {
            //上级不能是本类别或其下级，否则 GetPath 沿环递归不止
            for (WritClassEntity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entity.id) return "上级类别不能是本类别或其下级类别";
		   // Reached only when the ancestor walk above found no cycle. E.g. with class 2 under
		   // class 1, moving 1 under 2 walks 2, then 1, matches entity.id and returns the message
		   // without writing. The walk ends when GetEntity returns null, such as for parentid 0
		   // when no row has id 0.
		   SqlParameter[] cmdParms = new SqlParameter[6]; 
		   int counter = 0;
               
						// Six slots in all: record_memid, record_orgid and record_userid are not
						// passed to the update procedure.
						cmdParms[counter] = new SqlParameter("@id", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.id);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@parentid", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.parentid);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@title", SqlDbType.VarChar);
						cmdParms[counter].Value = DataFormat.FormatString(entity.title);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@content", SqlDbType.VarChar);
						cmdParms[counter].Value = DataFormat.FormatString(entity.content);
						counter++;
						
						cmdParms[counter] = new SqlParameter("@record_status", SqlDbType.Int);
						cmdParms[counter].Value = DataFormat.FormatInt32(entity.record_status);
						counter++;

						 cmdParms[counter] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
						 cmdParms[counter].Direction = ParameterDirection.Output;
					
            // counter is 5, the index of @result; a refused parent came back earlier as a message
            // through the same string return.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_writclass_update", counter, cmdParms);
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

              cmdParms[0].Value=id;
              cmdParms[1].Direction=ParameterDirection.Output;
              // 1 is the index of @result, as counter is in Add and update.
              return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_writclass_delete", 1, cmdParms);
        }


		/// <summary>
        /// 得到符合条件的记录数
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <returns>数量</returns>
        public static int GetRecordNumByCondition(string where)
        {

            // Counts in systb_WritClass with no record_deleted filter added, so callers who want
            // only live rows put that in where.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_WritClass", where);
        }

        /// <summary>
        /// 得到第一条记录实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static WritClassEntity GetEntity(int id)
        {
            // No record_deleted filter: a deleted class is still returned, and the result is null
            // only when no row has the id.
            string strsql = "select * from systb_WritClass where id=" + id;
            return GetEntityBySql(strsql);
        }

		
		/// <summary>
		/// 得到所有数据实体
		/// </summary>
		/// <returns>所有数据实体</returns>
		public static WritClassEntity[] GetAllEntitys()
		{
			// Only rows whose record_deleted is 0.
			string strsql = "select * from systb_WritClass  where record_deleted=0";
			return GetEntitysBySql( strsql );
		}
		

		/// <summary>
		/// 获取WritClass实体分页显示记录
		/// </summary>
		/// <param name="selFldName">选择字段名称</param>
		/// <param name="PageSize">每页的记录个数</param>
		/// <param name="PageIndex">指定页的页码</param>
		/// <param name="orderfldName">排序的字段列</param>
		/// <param name="OrderType">排序方式</param>
		/// <param name="strWhere">查询条件</param>
		/// <returns>每页记录实体表</returns>
        public static WritClassEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // The selected fields must include all eleven columns that GetEntityByDataRow reads.
            string strsql = PageSql.GetPageSql("systb_WritClass", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }
		
		
		/// <summary>
		/// 得到第一条数据实体
		/// </summary>
		/// <param name="strsql">查询语句</param>
		/// <returns>一个数据实体对象</returns>
		public static WritClassEntity GetEntityBySql(string strsql)
		{
			return GetEntityBySql(strsql, null );
		}
		
		/// <summary>
		/// 得到第一条数据实体
		/// </summary>
		/// <param name="strsql">查询语句</param>
		/// <param name="cmdParms">查询参数</param>
		/// <returns>一个数据实体对象</returns>
		public static WritClassEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
		{
			DataSet ds = CommonSql.ExecuteSqlReturnDataSet( ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms ); 

            // Only the first row is used; zero rows give null.
            if (ds.Tables[0].Rows.Count > 0)
                return GetEntityByDataRow( ds.Tables[0].Rows[0] );
            else
                return null;
        }

		/// <summary>
		/// 得到所有数据实体
		/// </summary>
		/// <param name="strsql">查询语句</param>
		/// <returns>数据实体数组</returns>
		public static WritClassEntity[] GetEntitysBySql(string strsql)
		{
			return GetEntitysBySql( strsql, null );
		}
		
		/// <summary>
		/// 得到所有数据实体
		/// </summary>
		/// <param name="strsql">查询语句</param>
		/// <param name="cmdParms">查询参数</param>
		/// <returns>数据实体数组</returns>
		public static WritClassEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
		{
			DataSet ds = CommonSql.ExecuteSqlReturnDataSet( ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms ); 

			// A null DataSet gives null, no matches give an empty array, and the DataSet is
			// disposed after mapping.
			if (ds != null)
			{
				int cnt = ds.Tables[0].Rows.Count;
				WritClassEntity[] entitys = new WritClassEntity[cnt];
					
				if (cnt > 0)
				{
					for(int i=0;i<cnt;i++)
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

        public static WritClassEntity[] GetChilds(int id)
        {
            // Direct children only, not grandchildren, and only those not marked deleted.
            string strsql = "select * from systb_WritClass where record_deleted=0 and  parentid=" + id;

            return GetEntitysBySql(strsql);


        }



        public static bool IsRoot(int id)
        {
            // A row with this id must exist, since GetEntity's result is used without a null
            // check; a deleted class is still found here.
            if (GetEntity(id).parentid == 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsHaveChild(int id)
        {

            // Counts only live direct children, so a class whose children are all marked deleted
            // reports false.
            if (GetChilds(id).Length > 0)
            {
                return true;
            }
            return false;


        }



        public static bool ChangeParentId(int entityid, int newparentid)
        {
            //上级不能是本类别或其下级，否则 GetPath 沿环递归不止
            for (WritClassEntity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entityid) return false;
            // Both ids are ints, so the text holds only numbers; this statement sets parentid
            // alone and leaves record_updatetime as it is.
            string strsql = "update systb_WritClass set parentid=" + newparentid + " where id=" + entityid;
            int result = CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            // False both for a refused cycle and when no row matched entityid, so the caller
            // cannot tell which happened.
            if (result > 0)
            {
                return true;
            }
            return false;
        }


        public static string GetPath(int entityid)
        {
            // Only a caller passing 0 gets the top-level marker; the recursion below stops at a
            // root and never calls with 0.
            if (entityid == 0)
            {
                return "[顶级]";
            }
            WritClassEntity d = GetEntity(entityid);
            // A missing class yields an empty segment; e.g. if class 2 has parent 9 and no row 9
            // exists, GetPath(2) gives a leading dash followed by its title.
            if (d == null) return "";
            if (d.parentid != 0)
            {
                // Builds the path root-first with one GetEntity query per level: 3 (C) under 2 (B)
                // under 1 (A, parent 0) gives A-B-C.
                return GetPath(d.parentid) + "-" + d.title;

            }
            else
            {

                return d.title;
            }
        }

        public static string GetTitlesByIds(string ids)
        {
            // ids must not be null; blank input and the single id 0 both return an empty string
            // without a query.
            if (ids.Trim().Length == 0)
            {
                return "";
            }

            if (ids == "0")
            {
                return "";
            }

            ids = StringLib.TrimRightDot(ids);
            StringBuilder safeIds = new StringBuilder();
            // Each comma-separated part is kept only if int.TryParse accepts it, and kept values
            // are rejoined with commas, so only digits, signs and commas reach the SQL; e.g. 3,
            // x,5 becomes 3,5.
            foreach (string part in ids.Split(','))
            {
                int value;
                if (int.TryParse(part.Trim(), out value))
                {
                    if (safeIds.Length > 0) safeIds.Append(",");
                    safeIds.Append(value);
                }
            }
            // When nothing parsed, return empty rather than run in() with an empty list.
            if (safeIds.Length == 0)
            {
                return "";
            }
            // Deleted classes are left out, so fewer titles than ids may come back.
            string strsql = "select title from systb_WritClass where record_deleted=0 and id in(" + safeIds.ToString() + ")";

            // Asks for column 0, the only selected column, title; how the strings are combined is
            // left to ExecuteSqlReturnColumnStrings.
            return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);

        }
		
        #endregion

    }
}
