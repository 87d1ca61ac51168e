/*
 * Mutable data holder for one document-category record: fourteen private fields, each exposed
 * through a get/set property that stores and returns the value with no checks. Nothing here reads
 * or writes a database; callers fill and read the properties directly.
 */
using System;

namespace EVNOTRA.Doc
{
    public class DocClassEntity
    {
        /// <summary>
        /// Leaves every field at its default: ints 0, strings null, and both DateTime fields
        /// DateTime.MinValue until set.
        /// </summary>
        public DocClassEntity()
        { }
        #region Model
        private int m_id;
        private int m_parentid;
        private string m_title;
        private string m_intro;
        private int m_templateid;
        private int m_orderid;
        private int m_doccount;
        private int m_type;
        private int m_record_memid;
        private int m_record_userid;
        private int m_record_status;
        private int m_record_deleted;
        private DateTime m_record_createtime;
        private DateTime m_record_updatetime;
        /// <summary>
        /// 类别id
        /// </summary>
        public int id
        {
            set { m_id = value; }
            get { return m_id; }
        }
        /// <summary>
        /// 父类id
        /// </summary>
        public int parentid
        {
            // Any int is accepted; nothing here checks that the parent exists or differs from id.
            set { m_parentid = value; }
            get { return m_parentid; }
        }
        /// <summary>
        /// 类别标题
        /// </summary>
        public string title
        {
            set { m_title = value; }
            get { return m_title; }
        }
        /// <summary>
        /// 类别简介
        /// </summary>
        public string intro
        {
            set { m_intro = value; }
            get { return m_intro; }
        }
        /// <summary>
        /// 模板id
        /// </summary>
        public int templateid
        {
            set { m_templateid = value; }
            get { return m_templateid; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public int orderid
        {
            // Sort key stored as given; this class does no ordering itself.
            set { m_orderid = value; }
            get { return m_orderid; }
        }
        /// <summary>
        /// 本类别下的文档和子类别文档数量
        /// </summary>
        public int doccount
        {
            // Only stored; this class never recalculates the count from child categories, so it
            // holds whatever the caller last set.
            set { m_doccount = value; }
            get { return m_doccount; }
        }
        /// <summary>
        /// 文档类型内容，文章等，下划线表示以后增加类型
        /// </summary>
        public int type
        {
            // No range is enforced, so unknown type codes pass through unchanged.
            set { m_type = value; }
            get { return m_type; }
        }
        /// <summary>
        /// 记录者
        /// </summary>
        public int record_memid
        {
            set { m_record_memid = value; }
            get { return m_record_memid; }
        }
        /// <summary>
        /// 记录者
        /// </summary>
        public int record_userid
        {
            set { m_record_userid = value; }
            get { return m_record_userid; }
        }
        /// <summary>
        /// 记录状态
        /// </summary>
        public int record_status
        {
            set { m_record_status = value; }
            get { return m_record_status; }
        }
        /// <summary>
        /// 记录删除标记
        /// </summary>
        public int record_deleted
        {
            // A plain int, not a bool, so values other than 0 and 1 are kept as given.
            set { m_record_deleted = value; }
            get { return m_record_deleted; }
        }
        /// <summary>
        /// 记录新增时
        /// </summary>
        public DateTime record_createtime
        {
            set { m_record_createtime = value; }
            get { return m_record_createtime; }
        }
        /// <summary>
        /// 记录修改时间
        /// </summary>
        public DateTime record_updatetime
        {
            // Not updated automatically when other properties change; callers must set it.
            set { m_record_updatetime = value; }
            get { return m_record_updatetime; }
        }
        #endregion Model

    }
}
