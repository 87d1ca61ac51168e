/*
 * Stores and reads picture records in systb_pic and builds file paths, web paths and img markup
 * for uploaded pictures. Writes call stored procedures whose final parameter is an output message.
 * RunProReturnString is given the index of that parameter so it can read the message back. Reads
 * run SQL and map each row to an Entity through GetEntityByDataRow. The path helpers load a record
 * by id, then place the file under a big or small folder and a sub-folder worked out from the
 * numeric file name modulo 1000, so fileName must hold an integer. GetPicHTML uses
 * GetUploadPicWebPath for the img source.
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
	public class Module
	{

        /// <summary>
        /// A null row gives null. Every column read below must be present in the row, or the
        /// indexer throws.
        /// </summary>
        private static Entity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null) return null;
            Entity tmpEntity = new Entity();
            {
                tmpEntity.id=DataFormat.FormatInt32(datarow["id"]);
                tmpEntity.comefrom=DataFormat.FormatInt32(datarow["comefrom"]);
                tmpEntity.picclassid=DataFormat.FormatInt32(datarow["picclassid"]);
                tmpEntity.pictitle=DataFormat.FormatString(datarow["pictitle"]);
                tmpEntity.picext=DataFormat.FormatString(datarow["picext"]);
                tmpEntity.fileName=DataFormat.FormatString(datarow["fileName"]);
                // picsize is read as a double, unlike the integer and string columns.
                tmpEntity.picsize=DataFormat.Formatdouble(datarow["picsize"]);
                tmpEntity.picdesc=DataFormat.FormatString(datarow["picdesc"]);
                tmpEntity.record_memid=DataFormat.FormatInt32(datarow["record_memid"]);
                tmpEntity.record_userid=DataFormat.FormatInt32(datarow["record_userid"]);
                tmpEntity.record_status=DataFormat.FormatInt32(datarow["record_status"]);
                tmpEntity.record_deleted=DataFormat.FormatInt32(datarow["record_deleted"]);
                tmpEntity.record_createtime=DataFormat.FormatDateTime(datarow["record_createtime"]);
            }
            return tmpEntity;
     }


		public static string Add(Entity entity)
		{
			// Slots 0 to 8 are filled by position below, and @result must stay last at index 9.
			// Adding a parameter means renumbering the later assignments and the index passed to
			// RunProReturnString.
			SqlParameter[] parameters = {
											new SqlParameter("@comefrom", SqlDbType.Int),
											new SqlParameter("@picclassid", SqlDbType.Int),
											new SqlParameter("@pictitle", SqlDbType.NVarChar),
											new SqlParameter("@picext", SqlDbType.NVarChar),
											new SqlParameter("@fileName", SqlDbType.NVarChar),
											new SqlParameter("@picsize", SqlDbType.Decimal),
											new SqlParameter("@picdesc", SqlDbType.NVarChar),
											new SqlParameter("@record_memid", SqlDbType.Int),
											new SqlParameter("@record_userid", SqlDbType.Int),
											new SqlParameter("@result", SqlDbType.NVarChar,200)
									};
			parameters[0].Value =DataFormat.FormatInt32(entity.comefrom);
			parameters[1].Value =DataFormat.FormatInt32(entity.picclassid);
			parameters[2].Value =DataFormat.FormatString(entity.pictitle);
			parameters[3].Value =DataFormat.FormatString(entity.picext);
			parameters[4].Value =DataFormat.FormatString(entity.fileName);
			parameters[5].Value =DataFormat.Formatdouble(entity.picsize);
			parameters[6].Value =DataFormat.FormatString(entity.picdesc);
			parameters[7].Value =DataFormat.FormatInt32(entity.record_memid);
			parameters[8].Value =DataFormat.FormatInt32(entity.record_userid);
			// The output slot's index, 9, is passed with the array so the procedure's message is
			// returned as the method's result.
			parameters[9].Direction=ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_pic_insert",9, parameters);
		}

		/// <summary>
		/// Only the class, title and description are sent with the id. Other stored fields such as
		/// the file name and size cannot change through this method.
		/// </summary>
		public static string updatepicinfo(Entity entity)
		{
			SqlParameter[] parameters={
										new SqlParameter("@id", SqlDbType.Int),
										new SqlParameter("@picclassid", SqlDbType.Int),
										new SqlParameter("@pictitle", SqlDbType.NVarChar),
										new SqlParameter("@picdesc", SqlDbType.NVarChar),
										new SqlParameter("@result", SqlDbType.NVarChar,200)
									};
			parameters[0].Value =DataFormat.FormatInt32(entity.id);
			parameters[1].Value =DataFormat.FormatInt32(entity.picclassid);
			parameters[2].Value =DataFormat.FormatString(entity.pictitle);
			parameters[3].Value =DataFormat.FormatString(entity.picdesc);
			// @result sits at index 4 here, matching the 4 passed below.
			parameters[4].Direction=ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_pic_update",4, parameters);
		}

		public static string Delete(int id)
		{
			SqlParameter[] parameters={
										  new SqlParameter("@id",SqlDbType.Int),
										  new SqlParameter("@result",SqlDbType.NVarChar,200)
									 };
			parameters[0].Value=id;

			// Index 1 is the output slot, so 1 is passed to RunProReturnString.
			parameters[1].Direction=ParameterDirection.Output;
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_pic_delete",1 ,parameters);
		}
		public static int GetRecordNumByCondition(string @where)
		{
			return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"),"systb_pic",@where);
		}
     
        public static Entity GetEntity(int id)
		{
			// No record_deleted condition is added, so any row with this id is mapped whatever
			// that column holds.
			string strsql="select * from systb_pic where id="+id.ToString();
            return GetEntityBySql(strsql);
		}
		public static Entity[] GetEntitys(string SelectFieldName,int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
		{
			string strsql = PageSql.GetPageSql("systb_pic",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
            // HttpContext.Current is dereferenced, so calling this outside an ASP.NET request
            // throws NullReferenceException.
            System.Web.HttpContext.Current.Trace.Write(strsql);
			return GetEntitysBySql(strsql);
		}

        /// <summary>
        /// Only the first row is mapped. An empty result gives null.
        /// </summary>
        public static Entity GetEntityBySql(string strsql)
		{
			DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			if(ds.Tables[0].Rows.Count>0)
			{
				return GetEntityByDataRow(ds.Tables[0].Rows[0]);
			}
			else
			return null;
		}
        public static Entity[] GetEntitysBySql(string strsql)
		{

			DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			// A query with no rows yields an empty array. Null is returned only when no DataSet
			// comes back.
			if(ds!=null)
			{

				int totalCount = ds.Tables[0].Rows.Count;
                Entity[] Arrays = new Entity[totalCount];
				if( totalCount > 0 )
				{
					for (int i = 0; i < totalCount; i++)
					{
                        Arrays[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
					}
				}
				// The rows are copied into entities before disposal, so the array stays usable.
				ds.Dispose();
				return Arrays;
			}
			return null;
		}

        
        /// <summary>
        /// 获取文件的物理路径
        /// </summary>
        public static string GetUploadPicPath(string strName,string strExt,bool isBig)
        {
            string strId = "";
            string strWebPath = "";
            string strAppPath = WebConfig.AppPath.ToString().Trim() + "Images_Upload/";
             // The bucket folder is the name's integer value modulo 1000. Example: name "54321"
             // with ext ".jpg" and isBig true gives AppPath + "Images_Upload/big\321\54321.jpg". A
             // name that is not an Int64 makes Convert.ToInt64 throw FormatException, and a
             // negative number gives a negative remainder.
             strId = System.Convert.ToString(System.Convert.ToInt64(strName) % 1000);
            if (isBig){ 
                strWebPath = strAppPath+"big\\" + strId + "\\" + strName + strExt;
            }
            else{
                strWebPath = strAppPath +"small\\"+ strId + "\\" + strName + strExt;
             }
             return strWebPath;
        }

        public static string GetUploadPicPath(int id,bool isBig)
        {  
            // A missing id gives "" rather than a path. Otherwise the stored fileName and picext
            // feed the overload above.
            Entity entity = GetEntity(id);
            if (entity == null) return "";
            string strName = entity.fileName;
            string strExt = entity.picext;
            return GetUploadPicPath(strName, strExt, isBig);


          
	     }

        public static string GetUploadPicWebPath(int id,bool isBig,bool isOUTWEB)
        {  
            // A missing id gives "". The bucket sub-folder below is worked out the same way as in
            // GetUploadPicPath.
            Entity entity = GetEntity(id);
            if (entity == null) return "";
            string strName = entity.fileName;
            string strExt = entity.picext;
            string strId = "";
            string strWebPath = "";
            string strAppPath = "";
            if (isOUTWEB)
            {
                strAppPath = "../Images_Upload/";
            }
            else
            {
                strAppPath = "../Images_Upload/";
            }
            strId = System.Convert.ToString(System.Convert.ToInt64(strName) % 1000);
            if (isBig)
            {
                strWebPath = strAppPath + "big\\" + strId + "\\" + strName + strExt;
            }
            else
            {
                strWebPath = strAppPath + "small\\" + strId + "\\" + strName + strExt;
            }
            return strWebPath;
	     }





        /// <summary>
        /// 获取带path的HTML
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="isBig">是否大图</param>
        /// <param name="isOUTWEB">是否为外部Web</param>
        public static string GetPicHTML(int id,bool isBig,bool isOUTWEB)
        {
            Entity entity = GetEntity(id);
            if (entity == null) return "";
            string html="";
            // A thumbnail is wrapped in a link that opens pic_view.aspx for this id in a new
            // window. A big picture is a bare img.
            if (!isBig)
                html += "<a target=_blank href=\"pic_view.aspx?id=" + entity.id.ToString() + "\">";
            html += "<img  border=0 ";
            // GetUploadPicWebPath loads the same record a second time, so each call makes two
            // queries.
            html+= "src='"+GetUploadPicWebPath(id,isBig,isOUTWEB)+"'";
            // The title is HTML-encoded before it goes into the alt attribute.
            html += "alt='" + System.Web.HttpUtility.HtmlEncode(entity.pictitle.ToString()) + "'";
            html += "onmouseover=''";
           html+="/>";
           if(!isBig)
           html+="</a>";
             return html;

	     }



        /// <summary>
        /// With isOUTWEB true, the caller's outWebpath is used as the prefix and must end with a
        /// separator, because "Images_Upload/" is appended directly. Otherwise the relative
        /// "../Images_Upload/" is used.
        /// </summary>
        public static string GetUploadPicWebPath(int id, bool isBig, bool isOUTWEB,string outWebpath)
        {
            Entity entity = GetEntity(id);
            if (entity == null) return "";
            string strName = entity.fileName;
            string strExt = entity.picext;
            string strId = "";
            string strWebPath = "";
            string strAppPath = "";
            if (isOUTWEB)
            {
                strAppPath = outWebpath+"Images_Upload/";
            }
            else
            {
                strAppPath = "../Images_Upload/";
            }
            // Same modulo-1000 bucket as the other path helpers. A name of "7" gives sub-folder
            // "7".
            strId = System.Convert.ToString(System.Convert.ToInt64(strName) % 1000);
            if (isBig)
            {
                strWebPath = strAppPath + "big\\" + strId + "\\" + strName + strExt;
            }
            else
            {
                strWebPath = strAppPath + "small\\" + strId + "\\" + strName + strExt;
            }
            return strWebPath;
        }



	}
}
