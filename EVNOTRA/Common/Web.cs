using System;
using System.Net;
using System.Text;
using System.Web;

namespace EVNOTRA.Common
{
	/// <summary>
	/// 网络相关
	/// </summary>
	public class Web
	{
		public Web()
		{
		}

		/// <summary>
		/// 当前请求的客户端地址；没有请求时返回 ""，从不返回 null
		/// </summary>
		public static string GetIP()
		{
			try
			{
				HttpContext context = HttpContext.Current;
				if (context == null) return "";
				// This is the direct peer address; forwarding headers are not read.
				string ip = context.Request.UserHostAddress;
				if (ip == null) return "";
				return ip;
			}
			catch (HttpException)
			{
				return "";
			}
		}

		/// <summary>
		/// HTTP GET 取得网页，用 encoding 解码；encoding 为 null 时用响应头的 charset，
		/// 没有则用 Encoding.Default。取不到网页时返回 ""
		/// </summary>
		public static string GetHtmlFromWebClientUrl(string url, Encoding encoding)
		{
			using (WebClient client = new WebClient())
			{
				byte[] data;
				try
				{
					// Only WebException is caught; other errors, such as a malformed URL,
					// propagate.
					data = client.DownloadData(url);
				}
				catch (WebException)
				{
					return "";
				}
				Encoding enc = encoding;
				if (enc == null)
				{
					enc = GetEncodingFromContentType(client.ResponseHeaders == null ? null : client.ResponseHeaders[HttpResponseHeader.ContentType]);
				}
				return enc.GetString(data);
			}
		}

		/// <summary>
		/// 由 Content-Type 的 charset 取编码，没有或不认识时用 Encoding.Default
		/// </summary>
		private static Encoding GetEncodingFromContentType(string contentType)
		{
			if (contentType != null)
			{
				foreach (string part in contentType.Split(';'))
				{
					string p = part.Trim();
					if (p.StartsWith("charset=", StringComparison.OrdinalIgnoreCase))
					{
						try
						{
							// Substring(8) skips "charset="; surrounding quotes are trimmed. An
							// unknown name throws ArgumentException and the scan continues with
							// the next part.
							return Encoding.GetEncoding(p.Substring(8).Trim().Trim('"'));
						}
						catch (ArgumentException)
						{
						}
					}
				}
			}
			return Encoding.Default;
		}
	}
}
