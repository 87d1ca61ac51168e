/*
 * Plain data holder whose 21 private fields each sit behind a get/set property of the same name.
 * The fields cover descriptive text such as title, memo, version, source and author, integer
 * counters and settings, and the same record_ fields as WritClassEntity. No setter validates or
 * transforms its value.
 */
using System;

namespace EVNOTRA.Writ
{
	/// <summary>
	/// WritEntity:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class WritEntity
	{
		public WritEntity()
		{}
		#region Model
		private int m_id;
		/// <summary>
		/// classid is a plain int, and nothing here checks it against any other entity.
		/// </summary>
		private int m_classid;
		private string m_title;
		private string m_memo;
		private string m_version;
		private string m_source;
		private string m_author;
		private int m_star;
		private int m_clickNum;
		private int m_downNum;
		/// <summary>
		/// isNeedUserMustLogin is stored as an int rather than a bool, so callers must agree on
		/// what each integer value means. This class applies no mapping.
		/// </summary>
		private int m_isNeedUserMustLogin;
		private string m_adminUser;
		private int m_FileCount;
		/// <summary>
		/// FileTotalSize is an int, so it holds at most int.MaxValue (2,147,483,647), and its
		/// setter makes no range check.
		/// </summary>
		private int m_FileTotalSize;
		private int m_record_memid;
		private int m_record_orgid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		/// <summary>
		/// Unset DateTime fields hold DateTime.MinValue, and unset int fields hold 0.
		/// </summary>
		private DateTime m_record_createtime;
		private DateTime m_record_updatetime;
		public int id
		{
			set{ m_id=value;}
			get{return m_id;}
		}
		public int classid
		{
			set{ m_classid=value;}
			get{return m_classid;}
		}
		public string title
		{
			set{ m_title=value;}
			get{return m_title;}
		}
		public string memo
		{
			set{ m_memo=value;}
			get{return m_memo;}
		}
		public string version
		{
			set{ m_version=value;}
			get{return m_version;}
		}
		public string source
		{
			set{ m_source=value;}
			get{return m_source;}
		}
		public string author
		{
			set{ m_author=value;}
			get{return m_author;}
		}
		public int star
		{
			set{ m_star=value;}
			get{return m_star;}
		}
		public int clickNum
		{
			set{ m_clickNum=value;}
			get{return m_clickNum;}
		}
		public int downNum
		{
			set{ m_downNum=value;}
			get{return m_downNum;}
		}
		public int isNeedUserMustLogin
		{
			set{ m_isNeedUserMustLogin=value;}
			get{return m_isNeedUserMustLogin;}
		}
		public string adminUser
		{
			set{ m_adminUser=value;}
			get{return m_adminUser;}
		}
		public int FileCount
		{
			set{ m_FileCount=value;}
			get{return m_FileCount;}
		}
		public int FileTotalSize
		{
			set{ m_FileTotalSize=value;}
			get{return m_FileTotalSize;}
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
