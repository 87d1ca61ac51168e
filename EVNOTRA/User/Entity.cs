/*
 * Holds one user's account, profile and record fields as get/set properties over private fields.
 * Four read-only properties look up role and right ids through the Role and Right modules. They
 * pass the table name SYSTB_USER and this object's id, so id should be set first. Each read calls
 * the module again, and nothing is kept here. IsAdmin decides by user name alone.
 */
using System;
using System.Data.SqlClient;

namespace EVNOTRA.User
{
	#region Entity
    public class Entity
    {
        /// <summary>
        /// Stored values are not validated; unset strings are null and unset DateTime fields are
        /// DateTime.MinValue.
        /// </summary>
        private int m_id;
        private string m_UserName;
        /// <summary>
        /// The password string is kept exactly as assigned; this class does not transform it.
        /// </summary>
        private string m_UserPwd;
		private int m_memid;
		private int m_orgid;
		/// <summary>
		/// money is a double, so amounts are binary floating-point values rather than exact
		/// decimals.
		/// </summary>
		private double m_money;
		private int m_ExperienceValue;
		private int m_LoginNum;
		private int m_ComeFrom;
		private string m_UserRealNameCn;
		private string m_UserRealNameEn;
        /// <summary>
        /// sex, age and education are plain ints with no range checks; their codes are left to
        /// callers.
        /// </summary>
        private int m_sex;
        private int m_age;
        private int m_education;
        /// <summary>
        /// Birthday and age are separate fields, and nothing keeps them consistent.
        /// </summary>
        private DateTime m_Birthday;
        private string m_tel;
        private string m_phone;
        private string m_shenfenzheng;
        private string m_fex;
        private int m_area;
        private string m_address;
        private string m_postcode;
        private string m_qq;
        private string m_msn;
        private string m_RegEmail;
        /// <summary>
        /// The record_ fields carry bookkeeping values that are stored and returned as given.
        /// </summary>
        private int m_record_MemoLinkID1;
        private string m_record_MemoString1;
        private int m_record_memid;
        private int m_record_orgid;
        private int m_record_userid;
        private int m_record_status;
        private int m_record_deleted;
        private DateTime m_record_createtime;


        #region Properties

        /// <summary>
        /// id is also the key passed to the role and right lookups below.
        /// </summary>
        public int id
        {
            set{ m_id=value;}
            get{return m_id;}
        }


        public string UserName
        {
            set{ m_UserName=value;}
            get{return m_UserName;}
        }


        public string UserPwd
        {
            set{ m_UserPwd=value;}
            get{return m_UserPwd;}
        }


		public int memid
		{
			set{ m_memid=value;}
			get{return m_memid;}
		}


		public int orgid
		{
			set{ m_orgid=value;}
			get{return m_orgid;}
		}


		public double money
		{
			set{ m_money=value;}
			get{return m_money;}
		}


		public int ExperienceValue
		{
			set{ m_ExperienceValue=value;}
			get{return m_ExperienceValue;}
		}


		public int LoginNum
		{
			set{ m_LoginNum=value;}
			get{return m_LoginNum;}
		}


		public int ComeFrom
		{
			set{ m_ComeFrom=value;}
			get{return m_ComeFrom;}
		}


		public string UserRealNameCn
		{
			set{ m_UserRealNameCn=value;}
			get{return m_UserRealNameCn;}
		}


		public string UserRealNameEn
		{
			set{ m_UserRealNameEn=value;}
			get{return m_UserRealNameEn;}
		}


        public int sex
        {
            set{ m_sex=value;}
            get{return m_sex;}
        }


        public int age
        {
            set{ m_age=value;}
            get{return m_age;}
        }


        public int education
        {
            set{ m_education=value;}
            get{return m_education;}
        }


        public DateTime Birthday
        {
            set{ m_Birthday=value;}
            get{return m_Birthday;}
        }


        public string tel
        {
            set{ m_tel=value;}
            get{return m_tel;}
        }


        public string phone
        {
            set{ m_phone=value;}
            get{return m_phone;}
        }


        public string shenfenzheng
        {
            set{ m_shenfenzheng=value;}
            get{return m_shenfenzheng;}
        }


        public string fex
        {
            set{ m_fex=value;}
            get{return m_fex;}
        }


        public int area
        {
            set{ m_area=value;}
            get{return m_area;}
        }


        public string address
        {
            set{ m_address=value;}
            get{return m_address;}
        }


        public string postcode
        {
            set{ m_postcode=value;}
            get{return m_postcode;}
        }

        public string qq
        {
            set{ m_qq=value;}
            get{return m_qq;}
        }


        public string msn
        {
            set{ m_msn=value;}
            get{return m_msn;}
        }


        public string RegEmail
        {
            set{ m_RegEmail=value;}
            get{return m_RegEmail;}
        }


        public int record_MemoLinkID1
        {
            set{ m_record_MemoLinkID1=value;}
            get{return m_record_MemoLinkID1;}
        }


        public string record_MemoString1
        {
            set{ m_record_MemoString1=value;}
            get{return m_record_MemoString1;}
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
		
		public string rolesIDS
		{
			// Returns whatever string GetRolesIds produces for the SYSTB_USER table and this id;
			// with id unset, the lookup uses 0.
			get{return  EVNOTRA.Role.Module.GetRolesIds("SYSTB_USER",this.id);}
		}
		
		public string rolesTitles
		{
			// Reads rolesIDS first, so each read performs two module lookups, and the id string
			// must be in the form GetTitlesByIds accepts.
			get{return  EVNOTRA.Role.Module.GetTitlesByIds(this.rolesIDS);}
		}
		
		public string AllowRightsIDS
		{
			// Makes the same GetRightsIds call as ForbiddenRightsIDS, with true selecting the
			// allowed rights.
			get{return  EVNOTRA.Right.Module.GetRightsIds("SYSTB_USER",this.id,true);}
		}
		
		public string ForbiddenRightsIDS
		{
			// Passing false selects the forbidden rights for this user.
			get{return  EVNOTRA.Right.Module.GetRightsIds("SYSTB_USER",this.id,false);}
		}
		
		public bool IsAdmin
		{
			get{
				// Lowercases and trims before comparing, so " Admin " counts as admin. Roles are
				// not consulted, and a null UserName throws.
				if(m_UserName.ToLower().Trim()=="admin")
				{
					return true;
				}
				return false;
				}
		}
        #endregion

    }
	#endregion
}
