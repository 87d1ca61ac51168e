/*
 * Turns a dotted IPv4 address into its decimal number, returned as text.
 */
using System;
using System.Data.SqlClient;


namespace EVNOTRA.IP
{
    /// <summary>
    /// IPattribution 的摘要说明
    /// </summary>
    public class Convert
    {
        /// <summary>
        /// 通过IP地址得到IP地址转换的10进制数
        /// </summary>
        /// <param name="ip">输入待转换的IP地址</param>
        /// <returns>输出IP地址转换的10进制数，以string类型返回</returns>
        public static string ConvertIpToNumString(string ip)
        {
            string[] IP = ip.Split('.');
            long EXIP = ((long.Parse(IP[0]) * 256 + int.Parse(IP[1])) * 256 + int.Parse(IP[2])) * 256 + int.Parse(IP[3]);
            return EXIP.ToString();
        }
    
    }
 

}
