/*
 * Names a company with an id and a CompanyType. FromDataReader fills and returns the same
 * instance, mapping DBNull to an empty name, id 0 or default(CompanyType).
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class Company
    {
        private String _company_name;
        private int _company_id;
        private WinSoccerEnums.CompanyType _type;

        public int CompanyId
        {
            get { return _company_id; }
            set { _company_id = value; }
        }

        public String CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        public WinSoccerEnums.CompanyType CompanyType
        {
            get { return _type; }
            set { _type = value; }
        }

        public Company FromDataReader(IDataReader dr)
        {
            this.CompanyName = dr["CompanyName"] == DBNull.Value ? "" : (String)dr["CompanyName"];
            this.CompanyId = dr["CompanyId"] == DBNull.Value ? 0 : (int)dr["CompanyId"];
            // default(CompanyType) is 0, and the named members are 1, 2 and 3. A null type
            // therefore loads as an unnamed value, not as EUOdds.
            this.CompanyType = dr["CompanyType"] == DBNull.Value ? default(WinSoccerEnums.CompanyType) : (WinSoccerEnums.CompanyType)dr["CompanyType"];
            return this;
        }
    }
}
