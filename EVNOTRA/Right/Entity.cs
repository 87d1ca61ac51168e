/*
 * Plain data holder for an id, a parent id, a title and content text; each property only reads or
 * writes its backing field.
 */
namespace EVNOTRA.Right
{
    public class Entity
    {
       
        #region 模型
       
          #region Model
        /// <summary>
        /// With no constructor setting them, the ints start at 0 and the strings start at null.
        /// </summary>
        private int m_id;
        private int m_parentid;
        private string m_title;
        private string m_content;
        /// <summary>
        /// 编号
        /// </summary>
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        /// <summary>
        /// 父编号
        /// </summary>
        public int parentid
        {
            set { m_parentid = value; }
            get { return m_parentid; }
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
        #endregion Model
        #endregion
    }
}
