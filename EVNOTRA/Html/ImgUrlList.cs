using System;
namespace EVNOTRA.Html
{
	/// <summary>
	/// EnityModule:对象集合实体
	/// </summary>
    public class ImgUrlList : ImgUrlEntity
	{
        /// <summary>
        /// The same ArrayList is returned by List, so changes made through it also change Count and
        /// IsEmpty.
        /// </summary>
        protected System.Collections.ArrayList m_list;
		#region  构造函数

		/// <summary>
		/// The list takes empty strings for both base ImgUrlEntity values.
		/// </summary>
		public ImgUrlList() : base("", "")
		{
			m_list = new System.Collections.ArrayList();
		}
		#endregion



		#region Public method
		/// <summary>
		/// 添加对象
		/// </summary>
		/// <param name="a"></param>
		public void Add(ImgUrlEntity a)
		{
			// ArrayList accepts null, so a null entry still counts toward Count.
			m_list.Add(a);
		}

		/// <summary>
		/// 清除
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}
		/// <summary>
		/// 判断是否为空
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			return m_list.Count <= 0;
		}
		#endregion

		
		#region 属性

		/// <summary>
		/// 数量
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

        /// <summary>
        ///  集合对象
        /// </summary>
        public System.Collections.ArrayList List
        {
            get
            {
                return m_list;
            }
        }
		#endregion

	}
}
