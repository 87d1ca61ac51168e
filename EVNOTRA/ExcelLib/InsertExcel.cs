/*
 * Opens the Excel 8.0 workbook at xlsPath through the Jet OLE DB provider and runs strSql as a
 * non-query, returning true when at least one row was affected.
 */
using System.Data.OleDb;

namespace EVNOTRA.ExcelLib
{
    public class InsertExcel
    {
        //添加一条数据
        public static bool InsertTable(string xlsPath, string strSql)
        {
            bool blnResult = false;

            string strConn = " Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source = " + xlsPath + ";Extended Properties=Excel 8.0";

            OleDbConnection objConn = new OleDbConnection(strConn);

            objConn.Open();
            OleDbCommand objCmd = new OleDbCommand(strSql, objConn);
            blnResult = ((objCmd.ExecuteNonQuery()) > 0);
            objConn.Close();
            return blnResult;
        }
    }
}
