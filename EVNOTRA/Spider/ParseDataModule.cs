/*
 * Stores, changes, deletes and queries rows of the ParseData table, converting between
 * ParseDataEntity objects and SQL parameters or DataRows. Add, update and Delete call stored
 * procedures through the shared data-access helper, passing it the position of the @result output
 * parameter, and return the string that helper gives back. The query methods build SQL text, run
 * it into a DataSet and map rows back through GetEntityByDataRow. Every call reads the connection
 * string named ConnectionString from configuration afresh, and the class holds no state, so its
 * members can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using DACFL = EVNOTRA.DataAccess.CommonSql;
using SLIB = EVNOTRA.Common.StringLib;
using DFT = EVNOTRA.Common.DataFormat;
using PGSQL = EVNOTRA.Common.PageSql;
using CONFIG = EVNOTRA.Dictionary.ConfigHelper;
using FLIB = EVNOTRA.FileLib;
using EVNOTRA.Common;
namespace EVNOTRA.Spider
{
    /// <summary>
    /// ParseDataModule:主模块(提供相关对象的存取操作接口)
    /// </summary>
    public class ParseDataModule
    {
        public ParseDataModule()
        { }
        #region Model
        /// <summary>
        /// 获得数据实体行
        /// </summary>
        /// <param name="datarow"></param>
        /// <returns></returns>
        private static ParseDataEntity GetEntityByDataRow(DataRow datarow)
        {
            // Returns null for a null row. Otherwise it copies the ten columns by name through the
            // DataFormat helpers, so any row passed in must carry id, url, title, classname,
            // keyword, contentdate, content, PageRank, createdate and updatedate, or the DataRow
            // indexer throws.
            if (datarow == null)
            {
                return null;
            }
            else
            {
                ParseDataEntity entity = new ParseDataEntity();
                entity.id = DFT.FormatInt32(datarow["id"]);
                entity.url = DFT.FormatString(datarow["url"]);
                entity.title = DFT.FormatString(datarow["title"]);
                entity.classname = DFT.FormatString(datarow["classname"]);
                entity.keyword = DFT.FormatString(datarow["keyword"]);
                entity.contentdate = DFT.FormatDateTime(datarow["contentdate"]);
                entity.content = DFT.FormatString(datarow["content"]);
                entity.PageRank = DFT.FormatInt32(datarow["PageRank"]);
                entity.createdate = DFT.FormatDateTime(datarow["createdate"]);
                entity.updatedate = DFT.FormatDateTime(datarow["updatedate"]);
                return entity;
            }
        }
        /// <summary>
        /// 添加对象
        /// </summary>
        /// <param name="entity">键值对象</param>
        /// <command commandname="ParseData_insert" type="procedure">
        /// <input>
        /// <header>参数名</header>
        /// <data>描述</data>
        /// <header>@url</header>
        /// <data>内容路径</data>
        /// <header>@title</header>
        /// <data>名称</data>
        /// <header>@classname</header>
        /// <data>类别</data>
        /// <header>@keyword</header>
        /// <data>关键字</data>
        /// <header>@contentdate</header>
        /// <data>日期</data>
        /// <header>@content</header>
        /// <data>内容</data>
        /// <header>@PageRank</header>
        /// <data>网页等级</data>
        /// </input> 
        /// <output>
        /// <content>
        /// <header>@result</header>
        /// <data>返回结果描述</data>
        /// </content>
        /// </output>
        /// </command>
        public static string Add(ParseDataEntity entity)
        {
            // Checks run in this order and return a message string without reaching the database:
            // first a title containing <!doctype in any letter case (for example "<!DOCTYPE
            // html>"), then a url that is blank after trimming, then content that is blank after
            // trimming. Title, url and content must not be null, since Trim is called on each.
            if (entity.title.Trim().ToLower().IndexOf("<!doctype") > -1)
            {
                return "标题有问题";
            }
            if (entity.url.Trim() == "")
            {
                return "url不能为空";
            }
            if (entity.content.Trim() == "")
            {
                return "内容不能为空";
            }
            // The order here fixes the indices used below. @result sits last, is sized to 200
            // characters, and is the only output parameter.
            SqlParameter[] parameters ={
				new SqlParameter("@url", SqlDbType.NVarChar),	
				new SqlParameter("@title", SqlDbType.NVarChar),	
				new SqlParameter("@classname", SqlDbType.NVarChar),	
				new SqlParameter("@keyword", SqlDbType.NVarChar),	
				new SqlParameter("@contentdate", SqlDbType.DateTime),	
				new SqlParameter("@content", SqlDbType.NVarChar),
                new SqlParameter("@PageRank",SqlDbType.Int),
				new SqlParameter("@result", SqlDbType.NVarChar, 200)};
            parameters[0].Value = DFT.FormatString(entity.url);
            parameters[1].Value = DFT.FormatString(entity.title);
            parameters[2].Value = DFT.FormatString(entity.classname);
            parameters[3].Value = DFT.FormatString(entity.keyword);
            parameters[4].Value = DFT.FormatDateTime(entity.contentdate);
            parameters[5].Value = DFT.FormatString(entity.content);
            parameters[6].Value = DFT.FormatInt32(entity.PageRank);
            parameters[7].Direction = ParameterDirection.Output;
            // parameters.Length - 1 is 7, the index of @result. A parameter added after @result
            // would make this value point at the new parameter instead.
            return DACFL.RunProReturnString(CONFIG.GetConfigString("ConnectionString"), "ParseData_insert", parameters.Length - 1, parameters);
        }

        /// <summary>
        /// 更新对象
        /// </summary>
        /// <param name="entity">键值对象</param>
        /// <command commandname="ParseData_update" type="procedure">
        /// <input>
        /// <header>参数名</header>
        /// <data>描述</data>
        /// <header>@id</header>
        /// <data>编号</data>
        /// <header>@url</header>
        /// <data>内容路径</data>
        /// <header>@title</header>
        /// <data>名称</data>
        /// <header>@classname</header>
        /// <data>类别</data>
        /// <header>@keyword</header>
        /// <data>关键字</data>
        /// <header>@contentdate</header>
        /// <data>日期</data>
        /// <header>@content</header>
        /// <data>内容</data>
        /// <header>@PageRank</header>
        /// <data>网页等级</data>
        /// </input> 
        /// <output>
        /// <content>
        /// <header>@result</header>
        /// <data>返回结果描述</data>
        /// </content>
        /// </output>
        /// </command>
        public static string update(ParseDataEntity entity)
        {
            // Unlike Add, this method validates nothing before the call. @id comes first, so every
            // other field sits one index later than in Add, and @result is at 8.
            SqlParameter[] parameters ={
				new SqlParameter("@id", SqlDbType.Int),
				new SqlParameter("@url", SqlDbType.NVarChar),	
				new SqlParameter("@title", SqlDbType.NVarChar),	
				new SqlParameter("@classname", SqlDbType.NVarChar),	
				new SqlParameter("@keyword", SqlDbType.NVarChar),	
				new SqlParameter("@contentdate", SqlDbType.DateTime),	
				new SqlParameter("@content", SqlDbType.NVarChar),
                new SqlParameter("@PageRank",SqlDbType.Int),
				new SqlParameter("@result", SqlDbType.NVarChar, 200)
										};
            parameters[0].Value = DFT.FormatInt32(entity.id);
            parameters[1].Value = DFT.FormatString(entity.url);
            parameters[2].Value = DFT.FormatString(entity.title);
            parameters[3].Value = DFT.FormatString(entity.classname);
            parameters[4].Value = DFT.FormatString(entity.keyword);
            parameters[5].Value = DFT.FormatDateTime(entity.contentdate);
            parameters[6].Value = DFT.FormatString(entity.content);
            parameters[7].Value = DFT.FormatInt32(entity.PageRank);
            parameters[8].Direction = ParameterDirection.Output;
            // Here parameters.Length - 1 is 8, the index of @result.
            return DACFL.RunProReturnString(CONFIG.GetConfigString("ConnectionString"), "ParseData_update", parameters.Length - 1, parameters);
        }

        /// <summary>
        /// 删除某条记录
        /// </summary>
        /// <param name="id">记录编号</param>
        /// <command commandname="ParseData_delete" type="procedure">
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
            SqlParameter[] parameters ={
                                      new SqlParameter("@id", SqlDbType.Int),
                                      new SqlParameter("@result", SqlDbType.NVarChar, 200)};
            // The index 1 passed below is a literal and equals the position of @result in this
            // two-element array.
            parameters[0].Value = id;
            parameters[1].Direction = ParameterDirection.Output;
            return DACFL.RunProReturnString(CONFIG.GetConfigString("ConnectionString"), "ParseData_delete", 1, parameters);
        }

        /// <summary>
        /// 根据条件查询记录总数
        /// </summary>
        /// <param name="where">查询条件，如果为null或空串则为无条件查询</param>
        /// <command commandname="ParseData_GetRecordNumByCondition" type="sqltext">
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
            // Delegates with the fixed table name ParseData and passes the where text through
            // unchanged.
            return DACFL.GetRecordNumByCondition(CONFIG.GetConfigString("ConnectionString"), "ParseData", where);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// /// <param name="id">编号</param>
        /// <returns>数据实体</returns>
        public static ParseDataEntity GetEntity(int id)
        {
            // Because id is an int, the text is always a number; for example, id 42 gives select *
            // from ParseData where id=42. When no row matches, the result is null.
            string sql = "select * from ParseData where id=" + id.ToString();
            return GetEntityBySql(sql);
        }

        /// <summary>
        /// 获得数据实体
        /// </summary>
        /// <returns>数据实体</returns>
        public static ParseDataEntity[] GetAllEntitys()
        {
            // Loads the whole table with no paging or order, so the size of the array grows with
            // the table.
            string sql = "select * from ParseData";
            return GetEntitysBySql(sql);
        }

        /// <summary>
        /// 根据Sql语句获得数据实体
        /// </summary>
        /// <returns>数据实体</returns>
        public static ParseDataEntity[] GetEntitys(string SelectFieldName,
                                          int PageSize, //页大小，如果为0为不分页
                                          int PageIndex, //当前页的页码，如果为0时为第一页，如果大于最大页数则显示最后一页
                                          string orderfldName,
                                          int OrderType, //排序方式0:asc,否则为desc
                                          string strWhere)
        {
            // Builds the paged SQL text through the page helper, then maps every row that query
            // returns.
            string sql = PGSQL.GetPageSql("ParseData", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(sql);
        }

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        public static ParseDataEntity GetEntityBySql(string strsql)
        {
            // Passes null for the params array, so the helper receives a null parameter list.
            return GetEntityBySql(strsql, null);
        }

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        public static ParseDataEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            // Only the first row of the first table is mapped. Further rows are ignored, and zero
            // rows give null.
            DataSet ds = DACFL.ExecuteSqlReturnDataSet(CONFIG.GetConfigString("ConnectionString"), strsql, cmdParms);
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
        public static ParseDataEntity[] GetEntitysBySql(string strsql)
        {
            return GetEntitysBySql(strsql, null);
        }

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        public static ParseDataEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            // Returns null only when the helper gives back no DataSet. Zero rows give an empty
            // array, so callers must handle both cases.
            DataSet ds = DACFL.ExecuteSqlReturnDataSet(CONFIG.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (ds != null)
            {
                int count = ds.Tables[0].Rows.Count;
                // The array is sized to the row count and filled in row order, so entitys[i]
                // matches row i.
                ParseDataEntity[] entitys = new ParseDataEntity[count];
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        entitys[i] = GetEntityByDataRow(ds.Tables[0].Rows[i]);
                    }
                }
                // The DataSet is disposed only after every row has been copied into an entity.
                ds.Dispose();
                return entitys;
            }
            else
            {
                return null;
            }
        }

        #endregion  成员方法

        #region 针对单个业务逻辑接口实现方法 CheckExistByUrl(url)，通过url检测是否存在
        /// <summary>
        /// 判断数据库中是否存在指定的记录
        /// </summary>
        /// <param name="url">网址</param>
        /// <returns></returns>
        public static bool CheckExistByUrl(string url)
        {
            // Trims the url and doubles each single quote, so a url like a'b becomes 'a''b' inside
            // the SQL literal. The helper then reports whether the query finds any row. A null url
            // throws, since ToString and Trim are called on it.
            string sql = "select * from ParseData where url='" + url.ToString().Trim().Replace("'", "''") + "'";
            return DACFL.ExecuteSqlReturnExists( CONFIG.GetConfigString("ConnectionString"), sql);
        }
        #region 获得addids
        /// <summary>
        /// 获得所有数据的addids
        /// </summary>
        /// <returns></returns>
        public static string GetAddIds()
        {
            string sql = "select id from ParseData";
            // Column index 0 is the id column, the only one selected. How the ids are joined into
            // one string is up to the helper.
            return DACFL.ExecuteSqlReturnColumnStrings(CONFIG.GetConfigString("ConnectionString"), sql, 0);
        }
        #endregion
        #endregion 单个业务逻辑

        #region 针对列表业务逻辑接口实现方法


        #endregion 列表业务逻辑


    }
}
