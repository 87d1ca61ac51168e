/*
 * Holds one record's settings as get/set properties over private fields, with no checks. The
 * settings cover title, file name, class and area id lists, paging and ordering, line width, date
 * format, type flags, HTML and code text, and record bookkeeping values.
 */
using System;

namespace EVNOTRA.Doc
{
	public class DocCakeEntity
	{
        #region 实体变量
        /// <summary>
        /// Nothing here assigns defaults, so unset strings stay null and DateTime fields stay
        /// DateTime.MinValue.
        /// </summary>
        private int m_id;
		private string m_Title;
		private string m_Intro;
		private string m_FileName;
		private int m_CakeClassid;
		private string m_DocClassIds;
		private string m_AreaIds;
		/// <summary>
		/// An int rather than a bool, so any value is accepted and callers decide what counts as
		/// set.
		/// </summary>
		private int m_IsInCludeChildClassIds;
		/// <summary>
		/// PageSize and PageIndex are stored as given; zero or negative values are not rejected.
		/// </summary>
		private int	m_PageSize;
		private int m_PageIndex;
		private int m_LineWidth;
		private string m_DateTimeFormat;
		private string m_OrderFields;
		/// <summary>
		/// OrderType is a plain int; its meaning is left to the code that reads it.
		/// </summary>
		private int m_OrderType;
		private int m_CakeType;
		private int m_PublishType;
		private string m_StrHtml;
		private string m_StrCode;
		private int m_record_memid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		/// <summary>
		/// Creation and update times are not filled in automatically when the object is built or
		/// changed.
		/// </summary>
		private DateTime m_record_createtime;
		private DateTime m_record_updatetime;
        #endregion


		public int id
		{
			set{ m_id=value;}
			get{return m_id;}
		}
		public string Title
		{
			set{ m_Title=value;}
			get{return m_Title;}
		}
		public string Intro
		{
			set{ m_Intro=value;}
			get{return m_Intro;}
		}
		public string FileName
		{
			set{ m_FileName=value;}
			get{return m_FileName;}
		}
		public int CakeClassid
		{
			set{ m_CakeClassid=value;}
			get{return m_CakeClassid;}
		}
		public string DocClassIds
		{
			set{ m_DocClassIds=value;}
			get{return m_DocClassIds;}
		}
		public string AreaIds
		{
			set{ m_AreaIds=value;}
			get{return m_AreaIds;}
		}
		public int IsInCludeChildClassIds
		{
			set{ m_IsInCludeChildClassIds=value;}
			get{return m_IsInCludeChildClassIds;}
		}
		public int  PageSize
		{
			set{ m_PageSize=value;}
			get{return m_PageSize;}
		}
		public int PageIndex
		{
			set{ m_PageIndex=value;}
			get{return m_PageIndex;}
		}
		public int LineWidth
		{
			set{ m_LineWidth=value;}
			get{return m_LineWidth;}
		}
		public string DateTimeFormat
		{
			set{ m_DateTimeFormat=value;}
			get{return m_DateTimeFormat;}
		}
		public string OrderFields
		{
			set{ m_OrderFields=value;}
			get{return m_OrderFields;}
		}
		public int OrderType
		{
			set{ m_OrderType=value;}
			get{return m_OrderType;}
		}
		public int CakeType		//0单文档 1列表文档 2分组文档
		{
			// The setter does not restrict the value to the types listed beside the property.
			set{ m_CakeType=value;}
			get{return m_CakeType;}
		}
		public int PublishType	//0实时显示 1生成
		{
			// Likewise, any int is stored, not only the two listed publish modes.
			set{ m_PublishType=value;}
			get{return m_PublishType;}
		}
		public string StrHtml
		{
			set{ m_StrHtml=value;}
			get{return m_StrHtml;}
		}
		public string StrCode
		{
			set{ m_StrCode=value;}
			get{return m_StrCode;}
		}
		public int record_memid
		{
			set{ m_record_memid=value;}
			get{return m_record_memid;}
		}
		public int record_userid
		{
			set{ m_record_userid=value;}
			get{return m_record_userid;}
		}
		public int record_status
		{
			set{ m_record_status=value;}
			get{return m_record_status;}
		}
		public int record_deleted
		{
			set{ m_record_deleted=value;}
			get{return m_record_deleted;}
		}
		public DateTime record_createtime
		{
			set{ m_record_createtime=value;}
			get{return m_record_createtime;}
		}
		public DateTime record_updatetime
		{
			set{ m_record_updatetime=value;}
			get{return m_record_updatetime;}
		}
	}
}
