/*
 * Plain data holder for one class record: each public property reads and writes its own private
 * field with no checks or conversion. It carries the same parentid link and record_ bookkeeping
 * fields that DocClassModule fills for DocClassEntity, with CakeCount and AdminUserIds in place of
 * templateid and doccount.
 */
using System;

namespace EVNOTRA.Doc
{
	/// <summary>
	/// DocCakeClassEntity 的摘要说明
	/// </summary>
	///
	public class DocCakeClassEntity
	{
		public DocCakeClassEntity()
		{}

		#region 变量申明

		private int m_id;
		private int m_parentid;
		private string m_title;
		private string m_intro;
		private int m_orderid;
		private int m_CakeCount;
		private int m_type;
		/// <summary>
		/// Held as one string; nothing in this class splits or validates its contents.
		/// </summary>
		private string m_AdminUserIds;
		private int m_record_memid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		/// <summary>
		/// Unset DateTime fields keep DateTime.MinValue, unset int fields keep 0 and unset strings
		/// stay null.
		/// </summary>
		private DateTime m_record_createtime;
		private DateTime m_record_updatetime;

		#endregion

		#region 各个字段

		public int id
		{
			get { return m_id;}
			set { m_id = value; }
		}
		public int parentid
		{
			get { return m_parentid;}
			set { m_parentid = value; }
		}
		public string title
		{
			get { return m_title;}
			set { m_title = value; }
		}
		public string intro
		{
			get { return m_intro;}
			set { m_intro = value; }
		}
		public int orderid
		{
			get { return m_orderid;}
			set { m_orderid = value; }
		}
		public int CakeCount
		{
			get { return m_CakeCount;}
			set { m_CakeCount = value; }
		}
		public int type
		{
			get { return m_type;}
			set { m_type = value; }
		}
		public string AdminUserIds
		{
			get { return m_AdminUserIds;}
			set { m_AdminUserIds = value; }
		}
		public int record_memid
		{
			get { return m_record_memid;}
			set { m_record_memid = value; }
		}
		public int record_userid
		{
			get { return m_record_userid;}
			set { m_record_userid = value; }
		}
		public int record_status
		{
			get { return m_record_status;}
			set { m_record_status = value; }
		}
		public int record_deleted
		{
			get { return m_record_deleted;}
			set { m_record_deleted = value; }
		}
		public DateTime record_createtime
		{
			get { return m_record_createtime;}
			set { m_record_createtime = value; }
		}
		public DateTime record_updatetime
		{
			get { return m_record_updatetime;}
			set { m_record_updatetime = value; }
		}
		#endregion
}

}
