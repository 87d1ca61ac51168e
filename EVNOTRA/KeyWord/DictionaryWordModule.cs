/*
 * Reads and writes rows of the KeyWord table. Writes call the stored procedures KeyWord_insert,
 * KeyWord_update and KeyWord_delete through CommonSql, and each returns the procedure's @result
 * output string. Reads run SQL text, and GetEntityByDataRow turns each row into a
 * DictionaryWordEntity. GetDictionaryWordList puts all rows into a DictionaryWordList for lookups
 * in memory. Every call reads its connection string from the ConnectionString configuration entry.
 */
using EVNOTRA.DataAccess;
using EVNOTRA.Common;
using EVNOTRA.Dictionary;
using System.Data;
using System.Data.SqlClient;

namespace EVNOTRA.KeyWord
{
    public class DictionaryWordModule
    {
        /// <summary>
        /// Maps only the four columns Id, type, TokenWord and OtherTokenWord through DataFormat.
        /// Other columns from select * are ignored, and a null row gives null.
        /// </summary>
        private static DictionaryWordEntity GetEntityByDataRow(DataRow datarow)
        {
            if (datarow == null)
            {
                return null;
            }

            DictionaryWordEntity entity = new DictionaryWordEntity();
            entity.Id = DataFormat.FormatInt32(datarow["Id"]);
            entity.type = DataFormat.FormatInt32(datarow["type"]);
            entity.TokenWord = DataFormat.FormatString(datarow["TokenWord"]);
            entity.OtherTokenWord = DataFormat.FormatString(datarow["OtherTokenWord"]);
            return entity;
        }
        /// <summary>
        /// 添加一个实体
        /// </summary>
        /// <param name="entity">关键字实体</param>
        /// <returns>string 存储过程返回的结果</returns>
        public static string Add(DictionaryWordEntity entity)
        {
            //参数数量
            int ParametersCount = 0;

            //参数数组
            SqlParameter[] parameter = new SqlParameter[4];
            //初始化参数数组
            ParametersCount = 0;
            
            // No @Id is sent on insert. Only type and the two words go to KeyWord_insert.
            parameter[ParametersCount] = new SqlParameter("@type", SqlDbType.Int);
            parameter[ParametersCount].Value = DataFormat.FormatInt32(entity.type);
            ParametersCount++;
            
            parameter[ParametersCount] = new SqlParameter("@TokenWord", SqlDbType.NVarChar);
            parameter[ParametersCount].Value = DataFormat.FormatString(entity.TokenWord);
            ParametersCount++;

            parameter[ParametersCount] = new SqlParameter("@OtherTokenWord", SqlDbType.NVarChar);
            parameter[ParametersCount].Value = DataFormat.FormatString(entity.OtherTokenWord);
            ParametersCount++;

            // ParametersCount counts only the input parameters, and @result sits in the slot after
            // them. Here 3 is passed with a four-element array, the same layout as update (4 of 5)
            // and Delete (1 of 2).
            parameter[ParametersCount] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            parameter[ParametersCount].Direction = ParameterDirection.Output;


            //执行添加记录
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "KeyWord_insert", ParametersCount, parameter);
        }
        /// <summary>
        /// 更新一个实体
        /// </summary>
        /// <param name="entity">关键字实体</param>
        /// <returns>string 存储过程返回的结果</returns>
        public static string update(DictionaryWordEntity entity)
        {
            //参数数量
            int ParametersCount = 0;

            //参数数组
            SqlParameter[] parameter = new SqlParameter[5];
            //初始化参数数组
            ParametersCount = 0;

            // Same layout as Add with @Id first, so the procedure gets the key of the row to
            // change. Four inputs are counted before @result.
            parameter[ParametersCount] = new SqlParameter("@Id", SqlDbType.Int);
            parameter[ParametersCount].Value = DataFormat.FormatInt32(entity.Id);
            ParametersCount++;

            parameter[ParametersCount] = new SqlParameter("@type", SqlDbType.Int);
            parameter[ParametersCount].Value = DataFormat.FormatInt32(entity.type);
            ParametersCount++;

            parameter[ParametersCount] = new SqlParameter("@TokenWord", SqlDbType.NVarChar);
            parameter[ParametersCount].Value = DataFormat.FormatString(entity.TokenWord);
            ParametersCount++;

            parameter[ParametersCount] = new SqlParameter("@OtherTokenWord", SqlDbType.NVarChar);
            parameter[ParametersCount].Value = DataFormat.FormatString(entity.OtherTokenWord);
            ParametersCount++;

            parameter[ParametersCount] = new SqlParameter("@result", SqlDbType.NVarChar, 200);
            parameter[ParametersCount].Direction = ParameterDirection.Output;


            //执行更新记录
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "KeyWord_update", ParametersCount, parameter);
        }


        /// <summary>
        /// 删除一个实体
        /// </summary>
        /// <param name="id">关键字记录id</param> 
        /// <returns>string</returns>


        public static string Delete(int id)
        {
            //参数数组
            SqlParameter[] parameter = new SqlParameter[]{                        
                                            new SqlParameter("@id", SqlDbType.Int),
                                            new SqlParameter("@result", SqlDbType.NVarChar, 200)
                                        };
            // The id is the only input, so 1 is passed as the count, and @result is in slot 1 as
            // the output.
            parameter[0].Value = id;
            parameter[1].Direction = ParameterDirection.Output;
            //执行删除记录
            return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"), "KeyWord_delete", 1, parameter);
        }

        /// <summary>
        /// 得到分类和包含某一关键字的记录数
        /// </summary>
        /// <returns>int，指定条件下的记录数</returns>
        public static int GetRecordNumByCondition(string where)
        {
            // The where text goes to CommonSql unchanged, together with the table name KeyWord.
            return CommonSql.GetRecordNumByCondition(ConfigHelper.GetConfigString("ConnectionString"), "KeyWord", where);

        }
        /// <summary>
        /// 获取一条关键字记录
        /// </summary>
        /// <param name="id">int，指定的关键字ID</param>
        /// <returns>返回一个实体类，如果没有记录，则返回null</returns>
        public static DictionaryWordEntity GetEntity(int id)
        {
            // The int id is joined into the text, so id 5 gives select * from KeyWord where id=5.
            // No matching row gives null.
            string sqlStr = "select * from KeyWord where id=" + id;

            return GetEntityBySql(sqlStr);
        }

        /// <summary>
        /// 获取全部实体
        /// </summary>
        /// <returns>返回实体类数组</returns>
        public static DictionaryWordEntity[] GetAllEntitys()
        {
            string sqlStr = "select * from KeyWord" ;

            return GetEntitysBySql(sqlStr);            
        }

        public static DictionaryWordList GetDictionaryWordList()
        {
            // Entities are added in the order the query returns them. This matters because the
            // list's lookup by name returns the first match.
            DictionaryWordEntity[] allentity = GetAllEntitys();
            DictionaryWordList wordlist = new DictionaryWordList();

            for (int i = 0; i < allentity.Length; i++)
            {
                wordlist.Add(allentity[i]);
            }
            return wordlist;
        }
        /// <summary>
        /// 获取实体类数组（用于分页，查询语句请参照pageSql.GetPageSql）
        /// </summary>
        /// <param name="SelectFieldName">string，查询的字段</param>
        /// <param name="PageSize">int，每一页记录的条数</param>
        /// <param name="PageIndex">int，当前是第几页</param>
        /// <param name="orderfldName">string，排序字段</param>
        /// <param name="OrderType">int，排序方式</param>
        /// <param name="strWhere">string，查询条件</param>
        /// <returns>关键字实体类数组</returns>
        public static DictionaryWordEntity[] GetEntitys(string SelectFieldName, int PageSize, int PageIndex, string orderfldName, int OrderType, string strWhere)
        {
            // PageSql.GetPageSql builds the paged query text for KeyWord from these arguments. The
            // rows then go through the same mapping as every other read.
            string sqlStr = PageSql.GetPageSql("KeyWord", SelectFieldName, PageSize, PageIndex, orderfldName, OrderType, strWhere);
            return GetEntitysBySql(sqlStr);
        }
        /// <summary>
        /// 根据SQL语句，返回一个实体类
        /// </summary>
        /// <param name="strsql">string，查询语句</param>
        /// <returns>返回一个实体类，如果没有记录，则返回null</returns>
        public static DictionaryWordEntity GetEntityBySql(string strsql)
        {
            // Passing null to the params overload hands a null array to ExecuteSqlReturnDataSet,
            // not an array holding one null.
            return GetEntityBySql(strsql, null);
        }
        /// <summary>
        /// 根据SQL语句，返回一个实体类
        /// </summary>
        /// <param name="strsql">string，查询语句</param>
        /// <param name="cmdParms">带参数执行的参数</param>
        /// <returns>返回一个实体类，如果没有记录，则返回null</returns>
        public static DictionaryWordEntity GetEntityBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DataSet ds = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);

            // Only the first row of the first table is used, so extra rows from a broad query are
            // ignored.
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
        /// 根据sql语句，返回实体类数组
        /// </summary>
        /// <param name="strsql">string，查询语句</param>
        /// <returns>返回实体类数组，如果查询结果为空，则返回null</returns>
        public static DictionaryWordEntity[] GetEntitysBySql(string strsql)
        {
            // As with GetEntityBySql, null here means no parameter array at all.
            return GetEntitysBySql(strsql, null);
        }
        /// <summary>
        /// 根据sql语句，返回实体类数组
        /// </summary>
        /// <param name="strsql">string，查询语句</param>
        /// <param name="cmdParms">带参数执行的参数</param>
        /// <returns>返回实体类数组，如果查询结果为空，则返回null</returns>
        public static DictionaryWordEntity[] GetEntitysBySql(string strsql, params SqlParameter[] cmdParms)
        {
            DictionaryWordEntity[] Entitys;
            DataSet EntityTables = CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"), strsql, cmdParms);
            // A null DataSet gives null. An empty result gives a zero-length array, so callers can
            // get two different kinds of empty result.
            if (EntityTables != null)
            {
                int count = EntityTables.Tables[0].Rows.Count;
                Entitys = new DictionaryWordEntity[count];

                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {

                        Entitys[i] = GetEntityByDataRow(EntityTables.Tables[0].Rows[i]);
                    }
                }
                // All rows are mapped before the DataSet is disposed, so nothing more is read from
                // it.
                EntityTables.Dispose();
                return Entitys;
            }
            else
            {
                return null;
            }
        }
    }
}
