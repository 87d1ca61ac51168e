using System;
using System.Data;
using System.Data.SqlClient;

namespace EVNOTRA.DataAccess
{
    public abstract class SqlHelper
    {
        /// <summary>
        /// 执行命令，返回影响的行数。未打开的连接在此打开并在执行后关闭；
        /// 参数对象原样加入（输出参数的值留在其上），跳过 null，输入值为 null 时以 DBNull 发送
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            bool mustCloseConnection = false;
            // A connection that is already open is left open, so the caller's own session or
            // transaction carries on after the call.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                mustCloseConnection = true;
            }
            try
            {
                using (SqlCommand cmd = new SqlCommand(commandText, connection))
                {
                    cmd.CommandType = commandType;
                    if (commandParameters != null)
                    {
                        foreach (SqlParameter p in commandParameters)
                        {
                            if (p == null) continue;
                            // SqlClient does not send an input parameter whose Value is null.
                            // Output-only parameters are left as they are.
                            if ((p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput) && p.Value == null)
                            {
                                p.Value = DBNull.Value;
                            }
                            cmd.Parameters.Add(p);
                        }
                    }
                    // Clearing detaches the parameters. A SqlParameter can belong to only one
                    // command's collection at a time.
                    try
                    {
                        return cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        // 释放参数，调用者可再次使用这些参数对象
                        cmd.Parameters.Clear();
                    }
                }
            }
            finally
            {
                if (mustCloseConnection)
                {
                    connection.Close();
                }
            }
        }
    }
}
