/*
 * Plain data holder for a watched page: an id, a source title, a URL string, a record status, a
 * deletion flag and a creation time. Each is exposed through a get/set property over a private
 * field, and the Uri property derives a System.Uri from url.
 */
using System;

namespace EVNOTRA.Html 
{
    /// <summary>
    /// 监视的页面实体，这个页面至少能从中获取列表页的URL Regex
    /// </summary>
    public class UrlWatchPageEntity
    {
        private int m_Id;
        private string m_comefromtitle;
        private string m_url;

        /// <summary>
        /// 记录状态
        /// </summary>
        private int m_record_status;

        /// <summary>
        /// 记录是否已删除
        /// </summary>
        private int m_record_deleted;

        /// <summary>
        /// 记录创建时间
        /// </summary>
        private DateTime m_record_createtime;

        #region Properties
        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        public string comefromtitle
        {
            get
            {
                return m_comefromtitle;
            }
            set
            {
                m_comefromtitle = value;
            }
        }

        public string url
        {
            get
            {
                return m_url;
            }
            set
            {
                m_url = value;
            }
        }

        public int record_status {
            get
            {
                return m_record_status;
            }
            set
            {
                m_record_status = value;
            }
        }

        public int record_deleted
        {
            get
            {
                return m_record_deleted;
            }
            set
            {
                m_record_deleted = value;
            }
        }

        public DateTime record_createtime
        {
            get
            {
                return m_record_createtime;
            }
            set
            {
                m_record_createtime = value;
            }
        }

        /// <summary>
        /// Builds a new System.Uri from url on every read. A null url throws ArgumentNullException,
        /// and text that is not an absolute URI throws UriFormatException.
        /// </summary>
        public Uri Uri
        {
            get {
                return new Uri(url);
            }
        }
        #endregion
    }
}
