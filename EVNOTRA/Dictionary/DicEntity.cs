using System;

namespace EVNOTRA.Dictionary
{
    /// <summary>
    /// 系统字典项实体（表 systb_dic）
    /// </summary>
    public class DicEntity
    {
        /// <summary>
        /// Plain property holder for one systb_dic row. Unset numbers stay 0 and title stays null,
        /// and a parentid of 0 marks a top-level item.
        /// </summary>
        private int m_id;
        private string m_title;
        private int m_orderid;
        private int m_parentid;
        private int m_levellimit;
        private int m_record_memid;
        private int m_record_userid;

        /// <summary>
        /// No defaults are set, so callers must fill every field themselves before saving.
        /// </summary>
        public DicEntity()
        {
        }

        /// <summary>
        /// ID
        /// </summary>
        public int id
        {
            set { m_id = value; }
            get { return m_id; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            set { m_title = value; }
            get { return m_title; }
        }

        /// <summary>
        /// 顺序
        /// </summary>
        public int orderid
        {
            set { m_orderid = value; }
            get { return m_orderid; }
        }

        /// <summary>
        /// 父级ID，0 为顶级
        /// </summary>
        public int parentid
        {
            set { m_parentid = value; }
            get { return m_parentid; }
        }

        /// <summary>
        /// 层次限制
        /// </summary>
        public int levellimit
        {
            set { m_levellimit = value; }
            get { return m_levellimit; }
        }

        /// <summary>
        /// 创建者
        /// </summary>
        public int record_memid
        {
            set { m_record_memid = value; }
            get { return m_record_memid; }
        }

        /// <summary>
        /// 创建用户
        /// </summary>
        public int record_userid
        {
            set { m_record_userid = value; }
            get { return m_record_userid; }
        }
    }
}
