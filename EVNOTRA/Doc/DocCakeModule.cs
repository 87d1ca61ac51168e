/*
 * Stores rows of systb_DocCake and turns each one into a static HTML file of document listings.
 * Inserts, updates and deletes each run a stored procedure with an output @result string, and that
 * string is returned to the caller. Reads run SQL against the same ConnectionString setting, and
 * GetEntityByDataRow maps each row into a DocCakeEntity. GetHtmlFromCode selects docs using the
 * cake's class ids and paging settings, then expands the braced segments of the cake's StrCode
 * once per doc. GreatDocCakeHtml writes that output under the configured save folder, and
 * GreatDocCakeHtmlById loads a cake by id and runs it. All members are static and keep no state
 * between calls.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using System.Xml.Serialization;
using EVNOTRA.Dictionary;
using EVNOTRA.Doc;

namespace EVNOTRA.Doc
{
    /// <summary>
    /// 元素信息表
    /// </summary>
    public class DocCakeModule
    {
        /// <summary>
        /// 初始化类
        /// </summary>
        public DocCakeModule()
        {
        }

        #region 私有方法
        
        /// <summary>
        /// Builds a new DocCakeEntity from one result row, passing each column through DataFormat
        /// according to its type. A null row gives null. Every column named below must exist in the
        /// row's table, or the indexer throws. A query that selects fewer columns therefore fails
        /// here, not only one that lacks id.
        /// </summary>
        private static DocCakeEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }
            DocCakeEntity entity = new DocCakeEntity();
            
            entity.id = DataFormat.FormatInt32(datarow["id"]);
            entity.Title = DataFormat.FormatString(datarow["Title"]);
            entity.Intro = DataFormat.FormatString(datarow["Intro"]);
            entity.FileName = DataFormat.FormatString(datarow["FileName"]);
            entity.CakeClassid = DataFormat.FormatInt32(datarow["CakeClassid"]);
            entity.DocClassIds = DataFormat.FormatString(datarow["DocClassIds"]);
            entity.AreaIds = DataFormat.FormatString(datarow["AreaIds"]);
            entity.IsInCludeChildClassIds = DataFormat.FormatInt32(datarow["IsInCludeChildClassIds"]);
            entity.PageSize = DataFormat.FormatInt32(datarow["PageSize"]);
            entity.PageIndex = DataFormat.FormatInt32(datarow["PageIndex"]);
            entity.LineWidth = DataFormat.FormatInt32(datarow["LineWidth"]);
            entity.DateTimeFormat = DataFormat.FormatString(datarow["DateTimeFormat"]);
            entity.OrderFields = DataFormat.FormatString(datarow["OrderFields"]);
            entity.OrderType = DataFormat.FormatInt32(datarow["OrderType"]);
            entity.CakeType = DataFormat.FormatInt32(datarow["CakeType"]);
            entity.PublishType = DataFormat.FormatInt32(datarow["PublishType"]);
            entity.StrHtml = DataFormat.FormatString(datarow["StrHtml"]);
            entity.StrCode = DataFormat.FormatString(datarow["StrCode"]);
            entity.record_memid = DataFormat.FormatInt32(datarow["record_memid"]);
            entity.record_userid = DataFormat.FormatInt32(datarow["record_userid"]);
            entity.record_status = DataFormat.FormatInt32(datarow["record_status"]);
            entity.record_deleted = DataFormat.FormatInt32(datarow["record_deleted"]);
            entity.record_createtime = DataFormat.FormatDateTime(datarow["record_createtime"]);
            entity.record_updatetime = DataFormat.FormatDateTime(datarow["record_updatetime"]);


            return entity;
        }

        /// <summary>
        /// 只保留逗号分隔的整数ID
        /// </summary>
        private static string GetSafeIdList(string ids)
        {
            // Rebuilds the list from only the pieces that parse as Int32 after trimming, joined by
            // commas with no spaces; GetHtmlFromCode places the result inside an in(...) clause.
            // Example: "3, a,5,,-2,99999999999" gives "3,5,-2". "a" and the empty piece fail to
            // parse, and the last piece overflows Int32, so all three are dropped. Input with no
            // valid pieces, including "", gives "". ids must not be null, since Split is called on
            // it directly.
            StringBuilder result = new StringBuilder();
            foreach (string part in ids.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    // A comma is written only before the second and later kept ids, so no leading
                    // or trailing comma appears even when pieces are skipped.
                    if (result.Length > 0)
                    {
                        result.Append(",");
                    }
                    result.Append(id.ToString());
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// 判断文件路径是否位于指定目录之内
        /// </summary>
        private static bool IsPathInFolder(string folder, string path)
        {
            // The folder is resolved to an absolute, normalized path. An empty or null folder
            // resolves to the current directory through ".".
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // When the folder is empty or written with a trailing slash, root is made to end with
            // the platform separator. The prefix test below then matches only paths inside that
            // directory, not a sibling whose name merely starts the same way.
            if (string.IsNullOrEmpty(folder) || folder.EndsWith("\\") || folder.EndsWith("/"))
            {
                string sep = System.IO.Path.DirectorySeparatorChar.ToString();
                if (!root.EndsWith(sep))
                {
                    root += sep;
                }
            }
            // The candidate is resolved too, so ".." segments collapse before the comparison,
            // which ignores case. Example: folder C:\site\cake\ with path C:\site\cake\..\web.html
            // resolves to C:\site\web.html. That does not start with C:\site\cake\, so the result
            // is false.
            return System.IO.Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region 生成更改删除方法


        #region 添加新类
        /// <summary>
        /// 添加新类,适用systb_DocCake
        /// </summary>
        public static string Add(DocCakeEntity entity)
        {
            // Twenty inputs plus the @result output fill the 21 slots; id and record_deleted are
            // not sent. Each block writes slot i and then advances it, so the blocks can be
            // reordered only as whole units.
            SqlParameter[] parameters = new SqlParameter[21];
            int i = 0;
            
            parameters[i] = new SqlParameter("@Title", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.Title);  
            i++;
            
            parameters[i] = new SqlParameter("@Intro", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.Intro);  
            i++;
            
            parameters[i] = new SqlParameter("@FileName", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.FileName);  
            i++;
            
            parameters[i] = new SqlParameter("@CakeClassid", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.CakeClassid);  
            i++;
            
            parameters[i] = new SqlParameter("@DocClassIds", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.DocClassIds);  
            i++;
            
            parameters[i] = new SqlParameter("@AreaIds", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.AreaIds);  
            i++;
            
            parameters[i] = new SqlParameter("@IsInCludeChildClassIds", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.IsInCludeChildClassIds);  
            i++;
            
            parameters[i] = new SqlParameter("@PageSize", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.PageSize);  
            i++;
            
            parameters[i] = new SqlParameter("@PageIndex", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.PageIndex);  
            i++;
            
            parameters[i] = new SqlParameter("@LineWidth", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.LineWidth);  
            i++;
            
            parameters[i] = new SqlParameter("DateTimeFormat", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.DateTimeFormat);  
            i++;
            
            parameters[i] = new SqlParameter("@OrderFields", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.OrderFields);  
            i++;
            
            parameters[i] = new SqlParameter("@OrderType", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.OrderType);  
            i++;
            
            parameters[i] = new SqlParameter("@CakeType", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.CakeType);  
            i++;
            
            parameters[i] = new SqlParameter("@PublishType", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.PublishType);  
            i++;

            parameters[i] = new SqlParameter("@StrHtml", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.StrHtml);
            i++;

            parameters[i] = new SqlParameter("@StrCode", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.StrCode);
            i++;
            
            parameters[i] = new SqlParameter("@record_memid", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.record_memid);  
            i++;
            
            parameters[i] = new SqlParameter("@record_userid", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.record_userid);  
            i++;
            
            parameters[i] = new SqlParameter("@record_status", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.record_status);  
            i++;

            // The output parameter takes the last slot, and i is not incremented after it. i is
            // therefore 20, the index of @result, when passed below.
            parameters[i] = new SqlParameter("@result", SqlDbType.NVarChar,200);
            parameters[i].Direction = ParameterDirection.Output;

            // Returns the string CommonSql produces after running sysusp_doccake_insert on the
            // ConnectionString setting.
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_doccake_insert", i, parameters);
        }
        #endregion

        #region 在原记录上更改
        /// <summary>
        /// 在原记录上更改,适用systb_DocCake
        /// </summary>
        public static string update(DocCakeEntity entity)
        {
            // Same layout as Add, but with 19 inputs plus @result. @id comes first to identify the
            // row, and record_memid and record_userid are not sent, so an update never passes the
            // creating member or user.
            SqlParameter[] parameters = new SqlParameter[20];
            int i = 0;

            parameters[i] = new SqlParameter("@id", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.id);
            i++;
            
            parameters[i] = new SqlParameter("@Title", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.Title);  
            i++;
            
            parameters[i] = new SqlParameter("@Intro", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.Intro);  
            i++;
            
            parameters[i] = new SqlParameter("@FileName", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.FileName);  
            i++;
            
            parameters[i] = new SqlParameter("@CakeClassid", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.CakeClassid);  
            i++;
            
            parameters[i] = new SqlParameter("@DocClassIds", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.DocClassIds);  
            i++;
            
            parameters[i] = new SqlParameter("@AreaIds", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.AreaIds);  
            i++;
            
            parameters[i] = new SqlParameter("@IsInCludeChildClassIds", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.IsInCludeChildClassIds);  
            i++;
            
            parameters[i] = new SqlParameter("@PageSize", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.PageSize);  
            i++;
            
            parameters[i] = new SqlParameter("@PageIndex", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.PageIndex);  
            i++;
            
            parameters[i] = new SqlParameter("@LineWidth", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.LineWidth);  
            i++;
            
            parameters[i] = new SqlParameter("DateTimeFormat", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.DateTimeFormat);  
            i++;
            
            parameters[i] = new SqlParameter("@OrderFields", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.OrderFields);  
            i++;
            
            parameters[i] = new SqlParameter("@OrderType", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.OrderType);  
            i++;
            
            parameters[i] = new SqlParameter("@CakeType", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.CakeType);  
            i++;
            
            parameters[i] = new SqlParameter("@PublishType", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.PublishType);  
            i++;

            parameters[i] = new SqlParameter("@StrHtml", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.StrHtml);
            i++;

            parameters[i] = new SqlParameter("@StrCode", SqlDbType.NVarChar);
            parameters[i].Value = DataFormat.FormatString(entity.StrCode);
            i++; 
            
            
            parameters[i] = new SqlParameter("@record_status", SqlDbType.Int);
            parameters[i].Value = DataFormat.FormatInt32(entity.record_status);  
            i++;

            // Here i ends at 19, again the index of the output slot, matching the convention in
            // Add.
            parameters[i] = new SqlParameter("@result", SqlDbType.NVarChar,200);
            parameters[i].Direction = ParameterDirection.Output;

            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_doccake_update", i, parameters);
        }
        #endregion

        #region 删除类
        /// <summary>
        /// 删除类,适用systb_DocCake,删除时根据表结构删除有关的应用表,但针对与不同版本表有关联的则需要到模块中调整
        /// </summary>
        public static string Delete(int id)
        {
            // Only @id and the output @result are sent. The 1 passed below is the output slot's
            // index, following the same convention as Add and update.
            System.Data.SqlClient.SqlParameter[] theSqlParameters = new SqlParameter[2];
            theSqlParameters[0] = new SqlParameter("@id", SqlDbType.Int);
            theSqlParameters[1] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            theSqlParameters[0].Value = id;
            theSqlParameters[1].Direction = ParameterDirection.Output;
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_doccake_delete", 1, theSqlParameters);
        }
        #endregion

        #endregion

        #region 获取返回单列的公用过程
        #region 按条件返回记录数
        /// <summary>
        /// 按条件返回记录数
        /// </summary>
        public static int GetRecordNumByCondition(string where)
        {
            // The where text is passed on unchanged, so it must be a complete SQL condition over
            // systb_DocCake columns.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_DocCake", where);
        }
        #endregion
        #endregion

        #region 获取实体类

        #region GetEntity
        /// <summary>
        /// 取得指定ID 的实体类
        /// </summary>
        /// <param name="id">systb_DocCake.id</param>
        public static DocCakeEntity GetEntity(int id)
        {
            // When no row has that id, GetEntityBySql returns null.
            string sql = "select * from systb_DocCake where id=" + id.ToString();
            return GetEntityBySql(sql);
        }
        #endregion

        #endregion
        #region Get Array


        #region GetDocCakeIdsBySql
        /// <summary>
        /// 通过Sql条件，获取对象IDS
        /// </summary>
        /// <param name="strsql">A SQL string</param>
        public static string GetDocCakeIdsBySql(string strsql)
        {
            // Reads the query's first column (index 0); how the values are joined is left to
            // CommonSql.
            return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
        }
        #endregion
        #region GetDocCakeIdArrayBySql
        /// <summary>
        /// 通过Sql条件，获取对象IDS
        /// </summary>
        /// <param name="strsql">A SQL string</param>
        public static string[] GetDocCakeIdArrayBySql(string strsql)
        {
            // Array form of the same column-0 read.
            return CommonSql.ExecuteSqlReturnColumnArrayStrings(ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
        }
        #endregion
        #region GetAllEntitys
        /// <summary>
        /// 取得所有的实体类
        /// </summary>
        public static DocCakeEntity[] GetAllEntitys()
        {
            // Loads the whole table with no filter or paging, one entity per row.
            string sql = "select * from systb_DocCake";
            return GetEntitysBySql(sql);
        }
        #endregion
        #region GetEntitys
        /// <summary>
        /// 取得所有的实体类
        /// </summary>
        /// <param name="SelectFieldName">返回字段</param>
        /// <param name="PageSize">单页大小</param>
        /// <param name="PageIndex">待返回页码，从1开始</param>
        /// <param name="orderfldName">排序字段名称</param>
        /// <param name="OrderType">排序方式 0 升序 1 降序</param>
        /// <param name="strWhere">过滤条件</param>
        public static DocCakeEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql builds the paged query. Each row is then mapped by GetEntityByDataRow, so
            // SelectFieldName must cover every column that method reads; "*" does.
            string sql = PageSql.GetPageSql("systb_DocCake", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(sql);
        }
        #endregion
        #region GetEntityBySql
        /// <summary>
        /// 通过Sql条件，得到对象
        /// </summary>
        /// <param name="strsql">A SQL string</param>
        public static DocCakeEntity GetEntityBySql(string strsql)
        {
            // Forwards with cmdParms set to null.
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// 通过Sql条件，得到对象
        /// </summary>
        /// <param name="strsql">sql语句 需要返回的列必须要有id字段</param>
        /// <param name="cmdParms">参数</param>
        public static DocCakeEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // Only the first row of the first table is mapped, and any further rows are ignored.
            // An empty result gives null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            return null;
        }
        #endregion
        #region GetEntitysBySql
        /// <summary>
        /// 通过Sql条件，得到对象集合
        /// </summary>
        /// <param name="strsql">A SQL string</param>
        public static DocCakeEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }
        /// <summary>
        /// 通过Sql条件，得到对象集合
        /// </summary>
        /// <param name="strsql">sql语句 需要返回的列必须要有id字段'</param>
        /// <param name="cmdParms">参数</param>
        public static DocCakeEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // A null dataset yields null, while an empty table yields a zero-length array, so
            // callers must handle both.
            if (ds != null)
            {
                int entitynum = ds.Tables[0].Rows.Count;
                DocCakeEntity[] entitys = new DocCakeEntity[entitynum];
                if (entitynum > 0)
                {
                    for (int i = 0; i < entitynum; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The dataset is disposed after its rows have been mapped into the array.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #endregion

        #region DocCake 文档蛋糕生成相关
        /// <summary>
        /// 获取DocCake生成的Html
        /// 适用于首页top1的显示格式
        /// </summary>
        public static string GetHtmlFromCode(DocCakeEntity DocCake)
        {
            // Only docs with record_status 1 and record_deleted 0 are listed.
            string where = " record_status=1 and record_deleted=0 ";
            // DocClassIds is trimmed before any check, so it must not be null. When GetSafeIdList
            // keeps at least one integer, docs are limited to those class ids. A list with none
            // valid, such as "a,b", adds no class filter, so docs of every class are listed.
            if (DocCake.DocClassIds.Trim()!="")
            {
                string classIds = GetSafeIdList(DocCake.DocClassIds.Trim());
                if (classIds != "")
                {
                    where += " and classid in(" + classIds + ")";
                }
            }            
            where += "";
            // The cake's PageSize, PageIndex, OrderFields and OrderType choose which docs appear
            // and in what order. No docs gives an empty string, which GreatDocCakeHtml still
            // writes to the file.
            DocEntity[] Docs = DocModule.GetEntitys("*", DocCake.PageSize, DocCake.PageIndex, DocCake.OrderFields, DocCake.OrderType, where);
            if (Docs == null || Docs.Length<=0)
            {
                return "";
            }
            // html starts as the full template and is changed only by the replacements below.
            // htmltemplete is the copy from which the segments are extracted.
            string html = DocCake.StrCode;
            string htmltemplete = DocCake.StrCode;
            // Both lists come from the same text and are used in parallel by index. Each
            // htmltemplete_cake entry is rendered once per doc, and the htmltemplete_cake_KeyStr
            // entry at the same index is the text searched for in html. The two calls differ only
            // in their final boolean.
            string[] htmltemplete_cake = EVNOTRA.Common.StringLib.GetListFromTxtByTwoKeystr(htmltemplete, "{", "}", false);
            string[] htmltemplete_cake_KeyStr = EVNOTRA.Common.StringLib.GetListFromTxtByTwoKeystr(htmltemplete, "{", "}", true);
            if (htmltemplete_cake.Length > 0)
            {
                for (int i = 0; i < htmltemplete_cake.Length; i++)
                {
                    string cakeStrHtml = "";
                    for (int j = 0; j < Docs.Length; j++)
                    {
                        // A new style is built for each doc, with DateTimeFormat set to "MM-dd"
                        // and LineWidth taken from the cake; the cake's DateTimeFormat column is
                        // not read here.
                        DocViewStyleEntity theDocViewStyle = new DocViewStyleEntity();
                        theDocViewStyle.DateTimeFormat = "MM-dd";
                        theDocViewStyle.LineWidth = DocCake.LineWidth;
                       // Renderings are joined in query order. With three docs, a segment becomes
                       // three consecutive renderings of itself.
                       string strDoc = DocModule.TransTemplate(htmltemplete_cake[i], Docs[j], theDocViewStyle);
                       cakeStrHtml = cakeStrHtml + strDoc;
                    }
                    // The entry is overwritten with its expansion, so after this loop
                    // htmltemplete_cake holds output rather than template text.
                    htmltemplete_cake[i] = cakeStrHtml;
                }
            }
            for (int i = 0; i < htmltemplete_cake_KeyStr.Length; i++)
            {
                // Replace swaps every occurrence of the key, so a key that appears twice in
                // StrCode is expanded in both places. Text outside the keys is kept as written.
                html = html.Replace(htmltemplete_cake_KeyStr[i], htmltemplete_cake[i]);
            }
            return html;
        }
        /// <summary>
        ///  生成DocCake的Html
        /// </summary>
        /// <param name="DocCake">实体</param>       
        /// <returns>生成结果信息,成功时包含保存的文件路径</returns>
        public static string GreatDocCakeHtml(DocCakeEntity DocCake)
        {
            // FileName is trimmed only for this test, and a null name throws. The untrimmed name
            // is what goes into the path.
            if (DocCake.FileName.Trim().Length == 0)
            {
                return "保存文件名不能为空";
            }
            // Folder and name are joined by plain concatenation, so the configured folder needs
            // its trailing separator for the file to land inside it.
            string savefilename = WebConfig.DocCakeSaveFolderPhysicsFullPath + DocCake.FileName + ".html";
            // A name that climbs out of the folder, such as ..\x, is rejected here before anything
            // is written.
            if (!IsPathInFolder(WebConfig.DocCakeSaveFolderPhysicsFullPath, savefilename))
            {
                return "保存文件名无效";
            }
            // The returned strings also serve as status. GreatDocCakeHtmlById looks for "生成成功", so
            // rewording these messages changes its result.
            if (!EVNOTRA.FileLib.FSO.WriteStringFile(savefilename,GetHtmlFromCode(DocCake)))
            {
                return "生成失败" + savefilename;
            }
            return "生成成功" + savefilename;
        }
        /// <summary>
        /// Loads the cake by id and returns true only when GreatDocCakeHtml's message contains
        /// "生成成功". An unknown id, an empty or escaping file name, or a failed write all give false,
        /// and the message itself is discarded.
        /// </summary>
        public static bool GreatDocCakeHtmlById(int DocCakeId)
        {
            DocCakeEntity DocCake = GetEntity(DocCakeId);
            if (DocCake != null)
            {
                if (GreatDocCakeHtml(DocCake).IndexOf("生成成功")>-1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
