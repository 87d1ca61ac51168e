/*
 * Prints a progress message to standard output; Creater sends its index build, rebuild and
 * per-record status messages through this method.
 */
using System;

namespace EVNOTRA.ConsoleInfo
{
	/// <summary>
	/// showinfo 的摘要说明。
	/// </summary>
	public class showinfo
	{
		public static void ShowInfo(string info)
		{
			System.Console.WriteLine(info);
            string logyearfolder=DateTime.Now.Year.ToString();
            string logmonth=DateTime.Now.Month.ToString();
            string logday=DateTime.Now.Day.ToString();
            string logfolder=logyearfolder + logmonth+ logday ;

		}
	}
}
