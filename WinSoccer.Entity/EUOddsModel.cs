/*
 * Holds one model record that pairs a league and a home flag with an odds range and six averages:
 * three for the winning case and three for the losing case, each labelled 3, 1 and 0.
 * FromDataReader copies the current reader row into this instance and returns it, so a list can be
 * built with new EUOddsModel().FromDataReader(dr) inside a read loop. The fields are protected, so
 * a subclass can set them directly without going through the properties.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 欧赔经验模型#数据实体
    /// </summary>
    [Serializable]
    public class EUOddsModel
    {
        public EUOddsModel()
        { }
		#region Model
		protected int euodds_model_id;
        /// <summary>
        /// 欧赔经验模型ID
        /// </summary>
        public int EUOddsModelId
        {
            set { euodds_model_id = value; }
            get { return euodds_model_id; }
        }
		protected string league_name;
        /// <summary>
        /// 联赛名称
        /// </summary>
        public string LeagueName
        {
            set { league_name = value; }
            get { return league_name; }
        }
		protected decimal lose_dis1_avg;
        /// <summary>
        /// 负场 - 平局离散值均值
        /// </summary>
        public decimal LoseDis1Avg
        {
            set { lose_dis1_avg = value; }
            get { return lose_dis1_avg; }
        }
		protected decimal lose_dis0_avg;
        /// <summary>
        /// 负场 - 负离散值均值
        /// </summary>
        public decimal LoseDis0Avg
        {
            set { lose_dis0_avg = value; }
            get { return lose_dis0_avg; }
        }
		protected DateTime update_time;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime
        {
            set { update_time = value; }
            get { return update_time; }
        }

        protected string model_name;

        public string EUOddsModelName
        {
            get { return model_name; }
            set { model_name = value; }
        }

        /// <summary>
        /// This is read with a (bool) unbox, so the column must come back as a boolean; an integer
        /// 0/1 column throws instead of converting.
        /// </summary>
        protected bool is_home;

        public bool IsHome
        {
            get { return is_home; }
            set { is_home = value; }
        }
        /// <summary>
        /// Lower end of the odds range, paired with max_odd. No code here orders the pair or tests
        /// a value against it.
        /// </summary>
        protected decimal min_odd;

        public decimal MinOdd
        {
            get { return min_odd; }
            set { min_odd = value; }
        }
        protected decimal max_odd;

        public decimal MaxOdd
        {
            get { return max_odd; }
            set { max_odd = value; }
        }
        protected decimal win_dis3_avg;

        public decimal WinDis3Avg
        {
            get { return win_dis3_avg; }
            set { win_dis3_avg = value; }
        }
        protected decimal win_dis1_avg;

        public decimal WinDis1Avg
        {
            get { return win_dis1_avg; }
            set { win_dis1_avg = value; }
        }
        protected decimal win_dis0_avg;

        public decimal WinDis0Avg
        {
            get { return win_dis0_avg; }
            set { win_dis0_avg = value; }
        }
        protected decimal lose_dis3_avg;

        public decimal LoseDis3Avg
        {
            get { return lose_dis3_avg; }
            set { lose_dis3_avg = value; }
        }


        /// <summary>
        /// Every column except LeagueName and EUOddsModelName is cast with no DBNull check, so a
        /// null in any of them throws and stops the load. Those two fall back to an empty string.
        /// </summary>
        public EUOddsModel FromDataReader(IDataReader dr)
        {
            // Properties are assigned in order with no rollback. If a later column throws, the
            // earlier properties keep their new values and the rest keep their old ones, so an
            // instance whose load threw holds a mix of the two.
            EUOddsModelId = (int)dr["EUOddsModelId"];
            LoseDis1Avg = (decimal)dr["LoseDis1Avg"];
            LoseDis0Avg = (decimal)dr["LoseDis0Avg"];
            // Convert.ToDateTime accepts a DateTime or a parsable string. Like the direct casts
            // around it, it throws on DBNull.
            UpdateTime = Convert.ToDateTime(dr["UpdateTime"]);
            // ToString also turns a non-string column into its text. LeagueName's explicit
            // (string) cast, by contrast, throws on any non-null value that is not a string.
            EUOddsModelName = dr["EUOddsModelName"].ToString();
            IsHome = (bool)dr["IsHome"];
            MinOdd = (decimal)dr["MinOdd"];
            MaxOdd = (decimal)dr["MaxOdd"];
            WinDis3Avg = (decimal)dr["WinDis3Avg"];
            WinDis1Avg = (decimal)dr["WinDis1Avg"];
            WinDis0Avg = (decimal)dr["WinDis0Avg"];
            LoseDis3Avg = (decimal)dr["LoseDis3Avg"];
            LeagueName = dr["LeagueName"] == DBNull.Value ? "" : (string)dr["LeagueName"];
            return this;
        }
		#endregion Model
    }
}
