/*
 * Maps rows of systb_Writ to WritEntity objects in the same way as DocCakeClassModule. Inserts,
 * updates, deletes and the attachment refresh run stored procedures whose message comes back
 * through an @result output parameter, while reads concatenate SQL text, run it through CommonSql
 * and convert each DataRow with GetEntityByDataRow. Delete also removes the record's attachments
 * in systb_FileBase through FileBaseModule before calling the delete procedure. FileCount and
 * FileTotalSize are read back but sent neither on insert nor on update; RefreshNumAndTotalSize
 * asks the database to recompute them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;
namespace EVNOTRA.Writ
{
    public class WritModule
    {
        public WritModule()
        {
        }

        ///<summary>
        ///根据一行DATAROW取得实体类
        ///</summary>
        private static WritEntity GetEntityByDataRow(DataRow datarow)
        {
            if(datarow==null)
            {
                return null;
            }
            else
            {
                // Every one of the twenty-one columns below must be present in the row, or the
                // DataRow indexer throws; FileTotalSize is read as a 32-bit integer.
                WritEntity e=new WritEntity();
                e.id= DataFormat.FormatInt32(datarow["id"]);
                e.classid= DataFormat.FormatInt32(datarow["classid"]);
                e.title= DataFormat.FormatString(datarow["title"]);
                e.memo= DataFormat.FormatString(datarow["memo"]);
                e.version= DataFormat.FormatString(datarow["version"]);
                e.source= DataFormat.FormatString(datarow["source"]);
                e.author= DataFormat.FormatString(datarow["author"]);
                e.star= DataFormat.FormatInt32(datarow["star"]);
                e.clickNum= DataFormat.FormatInt32(datarow["clickNum"]);
                e.downNum= DataFormat.FormatInt32(datarow["downNum"]);
                e.isNeedUserMustLogin= DataFormat.FormatInt32(datarow["isNeedUserMustLogin"]);
                e.adminUser= DataFormat.FormatString(datarow["adminUser"]);
                e.FileCount= DataFormat.FormatInt32(datarow["FileCount"]);
                e.FileTotalSize= DataFormat.FormatInt32(datarow["FileTotalSize"]);
                e.record_memid= DataFormat.FormatInt32(datarow["record_memid"]);
                e.record_orgid= DataFormat.FormatInt32(datarow["record_orgid"]);
                e.record_userid= DataFormat.FormatInt32(datarow["record_userid"]);
                e.record_status= DataFormat.FormatInt32(datarow["record_status"]);
                e.record_deleted= DataFormat.FormatInt32(datarow["record_deleted"]);
                e.record_createtime= DataFormat.FormatDateTime(datarow["record_createtime"]);
                e.record_updatetime= DataFormat.FormatDateTime(datarow["record_updatetime"]);
                return e;
            }
        }

        
        ///<summary>
        ///使用自定义的存储过程向数据库中增加一条记录，返回执行结果
        ///</summary>
        public static string Add(WritEntity entity) 
        {
            // Fifteen input values plus the @result slot; FileCount, FileTotalSize, record_deleted
            // and the timestamps are not sent.
            SqlParameter[] prams = new SqlParameter[16];
            int i=0;
            prams[i]=new SqlParameter("@classid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.classid);
            i++;
            prams[i]=new SqlParameter("@title",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.title);
            i++;
            prams[i]=new SqlParameter("@memo",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.memo);
            i++;
            prams[i]=new SqlParameter("@version",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.version);
            i++;
            prams[i]=new SqlParameter("@source",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.source);
            i++;
            prams[i]=new SqlParameter("@author",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.author);
            i++;
            prams[i]=new SqlParameter("@star",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.star);
            i++;
            prams[i]=new SqlParameter("@clickNum",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.clickNum);
            i++;
            prams[i]=new SqlParameter("@downNum",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.downNum);
            i++;
            prams[i]=new SqlParameter("@isNeedUserMustLogin",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.isNeedUserMustLogin);
            i++;
            prams[i]=new SqlParameter("@adminUser",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.adminUser);
            i++;
            prams[i]=new SqlParameter("@record_memid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_memid);
            i++;
            prams[i]=new SqlParameter("@record_orgid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_orgid);
            i++;
            prams[i]=new SqlParameter("@record_userid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_userid);
            i++;
            prams[i]=new SqlParameter("@record_status",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_status);
            i++;
            // The output slot is last, holding up to 200 characters of message.
            prams[i]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[i].Direction=ParameterDirection.Output;
            // i is 15 here, the index of the @result slot, and that value is passed with the
            // array.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_writ_insert",i,prams);

        }

        ///<summary>
        ///使用自定义存储过程修改数据库，返回执行结果
        ///</summary>
        public static string update(WritEntity entity) 
        {
            // Twelve inputs plus @result; the record_memid, record_orgid and record_userid set at
            // insert are not sent.
            SqlParameter[] prams = new SqlParameter[14];
            int i=0;
            prams[i]=new SqlParameter("@id",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.id);
            i++;
            prams[i]=new SqlParameter("@classid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.classid);
            i++;
            prams[i]=new SqlParameter("@title",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.title);
            i++;
            prams[i]=new SqlParameter("@memo",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.memo);
            i++;
            prams[i]=new SqlParameter("@version",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.version);
            i++;
            prams[i]=new SqlParameter("@source",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.source);
            i++;
            prams[i]=new SqlParameter("@author",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.author);
            i++;
            prams[i]=new SqlParameter("@star",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.star);
            i++;
            prams[i]=new SqlParameter("@clickNum",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.clickNum);
            i++;
            prams[i]=new SqlParameter("@downNum",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.downNum);
            i++;
            prams[i]=new SqlParameter("@isNeedUserMustLogin",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.isNeedUserMustLogin);
            i++;
            prams[i]=new SqlParameter("@adminUser",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.adminUser);
            i++;
            prams[i]=new SqlParameter("@record_status",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_status);
            i++;
            // Output slot for the procedure's message.
            prams[i]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[i].Direction=ParameterDirection.Output;
            // i is 13 here, again the index of @result.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_writ_update",i,prams);
        }

        ///<summary>
        ///使用自定义存储过程删除记录
        ///</summary>
        public static string Delete(int id) 
        {
            // Parameters are prepared first, but the procedure only runs after the attachments are
            // handled.
            SqlParameter[] prams = new SqlParameter[2];
            prams[0]=new SqlParameter("@id",SqlDbType.Int);
            prams[1]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[0].Value=id;
            prams[1].Direction=ParameterDirection.Output;

            //删除附件
            string sql="select id from systb_FileBase where ContractTableName='systb_writ' and ContractTableRecordId="+id;
            // Collects the ids of every systb_FileBase row linked to this record by table name and
            // record id into one string for FileBaseModule.
            string fileidstr=EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"),sql,0);
            // Any exception from deleting attachments is caught and discarded, so the record's own
            // delete procedure still runs.
            try
            {
                EVNOTRA.FileLib.FileBaseModule.Delete(fileidstr);
            }
            catch{}
            // 1 is the index of @result in the two-element array.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_writ_delete",1,prams);
        }


        ///<summary>
        ///使用自定义存储过程刷新记录的附件数和附件总大小
        ///</summary>
        public static string RefreshNumAndTotalSize(int id) 
        {
            // Only the record id goes in; the counts are worked out by the stored procedure.
            SqlParameter[] prams = new SqlParameter[2];
            prams[0]=new SqlParameter("@id",SqlDbType.Int);
            prams[1]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[0].Value=id;
            prams[1].Direction=ParameterDirection.Output;
            // 1 is the index of @result.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_writ_RefreshNumAndTotalSize",1,prams);
        }

        ///<summary>
        ///查询符合传入条件的记录总数
        ///</summary>
        public static int GetRecordNumByCondition(String where) 
        {
            // where is passed as text to CommonSql together with the table name.
            return EVNOTRA.DataAccess.CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"),"systb_Writ",where);
        }

                
        ///<summary>
        ///使用动态SQL语句查询数据库中获得一个类的实例
        ///</summary>
        public static WritEntity GetEntity(int id)
        {
            // id is an int, so only its digits and sign enter the SQL; a missing id gives null.
            string strsql = "select * from systb_Writ where id="+id.ToString();
            return GetEntityBySql(strsql);
        }

        ///<summary>
        ///使用动态sql查询数据库中获得实体类数组
        ///</summary>
        public static WritEntity[] GetAllEntitys()
        {
            // No record_deleted filter, so every row is returned.
            string strsql = "select * from systb_Writ";
            return GetEntitysBySql(strsql);
        }
        
        ///<summary>
        ///分页算法，使用动态sql语句查询数据库中获得分页后的实体类数组 
        ///</summary>
        public static WritEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
        {
            // The selected fields must cover every column GetEntityByDataRow reads.
            string strsql = PageSql.GetPageSql("systb_Writ",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
            return GetEntitysBySql(strsql);
        }

        ///<summary>
        ///使用动态SQL语句查询数据库中获得一个类的实例
        ///</summary>
        public static WritEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql,null);
        }

        ///<summary>
        ///使用动态SQL语句查询数据库中获得一个类的实例
        ///</summary>
        public static WritEntity GetEntityBySql(string strsql,params SqlParameter[] cmdParms)
        {

            // Only the first row of the first table is converted; zero rows give null.
            DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);
            if(ds.Tables[0].Rows.Count>0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else 
            {
                return null;
            }
        }


        ///<summary>
        ///使用动态sql查询数据库中获得实体类数组
        ///</summary>
        public static WritEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql,null);
        }

        ///<summary>
        ///使用动态sql查询数据库中获得实体类数组
        ///</summary>
        public static WritEntity[] GetEntitysBySql(string strsql,params SqlParameter[] cmdParms)
        {
            // A null DataSet gives null; a query with no rows gives an empty array.
            DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);
            if(ds!=null)
            {
                int count=ds.Tables[0].Rows.Count;
                // Entities keep the query's row order.
                WritEntity[] entitys=new WritEntity[count]; 
                if(count>0)
                {
                    for(int i=0;i<count;i++)
                    {
                        entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // Released once every row has been converted.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }

        }
        





    }
}
