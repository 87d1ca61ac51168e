/*
 * Holds shared SMTP constants and two string helpers for a mail sender. The const strings are
 * three-digit SMTP reply codes. The static readonly fields carry the timeout, buffer size and
 * retry settings plus a version string. SplitString wraps encoded text into CRLF-terminated lines,
 * and IsAscii reports whether every character is in the 7-bit range.
 */
using System;
using System.Text;
namespace EVNOTRA.Email
{
    internal sealed class MailHelper
    {
        internal const string SYSTEM_STATUS = "211";
        internal const string HELP_MSG = "214";
        internal const string HELO_REPLY = "220";
        internal const string QUIT = "221";
        internal const string AUTH_SUCCESSFUL = "235";
        internal const string OK = "250";
        internal const string NOT_LOCAL_WILL_FORWARD = "251";
        internal const string SERVER_CHALLENGE = "334";
        internal const string START_INPUT = "354";
        internal const string SERVICE_NOT_AVAILABLE = "421";
        internal const string MAILBOX_BUSY = "450";
        internal const string ERROR_PROCESSING = "451";
        internal const string INSUFFICIENT_STORAGE = "452";
        internal const string UNKNOWN = "500";
        internal const string SYNTAX_ERROR = "501";
        internal const string CMD_NOT_IMPLEMENTED = "502";
        internal const string BAD_SEQUENCE = "503";
        internal const string NOT_IMPLEMENTED = "504";
        internal const string SECURITY_ERROR = "505";
        internal const string AUTHENTICATION_REQUIRED = "530";
        internal const string ACTION_NOT_TAKEN = "550";
        internal const string NOT_LOCAL_PLEASE_FORWARD = "551";
        internal const string EXCEEDED_STORAGE_ALLOWANCE = "552";
        internal const string MAILBOX_NAME_NOT_ALLOWED = "553";
        internal const string TRANSACTION_FAILED = "554";

        internal static readonly int sendTimeout = 50000;
        internal static readonly int recieveTimeout = 50000;
        internal static readonly int receiveBufferSize = 1024;
        internal static readonly int sendBufferSize = 1024;
        internal static readonly int connectRetries = 3;

        /// <summary>
        /// This value is built once at type initialization: the assembly name is loaded from the
        /// executing assembly's file location and its version is appended.
        /// </summary>
        internal static readonly string productVersionInfo =
            "SampleMailer, Version: " + System.Reflection.AssemblyName.GetAssemblyName(System.Reflection.Assembly.GetExecutingAssembly().Location).Version.ToString();

        /// <summary>
        /// 格式化加密后要发送的数据。
        /// </summary>
        /// <param name="encodedString">已编码的字符串。</param>
        /// <returns>一个格式化后的字符串。</returns>
        internal static string SplitString(string encodedString)
        {
            StringBuilder result = new StringBuilder();

            // Cuts the text into lines of at most 76 characters, the MIME line limit for base64
            // text, and ends each line with CRLF. For 160 characters the lines are 76, 76 and 8
            // long. Exactly 76 characters give one line, and an empty string gives an empty
            // result.
            int length = encodedString.Length;
            int counter = 0;
            while (counter < length)
            {
                if ((length - counter) > 76)
                    result.Append(encodedString.Substring(counter, 76) + "\r\n");
                else
                    result.Append(encodedString.Substring(counter, encodedString.Length - counter) + "\r\n");
                counter = counter + 76;
            }

            return result.ToString();
        }

        /// <summary>
        /// 判断一个字符串是否是ASCII码
        /// </summary>
        internal static bool IsAscii(string s)
        {
            char[] ch = s.ToCharArray();
            for (int i = 0; i < s.Length; i++)
            {
                char c = ch[i];
                // Any character code above 127 returns false at once, and an empty string returns
                // true.
                if (Convert.ToInt32(c) > 127) return false;
            }
            return true;
        }
    }
}
