/*
 * Maps rows of the systb_DocCakeClass table to DocCakeClassEntity objects. Writes run stored
 * procedures that report back through an @result output parameter, while reads build SQL text, run
 * it through CommonSql and turn each DataRow into an entity with GetEntityByDataRow. Categories
 * form a tree through parentid, and GetPath, GetChilds, IsRoot and GetEntitysByClassid walk it
 * with one query per node. update checks the ancestor chain before writing so the tree gains no
 * loop, which GetPath relies on to stop recursing. Every call reads its connection from the
 * ConnectionString setting.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;
namespace EVNOTRA.Doc
{
    public class DocCakeClassModule
    {
        public DocCakeClassModule()
        {
        }

        ///<summary>
        ///根据一行DATAROW取得实体类
        ///</summary>
        private static DocCakeClassEntity GetEntityByDataRow(DataRow datarow)
        {
            // Null in, null out; no columns are touched.
            if(datarow==null)
            {
                return null;
            }
            else
            {
                // Each column is read by name, so the row must carry all fourteen columns below,
                // or the DataRow indexer throws; DataFormat converts each raw value to the field's
                // type.
                DocCakeClassEntity e=new DocCakeClassEntity();
                e.id= DataFormat.FormatInt32(datarow["id"]);
                e.parentid= DataFormat.FormatInt32(datarow["parentid"]);
                e.title= DataFormat.FormatString(datarow["title"]);
                e.intro= DataFormat.FormatString(datarow["intro"]);
                e.orderid= DataFormat.FormatInt32(datarow["orderid"]);
                e.CakeCount= DataFormat.FormatInt32(datarow["CakeCount"]);
                e.type= DataFormat.FormatInt32(datarow["type"]);
                e.AdminUserIds= DataFormat.FormatString(datarow["AdminUserIds"]);
                e.record_memid= DataFormat.FormatInt32(datarow["record_memid"]);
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
        public static string Add(DocCakeClassEntity entity) 
        {
            // Nine input values plus one output slot; CakeCount, record_deleted and the two
            // timestamps are not sent from the entity.
            SqlParameter[] prams = new SqlParameter[10];
            int i=0;
            prams[i]=new SqlParameter("@parentid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.parentid);
            i++;
            prams[i]=new SqlParameter("@title",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.title);
            i++;
            prams[i]=new SqlParameter("@intro",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.intro);
            i++;
            prams[i]=new SqlParameter("@orderid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.orderid);
            i++;
            prams[i]=new SqlParameter("@type",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.type);
            i++;
            prams[i]=new SqlParameter("@AdminUserIds",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.AdminUserIds);
            i++;
            prams[i]=new SqlParameter("@record_memid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_memid);
            i++;
            prams[i]=new SqlParameter("@record_userid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_userid);
            i++;
            prams[i]=new SqlParameter("@record_status",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_status);
            i++;
            // The output slot is always the last element, sized to hold a message of up to 200
            // characters.
            prams[i]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[i].Direction=ParameterDirection.Output;
            // After the last increment i is 9, the index of the @result slot, and that value goes
            // to RunProReturnString with the array; Delete passes 1 for the same slot in its
            // two-element array.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_doccakeclass_insert",i,prams);

        }

        ///<summary>
        ///使用自定义存储过程修改数据库，返回执行结果
        ///</summary>
        public static string update(DocCakeClassEntity entity) 
        {
            //上级不能是本类别或其下级，否则 GetPath 沿环递归不止
            for (DocCakeClassEntity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
                if (p.id == entity.id) return "上级类别不能是本类别或其下级类别";
            // By this point the ancestor walk has returned if the new parent is the category
            // itself or one of its descendants; e.g. category 5 with child 7, setting 5.parentid
            // to 7, looks up 7, finds its parentid 5, matches id 5 and returns the message without
            // calling the procedure.
            SqlParameter[] prams = new SqlParameter[9];
            int i=0;
            prams[i]=new SqlParameter("@id",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.id);
            i++;
            prams[i]=new SqlParameter("@parentid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.parentid);
            i++;
            prams[i]=new SqlParameter("@title",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.title);
            i++;
            prams[i]=new SqlParameter("@intro",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.intro);
            i++;
            prams[i]=new SqlParameter("@orderid",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.orderid);
            i++;
            prams[i]=new SqlParameter("@type",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.type);
            i++;
            prams[i]=new SqlParameter("@AdminUserIds",SqlDbType.NVarChar);
            prams[i].Value=DataFormat.FormatString(entity.AdminUserIds);
            i++;
            prams[i]=new SqlParameter("@record_status",SqlDbType.Int);
            prams[i].Value=DataFormat.FormatInt32(entity.record_status);
            i++;
            // Eight inputs precede this slot; record_memid and record_userid are not sent on
            // update.
            prams[i]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[i].Direction=ParameterDirection.Output;
            // i is 8 here, again the index of the @result slot.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_doccakeclass_update",i,prams);
        }

        ///<summary>
        ///使用自定义存储过程删除记录
        ///</summary>
        public static string Delete(int id) 
        {
            SqlParameter[] prams = new SqlParameter[2];
            prams[0]=new SqlParameter("@id",SqlDbType.Int);
            prams[1]=new SqlParameter("@result",SqlDbType.NVarChar,200);
            prams[0].Value=id;
            prams[1].Direction=ParameterDirection.Output;
            // 1 is the index of @result in the two-element array.
            return EVNOTRA.DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_doccakeclass_delete",1,prams);
        }

        ///<summary>
        ///查询符合传入条件的记录总数
        ///</summary>
        public static int GetRecordNumByCondition(String where) 
        {
            // where is handed to CommonSql as text together with the table name.
            return EVNOTRA.DataAccess.CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"),"systb_DocCakeClass",where);
        }

                
        ///<summary>
        ///使用动态SQL语句查询数据库中获得一个类的实例
        ///</summary>
        public static DocCakeClassEntity GetEntity(int id)
        {
            // id is an int, so the concatenated SQL holds only its digits and sign; a missing id
            // gives null.
            string strsql = "select * from systb_DocCakeClass where id="+id.ToString();
            return GetEntityBySql(strsql);
        }

        ///<summary>
        ///使用动态sql查询数据库中获得实体类数组
        ///</summary>
        public static DocCakeClassEntity[] GetAllEntitys()
        {
            // No record_deleted or record_status filter, so every row in the table is returned.
            string strsql = "select * from systb_DocCakeClass";
            return GetEntitysBySql(strsql);
        }
        
        ///<summary>
        ///分页算法，使用动态sql语句查询数据库中获得分页后的实体类数组 
        ///</summary>
        public static DocCakeClassEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
        {
            // The selected fields must include every column GetEntityByDataRow reads, or the
            // conversion throws.
            string strsql = PageSql.GetPageSql("systb_DocCakeClass",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
            return GetEntitysBySql(strsql);
        }

        ///<summary>
        ///使用动态SQL语句查询数据库中获得一个类的实例
        ///</summary>
        public static DocCakeClassEntity GetEntityBySql(string strsql)
        {
            return GetEntityBySql(strsql,null);
        }

        ///<summary>
        ///使用动态SQL语句查询数据库中获得一个类的实例
        ///</summary>
        public static DocCakeClassEntity GetEntityBySql(string strsql,params SqlParameter[] cmdParms)
        {

            // Only the first row of the first table becomes an entity; further rows are ignored
            // and zero rows give null.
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
        public static DocCakeClassEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql,null);
        }

        ///<summary>
        ///使用动态sql查询数据库中获得实体类数组
        ///</summary>
        public static DocCakeClassEntity[] GetEntitysBySql(string strsql,params SqlParameter[] cmdParms)
        {
            // A null DataSet gives null, while a query with no rows gives an empty array, so
            // callers can tell the two apart.
            DataSet ds= EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql,cmdParms);
            if(ds!=null)
            {
                int count=ds.Tables[0].Rows.Count;
                // Entities keep the row order of the query.
                DocCakeClassEntity[] entitys=new DocCakeClassEntity[count]; 
                if(count>0)
                {
                    for(int i=0;i<count;i++)
                    {
                        entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The entities hold converted values, so the DataSet can be released before
                // returning.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }

        }
        






        public static DocCakeClassEntity[] GetEntitysByClassid(int classid,bool IncludeAllStatus)

        {   string sql="";
            // true keeps every non-deleted child whatever its status; false keeps only children
            // with record_status 1.
            if(IncludeAllStatus==true)
            {
                sql="select * from systb_doccakeclass where record_deleted=0 and parentid="+classid.ToString();
            }
            else
            {
                sql="select * from systb_doccakeclass where record_deleted=0 and record_status=1 and parentid="+classid.ToString();
            }
            return GetEntitysBySql(sql);
        }

        /// <summary>
        /// Defaults to including every status.
        /// </summary>
        public static DocCakeClassEntity[] GetEntitysByClassid(int classid)

        {
            return GetEntitysByClassid(classid,true);
        }


        /// <summary>
        /// Builds the title chain from the root down, one query per level; e.g. id 3 (C, parent 2),
        /// 2 (B, parent 1), 1 (A, parent 0) gives "A-B-C".
        /// </summary>
        public  static string GetPath(int entityid)
        {
           // 0 is the parent value of top-level rows, shown as the top-level label.
           if(entityid==0)
           {
           return "[顶级]";}
           else
           {DocCakeClassEntity _entity=DocCakeClassModule.GetEntity(entityid);
               // A missing row ends the chain with an empty string, so a dangling parent yields a
               // path starting with "-".
               if(_entity==null){return "";}
               else if(_entity.parentid != 0)
               {
                   // Termination depends on parentid never looping back, which update enforces.
                   return (DocCakeClassModule.GetPath(_entity.parentid))+"-"+_entity.title;
               }
               else
               {return _entity.title;}
           }
        }
        /// <summary>
        /// Takes a comma-separated id list and returns the titles of matching non-deleted
        /// categories; ids must not be null, since Trim is called on it.
        /// </summary>
        public static string GetTitlesByIds(string ids)
        {
        if(ids.Trim().Length==0)
        {return "";}
        else if(ids=="0")
        {return "";
        }
        else
        {ids=StringLib.TrimRightDot(ids);
        string safeIds="";
        // Only parts that parse as integers survive and are rejoined; e.g. "3, x,5" becomes "3,5",
        // so the IN list holds only numbers.
        foreach(string part in ids.Split(','))
        {
            int value;
            if(int.TryParse(part.Trim(),out value))
            {safeIds+=(safeIds.Length>0?",":"")+value.ToString();}
        }
        // Nothing usable parsed, so no query is run.
        if(safeIds.Length==0)
        {return "";}
        string strSql="select title from systb_DocCakeClass where  record_deleted=0 and id in("+safeIds+")";
        // Column 0 of each returned row, the title, is collected into one string by CommonSql.
        return EVNOTRA.DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"),strSql,0);
        }
        
        }
        public static bool IsRoot(int id)
        {
            // The id must exist: GetEntity returns null for a missing row and reading parentid
            // then throws.
            if(DocCakeClassModule.GetEntity(id).parentid == 0)
            {return true;}
            else
            {return false;}
        }
        public static bool IsHaveChild(int id)

        {
            // Counts every row with this parentid, deleted or not, through GetChilds.
            if(GetChilds(id).Length > 0)
            {return true;}
            else

            {return false;}
        }
        public static DocCakeClassEntity[] GetChilds(int id)

        {
            // Unlike GetEntitysByClassid, no record_deleted or record_status filter is applied.
            string strSql="select * from systb_doccakeclass where  parentid="+id.ToString();
            return GetEntitysBySql(strSql);
        }
    }
}
