/*
 * Static data access for organization records in the systb_org table, each call reading the
 * connection string from configuration. Rows are mapped to Entity objects. Insert, update and
 * delete go through stored procedures whose @result output comes back as a string, while reads use
 * SQL text. The rows form a tree through parentid: a parentid of 0 marks a top-level record, and
 * record_deleted=0 marks a live record. Tree helpers list children, move a record under a new
 * parent and build a dash-joined name path. Both update and ChangeParentId refuse a parent that
 * would put a record under itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Org
{
	/// <summary>
	/// Module 的摘要说明。
	/// </summary>
	public class Module
	{
		public Module()
		{
		}

		#region 私有方法
		/// <summary>
		/// 根据DataRow，获取Entity。
		/// </summary>
		/// <param name="datarow">DataRow</param>
		/// <returns>Entity</returns>
		private static Entity GetEntityByDataRow(DataRow datarow)
		{
			// A null row gives null. Otherwise the row must contain every column named below,
			// because DataRow's name indexer throws for a missing column.
			if (datarow == null)
			{
				return null;
			}
			else
			{
				Entity entity = new Entity();
				entity.id = DataFormat.FormatInt32(datarow["id"]);
				entity.parentid = DataFormat.FormatInt32(datarow["parentid"]);
				entity.org_name_cn = DataFormat.FormatString(datarow["org_name_cn"]);
				entity.org_name_en = DataFormat.FormatString(datarow["org_name_en"]);
				entity.org_name_enfull = DataFormat.FormatString(datarow["org_name_enfull"]);
				entity.org_name_cnfull = DataFormat.FormatString(datarow["org_name_cnfull"]);
				entity.address = DataFormat.FormatString(datarow["address"]);
				entity.post = DataFormat.FormatString(datarow["post"]);		
				entity.contract_name = DataFormat.FormatString(datarow["contract_name"]);
				entity.contract_tel = DataFormat.FormatString(datarow["contract_tel"]);		
				entity.contract_mobile = DataFormat.FormatString(datarow["contract_mobile"]);		
				entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);	
				entity.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);	
				entity.record_status = DataFormat.FormatInt32(datarow["record_status"]);
				entity.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);
				entity.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);
				return entity;
			}
		}
		#endregion

		/// <summary>
		/// 插入实体到数据库. 
		/// </summary>
		/// <param name="entity">实体entity</param>
		/// <returns>插入的实体的ID ( '' 则表示失败)</returns>
		public static string Add(Entity entity)
		{
			// An empty short Chinese name returns this message without calling the procedure, so
			// callers get either a message or the procedure result through the same string. Only
			// an exact "" is caught by this check.
			if(entity.org_name_cn == "") return "中文简称不能为空";
			// The array order must match the index i used in the assignments below. @result is the
			// last parameter, an NVarChar of length 200.
			SqlParameter[] parameters = {
										 new SqlParameter("@parentid", SqlDbType.Int), 
										 new SqlParameter("@org_name_cn", SqlDbType.NVarChar), 
										 new SqlParameter("@org_name_en", SqlDbType.NVarChar), 
										 new SqlParameter("@org_name_enfull", SqlDbType.NVarChar), 
										 new SqlParameter("@org_name_cnfull", SqlDbType.NVarChar), 
										 new SqlParameter("@address", SqlDbType.NVarChar), 
										 new SqlParameter("@post", SqlDbType.NVarChar),
										 new SqlParameter("@contract_name", SqlDbType.NVarChar),
										 new SqlParameter("@contract_tel", SqlDbType.NVarChar),
										 new SqlParameter("@contract_mobile", SqlDbType.NVarChar),
										 new SqlParameter("@record_memid", SqlDbType.Int), 
											 new SqlParameter("@record_userid", SqlDbType.Int), 
											 new SqlParameter("@record_status", SqlDbType.Int),  
											 new SqlParameter("@result", SqlDbType.NVarChar, 200)
										 };
			int i = 0;
			parameters[i].Value = DataFormat.FormatInt32(entity.parentid);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_cn);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_en);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_enfull);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_cnfull);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.address);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.post);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.contract_name);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.contract_tel);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.contract_mobile);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.record_memid);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.record_userid);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.record_status);
			// After the 13 input values, i is 13, the index of @result. That parameter is set to
			// Output and i is handed to RunProReturnString together with the array.
			i++;parameters[i].Direction=ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_org_insert", i, parameters);
		}

		/// <summary>
		/// 根据实体，修改记录。
		/// </summary>
		/// <param name="entity">实体entity</param>
		/// <returns>成功则返回'', 否则返回具体错误信息</returns>
		public static string update(Entity entity)
		{
			//上级不能是本机构或其下级，否则 GetPath 沿环递归不止
			for (Entity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entity.id) return "上级机构不能是本机构或其下级机构";
			// Parameters are bound only after the ancestor walk above finds no loop. The walk ends
			// when GetEntity returns null, which happens for a parentid of 0 with no live row of
			// that id, and for a missing or deleted record. Example: putting 5 under 8 when 8's
			// parent is 5 visits 8 and then 5, and returns the message. Setting parentid to the
			// record's own id is rejected at the first step.
			SqlParameter[] parameters = {
										new SqlParameter("@id", SqlDbType.Int), 
										new SqlParameter("@parentid", SqlDbType.Int), 
										 new SqlParameter("@org_name_cn", SqlDbType.NVarChar), 
										 new SqlParameter("@org_name_en", SqlDbType.NVarChar), 
										 new SqlParameter("@org_name_enfull", SqlDbType.NVarChar), 
										 new SqlParameter("@org_name_cnfull", SqlDbType.NVarChar), 
										 new SqlParameter("@address", SqlDbType.NVarChar), 
										 new SqlParameter("@post", SqlDbType.NVarChar),
										 new SqlParameter("@contract_name", SqlDbType.NVarChar),
										 new SqlParameter("@contract_tel", SqlDbType.NVarChar),
										 new SqlParameter("@contract_mobile", SqlDbType.NVarChar),
										 new SqlParameter("@record_memid", SqlDbType.Int), 
											 new SqlParameter("@record_userid", SqlDbType.Int), 
											 new SqlParameter("@record_status", SqlDbType.Int),  
											 new SqlParameter("@result", SqlDbType.NVarChar, 200)
										 };
			int i = 0;
			parameters[i].Value = DataFormat.FormatInt32(entity.id);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.parentid);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_cn);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_en);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_enfull);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.org_name_cnfull);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.address);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.post);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.contract_name);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.contract_tel);
			i++;
			parameters[i].Value = DataFormat.FormatString(entity.contract_mobile);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.record_memid);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.record_userid);
			i++;
			parameters[i].Value = DataFormat.FormatInt32(entity.record_status);
			// @id comes first here, so i ends at 14 instead of 13 as in Add.
			i++;parameters[i].Direction=ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_org_update", i, parameters);
		}

		/// <summary>
		/// 按照ID，删除记录
		/// </summary>
		/// <param name="id">实体ID</param>
		/// <returns>成功则返回'', 否则返回具体错误信息</returns>
		public static string Delete(int id)
		{
			SqlParameter[] parameters = {
										new SqlParameter("@id", SqlDbType.Int),
										new SqlParameter("@result", SqlDbType.NVarChar,200)
							};

			int i = 0;		
			parameters[i].Value = id;
			// i is 1 here, the index of @result, which is marked Output.
			i++;parameters[i].Direction=ParameterDirection.Output;

			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_org_delete", i, parameters);
		}

		/// <summary>
		/// 根据条件，获取记录数
		/// </summary>
		/// <param name="where">where，SQL WHERE子句</param>
		/// <returns>记录数</returns>
		public static int GetRecordNumByCondition(string where)
		{
			// where is SQL text passed to CommonSql unchanged, so callers must build it as valid
			// SQL.
			return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_org", where);
		}

		/// <summary>
		/// 按照ID，获取实体。
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>实体entity。如果无记录，则返回null</returns>
		public static Entity GetEntity(int id)
		{
			// Soft-deleted rows are excluded, so a deleted id gives null, just like an id that
			// does not exist.
			string strsql = "select * from systb_org where record_deleted=0 and id=" + id.ToString();
			return GetEntityBySql(strsql);
		}

		/// <summary>
		/// 分页获取实体数组。
		/// </summary>
		/// <param name="SelectFieldName">要选择的字段</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="PageIndex">页码</param>
		/// <param name="orderfldName">排序字段</param>
		/// <param name="OrderType">排序方式</param>
		/// <param name="strWhere">strWhere，SQL WHERE子句</param>
		/// <returns>实体数组Entity[]</returns>
		public static Entity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
		{
			// PageSql builds the paged query from these values as given, and the rows are mapped
			// through GetEntitysBySql.
			string strsql = PageSql.GetPageSql("systb_org", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
			return GetEntitysBySql(strsql);
		}

		/// <summary>
		/// 按指定的SQL子句获取记录。
		/// </summary>
		/// <param name="strsql">strsql，指定的SQL子句</param>
		/// <returns>实体Entity。如果无记录，则返回null</returns>
		public static Entity GetEntityBySql(string strsql)
		{
			DataSet dataset = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);
			// The call must return a data set with at least one table. Only the first row is
			// mapped; any other rows are ignored.
			if(dataset.Tables[0].Rows.Count>0)
			{
				return GetEntityByDataRow(dataset.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 使用SQL返回实体实例数组Entity[]，当无记录时，返回Entity[0]，不会返回null。
		/// </summary>
		/// <param name="strsql">strsql，SQL子句</param>
		/// <returns>实体数组Entity[]，当无记录时，返回Entity[0]，不会返回null</returns>
		public static Entity[] GetEntitysBySql(string strsql)
		{
			DataSet dataset = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);
			// No rows gives a zero-length array, but a null data set gives null.
			if(dataset != null)
			{
				int RecordNum = dataset.Tables[0].Rows.Count;
				Entity[] entitys = new Entity[RecordNum];
				if(RecordNum > 0)
				{
					for(int i=0;i<RecordNum;i++)
					{
						entitys[i] = GetEntityByDataRow(dataset.Tables[0].Rows[i]);
					}
				}

				// Disposed only after every row has been mapped into an Entity.
				dataset.Dispose();

				return entitys;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 判断id是否为root
		/// </summary>
		/// <param name="id">节点id</param>
		public static bool IsRoot(int id)
		{
			// A missing or deleted id makes GetEntity return null, and reading parentid on null
			// then throws. A record counts as a root only when its parentid is 0.
			Entity entity = GetEntity(id);
			if(entity.parentid==0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 判断id节点是否有下级
		/// </summary>
		/// <param name="id">节点id</param>
		public static bool IsHaveChild(int id)
		{
			// Counts only live children, because GetChilds filters on record_deleted=0.
			Entity[] entitys = GetChilds(id);

			if(entitys.Length > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 按ID返回其Child，如果没有下级，则返回Entity[0]
		/// </summary>
		/// <param name="id">ID</param>
		/// <returns>下级列表，如果没有，则长度为0。</returns>
		public static Entity[] GetChilds(int id)
		{
			string strsql="select * from systb_org where record_deleted=0 and parentid=" + id.ToString();
			return GetEntitysBySql(strsql);
		}

		/// <summary>
		/// 移动指定实体的父级为新实体
		/// </summary>
		/// <param name="entityid">节点id</param>
		/// <param name="newparentid">新父级机构id</param>
		/// <returns>操作成功则返回true，否则返回false</returns>
		public static bool ChangeParentId(int entityid, int newparentid)
		{
			//上级不能是本机构或其下级，否则 GetPath 沿环递归不止
			for (Entity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entityid) return false;
			// This statement does not check record_deleted, so it also moves a soft-deleted row.
			// The method returns false either because the ancestor walk above found a loop or
			// because no row has this entityid.
			string sql = "update systb_org set parentid=" + newparentid.ToString() + " where id=" + entityid.ToString();
			int RowsAffected = CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), sql);

			if(RowsAffected>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 根据带层级的父节点id，获取其父节点ID+组织简称，逗号相隔
		/// </summary>
		/// <param name="entityid">父节点ID</param>
		public static string GetPath(int entityid)
		{
			// Recursion never passes 0, since it stops at a record whose parentid is 0. The "[顶级]"
			// label therefore appears only when 0 is passed in directly.
			if(entityid==0)
			{
				return "[顶级]";
			}
			Entity entity=Module.GetEntity(entityid);
			// A missing or deleted id gives "".
			if(entity==null)return "";

			// Builds the path from the top down. Example: record 3 "B" whose parent 1 "A" has
			// parentid 0 gives GetPath(1) = "A" and then "A-B".
			if(entity.parentid!=0)
			{
				// A missing or deleted ancestor gives an empty part of the path.
				return GetPath(entity.parentid)+"-"+entity.org_name_cn;
			}
			return entity.org_name_cn;

		}

		/// <summary>
		/// 根据id字串，返回逗号分隔的标题字符串
		/// </summary>
		/// <param name="ids">id列表，逗号相隔</param>
		public static string GetTitlesByIds(string ids)
		{            
			// Null ids throws at Trim. Empty, blank, or exactly "0" returns "" without running a
			// query.
			if(ids.Trim().Length==0)
			{
				return "";
			}

			if(ids=="0")
			{
				return "";
			}

			ids=StringLib.TrimRightDot(ids);
			// Every comma-separated part must parse as an int, or the whole call returns "" and no
			// query runs. For example, "1,x" or "1,,2" gives "". For "3,5" the query is "id
			// in(3,5)" and column 0 of the matching rows is returned through
			// ExecuteSqlReturnColumnStrings.
			foreach(string idpart in ids.Split(','))
			{
				int idvalue;
				if(!int.TryParse(idpart.Trim(), out idvalue))
				{
					return "";
				}
			}
			string strsql="select org_name_cn from systb_org where id in(" + ids + ")";
			return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"),strsql,0);
		}
	}
}
