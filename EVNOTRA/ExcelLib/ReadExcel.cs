/*
 * Reads Excel workbook data into a DataTable through the Jet OLE DB provider: SelectByTable
 * queries a whole worksheet by name, and SelectBySql runs a caller-supplied query over the same
 * kind of connection.
 */
using System.Data;
using System.Data.OleDb;

namespace EVNOTRA.ExcelLib
{
    public class ReadExcel
    {
        //读取Excel文件
        public static System.Data.DataTable SelectByTable(string xlsPath, string tableName)
        {
            //设置Excel文件的连接串 
            string connstr = " Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source = " + xlsPath + ";Extended Properties=Excel 8.0";

            //打开连接
            OleDbConnection connExcel = new OleDbConnection(connstr);

            //设置要提取Excel的sql语句 
            string sql = " SELECT * FROM [" + tableName + "$] ";

            //设置Adapter，读取Excel
            OleDbDataAdapter adapter = new OleDbDataAdapter(sql, connExcel);

            //设置input，获取Excel数据
            DataTable excelInput = new DataTable();
            // The '$' suffix and brackets are added around tableName above, so callers pass the
            // bare sheet name; Fill opens the closed connection itself and closes it afterwards.
            adapter.Fill(excelInput);

            return excelInput;
        }

        //读取Excel文件
        public static System.Data.DataTable SelectBySql(string xlsPath, string strSql)
        {
            //设置Excel文件的连接串 
            string connstr = " Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source = " + xlsPath + ";Extended Properties=Excel 8.0";

            //打开连接
            OleDbConnection connExcel = new OleDbConnection(connstr);

            //设置Adapter，读取Excel
            OleDbDataAdapter adapter = new OleDbDataAdapter(strSql, connExcel);

            //设置input，获取Excel数据
            DataTable excelInput = new DataTable();
            // strSql must already name sheets in Jet's bracketed '$' form, because nothing is
            // added to it here.
            adapter.Fill(excelInput);

            return excelInput;
        }
    }
      
    
}
