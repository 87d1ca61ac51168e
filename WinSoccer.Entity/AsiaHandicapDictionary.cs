/*
 * Pairs a handicap's display text with its decimal value, read from the AsiaHandicapText and
 * AsiaHandicapValue columns. FromDataReader fills and returns the same instance, turning DBNull
 * into an empty string or 0.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class AsiaHandicapDictionary
    {
        protected String _text;
        protected decimal _value;

        public String Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public decimal Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public AsiaHandicapDictionary FromDataReader(IDataReader dr)
        {
            this.Text = dr["AsiaHandicapText"] == DBNull.Value ? "" : (String)dr["AsiaHandicapText"];
            this.Value = dr["AsiaHandicapValue"] == DBNull.Value ? 0 : (decimal)dr["AsiaHandicapValue"];
            return this;
        }
    }
}
