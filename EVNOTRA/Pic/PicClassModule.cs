/*
 * Data access for a tree of picture classes in systb_picclass, where each row points to its parent
 * by parentid and 0 marks a top-level class. Insert, update and delete go through stored
 * procedures that report back in an @result output parameter. Reads build SQL text and map each
 * row through one shared converter. The update paths walk up the ancestor chain before writing so
 * the tree stays free of cycles, which GetPath relies on when it recurses to the root.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.FileLib;
namespace EVNOTRA.Pic
{
	public class PicClassModule
	{

        /// <summary>
        /// A null row gives null. Columns are read by name, so any query whose rows reach this
        /// method must select every one of these columns, or the indexing throws.
        /// </summary>
        private static PicClassEntity GetPicClassEntityByDataRow(DataRow datarow)
        {
            if (datarow == null) return null;
            PicClassEntity tmpEntity = new PicClassEntity();
            {
                tmpEntity.id=DataFormat.FormatInt32(datarow["id"]);
                tmpEntity.parentid=DataFormat.FormatInt32(datarow["parentid"]);
                tmpEntity.title=DataFormat.FormatString(datarow["title"]);
                tmpEntity.content=DataFormat.FormatString(datarow["content"]);
                tmpEntity.record_memid=DataFormat.FormatInt32(datarow["record_memid"]);
                tmpEntity.record_orgid=DataFormat.FormatInt32(datarow["record_orgid"]);
                tmpEntity.record_userid=DataFormat.FormatInt32(datarow["record_userid"]);
                tmpEntity.record_status=DataFormat.FormatInt32(datarow["record_status"]);
                tmpEntity.record_deleted=DataFormat.FormatInt32(datarow["record_deleted"]);
                tmpEntity.record_createtime=DataFormat.FormatDateTime(datarow["record_createtime"]);
                tmpEntity.record_updatetime=DataFormat.FormatDateTime(datarow["record_updatetime"]);
            }
            return tmpEntity;
     }

		public static string Add(PicClassEntity entity)
		{
			// No @id is sent, so the caller cannot choose the new row's id; the deleted flag and
			// both timestamps are not sent either.
			SqlParameter[] parameters={
										new SqlParameter("@parentid", SqlDbType.Int),
										new SqlParameter("@title", SqlDbType.NVarChar),
										new SqlParameter("@content", SqlDbType.NVarChar),
										new SqlParameter("@record_memid", SqlDbType.Int),
										new SqlParameter("@record_orgid", SqlDbType.Int),
										new SqlParameter("@record_userid", SqlDbType.Int),
										new SqlParameter("@record_status", SqlDbType.Int),
										new SqlParameter("@result", SqlDbType.NVarChar, 200)
										};
			
			parameters[0].Value =DataFormat.FormatInt32(entity.parentid);
			parameters[1].Value =DataFormat.FormatString(entity.title);
			parameters[2].Value =DataFormat.FormatString(entity.content);
			parameters[3].Value =DataFormat.FormatInt32(entity.record_memid);
			parameters[4].Value =DataFormat.FormatInt32(entity.record_orgid);
			parameters[5].Value =DataFormat.FormatInt32(entity.record_userid);
			parameters[6].Value =DataFormat.FormatInt32(entity.record_status);
			
			parameters[7].Direction=ParameterDirection.Output;
			// The 7 matches the position of @result in the array, and the string the call returns
			// is passed straight back to the caller.
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_picclass_insert",7, parameters);
		}
		public static string update(PicClassEntity entity)
		{
			//上级不能是本类别或其下级，否则 GetPath 沿环递归不止
			for (PicClassEntity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entity.id) return "上级类别不能是本类别或其下级类别";
			SqlParameter[] parameters={
										new SqlParameter("@id", SqlDbType.Int),
										new SqlParameter("@parentid", SqlDbType.Int),
										new SqlParameter("@title", SqlDbType.NVarChar),
										new SqlParameter("@content", SqlDbType.NVarChar),
										new SqlParameter("@record_status", SqlDbType.Int),
										new SqlParameter("@result", SqlDbType.NVarChar, 200)
										};
			
			parameters[0].Value =DataFormat.FormatInt32(entity.id);
			parameters[1].Value =DataFormat.FormatInt32(entity.parentid);
			parameters[2].Value =DataFormat.FormatString(entity.title);
			parameters[3].Value =DataFormat.FormatString(entity.content);
			parameters[4].Value =DataFormat.FormatInt32(entity.record_status);
			
			parameters[5].Direction=ParameterDirection.Output;
			// Only parentid, title, content and record_status are sent, so the audit ids stay as
			// stored; 5 is the index of @result.
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_picclass_update",5, parameters);
		}
		public static string Delete(int id)
		{
			SqlParameter[] parameters={
										new SqlParameter("@id",SqlDbType.Int),
										new SqlParameter("@result",SqlDbType.NVarChar,200)
									 };
			parameters[0].Value=id;
			parameters[1].Direction = ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_picclass_delete",1 ,parameters);
		}
		public static int GetRecordNumByCondition(string @where)
		{
			return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"),"systb_picclass",@where);
		}
     
        public static PicClassEntity GetEntity(int id)
		{
			// Because id is an int, the concatenated text holds only digits and possibly a minus
			// sign.
			string strsql="select * from systb_picclass where id="+id.ToString();
            return GetEntityBySql(strsql);
		}
		public static PicClassEntity[] GetEntitys(string SelectFieldName,int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
		{
			string strsql = PageSql.GetPageSql("systb_picclass",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
			return GetEntitysBySql(strsql);
		}

        public static PicClassEntity GetEntityBySql(string strsql)
		{
			DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			// Only the first row is used; when no row is found the result is null.
			if(ds.Tables[0].Rows.Count>0)
			{
				return GetPicClassEntityByDataRow(ds.Tables[0].Rows[0]);
			}
			else
			return null;
		}
        public static PicClassEntity[] GetEntitysBySql(string strsql)
		{
			DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			// No rows gives an empty array, not null; null is returned only when the DataSet
			// itself is null.
			if(ds!=null)
			{
				int totalCount = ds.Tables[0].Rows.Count;
                PicClassEntity[] Arrays = new PicClassEntity[totalCount];
				if( totalCount > 0 )
				{
					for (int i = 0; i < totalCount; i++)
					{
                        Arrays[i] = GetPicClassEntityByDataRow(ds.Tables[0].Rows[i]);
					}
				}
				ds.Dispose();
				return Arrays;
			}
			return null;
		}
      
        public static bool IsRoot(int id)
        {
            if (GetEntity(id).parentid == 0)
                return true;
            else
                return false;
        }

        public static bool IsHaveChild(int id)
        {
            if (GetChilds(id).Length > 0)
                return true;
            else
                return false;
        }

        public static  PicClassEntity[] GetChilds(int id)
        {
            string strsql="select * from systb_picclass where  parentid="+id.ToString();
            return GetEntitysBySql(strsql);
        }

        public static bool ChangeParentId(int entityid,int newparentid)
        {
            //上级不能是本类别或其下级，否则 GetPath 沿环递归不止
            for (PicClassEntity p = GetEntity(newparentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entityid) return false;
            string strsql="update systb_picclass set parentid="+newparentid.ToString()+" where id="+entityid.ToString();
            int i= CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"),strsql);
            // Returns true only when the UPDATE touched at least one row, so an unknown entityid
            // also gives false.
            if(i>0)
                return true;
            else
                return false;
        }

     
      


        /// <summary>
        /// Builds the title path from the root down, joined by hyphens. If class 5 titled B has
        /// parent 2 titled A, and A's parentid is 0, then GetPath(5) returns GetPath(2) + "-" +
        /// "B", which is "A-B". An id of 0 returns a fixed top-level label, and an unknown id
        /// returns an empty string.
        /// </summary>
        public static String GetPath(int entityid)
        {
            if (entityid == 0) return "[顶级]";
            PicClassEntity entity = GetEntity(entityid);
            if (entity == null) return "";
            if (entity.parentid != 0)
            {

                return GetPath(GetEntity(entity.parentid).id) + "-" + entity.title;
            }
            else
            {
                return entity.title;
            }

        }
        public static string GetTitlesByIds(string ids)
        {
            // Blank input and the single id 0 return an empty string without querying.
            if (ids.Trim().Length == 0) return "";
            if (ids == "0") return "";
            ids = StringLib.TrimRightDot(ids);
            // Every comma-separated part must parse as an int before the list is spliced into the
            // IN clause. One bad part, as in "3,x", returns an empty string, while "3, 7" passes
            // and queries ids 3 and 7.
            foreach (string idPart in ids.Split(','))
            {
                int tmpId;
                if (!int.TryParse(idPart.Trim(), out tmpId)) return "";
            }
            string strsql = "select title from systb_PicClass where id in(" + ids + ")";
            return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
        }
	}
}
