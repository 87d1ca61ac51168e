/*
 * Static helpers that run SQL Server text commands and stored procedures against a connection
 * string passed into each call. They return scalars, row counts, DataSets, readers or
 * output-parameter text. Text commands all go through PrepareCommand, which opens the connection
 * and attaches parameters; stored procedures go through BuildQueryCommand or SqlHelper. Most
 * methods own their connection in a using block, so it is closed when they return. The
 * reader-returning methods instead hand the open connection to the reader through
 * CommandBehavior.CloseConnection, so the caller must close the reader. Counting, max-id,
 * existence and column-list helpers build SQL text and call the scalar or DataSet methods.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;

namespace EVNOTRA.DataAccess
{
	/// <summary>
	/// Holds no fields and only static members, so calls share nothing but what the caller passes
	/// in; every method takes the connection string as its first argument.
	/// </summary>
	public abstract class CommonSql
    {
        public CommonSql()
        {
        }

        /// <summary>
        /// Returns true once the connection opens. A SqlException from Open is rethrown as a plain
        /// Exception carrying only its message, so the method either returns true or throws and
        /// never yields false.
        /// </summary>
        public static bool CheckDbExist(string _ConnectionString)
        {
            bool exists = false;
            using (SqlConnection connection = new SqlConnection(_ConnectionString))
            {
                try
                {
                    connection.Open();
                    exists = true;
                }
                catch (SqlException exception)
                {
                    connection.Close();
                    throw new Exception(exception.Message);
                }
            }
            return exists;

        }

        /// <summary>
        /// Binds a stored-procedure command to the connection without opening it, so callers must
        /// open first. The foreach casts each IDataParameter to SqlParameter, so any other
        /// implementation causes an InvalidCastException.
        /// </summary>
        private static SqlCommand BuildQueryCommand(SqlConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(storedProcName, connection);
            command.CommandType = CommandType.StoredProcedure;
            foreach (SqlParameter parameter in parameters)
            {

                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// Adds a parameter named ReturnValue with direction ReturnValue after the caller's
        /// parameters. After execution the procedure's RETURN status can then be read back by that
        /// exact name, as RunProReturnRowsAffected does.
        /// </summary>
        private static SqlCommand BuildIntCommand(SqlConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            SqlCommand command = BuildQueryCommand(connection, storedProcName, parameters);
            command.Parameters.Add(new SqlParameter("ReturnValue", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, null));
            return command;

        }

        /// <summary>
        /// Shared setup for all text-command helpers. It opens the connection only if it is not
        /// already open, attaches the command, enlists it in a transaction when one is given,
        /// forces CommandType.Text and appends any parameters. A null cmdParms, as sent by the
        /// overloads without parameters, adds none.
        /// </summary>
        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, string cmdText, SqlParameter[] cmdParms)
        {
            try
            {
                // The state check lets ExecuteSqlTran(IDictionary) call this once per statement on
                // a connection that is already open inside a transaction. Calling Open on an open
                // connection throws.
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                cmd.Connection = conn;
                cmd.CommandText = cmdText;

                // SqlClient refuses to execute a command whose Transaction is unset while its
                // connection has a pending local transaction, so the transactional caller must
                // pass trans here.
                if (trans != null)
                    cmd.Transaction = trans;

                cmd.CommandType = CommandType.Text;
                if (cmdParms != null)
                {
                    // Parameters are appended to whatever the command already holds. Callers clear
                    // the collection after executing, because a SqlParameter can belong to only
                    // one collection at a time and leftovers would mix into the next statement.
                    foreach (SqlParameter parm in cmdParms)
                        cmd.Parameters.Add(parm);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列的值
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>第一行第一列的值，无值时为null</returns>
        public static object GetObject(string _ConnectionString, string SQLString)
        {
            // Opens its own connection and runs the SQL with no parameters. ExecuteScalar yields
            // the first column of the first row of the first result set.
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        object obj = cmd.ExecuteScalar();
                        // No rows (null) and a NULL cell (DBNull) both become null, so callers
                        // test a single value.
                        if (Object.Equals(obj, null) || Object.Equals(obj, DBNull.Value))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SqlException e)
                    {
                        conn.Close();
                        throw new Exception(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回第一行第一列的值
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <param name="cmdParms">SqlParameter[]参数</param>
        /// <returns>第一行第一列的值，无值时为null</returns>
        public static object GetObject(string _ConnectionString, string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    try
                    {
                        // Opens the connection and adds cmdParms; the using block closes the
                        // connection on every exit path.
                        PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                        object obj = cmd.ExecuteScalar();
                        // Detaches the parameters so the caller's SqlParameter objects can be
                        // added to another command afterwards.
                        cmd.Parameters.Clear();
                        if (Object.Equals(obj, null) || Object.Equals(obj, DBNull.Value))
                        {
                            return null;
                        }
                        else
                        {
                            return obj;
                        }
                    }
                    catch (SqlException e)
                    {
                        throw new Exception(e.Message);
                    }
                }
            }
        }

        #region  主要公共函数 2009.4.20

        /// <summary>
        /// Runs select max(FieldName) from TableName, with both names placed into the SQL as given.
        /// An empty table gives NULL, which GetObject turns into null and this method into 0.
        /// Otherwise the value is parsed from its string form, so a non-integer column makes
        /// int.Parse throw. Example: a highest Id of 41 returns 41.
        /// </summary>
        public static int GetMaxID(string _ConnectionString, string TableName, string FieldName)//获取字段最大ID
        {
            string strsql = "select max(" + FieldName + ") from " + TableName;
            object obj = GetObject(_ConnectionString, strsql);
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
        /// <summary>
        /// One more than the current maximum: a highest Id of 41 gives 42, and an empty table gives
        /// 1.
        /// </summary>
        public static int GetNextID(string _ConnectionString, string TableName, string FieldName)
        {
            return GetMaxID(_ConnectionString, TableName, FieldName) + 1;
        }

        /// <summary>
        /// 获取指定表的记录数
        /// </summary>
        /// <param name="TableName">表名，无论是哪一种数据库，表名不可加[]符号</param>
        /// <returns>返回记录总数，int型数据</returns>
        public static int GetRecordNumByCondition(string _ConnectionString, string TableName, string where)// 获取指定table 的记录数
        {
            string sqlstr = "";
            if (where.Trim() == "")
            {
                sqlstr = "select count(*) from " + TableName;
            }
            else
            {
                sqlstr = "select count(*) from " + TableName + " where " + where;
            }
            DataSet ds = ExecuteSqlReturnDataSet(_ConnectionString, sqlstr);
            int resultvalue = 0;
            if (ds != null)
            {
                // count(*) always returns exactly one row, so the first cell of the first table
                // holds the total.
                resultvalue = System.Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
            }
            ds.Dispose();
            return resultvalue;
        }

        /// <summary>
        /// 获取指定条件的的记录数
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="where"></param>
        /// <param name="pm"></param>
        /// <returns></returns>
        public static int GetRecordNumByCondition(string _ConnectionString, string TableName, string where, SqlParameter[] pm)// 获取指定table 的记录数
        {
            string sqlstr = "";
            if (where.Trim() == "")
            {
                sqlstr = "select count(*) from " + TableName;
            }
            else
            {
                sqlstr = "select count(*) from " + TableName + " where " + where;
            }
            DataSet ds = ExecuteSqlReturnDataSet(_ConnectionString, sqlstr, pm);
            int resultvalue = 0;
            if (ds != null)
            {
                resultvalue = System.Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
            }
            ds.Dispose();
            return resultvalue;
        }

        /// <summary>
        /// 执行查询语句，判断是否有记录
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>有记录返回true</returns>
        public static bool ExecuteSqlReturnExists(string _ConnectionString, string strSql)
        {
            DataSet ds = ExecuteSqlReturnDataSet(_ConnectionString, strSql);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            else
                return true;

        }


        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="strSql">strSql</param>
        /// <param name="cmdParms">查询参数</param>
        /// <returns></returns>
        public static bool ExecuteSqlReturnExists(string _ConnectionString, string strSql, params SqlParameter[] cmdParms)
        {

            object obj = GetObject(_ConnectionString, strSql, cmdParms);
            int cmdresult;
            if (Object.Equals(obj, null) || Object.Equals(obj, DBNull.Value))
            {
                cmdresult = 0;
            }
            else
            {
                string str = obj.ToString();
                cmdresult = int.Parse(str);
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }


        #endregion
        #region  执行简单SQL语句

        /// <summary>
        /// 执行SQL语句，批量删除等
        /// </summary>
        /// <param name="SQLString">strSql</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlReturnRowsAffected(string _ConnectionString, string SQLString)
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(SQLString, conn))
                {
                    try
                    {
                        conn.Open();
                        int rows = cmd.ExecuteNonQuery();
                        return rows;
                    }
                    catch (SqlException e)
                    {
                        conn.Close();
                        throw new Exception(e.Message);
                    }
                }
            }
        }
        /// <summary>
        /// 执行SQL语句，批量删除等
        /// </summary>
        /// <param name="SQLString">strSql</param>
        /// <param name="cmdParms">SqlParameter[]参数</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlReturnRowsAffected(string _ConnectionString, string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    try
                    {
                        PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                        int rows = cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();//消除参数
                        return rows;
                    }
                    catch (SqlException e)
                    {
                        throw new Exception(e.Message);
                    }
                }
            }
        }

        //实例化一个SqlDataReader对象。
        /// <summary>
        /// 执行SQL语句，返回SqlDataReader 
        /// </summary>
        /// <param name="SQLString">strSql</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader ExecuteSqlReturnSqlDataReader(string _ConnectionString, string SQLString, params SqlParameter[] cmdParms)
        {
            SqlConnection conn = new SqlConnection(_ConnectionString);
            SqlCommand cmd = new SqlCommand();
            try
            {
                PrepareCommand(cmd, conn, null, SQLString, cmdParms);
                SqlDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();//消除参数
                return myReader;
            }
            catch (SqlException e)
            {
                conn.Close();
                throw new Exception(e.Message);
            }

        }

        // 实例化一个SqlDataReader 对象。
        /// <summary>
        /// 执行SQL语句，返回SqlDataReader 
        /// </summary>
        /// <param name="strSQL">strSql</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader ExecuteSqlReturnSqlDataReader(string _ConnectionString, string strSQL)
        {
            SqlConnection conn = new SqlConnection(_ConnectionString);
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            try
            {
                conn.Open();
                SqlDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return myReader;
            }
            catch (SqlException e)
            {
                conn.Close();

                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// 执行一条插入命令, 返回新添加记录的id(identity)
        /// </summary>
        /// <param name="SQLString">strSql</param>
        /// <returns>新添加记录的id</returns>
        public static int ExecuteInsertSqlReturnNewId(string _ConnectionString, string SQLString)//执行插入命令带返回新记录ID 
        {
            // Passes a null parameter array, which PrepareCommand treats as no parameters.
            return ExecuteInsertSqlReturnNewId(_ConnectionString, SQLString, null);
        }

        /// <summary>
        /// 执行一条插入命令, 返回新添加记录的id(identity)
        /// </summary>
        /// <param name="SQLString">strSql</param>
        /// <param name="cmdParms">SqlParameter[]参数</param>
        /// <returns>新添加记录的id</returns>
        public static int ExecuteInsertSqlReturnNewId(string _ConnectionString, string SQLString, params SqlParameter[] cmdParms)//执行插入命令带返回新记录ID 
        {
            // Appends a second statement so the batch returns SCOPE_IDENTITY(), the identity
            // generated in this scope. ExecuteScalar reads the first result set, so SQLString
            // itself must not return rows. SCOPE_IDENTITY is numeric, so the value is parsed from
            // its string form: a new row with id 42 yields 42. If no identity was generated, the
            // NULL becomes 0.
            SQLString += ";select SCOPE_IDENTITY()";
            object obj = GetObject(_ConnectionString, SQLString, cmdParms);
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
        #endregion //执行简单SQL语句
        #region 执行查询

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteSqlReturnDataSet(string _ConnectionString, string SQLString)//执行查询，返回记录集 
        {
            return ExecuteSqlReturnDataSet(_ConnectionString, SQLString, null);
        }
        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <param name="cmdParms">SqlParameter[]参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteSqlReturnDataSet(string _ConnectionString, string SQLString, params SqlParameter[] cmdParms)//执行查询，返回记录集 
        {
            using (SqlConnection connection = new SqlConnection(_ConnectionString))
            {
                SqlCommand cmd = new SqlCommand();
                // PrepareCommand has already opened the connection, so Fill uses it as is; the
                // using block closes it after the DataSet is returned.
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    try
                    {
                        // Results land in a table named ds, which callers read as Tables[0]. Any
                        // extra result sets in the batch become further tables.
                        da.Fill(ds, "ds");
                        cmd.Parameters.Clear();
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(ex.Message);
                    }
                    // The DataSet holds its own copy of the rows and stays usable after the
                    // connection closes. It is never null, because a failure throws instead.
                    return ds;
                }
            }
        }

        #endregion
        #region  执行带事务的SQL语句

        /// <summary>
        /// 执行多条SQL语句，事务实现
        /// </summary>
        /// <param name="SQLStringList">多条SQL语句</param>		
        public static void ExecuteSqlTran(string _ConnectionString, ArrayList SQLStringList)//执行多条SQL语句，实现数据库事务。
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                SqlTransaction tx = conn.BeginTransaction();
                cmd.Transaction = tx;
                try
                {
                    for (int n = 0; n < SQLStringList.Count; n++)
                    {
                        string strsql = SQLStringList[n].ToString();
                        // Entries whose trimmed text is empty or only one character long are
                        // skipped rather than sent.
                        if (strsql.Trim().Length > 1)
                        {
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tx.Commit();
                }
                catch (SqlException e)
                {
                    tx.Rollback();
                    throw new Exception(e.Message);
                }
            }
        }
        /// <summary>
        /// 执行多条SQL语句，事务实现
        /// </summary>
        /// <param name="SQLStringList">多条SQL语句及其参数，按字典的枚举顺序执行（有先后时用 OrderedDictionary）</param>		
        public static void ExecuteSqlTran(string _ConnectionString, IDictionary SQLStringList)//执行多条SQL语句，实现数据库事务。
        {
            // Each key is the SQL text, and each value is a SqlParameter[] or null; any other
            // value type fails the cast. One command is reused for all entries: the connection is
            // opened once, and PrepareCommand rebinds the text and transaction each time. Any
            // exception rolls back and is rethrown unchanged.
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    SqlCommand cmd = new SqlCommand();
                    try
                    {
                        foreach (DictionaryEntry myDE in SQLStringList)
                        {

                            string cmdText = myDE.Key.ToString();
                            // A null value casts to a null array, which PrepareCommand treats as
                            // no parameters.
                            SqlParameter[] cmdParms = (SqlParameter[])myDE.Value;
                            PrepareCommand(cmd, conn, trans, cmdText, cmdParms);
                            int val = cmd.ExecuteNonQuery();
                            // Required because the command is reused: without clearing, the next
                            // entry's parameters would be appended to this entry's.
                            cmd.Parameters.Clear();

                        }
                        trans.Commit();
                    }
                    catch
                    {
                        trans.Rollback();
                        // A bare throw keeps the original exception type and stack trace.
                        throw;
                    }


                }
            }
        }

        #endregion

        #region 执行过程 2010

        /// <summary>
        /// Runs the stored procedure through SqlHelper.ExecuteNonQuery. The connection is created
        /// here but not opened, and the using block disposes it afterwards.
        /// </summary>
        public static void RunPro(string _ConnectionString, string ProName, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, ProName, cmdParms);
                }
                catch (SqlException e)
                {
                    throw new Exception(e.Message);
                }
            }
        }
        /// <summary>
        /// Opens the connection and returns a reader that owns it through
        /// CommandBehavior.CloseConnection, so the caller must close the reader. If ExecuteReader
        /// throws, the connection is closed and the original exception is rethrown.
        /// </summary>
        public static SqlDataReader RunProReturnSqlDataReader(string _ConnectionString, string storedProcName, IDataParameter[] parameters)
        {
            SqlConnection conn = new SqlConnection(_ConnectionString);
            conn.Open();

            SqlDataReader reader;

            SqlCommand command = BuildQueryCommand(conn, storedProcName, parameters);
            command.CommandType = CommandType.StoredProcedure;

            try
            {
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Close();
                throw;
            }
            return reader;
        }

        /// <summary>
        /// Fills the procedure's results into a table named tableName. With several result sets,
        /// the extra tables get numbered names after it.
        /// </summary>
        public static DataSet RunProReturnDataSet(string _ConnectionString, string storedProcName, IDataParameter[] parameters, string tableName)
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                DataSet ds = new DataSet();
                conn.Open();
                SqlDataAdapter dsCmd = new SqlDataAdapter();
                dsCmd.SelectCommand = BuildQueryCommand(conn, storedProcName, parameters);
                dsCmd.Fill(ds, tableName);

                conn.Close();

                return ds;
            }
        }

        public static string RunProReturnString(string _ConnectionString, string ProName, int pmReturnPosition, params SqlParameter[] cmdParms)
        {
            string val;
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, ProName, cmdParms);
                    val = cmdParms[pmReturnPosition].Value.ToString();
                }
                catch (SqlException e)
                {
                    throw new Exception(e.Message);
                }
            }
            return val;
        }

        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="storedProcName">存储过程名称</param>
        /// <param name="parameters">参数</param>
        /// <param name="rowsAffected">影响结果集的行数</param>
        /// <returns>执行状态值</returns>
        public static int RunProReturnRowsAffected(string _ConnectionString, string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            using (SqlConnection conn = new SqlConnection(_ConnectionString))
            {
                conn.Open();

                int result;
                SqlCommand command = BuildIntCommand(conn, storedProcName, parameters);
                rowsAffected = command.ExecuteNonQuery();
                result = (int)command.Parameters["ReturnValue"].Value;
                return result;
            }
        }
        #endregion


        /// <summary>
        /// 执行查询语句，获得指定列的字符串，以,分割
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <param name="ReturnColumn">返回的列序号</param>
        /// <returns>指定列的字符串，以,分割</returns>
        public static string ExecuteSqlReturnColumnStrings(string _ConnectionString, string SQLString, int ReturnColumn)//执行查询，返回记录集 
        {
            DataSet ds = ExecuteSqlReturnDataSet(_ConnectionString, SQLString);
            string strReturn = "";
            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    strReturn += ds.Tables[0].Rows[i][ReturnColumn].ToString().Trim() + ",";
                }
            }
            ds.Dispose();
            return StringLib.TrimRightDot(strReturn);

        }


        /// <summary>
        /// 执行查询语句，获得指定列的字符串数组
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <param name="ReturnColumn">返回的列序号</param>
        /// <returns>指定列的字符串数组</returns>
        public static string[] ExecuteSqlReturnColumnArrayStrings(string _ConnectionString, string SQLString, int ReturnColumn)
        {
            string str = ExecuteSqlReturnColumnStrings(_ConnectionString, SQLString, ReturnColumn);
            // Splits the joined text on commas, so a value that itself contains a comma breaks
            // into pieces. An empty joined text yields one empty element, not an empty array.
            return str.Split(',');

        }

    }




}
