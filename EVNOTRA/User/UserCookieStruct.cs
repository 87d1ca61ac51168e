/*
 * Exposes the fields of the current request's User cookie as typed properties. The struct stores
 * nothing, so every read goes back to HttpContext.Current and reflects the request being handled
 * at that moment. Number properties convert with Convert.ToInt32 and text properties URL-decode
 * through DataFormat.UrlDecode. Any exception, such as a missing cookie or a non-numeric value,
 * becomes 0 or an empty string. GetEntity is a shared default instance for reaching these
 * properties.
 */
using System;
using System.Web;
using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.User
{
	/// <summary>
	/// UserCookie 的摘要说明
	/// </summary>
	public struct UserCookieStruct
	{
		/// <summary>
		/// 当前用户ID
		/// </summary>
		public int UserId
		{
			get
			{
                try
                {
                    // A missing User cookie makes the indexer chain throw, and the catch turns
                    // that into 0, so 0 stands both for no user and for a stored zero.
                    return Convert.ToInt32(HttpContext.Current.Request.Cookies["User"]["UserId"]);
                }
                catch
                {
                    return 0;
                }
			}
		}

		/// <summary>
		/// 当前用户是否为管理员
		/// </summary>
		public bool isAdmin
		{
			get
			{
				// Admin status rests only on the decoded user name, trimmed and lower-cased: "
				// Admin " counts, while the empty name from a missing cookie does not.
				if (UserName.Trim().ToLower() == "admin") //如果是管理员
					return true;
				else
					return false;
			}
		}

        /// <summary>
        /// 当前用户parentid
        /// </summary>
        public int parentid
        {
            get
            {
                try
                {
                    return Convert.ToInt32(HttpContext.Current.Request.Cookies["User"]["parentid"]);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 当前用户memid
        /// </summary>
        public int memid
        {
            get
            {
                try
                {
                    return Convert.ToInt32(HttpContext.Current.Request.Cookies["User"]["memid"]);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 当前用户orgid
        /// </summary>
        public int orgid
        {
            get
            {
                try
                {
                    return Convert.ToInt32(HttpContext.Current.Request.Cookies["User"]["orgid"]);
                }
                catch
                {
                    return 0;
                }
            }

        }
		
        /// <summary>
        /// 当前用户的用户名
        /// </summary>
        public string UserName
        {
            get
            {
                try
                {
                    // The value is URL-decoded, so names written to the cookie need URL encoding
                    // to read back unchanged.
                    return DataFormat.UrlDecode(HttpContext.Current.Request.Cookies["User"]["UserName"]);
                }
                catch
                {
                    return "";
                }
            }
        }
		
        /// <summary>
        /// 当前用户真实姓名
        /// </summary>
        public string UserRealNameCn
        {
            get
            {
                try
                {
                    return DataFormat.UrlDecode(HttpContext.Current.Request.Cookies["User"]["UserRealNameCn"]);
                }
                catch
                {
                    return "";
                }

            }
        }
		
        /// <summary>
        /// 当前用户角色
        /// </summary>
        public int Role
        {
            get
            {
                try
                {
                    return Convert.ToInt32(HttpContext.Current.Request.Cookies["User"]["Role"]);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 当前用户类型:机构人员-8，个人用户-9
        /// </summary>
        public int type
        {
            get
            {
                try
                {
                    // Per the summary, 8 marks organisation staff and 9 individual users; 0 comes
                    // back when the value is missing or unreadable.
                    return Convert.ToInt32(HttpContext.Current.Request.Cookies["User"]["type"]);
                }
                catch
                {
                    return 0;
                }
            }
        }
		
		/// <summary>
		/// 当前用户注册的email
		/// </summary>
		public string RegEmail
		{
			get
			{
                try
                {
                    return DataFormat.UrlDecode(HttpContext.Current.Request.Cookies["User"]["RegEmail"]);
                }
                catch
                {
                    return "";
                }
			}
		}

		/// <summary>
		/// A static default value; since the struct has no fields, this instance and any new one
		/// read the same current cookie.
		/// </summary>
		public static UserCookieStruct GetEntity=new UserCookieStruct();
		
	}//end class
}//end ns
