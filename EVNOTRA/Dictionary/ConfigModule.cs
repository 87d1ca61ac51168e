/*
 * Keeps named configuration entries in systb_config and expands template tags whose core reads
 * config.key.property into the stored values. The data methods build SQL text, run it through
 * CommonSql on the ConnectionString configuration value, and map rows through GetEntityByDataRow.
 * Expansion starts at TransUserDefineTag, which gets parallel arrays of full tags and cores from
 * TagCommonModule, checks each core with CheckTagIsEffective, and replaces it with the result of
 * TransOneConfigCoreToData. That method resolves the key and property, then passes any result that
 * still holds tags back to TransUserDefineTag. CheckTagReturnRefer stops this loop when a value
 * leads back to its own key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.DataAccess;
using EVNOTRA.Common;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Dictionary
{
    /// <summary>
    /// 类名：ConfigModule
    /// </summary>
    public class ConfigModule
    {
        public ConfigModule()
        { }

        #region 数据访问
        /// <summary>
        /// Returns null for a null row. Nine columns are read by name, and DataRow throws when one
        /// is absent, so every query mapped here must select all of them, including GetEntitys with
        /// a custom SelectFieldName.
        /// </summary>
        private static ConfigEntity GetEntityByDataRow(DataRow datarow)
        {
            ConfigEntity myEntity = null;
            if (datarow != null)
            {
                myEntity = new ConfigEntity();
                myEntity.id = DataFormat.FormatInt32(datarow["id"]);
                myEntity.keyvalue = DataFormat.FormatString(datarow["keyvalue"]);
                myEntity.title = DataFormat.FormatString(datarow["title"]);
                myEntity.content = DataFormat.FormatString(datarow["content"]);
                myEntity.type = DataFormat.FormatInt32(datarow["type"]);
                myEntity.pagepath = DataFormat.FormatString(datarow["pagepath"]);
                myEntity.desc = DataFormat.FormatString(datarow["desc"]);
                myEntity.recordtime = DataFormat.FormatDateTime(datarow["recordtime"]);
                myEntity.updatetime = DataFormat.FormatDateTime(datarow["updatetime"]);
            }
            return myEntity;
        }

        /// <summary>
        /// 增加自定义配置变量
        /// </summary>
        public static bool Add(ConfigEntity entity)
        {
            // An empty key or title is refused before any query runs. A null value is not equal to
            // "" and so passes these checks.
            if (entity.keyvalue == "") return false;
            if (entity.title == "") return false;
            string strsql = "";
            strsql += "insert into systb_config";
            strsql += "(";
            // Column names are bracketed because desc is a T-SQL keyword. Each name and
            // placeholder is written with a trailing comma, and the list goes through
            // StringLib.TrimRightDot before the closing parenthesis.
            strsql += "[keyvalue],";
            strsql += "[title],";
            strsql += "[content],";
            strsql += "[type],";
            strsql += "[pagepath],";
            strsql += "[desc],";
            strsql += "[recordtime],";
            strsql += "[updatetime],";
            strsql = StringLib.TrimRightDot(strsql);
            strsql += ")";
            strsql += "values";
            strsql += "(";
            strsql += "@keyvalue,";
            strsql += "@title,";
            strsql += "@content,";
            strsql += "@type,";
            strsql += "@pagepath,";
            strsql += "@desc,";
            strsql += "@recordtime,";
            strsql += "@updatetime,";
            strsql = StringLib.TrimRightDot(strsql);
            strsql += ")";
            // Values are set by array index, while SqlClient binds text-command parameters by
            // name. An added column therefore needs a placeholder, an array entry and an index
            // assignment that all agree.
            SqlParameter[] cmdParms = new SqlParameter[]{
					new SqlParameter("@keyvalue", SqlDbType.NVarChar),
					new SqlParameter("@title", SqlDbType.NVarChar),
					new SqlParameter("@content", SqlDbType.NVarChar),
					new SqlParameter("@type", SqlDbType.Int),
					new SqlParameter("@pagepath", SqlDbType.NVarChar),
					new SqlParameter("@desc", SqlDbType.NVarChar),
					new SqlParameter("@recordtime", SqlDbType.DateTime),
					new SqlParameter("@updatetime", SqlDbType.DateTime)};
            cmdParms[0].Value = DataFormat.FormatString(entity.keyvalue);
            cmdParms[1].Value = DataFormat.FormatString(entity.title);
            cmdParms[2].Value = DataFormat.FormatString(entity.content);
            cmdParms[3].Value = DataFormat.FormatInt32(entity.type);
            cmdParms[4].Value = DataFormat.FormatString(entity.pagepath);
            cmdParms[5].Value = DataFormat.FormatString(entity.desc);
            cmdParms[6].Value = DataFormat.FormatDateTime(entity.recordtime);
            cmdParms[7].Value = DataFormat.FormatDateTime(entity.updatetime);

            int rows = CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool update(ConfigEntity entity)
        {
            if (entity.keyvalue == "") return false;
            if (entity.title == "") return false;
            string strsql = "";
            // The SET list leaves out recordtime, so an update keeps the stored creation time. The
            // row is chosen by entity.id, and false means no row had that id.
            strsql += "update systb_config set ";
            strsql += "[keyvalue]=@keyvalue,";
            strsql += "[title]=@title,";
            strsql += "[content]=@content,";
            strsql += "[type]=@type,";
            strsql += "[pagepath]=@pagepath,";
            strsql += "[desc]=@desc,";
            strsql += "[updatetime]=@updatetime,";
            strsql = StringLib.TrimRightDot(strsql);
            strsql += " where id=@id";
            SqlParameter[] cmdParms = new SqlParameter[]{
					new SqlParameter("@keyvalue", SqlDbType.NVarChar),
					new SqlParameter("@title", SqlDbType.NVarChar),
					new SqlParameter("@content", SqlDbType.NVarChar),
					new SqlParameter("@type", SqlDbType.Int),
					new SqlParameter("@pagepath", SqlDbType.NVarChar),
					new SqlParameter("@desc", SqlDbType.NVarChar),
					new SqlParameter("@recordtime", SqlDbType.DateTime),
					new SqlParameter("@updatetime", SqlDbType.DateTime),
					new SqlParameter("@id", SqlDbType.Int)};
            cmdParms[0].Value = DataFormat.FormatString(entity.keyvalue);
            cmdParms[1].Value = DataFormat.FormatString(entity.title);
            cmdParms[2].Value = DataFormat.FormatString(entity.content);
            cmdParms[3].Value = DataFormat.FormatInt32(entity.type);
            cmdParms[4].Value = DataFormat.FormatString(entity.pagepath);
            cmdParms[5].Value = DataFormat.FormatString(entity.desc);
            cmdParms[6].Value = DataFormat.FormatDateTime(entity.recordtime);
            cmdParms[7].Value = DataFormat.FormatDateTime(entity.updatetime);
            cmdParms[8].Value = DataFormat.FormatInt32(entity.id);

            int rows = CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(int id)
        {
            // Id 0 is rejected without a query; otherwise the method returns true only when a row
            // was deleted.
            if (id == 0) return false;
            string strsql = "delete  systb_config  where id=" + id.ToString();
            int rows = CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public static bool isExistByKey(string key)
        {
            // The key is placed inside a quoted literal with each ' doubled, so it's becomes
            // 'it''s'. A null key searches for the empty string.
            string sql = "select * from systb_config where  keyvalue='" + (key == null ? "" : key.Replace("'", "''")) + "'";
            return CommonSql.ExecuteSqlReturnExists(ConfigHelper.GetConfigString("ConnectionString"), sql);
        }

        /// <summary>
        /// 记录总个数
        /// </summary>
        /// <returns></returns>
        public static int GetRecordNumByCondition(string where)
        {
            string strsql = "";
            // A blank where clause counts every row; otherwise the text is appended after where as
            // it stands. The count is read from the first cell of the first table.
            if (where.Trim() == "")
            {
                strsql = "select count(*) from systb_config";
            }
            else
            {
                strsql = "select count(*) from systb_config where " + where;
            }
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            int numb = 0;
            if (ds != null)
            {
                numb = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
            }
            ds.Dispose();
            return numb;
        }
        #endregion  ExtensionMethod

        #region 方法扩展
        /// <summary>
        /// 得到一个实体
        /// </summary>
        public static ConfigEntity GetEntity(int id)
        {
            // Returns the first row for this id, or null when none matches.
            string sql = "select * from systb_config where id=" + id.ToString();
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 分页列表


        /// <summary>
        /// 返回指定数量的记录
        /// </summary>
        public static ConfigEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            string strsql = PageSql.GetPageSql("systb_config", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);

            return GetEntitysBySql(strsql);
        }

        #endregion

        #region  执行简单SQL语句


        private static ConfigEntity[] GetEntitysBySql(string strsql)
        {

            // Returns an empty array for zero rows and null only when no DataSet comes back. The
            // DataSet is disposed after mapping.
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql);
            if (ds != null)
            {
                int intResultCount = ds.Tables[0].Rows.Count;
                ConfigEntity[] entitys = new ConfigEntity[intResultCount];
                if (intResultCount > 0)
                {
                    for (int i = 0; i < intResultCount; i++)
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
        #endregion


        #region 配置的取值--获得，判断---供标签系统使用

        /// <summary>
        /// The key must exist: GetEntityByKeyValue returns null for an unknown key, and reading
        /// .content then throws NullReferenceException. The content returned here is trimmed, which
        /// GetConfigValueByProperty does not do.
        /// </summary>
        public static string GetConfigContentByKeyValue(string configKeyVlaue)
        {
            return GetEntityByKeyValue(configKeyVlaue).content.Trim();
        }

        /// <summary>
        /// Property names must match exactly, including case. An unknown key or property name
        /// returns "", which TransOneConfigCoreToData treats as no value. Numbers and dates are
        /// turned into text with ToString, so dates follow the current culture.
        /// </summary>
        public static string GetConfigValueByProperty(string ConfigKeyValue, string Property)
        {
            string strReturn = "";
            ConfigEntity entity = GetEntityByKeyValue(ConfigKeyValue);
            if (entity != null)
            {
                if (Property == "title")
                {
                    strReturn = entity.title;
                }
                else if (Property == "content")
                {
                    strReturn = entity.content;
                }
                else if (Property == "desc")
                {
                    strReturn = entity.desc;
                }
                else if (Property == "id")
                {
                    strReturn = entity.id.ToString();
                }
                else if (Property == "keyvalue")
                {
                    strReturn = entity.keyvalue;
                }
                else if (Property == "pagepath")
                {
                    strReturn = entity.pagepath;
                }
                else if (Property == "recordtime")
                {
                    strReturn = entity.recordtime.ToString();
                }
                else if (Property == "type")
                {
                    strReturn = entity.type.ToString();
                }
                else if (Property == "updatetime")
                {
                    strReturn = entity.updatetime.ToString();
                }
            }
            return strReturn;
        }

        #endregion

        #region 通过keyValue获得实体和属性
        public static ConfigEntity GetEntityByKeyValue(string strkeyvalue)
        {
            // The key is bound as a parameter, so it needs no quoting. strkeyvalue must not be
            // null, because ToString is called on it. Returns the first matching row, or null.
            string sql = "select * from systb_config where keyvalue=@keyvalue";
            SqlParameter[] cmdParms = new SqlParameter[]{
					new SqlParameter("@keyvalue", SqlDbType.NVarChar)};
            cmdParms[0].Value = strkeyvalue.ToString();
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), sql, cmdParms);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return GetEntityByDataRow(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 配置系统处理

        /// <summary>
        /// 判断是否为系统标签，系统标签就是 sys_ 开头的标签，原则上不可以修改的,可以删除
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static bool isSystemConfig(ConfigEntity entity)
        {
            // The key is trimmed before the check, and the sys_ prefix match is case-sensitive, so
            // ' sys_a' counts and 'SYS_a' does not.
            if (entity.keyvalue.Trim().StartsWith("sys_"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool InsertDefaultConfig(string keyvalue, string title, string desc)
        {
            //如果不存在替换
            bool isEx = isExistByKey(keyvalue);
            // Inserts only when no row has this key, giving the new entry type 0 and empty content
            // and pagepath. Returns true whenever the key was absent and the insert was attempted.
            if (!isEx)
            {
                ConfigEntity myConfig = new ConfigEntity();
                myConfig.keyvalue = keyvalue;
                myConfig.title = title;
                myConfig.type = 0;
                myConfig.desc = desc;
                myConfig.content = "";
                myConfig.pagepath = "";
                ConfigModule.Add(myConfig);
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region 配置参数的标签

        /// <summary>
        /// //有两个格式 {$config.keyvalue.content}  {$config.email.content}
        /// </summary>
        /// <param name="ConfigCore"></param>
        /// <returns></returns>
        public static ConfigEntity GetEntityByConfigCore(string ConfigCore)
        {

            // Splitting on '.' must give exactly three parts, the first being config. For example,
            // config.email.content gives the key email; the third part is not checked here. A core
            // with more dots, or with Config in another case, yields null.
            string[] tempArrayString = ConfigCore.Split('.');
            if (tempArrayString[0] != "config" || tempArrayString.Length != 3)
            {
                return null;
            }
            string strKeyValue = tempArrayString[1];
            return GetEntityByKeyValue(strKeyValue);
        }

        /// <summary>
        /// 标签内容是否可以被解释
        /// </summary>
        /// <param name="TagCoreString"></param>
        /// <returns></returns>
        public static bool CheckTagIsEffective(string TagCoreString)
        {
            // A blank core is rejected before any query. Otherwise the tag is effective only when
            // its key resolves to a row.
            if (TagCoreString.Trim() == "")
            {
                return false;
            }
            else
            {
                if (GetEntityByConfigCore(TagCoreString) == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public static string TransUserDefineTag(string strTemplate)
        {
            // Both arrays are read with the same index i, so the loop depends on TagCommonModule
            // returning full tags and cores in matching order.
            string[] arrayTagFull = TagCommonModule.GetTagFulls(strTemplate);
            string[] arrayTagCore = TagCommonModule.GetTagCores(strTemplate);
            for (int i = 0; i < arrayTagFull.Length; i++)
            {
                string strBackData = "";
                string strCoreString = arrayTagCore[i].Trim();
                if (CheckTagIsEffective(strCoreString))
                {
                    //转换该标签 resetting
                    strBackData = TransOneConfigCoreToData(strCoreString);
                    // Replace swaps every occurrence of this full tag text at once. Tags whose key
                    // has no row stay in the template unchanged.
                    strTemplate = strTemplate.Replace(arrayTagFull[i], strBackData);
                }
            }
            return strTemplate;
        }

        /// <summary>
        /// 支持配置变量
        /// 支持多层的标签解释
        /// </summary>
        /// <param name="ConfigCoreString"></param>
        /// <returns></returns>
        public static string TransOneConfigCoreToData(string ConfigCoreString)
        {
            string strRetrun = "";
            // The whole core is lowercased first. The key lookup and the property name both use
            // lower case, and any fallback result is the lowercased core.
            ConfigCoreString = ConfigCoreString.ToLower().Trim();
            string[] tempArraySpilt = ConfigCoreString.Split('.');
            if (ConfigCoreString.StartsWith("config") && tempArraySpilt.Length == 3)
            {
                string strPropertyName = tempArraySpilt[2];
                ConfigEntity entity = GetEntityByConfigCore(ConfigCoreString);
                if (entity != null)
                {
                    strRetrun = GetConfigValueByProperty(entity.keyvalue, strPropertyName);
                    // An empty property value falls back to the core text itself. For example,
                    // config.email.content with empty content puts config.email.content in place
                    // of the whole tag.
                    if (strRetrun == "")
                    {
                        strRetrun = ConfigCoreString;
                    }
                }
                else
                {
                    strRetrun = ConfigCoreString;
                }
            }
            else
            {
                strRetrun = ConfigCoreString;
            }
            //迭加解释，内容又引用回本配置变量的不再解释，免得无穷递归
            if (TagCommonModule.CheckContentHaveTag(strRetrun) && !(tempArraySpilt.Length == 3 && CheckTagReturnRefer(tempArraySpilt[1], strRetrun)))
            {
                // Reached only when the result still holds tags. The self-reference guard applies
                // only to three-part cores and tests the key in part two; any other core whose
                // result holds tags is expanded again without that guard.
                strRetrun = TransUserDefineTag(strRetrun);
            }
            return strRetrun;
        }

        /// <summary>
        /// Tells whether TagContent reaches config.&lt;TagKey&gt;.content, either directly or
        /// through the content of entries it references. For example, checking key a on content
        /// that holds config.b.content finds no direct match, looks up b, adds b's id to checkedIds
        /// and recurses on b's content; if that content holds config.a.content, the result is true.
        /// </summary>
        public static bool CheckTagReturnRefer(string TagKey, string TagContent, System.Collections.Generic.List<int> checkedIds = null)
        {
            string strIFParams = "config." + TagKey.ToLower() + ".content";
            //已查过的配置不再查，其他配置间互相引用时也能结束
            if (checkedIds == null) checkedIds = new System.Collections.Generic.List<int>();
            //统一小写
            TagContent = TagCommonModule.AllTagToLower(TagContent);
            string[] strArrayParams = TagCommonModule.GetTagCores(TagContent);
            if (strArrayParams.Length > 0)
            {
                for (int i = 0; i < strArrayParams.Length; i++)
                {
                    //修改功，循环引用，直接、间接防止出现死循环
                    string strParams = strArrayParams[i].Trim();
                    // This is an exact string match against config.<lowercased key>.content. A tag
                    // naming another property of the same key does not match here, but its entry's
                    // content is still followed in the else branch.
                    if (strParams == strIFParams.Trim())
                    {
                        return true;
                    }
                    else
                    {
                        //看看该标签对应的内容是否也是引用了本配置变量，如果这样，直接退出
                        ConfigEntity configentity = ConfigModule.GetEntityByConfigCore(strParams);
                        // checkedIds is passed down the whole recursion, so each entry's content
                        // is examined at most once per top-level call. This ends loops among other
                        // entries, such as b and c referencing each other.
                        if (configentity != null && !checkedIds.Contains(configentity.id))
                        {
                            checkedIds.Add(configentity.id);
                            string strConfigContent = configentity.content;
                            //循环中防止循环引用,如果任意一层标签出现循环引用，直接退出
                            if (CheckTagReturnRefer(TagKey, strConfigContent, checkedIds))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
