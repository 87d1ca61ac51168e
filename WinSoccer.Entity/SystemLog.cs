/*
 * Holds one log record: the member it belongs to, a type string, details text, the client address
 * and device, and the log time. FromDataReader copies the current reader row into this instance
 * and returns it. Every column is null-checked, mapping DBNull to 0, "" or the fixed placeholder
 * date that Member also uses.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class SystemLog
    {
        protected int _id;

        public int LogId
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// After a load, 0 stands for either a null column or a stored 0; the class does not tell
        /// the two apart.
        /// </summary>
        protected int _member_id;

        public int MemberId
        {
            get { return _member_id; }
            set { _member_id = value; }
        }

        protected string _type;

        public string LogType
        {
            get { return _type; }
            set { _type = value; }
        }

        protected string _details;

        public string LogDetails
        {
            get { return _details; }
            set { _details = value; }
        }

        protected string _client_ip;

        public string ClientIp
        {
            get { return _client_ip; }
            set { _client_ip = value; }
        }

        protected string _client_device;

        public string ClientDevice
        {
            get { return _client_device; }
            set { _client_device = value; }
        }
        protected DateTime _log_time;

        public DateTime LogTime
        {
            get { return _log_time; }
            set { _log_time = value; }
        }
        /// <summary>
        /// The strings are unboxed with (string), so a non-null column of another type throws. A
        /// column name missing from the result set throws at the indexer before any null check.
        /// </summary>
        public SystemLog FromDataReader(IDataReader dr)
        {
            LogId = dr["LogId"] == DBNull.Value ? 0 : (int)dr["LogId"];
            MemberId = dr["MemberId"] == DBNull.Value ? 0 : (int)dr["MemberId"];
            LogType = dr["LogType"] == DBNull.Value ? "" : (string)dr["LogType"];
            LogDetails = dr["LogDetails"] == DBNull.Value ? "" : (string)dr["LogDetails"];
            ClientIp = dr["ClientIp"] == DBNull.Value ? "" : (string)dr["ClientIp"];
            ClientDevice = dr["ClientDevice"] == DBNull.Value ? "" : (string)dr["ClientDevice"];
            LogTime = dr["LogTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["LogTime"];
            return this;
        }
    }
}
