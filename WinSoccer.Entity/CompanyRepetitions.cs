/*
 * Pairs a company name with a repetition count and a systat model id, which FromDataReader reads
 * from the current reader row before returning the same instance. The two int columns are unboxed
 * without a DBNull check, so a null throws, while a null CompanyName becomes an empty string
 * through ToString.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class CompanyRepetitions
    {
        protected string _company_name;

        public string CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        protected int _repetitions;

        public int Repetitions
        {
            get { return _repetitions; }
            set { _repetitions = value; }
        }

        protected int _systat_model_id;

        public int SystatModelId
        {
            get { return _systat_model_id; }
            set { _systat_model_id = value; }
        }

        public CompanyRepetitions FromDataReader(IDataReader dr)
        {
            this.CompanyName = dr["CompanyName"].ToString();
            this.SystatModelId = (int)dr["SystatModelId"];
            this.Repetitions = (int)dr["Repetitions"];
            return this;
        }
    }
}
