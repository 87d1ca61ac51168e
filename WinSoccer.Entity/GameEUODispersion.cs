/*
 * Holds one dispersion row for a game: a row id, the game id and three decimal values, Dis3, Dis1
 * and Dis0. FromDataReader copies them from the current reader row, turning every DBNull into 0,
 * and returns the same instance.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class GameEUODispersion
    {
        protected int _id;
        protected int _game_id;
        protected decimal _dis_3;
        protected decimal _dis_1;
        protected decimal _dis_0;

        public GameEUODispersion()
        {
        }

        public int DispersionId
        {
            get { return _id; }
            set { _id = value; }
        }

        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }

        public decimal Dis3
        {
            get { return _dis_3; }
            set { _dis_3 = value; }
        }

        public decimal Dis1
        {
            get { return _dis_1; }
            set { _dis_1 = value; }
        }

        public decimal Dis0
        {
            get { return _dis_0; }
            set { _dis_0 = value; }
        }

        public GameEUODispersion FromDataReader(IDataReader dr)
        {
            // Because DBNull becomes 0, a missing value and a stored zero look the same after
            // loading. Non-null values must still be exactly int or decimal, because the casts are
            // direct.
            this.DispersionId = dr["DispersionId"] == DBNull.Value? 0 : (int)dr["DispersionId"];
            this.GameId = dr["GameId"] == DBNull.Value? 0 : (int)dr["GameId"];
            this.Dis3 = dr["Dis3"] == DBNull.Value? 0 : (decimal)dr["Dis3"];
            this.Dis1 = dr["Dis1"] == DBNull.Value? 0 : (decimal)dr["Dis1"];
            this.Dis0 = dr["Dis0"] == DBNull.Value? 0 : (decimal)dr["Dis0"];
            return this;
        }
    }
}
