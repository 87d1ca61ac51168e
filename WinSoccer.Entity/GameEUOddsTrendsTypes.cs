/*
 * Records, for one game, six string codes in two families (TLT and DTLT), each with variants
 * suffixed 72, 24 and 3, plus an update time, all loaded from a data reader row. Two read-only
 * properties join the 72 and 3 codes of each family with a hyphen to form a combined key, and the
 * 24 codes take no part in them.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 临场欧指趋势对应的paddy和diff类型
    /// </summary>
    [Serializable]
    public class GameEUOddsTrendsTypes
    {
        #region local field
        protected Int32 _id;
        protected Int32 _game_id;
        protected String _tlt_code72;
        protected String _tlt_code24;
        protected String _tlt_code3;
        protected String _dtlt_code72;
        protected String _dtlt_code24;
        protected String _dtlt_code3;
        protected DateTime _update_time;
        #endregion

        #region properties
        public Int32 GameEUOddsTrendsTypesId
        {
            get { return _id; }
            set { _id = value; }
        }
        public Int32 GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }
        public String TLTCode72
        {
            get { return _tlt_code72; }
            set { _tlt_code72 = value; }
        }
        public String TLTCode24
        {
            get { return _tlt_code24; }
            set { _tlt_code24 = value; }
        }
        public String TLTCode3
        {
            get { return _tlt_code3; }
            set { _tlt_code3 = value; }
        }
        public String DTLTCode72
        {
            get { return _dtlt_code72; }
            set { _dtlt_code72 = value; }
        }
        public String DTLTCode24
        {
            get { return _dtlt_code24; }
            set { _dtlt_code24 = value; }
        }
        public String DTLTCode3
        {
            get { return _dtlt_code3; }
            set { _dtlt_code3 = value; }
        }
        /// <summary>
        /// Builds the key from TLTCode72 and TLTCode3 only; for example codes "A" and "B" give
        /// "A-B", and two null codes give "-" because string concatenation treats null as empty.
        /// </summary>
        public String TrendsLineTypeCode
        {
            get { return TLTCode72 + "-" + TLTCode3; }
        }
        public String DiffTrendsLineTypeCode
        {
            get { return DTLTCode72 + "-" + DTLTCode3; }
        }
        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
        #endregion

        public GameEUOddsTrendsTypes FromDataReader(IDataReader dr)
        {
            this.GameEUOddsTrendsTypesId = dr["GameEUOddsTrendsTypesId"] == DBNull.Value ? 0 : (Int32)dr["GameEUOddsTrendsTypesId"];
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : (Int32)dr["GameId"];
            // Null code columns become empty strings and other values go through ToString, so any
            // column type is accepted; after loading, the combined keys are never null and are "-"
            // when both parts are empty.
            TLTCode72 = dr["TLTCode72"] == DBNull.Value ? "" : dr["TLTCode72"].ToString();
            TLTCode24 = dr["TLTCode24"] == DBNull.Value ? "" : dr["TLTCode24"].ToString();
            TLTCode3 = dr["TLTCode3"] == DBNull.Value ? "" : dr["TLTCode3"].ToString();
            DTLTCode72 = dr["DTLTCode72"] == DBNull.Value ? "" : dr["DTLTCode72"].ToString();
            DTLTCode24 = dr["DTLTCode24"] == DBNull.Value ? "" : dr["DTLTCode24"].ToString();
            DTLTCode3 = dr["DTLTCode3"] == DBNull.Value ? "" : dr["DTLTCode3"].ToString();
            // A null UpdateTime takes the same fixed fallback date used by
            // EUOddsTrendsTypeForecast.
            this.UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["UpdateTime"];

            return this;
        }
    }
}
