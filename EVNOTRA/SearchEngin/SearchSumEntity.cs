using System;

namespace EVNOTRA.SearchEngin
{
    /// <summary>
    /// 热点词汇统计表
    /// SQL 语句：
    /// CREATE TABLE [search_sum] (
    /// [id] [int] IDENTITY (1, 1) NOT NULL ,
    /// [SearchWord] [nvarchar] (255) COLLATE Chinese_PRC_CI_AS NULL ,
    /// [Num] [int] NULL 
    /// ) ON [PRIMARY]
    /// </summary>
    [Serializable]public class SearchSumEntity
    {
        public SearchSumEntity()
        { }
        #region Model
        /// <summary>
        /// The id column is IDENTITY, so the database assigns it on insert. It is 0 here until
        /// then.
        /// </summary>
        private int m_id;
        private string m_SearchWord;
        /// <summary>
        /// The Num column allows NULL, but this Int32 cannot hold null and defaults to 0.
        /// </summary>
        private Int32 m_Num;
        /// <summary>
        /// 编号
        /// </summary>
        public int id
        {
            set { m_id = value; }
            get { return m_id; }
        }
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string SearchWord
        {
            set { m_SearchWord = value; }
            get { return m_SearchWord; }
        }
        /// <summary>
        /// 搜索次数
        /// </summary>
        public Int32 Num
        {
            set { m_Num = value; }
            get { return m_Num; }
        }
        #endregion Model

    }
}
