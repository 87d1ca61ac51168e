/*
 * Plain data holder for one parsed page record: each public property reads and writes its own
 * private field with no checks, conversion or computed values. Until set, strings are null, id and
 * PageRank are 0, and the three DateTime fields hold DateTime.MinValue.
 */
using System;

namespace EVNOTRA.Spider
{
    /// <summary>
    ///ParseDataEntity 的摘要说明
    /// </summary>
    /// 
    public class ParseDataEntity
    { 

     #region 变量申明
        
	    private int m_id;
        private string m_url;
        private string m_title;
        private string m_classname;
        private string m_keyword;
        private DateTime m_contentdate;
        private string m_content;
        /// <summary>
        /// Stored as an int exactly as given; nothing here bounds or derives it.
        /// </summary>
        private int m_PageRank;
        private DateTime m_createdate;
        private DateTime m_updatedate;

     #endregion

     #region 各个字段

	    public int id
	    {
		    get { return m_id;}
		    set { m_id = value; }
	    }
	    public string url
	    {
		    get { return m_url;}
		    set { m_url = value; }
	    }
	    public string title
	    {
		    get { return m_title;}
		    set { m_title = value; }
	    }
	    public string classname
	    {
		    get { return m_classname;}
		    set { m_classname = value; }
	    }
	    public string keyword
	    {
		    get { return m_keyword;}
		    set { m_keyword = value; }
	    }
	    public DateTime contentdate
	    {
		    get { return m_contentdate;}
		    set { m_contentdate = value; }
	    }
	    public string content
	    {
		    get { return m_content;}
		    set { m_content = value; }
	    }
	    public int PageRank
	    {
		    get { return m_PageRank;}
		    set { m_PageRank = value; }
	    }
	    public DateTime createdate
	    {
		    get { return m_createdate;}
		    set { m_createdate = value; }
	    }
	    public DateTime updatedate
	    {
		    get { return m_updatedate;}
		    set { m_updatedate = value; }
	    }

     #endregion

}
}
