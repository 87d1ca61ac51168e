/*
 * Provides site settings as static properties. Most read keys through ConfigHelper, and many pass
 * folder paths through CheckPath so that they end in a separator. AppPath prefers the runtime
 * application path and falls back to the configured WebSitePhysicsRootPath. WebSitePhysicsRootPath
 * in turn passes AppPath as its default. PageSize reads a value from ConfigModule and clamps it to
 * at least 1.
 */
using System;
using System.Configuration;

namespace EVNOTRA.Dictionary
{
	/// <summary>
	/// WebConfig 的摘要说明。
	/// </summary>
    public class WebConfig : System.Web.UI.Page
	{
		public const string WEBSITENAME = "";
		public const string COOKIEDOMAIN = ".portal.example";
		public const string SERVU_INI_PATH = "c:\\ini.ini";

		public WebConfig()
		{
		}
        /// <summary>
        /// 默认的数据库连接字符串
        /// </summary>
		public static string ConnectionString
		{
            get
            {
                // Reads the appSettings key directly, not through ConfigHelper.
                return ConfigurationSettings.AppSettings["ConnectionString"].ToString();
            }
        }
        /// <summary>
        /// 检查路径，并使符合规范
        /// </summary>
        /// <param name="strpath"></param>
        /// <returns></returns>
        public static string CheckPath(string strpath)
        {
            // A separator is added only when the path ends in neither kind of slash. For example,
            // "d:\site" becomes "d:\site\", while "d:\site\" and "/site/" are left as they are.
            if (!strpath.EndsWith(@"\") && !strpath.EndsWith("/"))
            {
                strpath += @"\";
            }
            return strpath;
        }
        /// <summary>
        /// app路径物理路径
        /// </summary>
        public static string AppPath
        {
            get
            {
                string apppath = "";
                try
                {
                    // If reading the runtime application path throws, or gives null (Mono outside
                    // ASP.NET), the configured WebSitePhysicsRootPath is used instead.
                    apppath = System.Web.HttpRuntime.AppDomainAppPath;
                    if (apppath == null) apppath = ConfigHelper.GetConfigString("WebSitePhysicsRootPath");

                }
                catch
                {
                    //出错返回指定路径
                    apppath = ConfigHelper.GetConfigString("WebSitePhysicsRootPath");
                }
                // Whichever source was used, the result ends in a separator.
                return CheckPath(apppath);
            }
        }

        /// <summary>
        /// 站点物理根目录
        /// </summary>
		public static string WebSitePhysicsRootPath
		{
			get
			{
                // AppPath is the argument, so it is computed on every read even when the key is
                // set.
                string strphysicspath = ConfigHelper.GetConfigString("WebSitePhysicsRootPath", AppPath);
                return CheckPath(strphysicspath);
			}
		}
		 /// <summary>
		 /// 站点URL根路径
		 /// </summary>
		public static string WebSiteUrlRootPath
		{
			get
			{
                // A built-in default URL is passed along with the key and then run through
                // CheckPath.
                string strurl = ConfigHelper.GetConfigString("WebSiteUrlRootPath", "http://www.abc.com/");
                return CheckPath(strurl);
			}
		}
        /// <summary>
        /// 文档类别模板的物理路径
        /// </summary>
        public static string DocTemplatePhysicsFullPath
        {
            get
            {
                // Returned as configured, without CheckPath, so callers cannot count on a trailing
                // separator.
                return ConfigHelper.GetConfigString("DocTemplatePhysicsFullPath");
            }
        }
        /// <summary>
        /// 整合结果存贮的路径，物理路径
        /// </summary>
        public static string DocCakeSaveFolderPhysicsFullPath
        {
            get
            {
                string strpath = ConfigHelper.GetConfigString("DocCakeSaveFolderPhysicsFullPath");
                return CheckPath(strpath);
            }
        }
        /// <summary>
        /// 文档的物理保存路径
        /// </summary>
        public static string DocSaveFolderPhysicsFullPath
        {
            get
            {
                // Returned as configured, without CheckPath, unlike the upload and result folders.
                return ConfigHelper.GetConfigString("DocSaveFolderPhysicsFullPath");
            }
        }
        /// <summary>
        /// 上传文件保存的物理路径
        /// </summary>
        public static string WritUploadFolderPhysicsFullPath
        {
            get
            {
                string strpath = ConfigHelper.GetConfigString("WritUploadFolderPhysicsFullPath");
                return CheckPath(strpath);
            }
        }
        /// <summary>
        /// 当前页面的绝对路径
        /// </summary>
        public static string WebAppAbsoluteUrl
        {
            get
            {
                // Depends on HttpContext.Current, so it only works while an HTTP request is being
                // handled.
                return System.Web.HttpContext.Current.Request.Url.AbsoluteUri.ToString();
            }
        }
        /// <summary>
        /// 网站使用的页面尺寸
        /// </summary>
        public static int PageSize
        {
            get
            {
                int ipagesize = 10;
                try
                {
                    // Any failure to read or convert the value falls back to 10. For example,
                    // "abc" gives 10 and "20" gives 20.
                    ipagesize = Convert.ToInt32(ConfigModule.GetConfigContentByKeyValue("sys_DocListPageNum"));
                }
                catch
                {
                    ipagesize = 10;
                }
                // Values below 1 are raised to 1. For example, "0" or "-5" both give 1.
                if (ipagesize < 1)
                {
                    ipagesize = 1;
                }
                return ipagesize;
            }

        }

    }
}
