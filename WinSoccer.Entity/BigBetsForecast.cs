/*
 * Carries one forecast row for a game. It holds four "big" probabilities keyed home, away, HH and
 * AA, four probabilities for home and away attack and defence rising, and an update time.
 * FromDataReader copies the current reader row into the instance and returns it for chaining.
 * Unlike the AHModel loader, it checks every column for DBNull first, so a partly empty row loads
 * with defaults instead of throwing.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 大小走预测
    /// </summary>
    [Serializable]
    public class BigBetsForecast
    {
        /// <summary>
        /// After a load, 0 means either a null column or a stored 0; the class keeps no flag to
        /// tell the two apart.
        /// </summary>
        private int _id;

        /// <summary>
        /// 大小走预测ID
        /// </summary>
        public int BigBetsForecastId
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private int _game_id;

        /// <summary>
        /// 比赛ID
        /// </summary>
        public int GameId
        {
            get { return this._game_id; }
            set { this._game_id = value; }
        }

        /// <summary>
        /// The class applies no range check to any probability, so whatever scale the database uses
        /// passes straight through.
        /// </summary>
        private decimal _home_big_pr;

        /// <summary>
        /// 主-大
        /// </summary>
        public decimal HomeBigPr
        {
            get { return this._home_big_pr; }
            set { this._home_big_pr = value; }
        }

        private decimal _away_big_pr;

        /// <summary>
        /// 客-大
        /// </summary>
        public decimal AwayBigPr
        {
            get { return this._away_big_pr; }
            set { this._away_big_pr = value; }
        }

        private decimal _hh_big_pr;

        /// <summary>
        /// 强-大
        /// </summary>
        public decimal HHBigPr
        {
            get { return this._hh_big_pr; }
            set { this._hh_big_pr = value; }
        }

        private decimal _aa_big_pr;

        /// <summary>
        /// 弱-大
        /// </summary>
        public decimal AABigPr
        {
            get { return this._aa_big_pr; }
            set { this._aa_big_pr = value; }
        }

        private decimal _home_att_rise_pr;

        /// <summary>
        /// 主队进攻上升概率
        /// </summary>
        public decimal HomeAttRisePr
        {
            get { return this._home_att_rise_pr; }
            set { this._home_att_rise_pr = value; }
        }

        private decimal _home_def_rise_pr;

        /// <summary>
        /// 主队防守上升概率
        /// </summary>
        public decimal HomeDefRisePr
        {
            get { return this._home_def_rise_pr; }
            set { this._home_def_rise_pr = value; }
        }

        private decimal _away_att_rise_pr;

        /// <summary>
        /// 客队进攻上升概率
        /// </summary>
        public decimal AwayAttRisePr
        {
            get { return this._away_att_rise_pr; }
            set { this._away_att_rise_pr = value; }
        }

        private decimal _away_def_rise_pr;

        /// <summary>
        /// 客队防守上升概率
        /// </summary>
        public decimal AwayDefRisePr
        {
            get { return this._away_def_rise_pr; }
            set { this._away_def_rise_pr = value; }
        }

        private DateTime _update_time;

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime
        {
            get { return this._update_time; }
            set { this._update_time = value; }
        }

        /// <summary>
        /// Each column follows one pattern: compare the boxed value with DBNull.Value, and only
        /// otherwise unbox to the property's exact type. The unbox still throws when a non-null
        /// value has another type, such as a float column for a decimal property or a bigint for an
        /// int id. A column absent from the result set fails at the indexer before the null check
        /// runs.
        /// </summary>
        public BigBetsForecast FromDataReader(IDataReader dr)
        {
            this.BigBetsForecastId = dr["BigBetsForecastId"] == DBNull.Value ? 0 : (int)dr["BigBetsForecastId"];
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : (int)dr["GameId"];
            // A null probability becomes 0m, which reads the same as a real zero probability.
            this.HomeBigPr = dr["HomeBigPr"] == DBNull.Value ? 0m : (decimal)dr["HomeBigPr"];
            this.AwayBigPr = dr["AwayBigPr"] == DBNull.Value ? 0m : (decimal)dr["AwayBigPr"];
            this.HHBigPr = dr["HHBigPr"] == DBNull.Value ? 0m : (decimal)dr["HHBigPr"];
            this.AABigPr = dr["AABigPr"] == DBNull.Value ? 0m : (decimal)dr["AABigPr"];
            this.HomeAttRisePr = dr["HomeAttRisePr"] == DBNull.Value ? 0m : (decimal)dr["HomeAttRisePr"];
            this.HomeDefRisePr = dr["HomeDefRisePr"] == DBNull.Value ? 0m : (decimal)dr["HomeDefRisePr"];
            this.AwayAttRisePr = dr["AwayAttRisePr"] == DBNull.Value ? 0m : (decimal)dr["AwayAttRisePr"];
            this.AwayDefRisePr = dr["AwayDefRisePr"] == DBNull.Value ? 0m : (decimal)dr["AwayDefRisePr"];
            // A null time becomes a fixed placeholder date, not DateTime.MinValue. Code that asks
            // whether a forecast was ever updated must compare against that same constructed
            // value, which Member and SystemLog also use.
            this.UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["UpdateTime"];
            return this;
        }
    }
}
