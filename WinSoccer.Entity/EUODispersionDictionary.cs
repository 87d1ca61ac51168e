/*
 * Holds one row of a lookup table that pairs a home or away flag with a lower and upper decimal
 * odds bound, filled in place from a data reader row. FromDataReader changes the current instance
 * and returns it, so a caller can write new EUODispersionDictionary().FromDataReader(dr) while the
 * reader is positioned on a row.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 欧指离散度的字典表
    /// </summary>
    [Serializable]
    public class EUODispersionDictionary
    {
        #region local field
        protected int _id;
        protected bool _is_home;
        protected decimal _min_odd;
        protected decimal _max_odd;
        #endregion

        #region properties
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public bool IsHome
        {
            get { return _is_home; }
            set { _is_home = value; }
        }
        public decimal MinOdd
        {
            get { return _min_odd; }
            set { _min_odd = value; }
        }
        public decimal MaxOdd
        {
            get { return _max_odd; }
            set { _max_odd = value; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public EUODispersionDictionary FromDataReader(IDataReader dr)
        {
            // Each null column maps to the type default (0 or false). A non-null value of another
            // database type, such as a bigint Id or a double odd, makes the unboxing cast throw
            // InvalidCastException.
            Id = dr["Id"] == DBNull.Value ? 0 : (int)dr["Id"];
            IsHome = dr["IsHome"] == DBNull.Value ? false : (bool)dr["IsHome"];
            MinOdd = dr["MinOdd"] == DBNull.Value ? 0 : (decimal)dr["MinOdd"];
            MaxOdd = dr["MaxOdd"] == DBNull.Value ? 0 : (decimal)dr["MaxOdd"];
            return this;
        }
    }
}
