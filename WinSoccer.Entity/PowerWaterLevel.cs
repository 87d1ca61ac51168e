/*
 * Plain holder pairing a game id with two decimal measures, a water level value and a power value;
 * it has no database loader, so callers fill it through the setters.
 */
using System;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 赛事水位和功率
    /// </summary>
    [Serializable]
    public class PowerWaterLevel
    {
        #region loccal field
        /// <summary>
        /// All three fields start at 0 until set, so a new instance reads as game 0 with zero
        /// values.
        /// </summary>
        private int _game_id;
        private decimal _water_level_value;
        private decimal _power_value;
        #endregion

        #region properties
        /// <summary>
        /// 比赛Id
        /// </summary>
        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }
        /// <summary>
        /// 水位数值
        /// </summary>
        public decimal WaterLevelValue
        {
            get { return _water_level_value; }
            set { _water_level_value = value; }
        }
        /// <summary>
        /// 功率数值
        /// </summary>
        public decimal PowerValue
        {
            get { return _power_value; }
            set { _power_value = value; }
        }
        #endregion
    }
}
