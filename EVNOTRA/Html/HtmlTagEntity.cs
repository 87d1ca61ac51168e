/*
 * Two classes for HTML crawling. ImgUrlEntity pairs a page's base URL with a raw href, resolves
 * the href to an absolute URL, and checks whether that URL is already a row in the UrlBase table.
 * HtmlTagReferrenseEntity is a plain record of start and end tag markers for one block of a URL
 * region, with optional markers for previous-page and next-page links. Its UrlRegionId is the key
 * that UrlRegionEntity uses to fetch these records.
 */
using System;
using EVNOTRA.DataAccess;
using EVNOTRA.Common;

namespace EVNOTRA.Html
{
    public class ImgUrlEntity
    {
        private string m_BaseUrl = "";
        private string m_Url_HREF = "";

        public ImgUrlEntity(string _BaseUrl, string _Url_HREF)
        {
            // The arguments are stored as given, so a null href here makes Url_AbS throw when it
            // calls Trim.
            m_BaseUrl = _BaseUrl;
            m_Url_HREF = _Url_HREF;
        }

        public string BaseUrl
        {
            get
            {
                return m_BaseUrl;
            }
            set
            {
                m_BaseUrl = value;
            }
        }
        public string Url_HREF
        {
            get
            {
                return m_Url_HREF;
            }
            set
            {
                m_Url_HREF = value;
            }
        }

        /// <summary>
        /// 获取绝对url
        /// </summary>
        public string Url_AbS
        {
            get
            {
                // An empty, blank or "#" href returns "" and never reads BaseUrl. Any other href
                // needs BaseUrl to be an absolute URI, or the Uri constructor throws.
                if (Url_HREF.Trim() == "" || Url_HREF.Trim() == "#")
                    return "";
                Uri baseUri = new Uri(BaseUrl);
                return new Uri(baseUri, Url_HREF, false).ToString();
            }
        }

        /// <summary>
        /// 是否已经存在数据库
        /// </summary>
        public bool isExistInDb
        {
            get
            {
                // Single quotes in the URL are doubled so they stay inside the SQL string literal.
                // The property is true when any UrlBase row has exactly this url. An empty or "#"
                // href makes the query look for url=''.
                string sql = "select top 1 * from UrlBase where url='" + Url_AbS.Trim().Replace("'", "''") + "'";
                return CommonSql.ExecuteSqlReturnExists(Dictionary.ConfigHelper.GetConfigString("ConnectionString"), sql);
            }
        }
    }

    /// <summary>
    /// 指向含有链接的节点
    /// </summary>
    public class HtmlTagReferrenseEntity
    {
        private int m_Id;
        /// <summary>
        /// Matches UrlRegionEntity.Id, which is what UrlRegionEntity.AllHtmlTagReferrenseEntity
        /// passes when it fetches these records.
        /// </summary>
        private int m_UrlRegionId;
        private string m_StartTag;
        private string m_EndTag;
        private int m_TagReferType;
        private int m_Record_Status;
        private int m_Record_Deleted;
        private int m_Record_Userid;

        //多页虚拟合并
        private int m_IsContentMultiPage;
        private string m_PrePageTitle;

        /// <summary>
        /// These markers work like StartTag and EndTag, but they surround the previous-page and
        /// next-page links. Each property only reads or writes its field, with no checks.
        /// </summary>
        private string m_PrePageStartTag;
        private string m_PrePageEndTag;
        private string m_NextPageTitle;
        private string m_NextPageStartTag;
        private string m_NextPageEndTag;

        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        public int UrlRegionId
        {
            get { return m_UrlRegionId; }
            set { m_UrlRegionId = value; }
        }
        /// <summary>
        /// 起始标记
        /// </summary>
        public string StartTag
        {
            get { return m_StartTag; }
            set { m_StartTag = value; }
        }
        /// <summary>
        /// 结束标记
        /// </summary>
        public string EndTag
        {
            get { return m_EndTag; }
            set { m_EndTag = value; }
        }
        /// <summary>
        /// 1-内容块，2-URL块
        /// </summary>
        public int TagReferType
        {
            get { return m_TagReferType; }
            set { m_TagReferType = value; }
        }
        public int Record_Status
        {
            get { return m_Record_Status; }
            set { m_Record_Status = value; }
        }
        public int Record_Deleted
        {
            get { return m_Record_Deleted; }
            set { m_Record_Deleted = value; }
        }
        public int Record_Userid
        {
            get { return m_Record_Userid; }
            set { m_Record_Userid = value; }
        }

        /// <summary>
        /// 是否是多页内容，后面会分页合并它
        /// </summary>
        public int IsContentMultiPage
        {
            get { return m_IsContentMultiPage; }
            set { m_IsContentMultiPage = value; }
        }

        public string PrePageTitle
        {
            get { return m_PrePageTitle; }
            set { m_PrePageTitle = value; }
        }

        /// <summary>
        /// 前一网页的链接起始标记
        /// </summary>
        public string PrePageStartTag
        {
            get { return m_PrePageStartTag; }
            set { m_PrePageStartTag = value; }
        }
        /// <summary>
        /// 前一网页的链接结束标记
        /// </summary>
        public string PrePageEndTag
        {
            get { return m_PrePageEndTag; }
            set { m_PrePageEndTag = value; }
        }

        public string NextPageTitle
        {
            get { return m_NextPageTitle; }
            set { m_NextPageTitle = value; }
        }

        /// <summary>
        /// 后一网页的链接起始标记
        /// </summary>
        public string NextPageStartTag
        {
            get { return m_NextPageStartTag; }
            set { m_NextPageStartTag = value; }
        }

        public string NextPageEndTag
        {
            get { return m_NextPageEndTag; }
            set { m_NextPageEndTag = value; }
        }




    }
}
