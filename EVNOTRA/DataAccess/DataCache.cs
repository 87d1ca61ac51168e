/*
 * Thin wrappers over the application-wide HttpRuntime.Cache: GetCache reads an entry by key and
 * returns null when it is absent, and SetCache inserts with no expiry, replacing any entry under
 * the same key.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Caching;

namespace EVNOTRA.DataAccess
{
    public class DataCache
    {
        /// <summary>
        /// 获取缓存
        /// </summary>
        public static object GetCache(string CacheKey)
        {
            Cache objCache = HttpRuntime.Cache;
            return objCache[CacheKey];
        }

        public static void SetCache(string CacheKey, object objObject)
        {
            Cache objCache = HttpRuntime.Cache;
            objCache.Insert(CacheKey, objObject);
        }

         
        
        
    }
}
