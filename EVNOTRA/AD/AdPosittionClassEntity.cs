/*
 * A plain data holder that keeps one private field and one get/set property per value: an id, a
 * parentid, a title, content text, a group of record_ prefixed integers and two record_
 * timestamps. Each property reads and writes its field directly, with no validation, conversion or
 * defaults, and the class has no behaviour of its own.
 */
using System;
using System.Data.SqlClient;
using EVNOTRA.Common;

namespace EVNOTRA.AD
{
	public class AdPosittionClassEntity
	{
		private int m_id;
		private int m_parentid;
		private string m_title;
		private string m_content;
		private int m_record_memid;
		private int m_record_orgid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		/// <summary>
		/// Until a caller assigns them, the DateTime fields hold DateTime.MinValue and the int
		/// fields hold 0, and those are the values the properties return.
		/// </summary>
		private DateTime m_record_createtime;
		private DateTime m_record_updatetime;
		 public int id
		{
			get 
			{
				return m_id;
			}
			set 
			{
				m_id=value;
			}
		}		
		public int parentid
		{
			get 
			{
				return m_parentid;
			}
			set 
			{
				m_parentid=value;
			}
		}		
		public string title
		{
			get 
			{
				return m_title;
			}
			set 
			{
				m_title=value;
			}
		}		
		public string content
		{
			get 
			{
				return m_content;
			}
			set 
			{
				m_content=value;
			}
		}		
		public int record_memid
		{
			get 
			{
				return m_record_memid;
			}
			set 
			{
				m_record_memid=value;
			}
		}		
		public int record_orgid
		{
			get 
			{
				return m_record_orgid;
			}
			set 
			{
				m_record_orgid=value;
			}
		}		
		public int record_userid
		{
			get 
			{
				return m_record_userid;
			}
			set 
			{
				m_record_userid=value;
			}
		}		
		public int record_status
		{
			get 
			{
				return m_record_status;
			}
			set 
			{
				m_record_status=value;
			}
		}		
		public int record_deleted
		{
			get 
			{
				return m_record_deleted;
			}
			set 
			{
				m_record_deleted=value;
			}
		}		
		public DateTime record_createtime
		{
			get 
			{
				return m_record_createtime;
			}
			set 
			{
				m_record_createtime=value;
			}
		}	
		public DateTime record_updatetime
		{
			get 
			{
				return m_record_updatetime;
			}
			set 
			{
				m_record_updatetime=value;
			}
		}	
	
	}
}
