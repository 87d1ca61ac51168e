using System;

namespace EVNOTRA.Html
{
    /// <summary>
    /// 	Url关键词表
    /// SQL 语句：
    /// CREATE TABLE [html_UrlKeyword] (
    /// [id] [int] IDENTITY (1, 1) NOT NULL ,
    /// [url] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
    /// [keyword] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
    /// [record_createtime] [datetime] NOT NULL ,
    /// [record_updatetime] [datetime] NOT NULL 
    /// ) ON [PRIMARY]
    /// </summary>
    [Serializable]public class UrlKeywordEntity
    {
        /// <summary>
        /// Sets only url and keyword. Id stays 0 and both timestamps stay DateTime.MinValue until
        /// assigned.
        /// </summary>
        public UrlKeywordEntity(string _url, string _keyword)
        {
            m_url = _url;
            m_keyword = _keyword;
        }
        public UrlKeywordEntity()
        { }
        #region Model
        /// <summary>
        /// The id column is IDENTITY, so the database assigns it on insert.
        /// </summary>
        private int m_id;
        private string m_url;
        private string m_keyword;
        /// <summary>
        /// Both time columns are NOT NULL. The DateTime default of year 1 is outside the range SQL
        /// Server datetime accepts, so set these before writing a row.
        /// </summary>
        private DateTime m_record_createtime;
        private DateTime m_record_updatetime;
        /// <summary>
        /// 编号
        /// </summary>
        public int id
        {
            set { m_id = value; }
            get { return m_id; }
        }
        /// <summary>
        /// 地址
        /// </summary>
        public string url
        {
            set { m_url = value; }
            get { return m_url; }
        }
        /// <summary>
        /// 关键词
        /// </summary>
        public string keyword
        {
            set { m_keyword = value; }
            get { return m_keyword; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime record_createtime
        {
            set { m_record_createtime = value; }
            get { return m_record_createtime; }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime record_updatetime
        {
            set { m_record_updatetime = value; }
            get { return m_record_updatetime; }
        }
        #endregion Model

    }
}
