/*
 * Holds one organisation record as plain fields with get/set properties. The record has names in
 * two languages, each in a short and a full form, plus an address, a post field, contact details
 * and record bookkeeping values. No property converts, checks or links values to any other member.
 */
using System;
namespace EVNOTRA.Org
{
	/// <summary>
	/// Entity 的摘要说明。
	/// </summary>
	public class Entity
	{
		

		#region  字段 
		private int m_id;
		private int m_parentid;
		/// <summary>
		/// String fields stay null until assigned, and no setter trims or checks its value.
		/// </summary>
		private string m_org_name_cn;
		private string m_org_name_en;
		private string m_org_name_enfull;
		private string m_org_name_cnfull;
		private string m_address;
		private string m_post;
		private string m_contract_name;
		private string m_contract_tel;
		private string m_contract_mobile;
		private int m_record_memid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		/// <summary>
		/// Holds DateTime.MinValue until assigned, because DateTime is a value type and cannot be
		/// null.
		/// </summary>
		private DateTime m_record_createtime;
		#endregion
		#region 构造
		/// <summary>
		/// Leaves every field at its default: 0 for the int fields, null for the strings,
		/// DateTime.MinValue for the date.
		/// </summary>
		public Entity()
		{
		}
		#endregion
		
		#region  属性
		public int id
		{
			get{return m_id;}
			set{m_id=value;}
		}

		public int parentid
		{
			get{return m_parentid;}
			set{m_parentid=value;}
		}

		public string org_name_cn
		{
			get{return m_org_name_cn;}
			set{m_org_name_cn=value;}
		}

		public string org_name_en
		{
			get{return m_org_name_en;}
			set{m_org_name_en=value;}
		}

		public string org_name_enfull
		{
			get{return m_org_name_enfull;}
			set{m_org_name_enfull=value;}
		}

		public string org_name_cnfull
		{
			get{return m_org_name_cnfull;}
			set{m_org_name_cnfull=value;}
		}

		public string address
		{
			get{return m_address;}
			set{m_address=value;}
		}

		public string post
		{
			get{return m_post;}
			set{m_post=value;}
		}

		public string contract_name
		{
			get{return m_contract_name;}
			set{m_contract_name=value;}
		}

		public string contract_tel
		{
			get{return m_contract_tel;}
			set{m_contract_tel=value;}
		}

		public string contract_mobile
		{
			get{return m_contract_mobile;}
			set{m_contract_mobile=value;}
		}

		public int record_memid
		{
			get{return m_record_memid;}
			set{m_record_memid=value;}
		}

		public int record_userid
		{
			get{return m_record_userid;}
			set{m_record_userid=value;}
		}

		public int record_status
		{
			get{return m_record_status;}
			set{m_record_status=value;}
		}

		public int record_deleted
		{
			get{return m_record_deleted;}
			set{m_record_deleted=value;}
		}

		public DateTime record_createtime
		{
			get{return m_record_createtime;}
			set{m_record_createtime=value;}
		}
		#endregion	
	}
}
