/*
 * Stores articles in table systb_doc and publishes each one as a static .shtml page. Rows come
 * back through GetEntityByDataRow, whether loaded by id, by title or through the paging helpers,
 * which build SQL with PageSql and pass it to GetEntitys. Adds, updates and deletes go through
 * stored procedures that report back in an output @result string. Approval, class moves and hit
 * counts use direct UPDATE statements. After a successful add, update, approval or move of an
 * approved article, CreateHtml reads the single article template, fills its @-markers through
 * TransTemplate, and writes the file to a path built from the id and creation date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Doc
{
    /// <summary>
    /// All members are static and every database call reads the "ConnectionString" setting, so the
    /// public constructor holds no state.
    /// </summary>
    public class DocModule
    {
        public DocModule()
        {

        }


        #region 取出内容

        /// <summary>
        /// Copies one systb_doc row into a new DocEntity and returns null for a null row. The
        /// DataRow indexer throws when a named column is missing, so any query whose rows reach
        /// here must select all of these columns. The "select *" queries do; a narrower
        /// SelectFieldName in the paging overloads would not. classtitle, href and
        /// record_userrealnameCN are not set here, although TransTemplate reads them.
        /// </summary>
        private static DocEntity GetEntityByDataRow(System.Data.DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }

            DocEntity entity = new DocEntity();
            entity.id = Common.DataFormat.FormatInt32(datarow["id"]);//主键ID
            entity.parentid = Common.DataFormat.FormatInt32(datarow["parentid"]);//父ID
            entity.childcount = Common.DataFormat.FormatInt32(datarow["childcount"]);//子记录数
            entity.title = Common.DataFormat.FormatString(datarow["title"]);//标题
            entity.keyword = Common.DataFormat.FormatString(datarow["keyword"]);//关键词
            entity.author = Common.DataFormat.FormatString(datarow["author"]);//作者
            entity.content = Common.DataFormat.FormatString(datarow["content"]);//内容
            entity.classid = Common.DataFormat.FormatInt32(datarow["classid"]);//分类ID
            entity.cometype = Common.DataFormat.FormatInt32(datarow["cometype"]);//来源类型
            entity.allhits = Common.DataFormat.FormatInt32(datarow["allhits"]);//总点击量
            entity.goodscores = Common.DataFormat.FormatInt32(datarow["goodscores"]);//好评分数
            entity.badscores = Common.DataFormat.FormatInt32(datarow["badscores"]);//差评分数
            entity.record_memid = Common.DataFormat.FormatInt32(datarow["record_memid"]);//会员记录主键ID
            entity.record_userid = Common.DataFormat.FormatInt32(datarow["record_userid"]);//系统用户记录ID
            entity.record_status = Common.DataFormat.FormatInt32(datarow["record_status"]);//记录状态
            entity.record_deleted = Common.DataFormat.FormatInt32(datarow["record_deleted"]);//0=未删除，1=已删除，2=垃圾箱
            entity.record_createtime = Common.DataFormat.FormatDateTime(datarow["record_createtime"]);//记录录入时间
            entity.record_updatetime = Common.DataFormat.FormatDateTime(datarow["record_updatetime"]);//记录更新时间
            entity.comeurl = Common.DataFormat.FormatString(datarow["comeurl"]);//来自的url,可以追溯文章来自哪一个采集点

            return entity;
        }
        #endregion

        #region 增删改查


        /// <summary>
        /// 增加记录
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>保存结果信息</returns>
        public static string Add(DocEntity entity)
        {
            #region "参数检查"
            // Checks run in this order and the first failure returns its message. A
            // whitespace-only title such as "  " trims to "" and is rejected as empty. Any '<'
            // anywhere in the title is refused.
            if (entity.title.Trim() == "")
            {
                return "标题不能为空";
            }
            if (entity.title.Trim().IndexOf("<") > -1)
            {
                return "标题有问题";
            }
            if (entity.title.Trim().ToLower().IndexOf("<!doctype") > -1)
            {
                return "标题有问题";
            }
            // Content is checked after trimming, so content that is only whitespace is refused
            // too.
            if (entity.content.Trim() == "")
            {
                return "内容不能为空";
            }
            // Passing classid 0 checks the trimmed title against every class. Only rows with
            // record_deleted=0 are counted, so a title that exists only among deleted or trashed
            // rows does not block the insert.
            if (CheckExistByClassIdAndTitle(entity.title, 0))
            {
                return "已经存在这篇文章";
            }
            #endregion

            // Slots 0 to 10 hold the inputs and slot 11 holds the output. After the last input, i
            // is 11 and is not advanced again, so the output's index is passed with the array to
            // RunProReturnString.
            SqlParameter[] param = new SqlParameter[12];
            int i = 0;
            // Each pair of lines builds the parameter at param[i], then sets its value through
            // param[i++], which moves i on to the next slot.
            param[i] = new SqlParameter("@parentid", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.parentid);

            param[i] = new SqlParameter("@title", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.title);

            param[i] = new SqlParameter("@keyword", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.keyword);

            param[i] = new SqlParameter("@author", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.author);

            param[i] = new SqlParameter("@content", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.content);

            param[i] = new SqlParameter("@classid", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.classid);

            param[i] = new SqlParameter("@cometype", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.cometype);

            param[i] = new SqlParameter("@record_memid", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.record_memid);

            param[i] = new SqlParameter("@record_userid", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.record_userid);

            param[i] = new SqlParameter("@record_status", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.record_status);

            param[i] = new SqlParameter("@comeurl", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.comeurl);

            // The procedure writes its status text, up to 200 characters, into this output
            // parameter, and that text becomes the method's return value.
            param[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            param[i].Direction = ParameterDirection.Output;

            string result = DataAccess.CommonSql.RunProReturnString(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), "sysusp_doc_insert", i, param);

            // A successful message is expected to be "保存成功" followed by a comma and the new id.
            // For "保存成功,125", Split gives ["保存成功","125"], docid becomes 125, and CreateHtml(125)
            // runs. The page is generated whatever the record_status, and TransTemplate blanks the
            // markers of an unapproved article.
            if (result.IndexOf("保存成功") > -1)
            {
                string[] tmpstrs = result.Split(',');
                int docid = EVNOTRA.Common.DataFormat.FormatInt32(tmpstrs[1].ToString().Trim());
                if (docid > 0)
                {
                     CreateHtml(docid);
                }
            }

            return result;

        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>保存结果信息</returns>
        public static string update(DocEntity entity)
        {
            // Only a title that is exactly "" is rejected here. The trimming, '<', content and
            // duplicate checks that Add performs are not repeated.
            if (entity.title == "")
            {
                return "标题不能为空";
            }

            // Nine inputs plus the output make ten slots. parentid, record_memid and comeurl are
            // not passed to sysusp_doc_update. As in Add, i ends on the output's index, here 9.
            SqlParameter[] param = new SqlParameter[10];
            int i = 0;
            param[i] = new SqlParameter("@id", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.id);


            param[i] = new SqlParameter("@title", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.title);

            param[i] = new SqlParameter("@keyword", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.keyword);

            param[i] = new SqlParameter("@author", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.author);

            param[i] = new SqlParameter("@content", SqlDbType.NVarChar);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatString(entity.content);

            param[i] = new SqlParameter("@classid", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.classid);

            param[i] = new SqlParameter("@cometype", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.cometype);

            param[i] = new SqlParameter("@record_userid", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.record_userid);

            param[i] = new SqlParameter("@record_status", SqlDbType.Int);
            param[i++].Value = EVNOTRA.Common.DataFormat.FormatInt32(entity.record_status);


            param[i] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            param[i].Direction = ParameterDirection.Output;

            string result = DataAccess.CommonSql.RunProReturnString(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), "sysusp_doc_update", i, param);
            // Success here means the message starts with "保存成功", while Add only requires it to
            // appear somewhere. Trace.Write goes through HttpContext.Current, so this method must
            // run inside an ASP.NET request.
            if (result.StartsWith("保存成功"))
            {
                System.Web.HttpContext.Current.Trace.Write("生成静态文件");
                // The page is rebuilt from the row as re-read from the database, not from the
                // entity passed in.
                CreateHtml(entity.id);
            }
            else
            {
                System.Web.HttpContext.Current.Trace.Write("没有生成静态文件");
            }
            return result;
        }


        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>删除结果信息</returns>
        public static string Delete(int id)
        {
            // Slot 1 is the output, and its index 1 is passed as the count argument, following the
            // same convention as Add and update.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@id", SqlDbType.Int);
            pm[1] = new SqlParameter("@result", SqlDbType.NVarChar, 200);

            pm[0].Value = id;
            pm[1].Direction = ParameterDirection.Output;


            return DataAccess.CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "sysusp_doc_delete", 1, pm);
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="id"></param>
        public static void shenhe(int id)
        {
            // Approval does nothing when the article does not exist or has classid 0, so an
            // unclassified article cannot be approved here.
            DocEntity entity = GetEntity(id);
            if (entity == null)
            {
                return;
            }

            if (entity.classid == 0)
            {
                return;
            }

            // Sets record_status to 1, stamps the update time on the database side, and records
            // the id of the user held in the current cookie.
            string sql = "update systb_doc set record_status=1,record_updatetime=getdate(),record_userid="+EVNOTRA.User.UserCookieStruct.GetEntity.UserId.ToString()+" where id=" + id.ToString();
            int result = DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), sql);
            // The page is rebuilt only when a row really changed. With status now 1, TransTemplate
            // fills in the real field values instead of blanks.
            if (result > 0)
            {
                CreateHtml(id);
            }
             
        }

        #region 移入新的分类

        /// <summary>
        /// Moves an article to another class and rebuilds its page only when the article was
        /// already approved. The check uses the status loaded before the update; the new classid
        /// still appears on the page because CreateHtml reloads the row. The file path depends only
        /// on id and creation date, so the page stays at the same location after the move.
        /// </summary>
        public static void moveToClass(int id,int classid)
        {
            DocEntity entity = GetEntity(id);
            if (entity == null)
            {
                return;
            }

            string sql = "update systb_doc set classid=" + classid.ToString() + " where id=" + id.ToString();
            int result = DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), sql);
            if (result > 0)
            {
                if (entity.record_status == 1)
                {
                    CreateHtml(id);
                }
            }

        }
         #endregion

        /// <summary>
        /// 取得记录数
        /// </summary>
        /// <param name="where">条件Sql,参数请用"@"</param>
        /// <returns></returns>
        public static int GetRecordNumByCondition(string where)
        {
            // Counts systb_doc rows matching the where fragment, using the shared helper and the
            // table name.
            return DataAccess.CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_doc", where);
        }


        /// <summary>
        /// 取得记录数
        /// </summary>
        /// <param name="where">条件Sql,参数请用"@"</param>
        /// <param name="pm">sqlparameter</param>
        /// <returns></returns>
        public static int GetRecordNumByCondition(string where, SqlParameter[] pm)
        {
            // Same count, with the where fragment's @-parameters supplied through pm.
            return DataAccess.CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "systb_doc", where, pm);
        }
        
         /// <summary>
        /// 查询==按主键查询(不带参数)
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>得到实体</returns>
        public static DocEntity GetEntity(int id)
        {
            // Returns the first row with this id mapped to an entity, or null when there is none.
            string sql = "select * from systb_doc where id=" + id.ToString();

            DataSet ds = DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), sql);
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
        /// Looks an article up by exact title through a parameter. If several rows share the title,
        /// the first row returned is used; the query has no ORDER BY, so which row that is goes
        /// unspecified.
        /// </summary>
        public static DocEntity GetEntity(string title)
        {
            string sql = "select * from systb_doc where title=@title";
            SqlParameter[] pm = new SqlParameter[1];
            pm[0] = new SqlParameter("@title", SqlDbType.NVarChar);
            pm[0].Value = title.ToString();

            DataSet ds = DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), sql, pm);
            if (ds.Tables[0].Rows.Count > 0)
            {
                DocEntity entity = GetEntityByDataRow(ds.Tables[0].Rows[0]);
                ds.Dispose();
                return entity;

            }
            else
            {
                ds.Dispose();

                return null;
            }
        }

          /// <summary>
        /// 是否存在这篇文章，$classid=0表示不区分开来
        /// </summary>
        /// <param name="title"></param>
        /// <param name="classid"></param>
        /// <returns></returns>
        public static bool CheckExistByClassIdAndTitle(string title, int classid)
        {
            // Returns false when the DataSet is null. Otherwise it returns true when any
            // non-deleted row matches.
            bool result = false;
            string sql = "";
            SqlParameter[] pm = new SqlParameter[1];
            pm[0] = new SqlParameter("@title", SqlDbType.NVarChar);
            // classid 0 searches every class with the trimmed title, so " News " matches "News". A
            // non-zero classid limits the search to that class and compares the title untrimmed.
            if (classid == 0)
            {
                sql = "select * from systb_doc where record_deleted=0 and title=@title";
                pm[0].Value = title.ToString().Trim();
            }
            else
            {
                sql = "select * from systb_doc where record_deleted=0 and classid=" + classid.ToString()+" and title=@title";
                pm[0].Value = title.ToString();

            }
            DataSet ds = DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), sql, pm);
            if (ds != null)
            {
                result = ds.Tables[0].Rows.Count > 0;
                ds.Dispose();
            }
            return result;
        }

     



        #region 分页(多参数)
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="PageSize">每页面记录数量</param>
        /// <param name="PageIndex">pageindex>=1</param>
        /// <param name="orderfldName">排序关键词</param>
        /// <param name="OrderType">0,降序;1,升序</param>
        /// <param name="strWhere">查询条件,多个查询条件别忘了加and</param>
        /// <returns></returns>
        public static DocEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // Forwards with no SqlParameters, for where clauses that are plain text.
            return GetEntitys(SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere, null);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="PageSize">每页面记录数量</param>
        /// <param name="PageIndex">pageindex>=1</param>
        /// <param name="orderfldName">排序关键词</param>
        /// <param name="OrderType">0,降序;1,升序</param>
        /// <param name="strWhere">查询条件,多个查询条件别忘了加and</param>
        /// <param name="pm">参数,如果从第二页起,要注意不再需要()前面的top</param>
        /// <returns></returns>
        public static DocEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType,  string strWhere, SqlParameter[] pm)
        {
            // PageSql turns the table, field list, page size, 1-based page index, order field and
            // direction into one page query. The query is traced, which needs a current
            // HttpContext.
            string strsql = Common.PageSql.GetPageSql("systb_doc", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);

            System.Web.HttpContext.Current.Trace.Write("分页sql:" + strsql);

            return GetEntitys(strsql, pm);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="PageSize">每页面记录数量</param>
        /// <param name="PageIndex">pageindex>=1</param>
        /// <param name="orderfldName">排序关键词</param>
        /// <param name="OrderType">0,降序;1,升序</param>
        /// <param name="strWhere">查询条件,多个查询条件别忘了加and</param>
        /// <param name="pm">参数,如果从第二页起,要注意不再需要()前面的top</param>
        /// <param name="id">主键名称,如果首次查询不带top主键应写母表的字段名称如tb.id,否则主键引用歧义</param>
        /// <returns></returns>
        public static DocEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere, SqlParameter[] pm, string id)
        {
            // Same as the previous overload, but passes the key column name on to PageSql. The
            // parameter notes say a joined query should qualify that name, for example tb.id.
            string strsql = Common.PageSql.GetPageSql("systb_doc", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere, id);
            return GetEntitys(strsql, pm);
        }

        /// <summary>
        /// Resolves a class by its title and returns the first ReturnLine articles of that class,
        /// with all columns. Returns null when no class has that title. The filter is only classid,
        /// so unapproved and deleted articles are included.
        /// </summary>
        public static DocEntity[] GetEntitys(string DocClassTitle, int ReturnLine, string orderfldName, int orderfldType)
        {
            DocClassEntity classentity = DocClassModule.GetEntity(DocClassTitle);
            if (classentity != null)
            {
                string _w = "classid=" + classentity.id.ToString();
                return GetEntitys("*", ReturnLine, 1, orderfldName, orderfldType, _w);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the articles whose parentid is docid, that is, the child records of that article.
        /// </summary>
        private static DocEntity[] GetEntitysOfDocEssay(int docid)
        {
            string sql = "select * from systb_doc where  parentid=" + docid.ToString();
            return GetEntitys(sql);
        }
    

        #endregion


        #region 结果集
        /// <summary>
        /// Maps every row of the first result table in order. An empty result gives a zero-length
        /// array, while a null DataSet gives null, so callers must handle both, as GetDocListHtml
        /// does.
        /// </summary>
        public static DocEntity[] GetEntitys(string strsql)
        {
            DataSet ds = DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);

            if (ds != null)
            {
                int maxi = ds.Tables[0].Rows.Count;

                DocEntity[] myentitys = new DocEntity[maxi];
                if (maxi > 0)
                {
                    for (int i = 0; i < maxi; i++)
                    {
                        myentitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }

                }
                ds.Dispose();
                return myentitys;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Same mapping as the overload above, with the query's @-parameters supplied in pm.
        /// </summary>
        public static DocEntity[] GetEntitys(string strsql, SqlParameter[] pm)
        {
            DataSet ds = DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, pm);

            if (ds != null)
            {
                int maxi = ds.Tables[0].Rows.Count;

                DocEntity[] myentitys = new DocEntity[maxi];
                if (maxi > 0)
                {
                    for (int i = 0; i < maxi; i++)
                    {
                        myentitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }

                }
                ds.Dispose();
                return myentitys;
            }
            else
            {
                return null;
            }
        }
        #endregion

#endregion

        

      
        #region 令静态文件序列化

        /// <summary>
        /// 取出模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetTemplateById(int id)
        {
            // The id is not used: every article is rendered from the one template file at
            // WebConfig.DocTemplatePhysicsFullPath, which is read again on each call.
            string templatepath = WebConfig.DocTemplatePhysicsFullPath;
            return FileLib.FSO.GetString(templatepath);
        }

        /// <summary>
        /// 令文章序列化为静态文件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool CreateHtml(int id)
        {
            // The article row is loaded twice, once for the path and once inside TransTemplate.
            // The style fixes dates as yyyy-MM-dd, and LineWidth 0 leaves the title untruncated.
            // The return value is whatever WriteStringFile reports.
            string spath = GetFilePhysicsFullPath(id);
            string template =GetTemplateById(id);
            DocViewStyleEntity style = new DocViewStyleEntity();
            style.DateTimeFormat = "yyyy-MM-dd";
            style.LineWidth = 0;
            string sdata = TransTemplate(template, id,style);

            return FileLib.FSO.WriteStringFile(spath, sdata);
        }


        /// <summary>
        /// 取得单页面链接
        /// </summary>
        /// <param name="id"></param>
        /// <param name="showLineWidth"></param>
        /// <param name="blank">是否新窗口打开</param>
        /// <returns></returns>
        public static string GetSinglePageLink(int id,int showLineWidth,bool blank)
        {
            // Builds an anchor to the article's static page. showLineWidth 0 shows the full title;
            // any other value cuts it with GetStrLen. The article must exist, because its title is
            // read without a null check, and GetSinglePathHref loads the row a second time.
            DocEntity entity = GetEntity(id);
            string result = "";
            if (blank == true)
            {
                result = "<a target=\"_blank\" href=\"" + GetSinglePathHref(id) + "\">";
            }
            else
            {
                result = "<a  href=\"" + GetSinglePathHref(id) + "\">";

            }
            if (showLineWidth == 0)
            {
                result += entity.title.ToString();
            }
            else
            {
                result += Common.StringLib.GetStrLen(entity.title.ToString(), showLineWidth);
            }
            result += "</a>";
            return result;
        }

        /// <summary>
        /// 后台保存文章后可用来预览静态化文件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetSinglePathHref(int id)
        {
            // Loads the row only to get its creation date, so the article must exist.
            DocEntity doc = GetEntity(id);
            return GetSinglePathHref(id,doc.record_createtime);
        }
        public static string GetSinglePathHref(int id,DateTime recordtime)
        {
            // The URL uses the same relative name that GetFilePhysicsFullPath joins to the
            // physical root, so the link points at the file CreateHtml writes.
            return WebConfig.WebSiteUrlRootPath + GetFileName(id, recordtime);
           
        }

        public static string GetFilePhysicsFullPath(int id)
        {
            // Returns "" when no row has this id. Otherwise it joins the site's physical root with
            // the date-based relative name.
            DocEntity doc = GetEntity(id);
            
            if (doc == null)
            {
                return "";
            }

            if (doc.record_createtime.ToShortDateString() == "")
            {
                return "";
            }

            return WebConfig.WebSitePhysicsRootPath + GetFileName(doc.id, doc.record_createtime);

           
        }

        public static string GetFileName(int id,DateTime recordtime)
        {
            // Files are bucketed by year, month and day, then by the last three digits of the id,
            // giving at most 1000 subfolders per day. For id 12345 created on day 7 of month 3 of
            // year Y, the result is html/news/Y/3/7/345/12345.shtml. Month and day are not
            // zero-padded.
            string subfolder = (id % 1000).ToString();
            return "html/news/" + recordtime.Year.ToString() + "/" + recordtime.Month.ToString() + "/" + recordtime.Day.ToString() + "/" + subfolder + "/" + id.ToString() + ".shtml";


        }

       

        #endregion

        #region 令文章替换模板标记

        /// <summary>
        /// 取得指定分类id文章
        /// </summary>
        /// <param name="classid"></param>
        /// <returns></returns>
        public static string GetDocIdsByClassId(int classid)
        {
            // Returns the ids of every article in exactly this class, whatever its status, as the
            // single string built by GetDocIdsBySql.
            string sql = "select id from systb_doc where classid=" + classid.ToString();
            return GetDocIdsBySql(sql);
        }

        /// <summary>
        /// 取得指定分类id文章
        /// </summary>
        /// <param name="classid"></param>
        /// <param name="isIncludeAllChilds">是否包括它的子类</param>
        /// <returns></returns>
        public static string GetDocIdsByClassId(int classid,bool isIncludeAllChilds)
        {
            string childclassids = "";
            string sql = "";
            if (isIncludeAllChilds)
            {
                // The child id string is placed directly inside in(...), so it must be a non-empty
                // comma-separated id list. The last two true arguments are passed to GetChildids
                // as given.
                childclassids = DocClassModule.GetChildids(classid, true,true);
                sql = "select id from systb_doc where classid in(" + childclassids.Trim() + ")";
            }
            else
            {
                sql = "select id from systb_doc where classid=" + classid.ToString();

            }
            return GetDocIdsBySql(sql);
        }


        /// <summary>
        /// 取得全部文章
        /// </summary>
        /// <returns></returns>
        public static string GetAllDocIds()
        {
            // No filter, so deleted and unapproved articles are included.
            string sql = "select id from systb_doc ";
            return GetDocIdsBySql(sql);
        }

        /// <summary>
        /// 以字符串容器形式取得id
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public static string GetDocIdsBySql(string strsql)
        {
            // Reads column 0 of the query into one string. The format of that string is left to
            // ExecuteSqlReturnColumnStrings.
            return DataAccess.CommonSql.ExecuteSqlReturnColumnStrings(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
        }


        /// <summary>
        /// 以字符串数组的形式返回文章编号
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public static string[] GetDocIdArrayBySql(string strsql)
        {
            // Same as GetDocIdsBySql, but returns column 0 as an array with one entry per row.
            return DataAccess.CommonSql.ExecuteSqlReturnColumnArrayStrings(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("ConnectionString"), strsql, 0);
        }


        public static string TransTemplate(string template, int docid,DocViewStyleEntity style)
        {
            // When no article has docid, the template comes back unchanged, because the next
            // overload skips a null doc.
            DocEntity doc = DocModule.GetEntity(docid);
            return TransTemplate(template, doc, style);
        }
        /// <summary>
        /// An article with record_status 1 has each @-marker replaced with its field. Any other
        /// status replaces the markers with "". A null doc leaves the template untouched. Every
        /// occurrence of a marker is replaced.
        /// </summary>
        public static string TransTemplate(string template, DocEntity doc, DocViewStyleEntity style)
        {
            if (doc != null)
            {
                if (doc.record_status == 1)
                {
                    template = template.Replace("@id", doc.id.ToString());
                    template = template.Replace("@parentid", doc.parentid.ToString());
                    template = template.Replace("@childcount", doc.childcount.ToString());
                    if (style != null)
                    {
                        if (style.LineWidth != 0)
                        {
                            // The truncation is written back to doc.title, so the caller's entity
                            // keeps the shortened title after this call.
                            doc.title = Common.StringLib.GetStrLen(doc.title, style.LineWidth);
                        }
                    }
                    template = template.Replace("@title", doc.title.ToString());
                    template = template.Replace("@keyword", doc.keyword.ToString());
                    template = template.Replace("@author", doc.author.ToString());
                    template = template.Replace("@content", doc.content.ToString());
                    template = template.Replace("@classid", doc.classid.ToString());
                    template = template.Replace("@cometype", doc.cometype.ToString());
                    template = template.Replace("@allhits", doc.allhits.ToString());
                    template = template.Replace("@goodscores", doc.goodscores.ToString());
                    template = template.Replace("@badscores", doc.badscores.ToString());
                    template = template.Replace("@record_memid", doc.record_memid.ToString());
                    template = template.Replace("@record_userid", doc.record_userid.ToString());
                    template = template.Replace("@record_status", doc.record_status.ToString());
                    template = template.Replace("@record_deleted", doc.record_deleted.ToString());
                    // Both dates use style.DateTimeFormat. CreateHtml passes yyyy-MM-dd, which
                    // gives a four-digit year followed by two-digit month and day.
                    template = template.Replace("@record_createtime", doc.record_createtime.ToString(style.DateTimeFormat));
                    template = template.Replace("@record_updatetime", doc.record_updatetime.ToString(style.DateTimeFormat));


                    // These values are not among the fields GetEntityByDataRow fills. The class
                    // path comes from DocClassModule.GetPath for the article's classid.
                    template = template.Replace("@classtitle", doc.classtitle.ToString());
                    template = template.Replace("@classpath", DocClassModule.GetPath(doc.classid));
                    template = template.Replace("@dochref", doc.href.ToString());
                    template = template.Replace("@record_userrealnamecn", doc.record_userrealnameCN.ToString());

                }
                else
                {
                    // This blank list does not include @record_userrealnamecn, so that marker is
                    // left as it is in pages for articles that are not approved.
                    template = template.Replace("@id", "");
                    template = template.Replace("@parentid", "");
                    template = template.Replace("@childcount", "");
                    template = template.Replace("@title", "");
                    template = template.Replace("@keyword", "");
                    template = template.Replace("@author", "");
                    template = template.Replace("@content", "");
                    template = template.Replace("@classid", "");

                    template = template.Replace("@classtitle", "");//分类名称
                    template = template.Replace("@cometype", "");
                    template = template.Replace("@allhits", "");
                    template = template.Replace("@goodscores", "");
                    template = template.Replace("@badscores", "");
                    template = template.Replace("@record_memid", "");
                    template = template.Replace("@record_userid", "");
                    template = template.Replace("@record_status", "");
                    template = template.Replace("@record_deleted", "");
                    template = template.Replace("@record_createtime", "");
                    template = template.Replace("@record_updatetime", "");

                    template = template.Replace("@classtitle", "");//分类名称
                    template = template.Replace("@classpath", "");//分类全路径


                    template = template.Replace("@dochref", "");
                }
            }
            return template;

        }

        /// <summary>
        /// 在模板中替换列表标识如doclistcake:cid=1016,asc=false,cnt=20,wdt=40,drg=0,uyr=10
        /// ClassId:1100-在id为1100的分类下取文章,如果有多个界别，1100,1101,1103
        /// HitDayRange:3-显示近三天的文章，实际上是指3天内有人浏览的文章
        /// UpDateDayRange:3-显示近三天的新文章（更新的文章）
        /// ShowLnum:15-设置要显示的行数量
        /// Width:40-设置显示的宽度
        /// OrderAsc:false-设置文章列表的排序方式（true升序，false降序）{true，false}
        /// </summary>
        public static string TransTemplateDocListCakeTagToData(string template)
        {
            // Assumes GetTagFulls and GetTagCores return parallel arrays, so the same index holds
            // one tag's full text and its core. Each tag whose core starts with "doclistcake" is
            // replaced in the template by the HTML that DocListTagModule builds from that core.
            // Other tags are left alone.
            string[] tagfulls = EVNOTRA.Dictionary.TagCommonModule.GetTagFulls(template);//取出全部doc标签
            string[] tagcores = EVNOTRA.Dictionary.TagCommonModule.GetTagCores(template);//取出全部doc标签

            if (tagcores.Length > 0)
            {
                for (int f = 0; f < tagcores.Length; f++)
                {
                    if (tagcores[f].StartsWith("doclistcake"))
                    {

                        string _data = EVNOTRA.Dictionary.DocListTagModule.GetHtmlByDocListTagCoreString(1, 0, tagcores[f],0);

                        template = template.Replace(tagfulls[f].ToString(), _data);
                    }
                }
            }

            return template;
        }

        /// <summary>
        /// 深化的列表模板转数据,将列表是为到的直接集中写到模板中可以加快列表的取值速度，将每个标签分成两个部分来执行
        /// </summary>
        /// <param name="template"></param>
        /// <param name="classid"></param>
        /// <returns></returns>
        public static string TransTemplateDocListCakeTagToData(string template, int classid)
        {
            // Works like the single-argument version, but passes classid and 1 where that version
            // passes 0 and 0.
            string[] tagfulls = EVNOTRA.Dictionary.TagCommonModule.GetTagFulls(template);//取出全部doc标签
            string[] tagcores = EVNOTRA.Dictionary.TagCommonModule.GetTagCores(template);//取出全部doc标签

            if (tagcores.Length > 0)
            {
                for (int f = 0; f < tagcores.Length; f++)
                {
                    if (tagcores[f].StartsWith("doclistcake"))
                    {

                        string _data = EVNOTRA.Dictionary.DocListTagModule.GetHtmlByDocListTagCoreString(1, classid, tagcores[f], 1);

                        template = template.Replace(tagfulls[f].ToString(), _data);
                    }
                }
            }

            return template;
        }
        #endregion


        #region 最大的文章id

        /// <summary>
        /// Returns 0 when the table is empty, because MAX over no rows gives NULL, which arrives as
        /// DBNull.
        /// </summary>
        public static int GetMaxid()
        {
            string strsql = "select max(id) from systb_doc";
            int _id = 0;
            DataSet ds = DataAccess.CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            if (ds != null && (ds.Tables[0].Rows.Count > 0) && ds.Tables[0].Rows[0][0] != DBNull.Value)
            {
                _id = System.Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            }
            ds.Dispose();
            return _id;
        }

        #endregion


        #region 查询分类最新文章

        /// <summary>
        /// 取得分类最新文章列表
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="ClassId"></param>
        /// <param name="isContainChilds">是否包括子类</param>
        /// <param name="showLineNum"></param>
        /// <param name="showLineWidth"></param>
        /// <param name="orderfield"></param>
        /// <param name="isOrderAsc"></param>
        /// <param name="isOutClassName"></param>
        /// <param name="isWindowOpenBlank"></param>
        /// <param name="isOutDate"></param>
        /// <param name="CssClassName"></param>
        /// <param name="isShowMore"></param>
        /// <returns></returns>
        public static string GetDocListHtml(int PageIndex, int ClassId,int isContainChilds, int showLineNum, int showLineWidth, string orderfield, int isOrderAsc, int isOutClassName,  int isWindowOpenBlank, int isOutDate,int isOutClickNum, string CssClassName,int isShowMore)
        {
           // A positive ClassId limits the list to approved articles of that class, or of the
           // class and its children when isContainChilds > 0. For example, ClassId 5 with
           // isContainChilds 0 gives " record_status=1 and classid=5". A ClassId of 0 or less
           // leaves the filter empty, so status is not checked.
           string _w = "";
            //i_1:where
            if (ClassId > 0)
            {
                if (isContainChilds>0)
                {
                    _w = _w + " record_status=1 and classid in(" + DocClassModule.GetChildids(ClassId,true,true) + ")";
                }
                else
                {
                    _w = _w + " record_status=1 and classid=" + ClassId.ToString();

                }
            }
            //i_2:data
            string htmlresult = "";
            // showLineNum is used as the page size, and isOrderAsc is passed as OrderType, where 0
            // means descending and 1 means ascending.
            DocEntity[] li = GetEntitys("*", showLineNum, PageIndex, orderfield, isOrderAsc, _w);
            if (li != null && li.Length > 0)
            {
                for (int i = 0; i < li.Length; i++)
                {
                    // Each article gets its own <ul> holding a single <li>, so the output is a
                    // series of one-item lists.
                    htmlresult = htmlresult + "<ul class=\"" + CssClassName + "\">";

                    htmlresult += "<li>";
                    if (isOutClassName == 1)
                    {
                        htmlresult += "[<div class=\"classtitle\">";
                        // The title shown is that of the ClassId argument, not of the article's
                        // own class. When children are included, every item shows the parent
                        // class's name. The class is loaded again for each row.
                        htmlresult += Doc.DocClassModule.GetEntity(ClassId).title.Trim();
                        htmlresult += "</div>]";
                    }

                    htmlresult += "<div class=\"doctitle\">";
                    // GetSinglePageLink loads each article again by id to build the link text and
                    // URL. isWindowOpenBlank 1 opens the link in a new window.
                    htmlresult += Doc.DocModule.GetSinglePageLink(li[i].id,showLineWidth,isWindowOpenBlank == 1);
                    htmlresult += "</div>";


                    if (isOutDate == 1)
                    {

                        htmlresult += "<div class=\"recordtime\">";

                        htmlresult += EVNOTRA.Common.DataFormat.ShowDataTimeyyyyMMddHide1900(li[i].record_createtime);
                        htmlresult += "</div>";

                    }

                    if (isOutClickNum == 1)
                    {

                        htmlresult += "<div class=\"allhits\">";

                        htmlresult += EVNOTRA.Common.DataFormat.FormatString(li[i].allhits);
                        htmlresult += "</div>";

                    }




                    htmlresult += "</li>";
                    htmlresult += "</ul>";



                }




                

            }
            else
            {
                htmlresult = "";
            }





            // The "more" link to page 1 of the class list is added only when at least one article
            // was written and isShowMore is 1.
            if (htmlresult != "")
            {
                if (isShowMore == 1)
                {
                    htmlresult += "<div class=\"listmore\"><a href=\"" + Doc.DocClassModule.GetListPageHref(ClassId, 1) + "\">更多>>></a></div>";
                }
            }



            return htmlresult;
        }
        #endregion

        /// <summary>
        /// Sets record_status to any value and returns whether a row was updated. Unlike shenhe, it
        /// does not rebuild the static page.
        /// </summary>
        public static bool ChangeDocStatus(int DocId, int ToStatus)
        {
            string sql = "update systb_doc set record_status=" + ToStatus.ToString() + "  where id=" + DocId.ToString();
            int result = DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), sql);
            if (result > 0)
            {
                return true;
            }
            else
            {

                return false;
            }
        }


        #region 修改点击数

        public static bool UpDocHits(int DocId)
        {
            string sql = "update systb_doc set allhits=allhits+1  where id=" + DocId.ToString();
             int result = DataAccess.CommonSql.ExecuteSqlReturnRowsAffected(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), sql);
             if (result > 0)
             {
                 return true;
             }
             else
             {

                 return false;
             }

        }

        #endregion

    }
}
