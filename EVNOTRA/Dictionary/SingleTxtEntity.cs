/*
 * Plain data holder for one text record: an int id, a title, a content string and the creator's
 * member id, each exposed as a property over a private backing field. No validation or defaults
 * beyond the language's own (0 for ints, null for strings).
 */
using System.Collections.Generic;

namespace EVNOTRA.Dictionary
{
    public class SingleTxtEntity
    {
        public SingleTxtEntity()
        { }
        private int m_id;
        private string m_title;
        private string m_content;
        /// <summary>
        /// An int, so an unset creator reads as 0 rather than null.
        /// </summary>
        private int m_record_memid;

        /// <summary>
        /// 主键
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
        /// 内容
        /// </summary>
        public string content
        {
            set { m_content = value; }
            get { return m_content; }
        }
        /// <summary>
        /// 创建者
        /// </summary>
        public int record_memid
        {
            set { m_record_memid = value; }
            get { return m_record_memid; }
        }
    }
}
