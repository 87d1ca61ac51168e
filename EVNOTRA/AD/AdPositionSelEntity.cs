/*
 * Holds one record's values as plain data: each private field is exposed through a public get/set
 * property that stores and returns the value unchanged, with no validation, conversion or storage
 * access of its own. Any filling from or saving to a database has to be done by other code that
 * sets and reads these properties.
 */
namespace EVNOTRA.AD
{
    using System;
    using System.Data.SqlClient;
    using EVNOTRA.Common;
    using EVNOTRA.DataAccess;
    public class AdPositionSelEntity
    {
        /// <summary>
        /// Until assigned, int and double fields hold 0, DateTime fields hold DateTime.MinValue and
        /// string fields hold null, so a new instance carries these defaults rather than any
        /// separate "not set" marker.
        /// </summary>
        private int m_id;
        private int m_adpositionid;
        private int m_userid;
        private DateTime m_starttime;
        private DateTime m_endtime;
        private double m_adprice;
        /// <summary>
        /// totalmoney and AllreadyPayMoney are stored independently; nothing here derives either
        /// from adprice or from the start and end times, so callers must keep these amounts
        /// consistent themselves.
        /// </summary>
        private double m_totalmoney;
        private double m_AllreadyPayMoney;
        private int m_paystyle;
        private int m_adstyle;
        private string m_adurl;
        private string m_adhtml;
        private int m_record_memid;
        private int m_record_userid;
        private int m_record_status;
        private int m_record_deleted;
        private DateTime m_record_createtime;
        private int m_record_orgid;
        private DateTime m_record_updatetime;
        /// <summary>
        /// Setters accept any value as given; for example, an endtime earlier than starttime or a
        /// negative adprice is stored and returned as is.
        /// </summary>
        public int id { set { m_id = value; } get { return m_id; } }
        public int adpositionid { set { m_adpositionid = value; } get { return m_adpositionid; } }
        public int userid { set { m_userid = value; } get { return m_userid; } }
        public DateTime starttime { set { m_starttime = value; } get { return m_starttime; } }
        public DateTime endtime { set { m_endtime = value; } get { return m_endtime; } }
        public double adprice { set { m_adprice = value; } get { return m_adprice; } }
        public double totalmoney { set { m_totalmoney = value; } get { return m_totalmoney; } }
        public double AllreadyPayMoney { set { m_AllreadyPayMoney = value; } get { return m_AllreadyPayMoney; } }
        public int paystyle { set { m_paystyle = value; } get { return m_paystyle; } }
        public int adstyle { set { m_adstyle = value; } get { return m_adstyle; } }
        public string adurl { set { m_adurl = value; } get { return m_adurl; } }
        public string adhtml { set { m_adhtml = value; } get { return m_adhtml; } }
        public int record_memid { set { m_record_memid = value; } get { return m_record_memid; } }
        public int record_userid { set { m_record_userid = value; } get { return m_record_userid; } }
        public int record_status { set { m_record_status = value; } get { return m_record_status; } }
        public int record_deleted { set { m_record_deleted = value; } get { return m_record_deleted; } }
        public DateTime record_createtime { set { m_record_createtime = value; } get { return m_record_createtime; } }
        public int record_orgid { set { m_record_orgid = value; } get { return m_record_orgid; } }
        public DateTime record_updatetime { set { m_record_updatetime = value; } get { return m_record_updatetime; } }
    }
}
