/*
 * Static date helpers: a month-length lookup that parses a built date string and steps to the next
 * month, a check that an object converts to DateTime, an inclusive range test, and two
 * current-time string formatters. The methods share no state and can be called in any order.
 */
using System;

namespace EVNOTRA.Common
{
    public class DateTimeLib
    {



        /// <summary>
        /// 返回某月的最后一天
        /// </summary>
        /// <param name="year">年份值</param>
        /// <param name="month">月份的值</param>
        /// <returns>如果输入有错误就返回0</returns>
        public static int GetTheDayNumOfMonth(int year, int month)
        {
            // The text is parsed by Convert.ToDateTime under the current culture, so an impossible
            // month such as 13 throws and the method returns 0.
            string yearmonth = year.ToString() + "-" + month.ToString() + "-1";

            DateTime impFirst;

            try
            {
                 impFirst = System.Convert.ToDateTime(yearmonth);
            }
            catch
            {
                return 0;
            }
            // Stepping to the first day of the next month and going back one day yields this
            // month's last day, e.g. 29 for February of a leap year.
            DateTime dateNext1 = impFirst.AddMonths(1);

            DateTime dateNextFirst = System.Convert.ToDateTime(dateNext1.Year.ToString() + "-" + dateNext1.Month.ToString() + "-1");

            DateTime dateMonthFinal = dateNextFirst.AddDays(-1);

            return dateMonthFinal.Day;
        }

        /// <summary>
        /// 检查对象是否是一个日期时间型的值
        /// </summary>
        /// <param name="datetime">要检查的对象</param>
        /// <returns>如果是日期型的值返回true，不是返回false</returns>
        public static bool CheckIsDateTime(object datetime)
        {
            // Null returns false; any other value counts as a date only if Convert.ToDateTime
            // accepts it without throwing.
            if (datetime == null)
            {
                return false;
            }
            else
            {
                try
                {
                    DateTime dt = Convert.ToDateTime(datetime);
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 检测DateTime类型数据是否在某个时间段内
        /// </summary>
        /// <param name="CurrentDate">要检测的DateTime</param>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <returns>在返回true不在返回false</returns>
        public static bool CheckDateTimeIsBetweenTwoData(DateTime CurrentDate, DateTime StartTime, DateTime EndTime)
        {
            // Both bounds are inclusive; if StartTime is later than EndTime no value can pass both
            // checks, so the result is false.
            if (CurrentDate.CompareTo(StartTime) < 0)
            {
                return false;
            }
            if (CurrentDate.CompareTo(EndTime) > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 按指定格式返回时间
        /// </summary>
        /// <returns>指定格式的现在时间字符串</returns>
        public static string GetTodayString()
        {
            // Month and day are appended without zero-padding.
            return DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
        }


        public static string GetNowString()
        {
            // Seventeen digits, down to milliseconds.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

    }
}
