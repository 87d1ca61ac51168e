/*
 * Logs one page view by passing the URL, the referrer and the client IP from Web.GetIP to the
 * stored procedure sysusp_viewlog.
 */
using System.Data;
using System.Data.SqlClient;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Log
{
	/// <summary>
	/// PageView 的摘要说明。
	/// </summary>
	public class PageView
	{
		public PageView()
		{
		}

		public static void WriteViewLog(string Url,string UrlRefer)
		{
			SqlParameter[] parameters = {
							new SqlParameter("@Url",SqlDbType.NVarChar),
							new SqlParameter("@UrlRefer",SqlDbType.NVarChar),
							new SqlParameter("@ip",SqlDbType.NVarChar)};
			parameters[0].Value = DataFormat.FormatString(Url);
			parameters[1].Value = DataFormat.FormatString(UrlRefer);
			parameters[2].Value = Web.GetIP();
			// No result is read back; the caller gets nothing from this method.
			CommonSql.RunPro(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_viewlog",parameters);
		}
	}
}
