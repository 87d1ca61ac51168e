/*
 * Holds one member account: id, login name and password string, contact fields, registration and
 * last-login times and addresses, a session string, and last-paid and expiry times. FromDataReader
 * copies the current reader row into this instance and returns it. Every column is checked for
 * DBNull, so a sparse row loads with "" for text, 0 for the id and one fixed placeholder date for
 * each of the four times. The class is marked Serializable, so SerializeHelper can turn a whole
 * instance into bytes.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class Member
    {
        protected int _id;

        public int MemberId
        {
            get { return _id; }
            set { _id = value; }
        }

        protected string _user_name;

        public string MemberName
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        protected string _pwd;

        public string Password
        {
            get { return _pwd; }
            set { _pwd = value; }
        }

        protected string _real_name;

        public string RealName
        {
            get { return _real_name; }
            set { _real_name = value; }
        }

        protected string _qq;

        public string QQ
        {
            get { return _qq; }
            set { _qq = value; }
        }

        protected string _email;

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        protected DateTime _reg_time;

        public DateTime RegisterTime
        {
            get { return _reg_time; }
            set { _reg_time = value; }
        }

        protected string _reg_ip;

        public string RegisterIp
        {
            get { return _reg_ip; }
            set { _reg_ip = value; }
        }

        protected DateTime _last_login_time;

        public DateTime LastLoginTime
        {
            get { return _last_login_time; }
            set { _last_login_time = value; }
        }

        protected string _last_login_ip;

        public string LastLoginIp
        {
            get { return _last_login_ip; }
            set { _last_login_ip = value; }
        }

        protected string _session;

        public string Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// The class never compares these times with the clock. A null expiry loads as the same
        /// early placeholder date as the other times, so any check of ExpireTime against the
        /// current time treats such a member as already expired.
        /// </summary>
        protected DateTime _last_paid_time;

        public DateTime LastPaidTime
        {
            get { return _last_paid_time; }
            set { _last_paid_time = value; }
        }

        protected DateTime _expire_time;

        public DateTime ExpireTime
        {
            get { return _expire_time; }
            set { _expire_time = value; }
        }

        /// <summary>
        /// Each line checks for DBNull first and only then unboxes. A non-null value of another
        /// type still throws, for example an int column read into a string property, because the
        /// strings use a (string) cast rather than Convert the way OneSoccerBigBet does.
        /// </summary>
        public Member FromDataReader(IDataReader dr)
        {
            MemberId = dr["MemberId"] == DBNull.Value ? 0 : (int)dr["MemberId"];
            MemberName = dr["MemberName"] == DBNull.Value ? "" : (string)dr["MemberName"];
            Password = dr["Password"] == DBNull.Value ? "" : (string)dr["Password"];
            RealName = dr["RealName"] == DBNull.Value ? "" : (string)dr["RealName"];
            QQ = dr["QQ"] == DBNull.Value ? "" : (string)dr["QQ"];
            Email = dr["Email"] == DBNull.Value ? "" : (string)dr["Email"];
            // All four times share one placeholder, so the only way to tell from these values that
            // a registration, login or payment was never recorded is to compare with that
            // constructed date.
            RegisterTime = dr["RegisterTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["RegisterTime"];
            RegisterIp = dr["RegisterIp"] == DBNull.Value ? "" : (string)dr["RegisterIp"];
            LastLoginTime = dr["LastLoginTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["LastLoginTime"];
            LastLoginIp = dr["LastLoginIp"] == DBNull.Value ? "" : (string)dr["LastLoginIp"];
            Session = dr["Session"] == DBNull.Value ? "" : (string)dr["Session"];
            LastPaidTime = dr["LastPaidTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["LastPaidTime"];
            ExpireTime = dr["ExpireTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["ExpireTime"];
            return this;
        }
    }
}
