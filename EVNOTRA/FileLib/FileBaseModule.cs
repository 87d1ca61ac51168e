/*
 * Data-access layer for the systb_FileBase table of stored-file records. Writes go through stored
 * procedures via CommonSql.RunProReturnString, each with a trailing @result output parameter whose
 * text is returned; reads build SQL text and pass it to GetEntityBySql or GetEntitysBySql, which
 * turn rows into FileBaseEntity objects through GetEntityByDataRow. Deleting a record first looks
 * it up so the physical file can be removed before the row. Every call reads the connection string
 * named ConnectionString from configuration.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Html;

namespace EVNOTRA.FileLib
{
    public class FileBaseModule
    {
        #region 数据操作方法


        /// <summary>
        /// Every column named here must exist in the row, since DataRow's string indexer throws for
        /// an unknown column; conversion of null or odd values is left to DataFormat.
        /// </summary>
        private static FileBaseEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }
            else
            {
                FileBaseEntity entity = new FileBaseEntity();
                entity.id = DataFormat.FormatInt32(datarow["id"]);
                entity.FileOldName = DataFormat.FormatString(datarow["FileOldName"]);
                entity.FileSaveName = DataFormat.FormatString(datarow["FileSaveName"]);
                entity.FileSaveSize = DataFormat.FormatInt32(datarow["FileSaveSize"]);
                entity.FileExt = DataFormat.FormatString(datarow["FileExt"]);
                entity.FileSavePath = DataFormat.FormatString(datarow["FileSavePath"]);                
                entity.ContractTableName = DataFormat.FormatString(datarow["ContractTableName"]);
                entity.ContractTableRecordId = DataFormat.FormatInt32(datarow["ContractTableRecordId"]);
                return entity;
            }
        }

        /// <summary>
        /// 添加记录信息
        /// </summary>
        /// <returns></returns>
        public static FileBaseEntity GetEntityByPeoper(string FileOldName,
          string FileSaveName,
          int FileSaveSize,
          string FileExt,
          string FileSaveFullPath,
          string ContractTableName,
          int ContractTableRecordId)
        {
            // Builds an unsaved entity: id stays 0, and FileSaveFullPath goes into FileSavePath,
            // which FilePhySicsFullPath later prefixes with the upload root.
            FileBaseEntity entity = new FileBaseEntity();
            entity.FileOldName = FileOldName;
            entity.FileSaveName=FileSaveName;
            entity.FileSaveSize=FileSaveSize;
            entity.FileExt=FileExt;
            entity.FileSavePath=FileSaveFullPath;
            entity.ContractTableName=ContractTableName;
            entity.ContractTableRecordId=ContractTableRecordId;
            return entity;
        }

        /// <summary>
        /// 添加记录信息
        /// </summary>
        /// <returns></returns>
        public static string Add(FileBaseEntity entity)
        {
            // Seven input slots plus @result; id is not sent by this method.
            SqlParameter[] parameters = new SqlParameter[8];
            int i = 0;
            parameters[i] = new SqlParameter("@FileOldName", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.FileOldName);
            i++;
            parameters[i] = new SqlParameter("@FileSaveName", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.FileSaveName);
            i++;
            parameters[i] = new SqlParameter("@FileSaveSize", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.FileSaveSize);
            i++;
            parameters[i] = new SqlParameter("@FileExt", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.FileExt);
            i++;
            parameters[i] = new SqlParameter("@FileSavePath", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.FileSavePath);
            i++;
            parameters[i] = new SqlParameter("@ContractTableName", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.ContractTableName);
            i++;
            parameters[i] = new SqlParameter("@ContractTableRecordId", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.ContractTableRecordId);
            i++;
            parameters[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            parameters[i].Direction = ParameterDirection.Output;
            // After the last increment i is 7, the index of @result; every call to
            // RunProReturnString in this class passes the output parameter's index this way.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_filebase_insert", i, parameters);
        }

        /// <summary>
        /// 删除记录信息
        /// </summary>
        /// <returns></returns>
        public static string Delete(int id)
        {
            // The record is looked up first because the file path is only known from it; an
            // unknown id skips both the file and the procedure and returns a fixed message.
            FileBaseEntity entity = GetEntity(id);
            if (entity != null)
            {
                // The file is removed before the row, so the row is still there if this call
                // throws.
                FSO.DeleteFile(entity.FilePhySicsFullPath);
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@id", SqlDbType.Int);
                parameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
                parameters[0].Value = id;
                parameters[1].Direction = ParameterDirection.Output;
                return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_filebase_delete", 1, parameters);
            }
            return "已经删除";
        }

        public static string Delete(string ids)
        {
            // Each comma-separated piece is converted and only ids above 0 are deleted, one at a
            // time; e.g. "4,9" makes two single deletes.
            string[] idList = ids.Split(',');
            for (int i = 0; i < idList.Length; i++)
            {
                int id = DataFormat.FormatInt32(idList[i]);
                if (id > 0)
                {
                    Delete(id);
                }
            }
            // The per-id results are discarded, so this message is returned even when some deletes
            // found nothing.
            return "删除成功";
        }

        public static int GetRecordNumByCondition(string where)
        {
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_FileBase", where);
        }

        public static FileBaseEntity GetEntity(int id)
        {
            // id is an int, so the text holds only a number.
            string strsql = "select * from systb_FileBase where id=" + id;
            return GetEntityBySql(strsql);
        }

        public static FileBaseEntity[] GetAllEntitys()
        {
            string strsql = "select * from systb_FileBase";
            return GetEntitysBySql(strsql);
        }

        public static FileBaseEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // Paging SQL comes from PageSql.GetPageSql; the field list, order and where clause are
            // passed through as text.
            string strsql = PageSql.GetPageSql("systb_FileBase", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(strsql);
        }

        public static FileBaseEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql, null);
        }

        public static FileBaseEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // Only the first row is mapped; further rows are ignored and an empty result returns
            // null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        public static FileBaseEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        public static FileBaseEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // A null data set returns null, while a query with no rows returns an empty array, so
            // callers must handle both.
            if (ds != null)
            {
                int recordcount = ds.Tables[0].Rows.Count;
                FileBaseEntity[] result = new FileBaseEntity[recordcount];
                if (recordcount > 0)
                {
                    for (int i = 0; i < recordcount; i++)
                    {
                        result[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The data set is disposed once every row has been mapped into an entity.
                ds.Dispose();
                return result;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
