/*
 * Reads values from the appSettings section through ConfigurationSettings and returns them as a
 * string, bool, decimal or int. Each typed reader falls back to false or 0 when the key is
 * missing, empty or not in a parsable format.
 */
using System;
using System.Configuration;

namespace EVNOTRA.Dictionary
{
	public sealed  class ConfigHelper
	{
		/// <summary>
		/// 得到web.config里配置项的字符串。
		/// </summary>
		/// <param name="key">在web.config中关键字</param>
		public static string GetConfigString(string key)
		{
			return GetConfigString(key,"");
		}
		
		/// <summary>
		/// 得到web.config里配置项的字符串。
		/// </summary>
		/// <param name="key">在web.config中关键字</param>
		public static string GetConfigString(string key,string DefaultValue)
		{
			// A missing key and a key set to an empty string both give DefaultValue, so the
			// one-argument overload returns an empty string in either case.
			if(ConfigurationSettings.AppSettings[key]!=null &&  ConfigurationSettings.AppSettings[key].ToString().Length!=0)
			{
				return ConfigurationSettings.AppSettings[key].ToString();
			}
			else
			{
				return DefaultValue;
			}
		}
		
		/// <summary>
		/// 得到AppSettings中的配置Bool信息
		/// </summary>
		public static bool GetConfigBool(string key)
		{
			bool result = false;
			string cfgVal = GetConfigString(key);
			if (null != cfgVal && string.Empty != cfgVal)
			{
				// A FormatException leaves result false; bool.Parse accepts true or false in any
				// letter case.
				try
				{
					result = bool.Parse(cfgVal);
				}					
				catch(FormatException)
				{

				}
			}

			return result;
		}
		
		/// <summary>
		/// 得到AppSettings中的配置Decimal信息
		/// </summary>
		public static decimal GetConfigDecimal(string key)
		{
			decimal result = 0;
			string cfgVal = GetConfigString(key);
			if (null != cfgVal && string.Empty != cfgVal)
			{
				try
				{
					result = decimal.Parse(cfgVal);
				}					
				catch(FormatException)
				{
					
				}
			}

			return result;
		}
		
		/// <summary>
		/// 得到AppSettings中的配置int信息
		/// </summary>
		public static int GetConfigInt(string key)
		{
			int result = 0;
			string cfgVal = GetConfigString(key);
			if (null != cfgVal && string.Empty != cfgVal)
			{
				try
				{
					// Text that is not an integer gives 0, but a number outside the int range
					// raises an OverflowException, which is not caught here.
					result = int.Parse(cfgVal);
				}					
				catch(FormatException)
				{

				}
			}

			return result;
		}

	}
}
