/*
 * Pairs a page's base URL with one link found on it: Url_AbS resolves the link against the base,
 * isExistInDb looks that absolute form up in the UrlBase table, and IsAvaliablePageLink accepts
 * links that stay on the base host over http or https.
 */
using System;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;
namespace EVNOTRA.Html
{    /// <summary>
    /// 单个URL实体
    /// </summary>
    public class UrlAddressEntity
    {
        private string m_BaseUrl = "";
        private string m_Url_HREF = "";

        public UrlAddressEntity(string _BaseUrl, string _Url_HREF)
        {
            m_BaseUrl = _BaseUrl;
            m_Url_HREF = _Url_HREF;
        }
        /// <summary>
        /// 获取分析页面的URL
        /// </summary>
        public string BaseUrl
        {
            get { return m_BaseUrl; }
            set { m_BaseUrl = value; }
        }
        /// <summary>
        /// 获取页面里面的URL，相对URL和绝对URL都有
        /// </summary>
        public string Url_HREF
        {
            get { return m_Url_HREF; }
            set { m_Url_HREF = value; }
        }

        public string Url_AbS
        {
            get
            {
                // Blank and '#' links give an empty string; otherwise a BaseUrl that is not
                // absolute makes the Uri constructor throw, which is not caught here.
                if (Url_HREF.Trim() == "" || Url_HREF.Trim() == "#")
                    return "";

                Uri baseUri = new Uri(BaseUrl);

                Uri urlUri = new Uri(baseUri, this.Url_HREF, false);

                return urlUri.ToString();
            }
        }


        /// <summary>
        /// 是否在数据库中存在
        /// </summary>
        public bool isExistInDb
        {
            get
            {
                // Single quotes are doubled inside the literal; the value comes from Url_AbS, so
                // its exceptions can surface here too.
                string strSql = "select top 1 * from UrlBase where url='" + Url_AbS.Trim().Replace("'", "''") + "'";
                return CommonSql.ExecuteSqlReturnExists(ConfigHelper.GetConfigString("ConnectionString"), strSql);
            }
        }

        public bool isNeedRefreshDbKeyWords
        {
            get
            {

                // Always false as written.
                return false;
            }
        }

        public bool IsAvaliablePageLink(string link)
        {
            Uri _AbsUri = null;
            Uri _baseUri = null;
            try
            {
                _baseUri = new Uri(m_BaseUrl);
                _AbsUri = new Uri(_baseUri, link, false);
            }
            catch (UriFormatException)
            {
                return false;
            }

            // Scheme and host are compared case-insensitively; e.g. a mailto or ftp link, or one
            // to another host, returns false.
            if (!_AbsUri.Scheme.ToLower().Equals("http") && !_AbsUri.Scheme.ToLower().Equals("https"))
                return false;
            if (!_AbsUri.Host.ToLower().Equals(_baseUri.Host.ToLower()))
                return false;
            return true;
        }


    }
}
