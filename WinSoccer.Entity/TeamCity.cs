/*
 * Maps a team name to a city name, which FromDataReader reads from the TeamName and CityName
 * columns of the current reader row. It turns DBNull into an empty string and returns the same
 * instance.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class TeamCity
    {
        protected string _team_name;

        public string TeamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        protected string _city_name;

        public string CityName
        {
            get { return _city_name; }
            set { _city_name = value; }
        }

        public TeamCity FromDataReader(IDataReader dr)
        {
            TeamName = dr["TeamName"] == DBNull.Value ? "" : (string)dr["TeamName"];
            CityName = dr["CityName"] == DBNull.Value ? "" : (string)dr["CityName"];
            return this;
        }
    }
}
