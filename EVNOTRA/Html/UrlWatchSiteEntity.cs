/*
 * Holds one record as a plain data object. Each of its eight properties reads and writes only its
 * own private field, with no checks, defaults or side effects, so every value is stored exactly as
 * assigned. Nothing in the class ties one property to another.
 */
using System;



namespace EVNOTRA.Html
{
    /// <summary>  
    /// UrlWatchSite实体类 
    /// </summary> 
    public class UrlWatchSiteEntity
    {
        #region 私有变量定义
        /// <summary>/// 关联键
        /// </summary>
        private int m_Id;
        /// <summary>/// 标题（部门）
        /// </summary>
        private string m_Title;
        /// <summary>/// 描述
        /// </summary>
        private string m_Desc;
        /// <summary>/// 创建时间
        /// </summary>
        private DateTime m_Record_Createtime;
        /// <summary>/// 更新时间
        /// </summary>
        private DateTime m_Record_Updatetime;
        /// <summary>/// 创建者
        /// </summary>
        private int m_Record_Userid;
        /// <summary>/// 状态
        /// </summary>
        private int m_Record_Status;
        /// <summary>/// 删除记录
        /// </summary>
        private int m_Record_Deleted;

        #endregion 私有变量定义

        #region 公共方法 公用变量

        #region public property

        /// <summary>/// 关联键
        /// </summary>
        public int Id
        {
            get
            {
                // Returns 0 until a value is assigned, because the field has no initializer.
                return m_Id;
            }
            set
            {
                m_Id = value;
            }

        }

        /// <summary>/// 标题（部门）
        /// </summary>
        public string Title
        {
            get
            {
                // Returns null, not an empty string, until a value is assigned.
                return m_Title;
            }
            set
            {
                m_Title = value;
            }

        }

        /// <summary>/// 描述
        /// </summary>
        public string Desc
        {
            get
            {
                // Like Title, this returns null until a value is set.
                return m_Desc;
            }
            set
            {
                m_Desc = value;
            }

        }

        /// <summary>/// 创建时间
        /// </summary>
        public DateTime Record_Createtime
        {
            get
            {
                // Returns DateTime.MinValue until assigned. Nothing here fills in the current
                // time.
                return m_Record_Createtime;
            }
            set
            {
                m_Record_Createtime = value;
            }

        }

        /// <summary>/// 更新时间
        /// </summary>
        public DateTime Record_Updatetime
        {
            get
            {
                // No code here changes this value when other properties change. It holds whatever
                // was last assigned, or DateTime.MinValue.
                return m_Record_Updatetime;
            }
            set
            {
                m_Record_Updatetime = value;
            }

        }

        /// <summary>/// 创建者
        /// </summary>
        public int Record_Userid
        {
            get
            {
                // Returns 0 until set. Any int is accepted, and no link to a user record is
                // checked.
                return m_Record_Userid;
            }
            set
            {
                m_Record_Userid = value;
            }

        }

        /// <summary>/// 状态
        /// </summary>
        public int Record_Status
        {
            get
            {
                // Any int is stored. No set of allowed status values is enforced in this class.
                return m_Record_Status;
            }
            set
            {
                m_Record_Status = value;
            }

        }

        /// <summary>/// 删除记录
        /// </summary>
        public int Record_Deleted
        {
            get
            {
                // Kept as an int rather than a bool, so any number can be stored. It starts at 0.
                return m_Record_Deleted;
            }
            set
            {
                m_Record_Deleted = value;
            }

        }

        #endregion public property
        #endregion 公共方法 公用变量

    }
}
