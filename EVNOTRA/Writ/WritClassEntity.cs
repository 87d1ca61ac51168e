/*
 * Plain data holder with one private field and one get/set property per value: id, parentid,
 * title, content, and a group of record_ fields holding integers and two DateTime values. No
 * property validates or transforms its value, so whatever is set is returned unchanged.
 */
using System;

namespace EVNOTRA.Writ
{
	/// <summary>
	/// WritClassEntity:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class WritClassEntity
	{
		public WritClassEntity()
		{}
		#region Model
		/// <summary>
		/// Until they are set, int fields hold 0 and DateTime fields hold DateTime.MinValue.
		/// </summary>
		private int m_id;
		private int m_parentid;
		private string m_title;
		private string m_content;
		private int m_record_memid;
		private int m_record_orgid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		private DateTime m_record_createtime;
		private DateTime m_record_updatetime;
		public int id
		{
			set{ m_id=value;}
			get{return m_id;}
		}
		/// <summary>
		/// parentid is a plain int, and nothing here checks that it refers to another existing
		/// entity or differs from id.
		/// </summary>
		public int parentid
		{
			set{ m_parentid=value;}
			get{return m_parentid;}
		}
		public string title
		{
			set{ m_title=value;}
			get{return m_title;}
		}
		public string content
		{
			set{ m_content=value;}
			get{return m_content;}
		}
		public int record_memid
		{
			set{ m_record_memid=value;}
			get{return m_record_memid;}
		}
		public int record_orgid
		{
			set{ m_record_orgid=value;}
			get{return m_record_orgid;}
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
		#endregion Model
	}
}
