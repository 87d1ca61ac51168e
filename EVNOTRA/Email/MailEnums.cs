using System;

namespace EVNOTRA.Email
{
	/// <summary>
	/// 附件的传输编码，名称原样写入 Content-Transfer-Encoding 头
	/// </summary>
	public enum MailEncoding
	{
		/// <summary>
		/// 附件内容总是按 base64 编码，所以只有这一项
		/// </summary>
		Base64
	}

	/// <summary>
	/// 邮件正文格式
	/// </summary>
	public enum MailFormat
	{
		/// <summary>
		/// 只有一个 text/plain 部分
		/// </summary>
		Text,
		/// <summary>
		/// multipart/alternative，含文本和 HTML 两部分
		/// </summary>
		Html
	}

	/// <summary>
	/// 邮件优先级：数值写入 X-Priority 头（1 高，3 普通，5 低），名称写入 X-MSMail-Priority 头
	/// </summary>
	public enum MailPriority
	{
		High = 1,
		Normal = 3,
		Low = 5
	}
}
