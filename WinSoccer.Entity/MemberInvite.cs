/*
 * Records one invitation between a member and a parent member, with an integer invite type and a
 * flag and time for whether it was presented. FromDataReader fills and returns the same instance
 * from the current reader row, mapping DBNull to 0, false or a fixed sentinel time.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class MemberInvite
    {
        protected int _id;
        protected int _member_id;
        protected int _parent_member_id;
        protected int _invite_type;
        protected bool _is_presented;
        protected DateTime _present_time;

        public int MemberInviteId
        {
            get { return _id; }
            set { _id = value; }
        }

        public int MemberId
        {
            get { return _member_id; }
            set { _member_id = value; }
        }

        public int ParentMemberId
        {
            get { return _parent_member_id; }
            set { _parent_member_id = value; }
        }

        public int InviteType
        {
            get { return _invite_type; }
            set { _invite_type = value; }
        }

        public bool IsPresented
        {
            get { return _is_presented; }
            set { _is_presented = value; }
        }

        public DateTime PresentTime
        {
            get { return _present_time; }
            set { _present_time = value; }
        }

        public MemberInvite FromDataReader(IDataReader dr)
        {
            this.MemberInviteId = dr["MemberInviteId"] == DBNull.Value ? 0 : (int)dr["MemberInviteId"];
            this.MemberId = dr["MemberId"] == DBNull.Value ? 0 : (int)dr["MemberId"];
            this.ParentMemberId = dr["ParentMemberId"] == DBNull.Value ? 0 : (int)dr["ParentMemberId"];
            this.InviteType = dr["InviteType"] == DBNull.Value ? 0 : (int)dr["InviteType"];
            // The test is written the other way round from the lines above but has the same
            // effect: a DBNull flag reads as false.
            this.IsPresented = dr["IsPresented"] != DBNull.Value ? (bool) dr["IsPresented"] : false;
            // A null present time becomes the fixed sentinel DateTime built here, not
            // DateTime.MinValue. Code that checks for an unset time must compare against this
            // exact value or use IsPresented.
            this.PresentTime = dr["PresentTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["PresentTime"];

            return this;
        }
    }
}
