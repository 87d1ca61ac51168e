using System;
using System.Globalization;
using System.Web;

namespace EVNOTRA.Common
{
	/// <summary>
	/// 数据格式转换：null、DBNull 和无法转换的值都得默认值
	/// </summary>
	public class DataFormat
	{
		/// <summary>
		/// 空日期 1900-01-01（SQL Server 的 datetime 可接受）
		/// </summary>
		private static readonly DateTime EmptyDateTime = new DateTime(1900, 1, 1);

		public DataFormat()
		{
		}

		/// <summary>
		/// 转为整数，无法转换得 0；枚举取其值
		/// </summary>
		public static int FormatInt32(object obj)
		{
			return FormatInt32(obj, 0);
		}

		/// <summary>
		/// 转为整数，无法转换得 defaultValue；枚举取其值
		/// </summary>
		public static int FormatInt32(object obj, int defaultValue)
		{
			if (obj == null || obj is DBNull) return defaultValue;
			string str = obj as string;
			if (str != null)
			{
				int result;
				// Strings parse with the invariant culture and Integer style: " 12 " gives 12,
				// while "1,000" and "12.5" give the default. Other types go through Convert, where
				// out-of-range values give the default.
				if (int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				return defaultValue;
			}
			try
			{
				return Convert.ToInt32(obj, CultureInfo.InvariantCulture);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// 转为字符串，null、DBNull 得 ""
		/// </summary>
		public static string FormatString(object obj)
		{
			return FormatString(obj, "");
		}

		/// <summary>
		/// 转为字符串，null、DBNull 得 defaultValue
		/// </summary>
		public static string FormatString(object obj, string defaultValue)
		{
			if (obj == null || obj is DBNull) return defaultValue;
			return obj.ToString();
		}

		/// <summary>
		/// 转为日期；null、DBNull、DateTime.MinValue 和无法转换的值得 1900-01-01
		/// </summary>
		public static DateTime FormatDateTime(object obj)
		{
			if (obj == null || obj is DBNull) return EmptyDateTime;
			if (obj is DateTime)
			{
				DateTime date = (DateTime)obj;
				if (date == DateTime.MinValue) return EmptyDateTime;
				return date;
			}
			DateTime result;
			string str = obj as string;
			if (str != null)
			{
				// Strings parse with the current culture, unlike the invariant Convert below. A
				// parse yielding MinValue also maps to the empty date.
				if (DateTime.TryParse(str.Trim(), out result) && result != DateTime.MinValue)
				{
					return result;
				}
				return EmptyDateTime;
			}
			try
			{
				result = Convert.ToDateTime(obj, CultureInfo.InvariantCulture);
				if (result == DateTime.MinValue) return EmptyDateTime;
				return result;
			}
			catch
			{
				return EmptyDateTime;
			}
		}

		/// <summary>
		/// 转为双精度数，无法转换得 0
		/// </summary>
		public static double Formatdouble(object obj)
		{
			if (obj == null || obj is DBNull) return 0;
			string str = obj as string;
			if (str != null)
			{
				double result;
				// Thousands separators are allowed, so "1,234.5" gives 1234.5.
				if (double.TryParse(str.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				return 0;
			}
			try
			{
				return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// 显示为 yyyy-MM-dd；1900 年及以前（空日期）显示 ""
		/// </summary>
		public static string ShowDataTimeyyyyMMddHide1900(DateTime date)
		{
			// Any date in 1900 or earlier is hidden, not only the empty date itself.
			if (date.Year <= 1900) return "";
			return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// URL 解码（UTF-8），null 得 ""
		/// </summary>
		public static string UrlDecode(string str)
		{
			if (str == null) return "";
			return HttpUtility.UrlDecode(str);
		}
	}
}
