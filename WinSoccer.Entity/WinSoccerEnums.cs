/*
 * Groups the program's enums as types nested in one class, so code refers to them as
 * WinSoccerEnums.GameResult and so on. Each enum has explicit int values, and code casts stored
 * integers directly to these enums, as AsiaHandicapModel and Company do when reading a row.
 */
using System;

namespace WinSoccer.Entity
{
    [Serializable]
    public class WinSoccerEnums
    {
        public enum SystatCalType : int{
            CustomParam = 0,
            AvgOddsDis = 1,
            SingleOddsDis = 2
        }

        public enum GameResultReferType : int
        {
            GeneralScore = 0,
            AsiaHandicap = 1,
            BigBets = 2
        }

        /// <summary>
        /// The values are fixed numbers, not a sequence: All is 100 and NotStarted is -1. Stored
        /// integers are cast to them directly, so renumbering would change what existing rows mean.
        /// </summary>
        public enum GameResult : int
        {
            Normal = 3,
            Drawn = 1,
            Upset = 0,
            NotStarted = -1,
            All = 100
        }

        public enum GameResultType : int
        {
            Win = 0,
            Lose = 1,
            HomeWin = 2,
            AwayWin = 3,
            HomeLose = 4,
            AwayLose = 5,
            WinDraw = 6,
            LoseDraw = 7,
            HomeWinDraw = 8,
            AwayWinDraw = 9,
            HomeLoseDraw = 10,
            AwayLoseDraw = 11
        }

        /// <summary>
        /// LotteryType starts at 3, not 0, so default(LotteryType) is not a named member.
        /// </summary>
        public enum LotteryType : int
        {
            WinLose = 4,
            HalfFull = 3,
            Goal = 5,
            Single = 6
        }

        public enum CompanyType : int
        {
            EUOdds = 1,
            AH = 2,
            Big = 3
        }
    }
}
