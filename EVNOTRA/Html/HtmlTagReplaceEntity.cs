using System;

namespace EVNOTRA.Html
{
	/// <summary>
	/// 通用类：HtmlTagReplaceEntity for table systb_HtmlTagReplace
	/// </summary>
	public class HtmlTagReplaceEntity
	{
		/// <summary>
		/// A plain holder for one systb_HtmlTagReplace row. No value is checked or converted.
		/// </summary>
		private int m_Id;
		private int m_UrlRegionId;
		private string m_StartTag;
		private string m_EndTag;
		/// <summary>
		/// IsContainTag is an int flag, not a bool, so any integer can be stored.
		/// </summary>
		private int m_IsContainTag;
		private string m_ReplaceToHtml;
		private int m_Record_Status;
		private int m_Record_Deleted;
		private int m_Record_Userid;
		/// <summary>
		/// The DateTime fields default to DateTime.MinValue when they are never set.
		/// </summary>
		private DateTime m_Record_CreateTime;
		private DateTime m_Record_UpdateTime;
		
		/// <summary>
		/// Id
		/// </summary>
		public int Id
		{
			set{m_Id=value;}
			get{return m_Id;}
		}
		
		/// <summary>
		/// UrlRegionId
		/// </summary>
		public int UrlRegionId
		{
			set{m_UrlRegionId=value;}
			get{return m_UrlRegionId;}
		}
		
		/// <summary>
		/// StartTag
		/// </summary>
		public string StartTag
		{
			set{m_StartTag=value;}
			get{return m_StartTag;}
		}
		
		/// <summary>
		/// EndTag
		/// </summary>
		public string EndTag
		{
			set{m_EndTag=value;}
			get{return m_EndTag;}
		}
		
		/// <summary>
		/// IsContainTag
		/// </summary>
		public int IsContainTag
		{
			set{m_IsContainTag=value;}
			get{return m_IsContainTag;}
		}
		
		/// <summary>
		/// ReplaceToHtml
		/// </summary>
		public string ReplaceToHtml
		{
			set{m_ReplaceToHtml=value;}
			get{return m_ReplaceToHtml;}
		}
		
		/// <summary>
		/// Record_Status
		/// </summary>
		public int Record_Status
		{
			set{m_Record_Status=value;}
			get{return m_Record_Status;}
		}
		
		/// <summary>
		/// Record_Deleted
		/// </summary>
		public int Record_Deleted
		{
			set{m_Record_Deleted=value;}
			get{return m_Record_Deleted;}
		}
		
		/// <summary>
		/// Record_Userid
		/// </summary>
		public int Record_Userid
		{
			set{m_Record_Userid=value;}
			get{return m_Record_Userid;}
		}
		
		/// <summary>
		/// Record_CreateTime
		/// </summary>
		public DateTime Record_CreateTime
		{
			set{m_Record_CreateTime=value;}
			get{return m_Record_CreateTime;}
		}
		
		/// <summary>
		/// Record_UpdateTime
		/// </summary>
		public DateTime Record_UpdateTime
		{
			set{m_Record_UpdateTime=value;}
			get{return m_Record_UpdateTime;}
		}
		
	}
}
