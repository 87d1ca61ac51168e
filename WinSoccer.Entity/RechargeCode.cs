/*
 * Describes one recharge code: a Guid, the number of points it carries, a description, and
 * whether, when and to which member it was charged. FromDataReader fills and returns the same
 * instance from the current row, mapping DBNull to 0, empty text, Guid.Empty, false or a fixed
 * sentinel time.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class RechargeCode
    {
        private int _id;
        private Guid _code;
        private int _renewals_points;
        private String _description;
        private bool _is_charged;
        private int _charged_member_id;
        private DateTime _charged_time;

        public int RechargeCodeId
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public int RenewalsPoints
        {
            get { return _renewals_points; }
            set { _renewals_points = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public bool IsCharged
        {
            get { return _is_charged; }
            set { _is_charged = value; }
        }

        public int ChargedMemberId
        {
            get { return _charged_member_id; }
            set { _charged_member_id = value; }
        }

        public DateTime ChargedTime
        {
            get { return _charged_time; }
            set { _charged_time = value; }
        }

        public RechargeCode FromDataReader(IDataReader dr)
        {
            this.RechargeCodeId = dr["RechargeCodeId"] == DBNull.Value ? 0 : (int)dr["RechargeCodeId"];
            this.Description = dr["Description"] == DBNull.Value ? "" : (string)dr["Description"];
            // The reader must return a Guid object for this column. A string that holds a Guid
            // fails the direct cast.
            this.Code = dr["Code"] == DBNull.Value ? Guid.Empty : (Guid)dr["Code"];
            this.RenewalsPoints = dr["RenewalsPoints"] == DBNull.Value ? 0 : (int)dr["RenewalsPoints"];
            // A null flag reads as false, so a code with no recorded flag looks uncharged.
            this.IsCharged = dr["IsCharged"] != DBNull.Value ? (bool)dr["IsCharged"] : false;
            this.ChargedMemberId = dr["ChargedMemberId"] == DBNull.Value ? 0 : (int)dr["ChargedMemberId"];
            // A null charged time becomes the same sentinel DateTime that MemberInvite uses for
            // PresentTime, not DateTime.MinValue. To know whether a code was charged, test
            // IsCharged rather than the time.
            this.ChargedTime = dr["ChargedTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["ChargedTime"];
            return this;
        }
    }
}
