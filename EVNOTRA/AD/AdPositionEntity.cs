/*
 * Holds one ad position record as plain get/set properties over private fields. There is no
 * validation or conversion, so every value reads back exactly as it was written. Width and height
 * are kept as strings while price is a double. The record_ fields carry owner ids, status, a
 * deletion flag, an organisation id and the create and update times.
 */
using System;
using System.Web;

namespace EVNOTRA.AD
{
    /// <summary>
    /// Ad广告
    /// </summary>
    public class AdPositionEntity
    {
        /// <summary>
        /// None of these fields has an initializer, so until set the numbers are 0, the strings are
        /// null and the dates are DateTime.MinValue.
        /// </summary>
        private int m_id;
        private string m_adtitle;
        private string m_adFileName;
        private string m_addesc;
        private string m_adwidth;
        private string m_adheight;
        private double m_adprice;
        private int m_record_memid;
        private int m_record_userid;
        private int m_record_status;
        private int m_record_deleted;
        private DateTime m_record_createtime;
        private int m_record_orgid;
        private DateTime m_record_updatetime;


        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }


        public string adtitle
        {
            get { return m_adtitle; }
            set { m_adtitle = value; }
        }


        public string adFileName
        {
            get { return m_adFileName; }
            set { m_adFileName = value; }
        }


        public string addesc
        {
            get { return m_addesc; }
            set { m_addesc = value; }
        }


        /// <summary>
        /// Width and height are strings, so callers must parse them before doing any arithmetic on
        /// them.
        /// </summary>
        public string adwidth
        {
            get { return m_adwidth; }
            set { m_adwidth = value; }
        }


        public string adheight
        {
            get { return m_adheight; }
            set { m_adheight = value; }
        }


        public double adprice
        {
            get { return m_adprice; }
            set { m_adprice = value; }
        }


        public int record_memid
        {
            get { return m_record_memid; }
            set { m_record_memid = value; }
        }


        public int record_userid
        {
            get { return m_record_userid; }
            set { m_record_userid = value; }
        }


        public int record_status
        {
            get { return m_record_status; }
            set { m_record_status = value; }
        }


        /// <summary>
        /// record_deleted is a plain int flag here; nothing in this class filters on it or acts on
        /// it.
        /// </summary>
        public int record_deleted
        {
            get { return m_record_deleted; }
            set { m_record_deleted = value; }
        }


        public DateTime record_createtime
        {
            get { return m_record_createtime; }
            set { m_record_createtime = value; }
        }


        public int record_orgid
        {
            get { return m_record_orgid; }
            set { m_record_orgid = value; }
        }


        public DateTime record_updatetime
        {
            get { return m_record_updatetime; }
            set { m_record_updatetime = value; }
        }

    }
}
