using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
namespace EVNOTRA.Email
{
	/// <summary>
	/// 附件类
	/// </summary>
	public class Attachment
	{
		private string fileName=string.Empty;
		private string contentType="application/octet-stream";
		private MailEncoding contentTransferEncoding = MailEncoding.Base64; 
		private Encoding charsetEncoding=Encoding.Default;
		private long contentLength=0;
		private string contentId=null;
		private string encodedContent=string.Empty;

		#region Constructors
		
		/// <summary>
		/// Exchanges message initialization method
		/// </summary>
		/// <param name="filePath">File path.</param>
		public Attachment(string filePath):this(filePath,String.Empty)
		{}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="filePath">File path.</param>
		/// <param name="contentType">Content type.</param>
		public Attachment(string filePath, string contentType):this(filePath, contentType, MailEncoding.Base64,Encoding.Default)
		{}
		/// <summary>
		/// 构造函数
		/// </summary>
		public Attachment(string filePath, string contentType, MailEncoding mailEncoding):this(filePath, contentType, mailEncoding,Encoding.Default)
		{}
		public Attachment(string filePath, string contentType, Encoding charsetEncoding):this(filePath, contentType, MailEncoding.Base64,charsetEncoding)
		{}
		public Attachment(string filePath, string contentType, MailEncoding mailEncoding, Encoding charsetEncoding)
		{
			if(System.IO.File.Exists(filePath))
			{
				FileInfo fi=new FileInfo(filePath);
				fileName=fi.Name;
				// Only an empty string triggers the registry lookup; a null contentType is stored
				// as it is.
				if(contentType==string.Empty)
				{
					contentType=getMimeType(fi.Extension);
				}
				this.contentType=contentType;
                contentTransferEncoding = mailEncoding;
				this.charsetEncoding=charsetEncoding;
				// The length is the raw file size in bytes, not the length of the Base64 text.
				contentLength=fi.Length;
				// The using block closes the file once it has been encoded, even if encoding
				// throws.
				using(FileStream fs=System.IO.File.OpenRead(filePath))
				{
					encodedContent=MailHelper.SplitString(MailEncoder.ConvertToBase64( fs));
				}
			}
			else
			{
				throw new System.IO.FileNotFoundException();
			}
		}
		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="stream">
		/// 要作为附件发送的文件流。
		/// </param>
		/// <param name="fileName">
		/// 发送的文件名。
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// stream 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment(System.IO.Stream stream,string fileName):this(stream,fileName, "unknown/application",MailEncoding.Base64, Encoding.Default)
		{}
		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="stream">
		/// 要作为附件发送的文件流。
		/// </param>
		/// <param name="fileName">
		/// 发送的文件名。
		/// </param>
		/// <param name="contentType">
		/// 内容类型(如，MIME类型和子类型)。
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// stream 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment(System.IO.Stream stream,string fileName,string contentTye):this(stream,fileName,contentTye,MailEncoding.Base64,Encoding.Default)
		{}

		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="stream">
		/// 要作为附件发送的文件流。
		/// </param>
		/// <param name="fileName">
		/// 发送的文件名。
		/// </param>
		/// <param name="contentType">
		/// 内容类型(如，MIME类型和子类型)。
		/// </param>
		/// <param name="contentTransferEncoding">
		/// 文件邮件传输内容的编码方式。
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// stream 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment(System.IO.Stream stream,string fileName,string contentTye,MailEncoding contentTransferEncoding):this(stream,fileName,contentTye,contentTransferEncoding,Encoding.Default)
		{}
		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="stream">
		/// 要作为附件发送的文件流。
		/// </param>
		/// <param name="fileName">
		/// 发送的文件名。
		/// </param>
		/// <param name="contentType">
		/// 内容类型(如，MIME类型和子类型)。
		/// </param>
		/// <param name="contentTransferEncoding">
		/// 文件邮件传输内容的编码方式。
		/// </param>
		/// <param name="charsetEncoding">
		/// 文件邮件传输内容的字符编码。
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// stream 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment(System.IO.Stream stream,string fileName,string contentTye,MailEncoding contentTransferEncoding,Encoding charsetEncoding)
		{
			try
			{
				this.fileName=fileName;
				this.contentType=contentTye;
				this.contentTransferEncoding=contentTransferEncoding;
				this.charsetEncoding=charsetEncoding;
				// The stream must support Length, or a NotSupportedException is thrown. It is read
				// but never closed here, so the caller keeps ownership.
				this.contentLength=(int)stream.Length;
				this.encodedContent=MailHelper.SplitString(MailEncoder.ConvertToBase64( stream));
			}
			catch( ArgumentNullException )
			{
				throw new Exception("Attachment file does not exist or path is incorrect.");
			}
		}
		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="encodedContent">
		/// 编码后的字符串。
		/// </param>
		/// <param name="fileName">
		/// 文件邮件传输内容的名称。
		/// </param>
		/// <param name="contentType">
		/// 内容类型(如，MIME类型和子类型)。
		/// </param>
		/// <param name="needSplit">
		/// 是否切割字符串
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// encodedContent 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment( string encodedContent, string fileName, string contentTye, bool needSplit)
			:this(encodedContent,fileName, contentTye,MailEncoding.Base64,Encoding.Default,needSplit)
		{}
		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="encodedContent">
		/// 编码后的字符串。
		/// </param>
		/// <param name="fileName">
		/// 文件邮件传输内容的名称。
		/// </param>
		/// <param name="contentType">
		/// 内容类型(如，MIME类型和子类型)。
		/// </param>
		/// <param name="contentTransferEncoding">
		/// 文件邮件传输内容的编码方式。
		/// </param>
		/// <param name="needSplit">
		/// 是否切割字符串
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// encodedContent 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment( string encodedContent, string fileName, string contentTye, MailEncoding contentTransferEncoding, bool needSplit)
			:this(encodedContent,fileName, contentTye,contentTransferEncoding,Encoding.Default,needSplit)
		{}
		/// <summary>
		/// 实例化Attachment的新实例。
		/// </summary>
		/// <param name="encodedContent">
		/// 编码后的字符串。
		/// </param>
		/// <param name="fileName">
		/// 文件邮件传输内容的名称。
		/// </param>
		/// <param name="contentType">
		/// 内容类型(如，MIME类型和子类型)。
		/// </param>
		/// <param name="contentTransferEncoding">
		/// 文件邮件传输内容的编码方式。
		/// </param>
		/// <param name="charsetEncoding">
		/// 文件邮件传输内容的字符编码。
		/// </param>
		/// <param name="needSplit">
		/// 是否切割字符串
		/// </param>
		/// <exception cref="System.ArgumentNullException" caption="ArgumentNullException" >
		/// encodedContent 为空引用（在 Visual Basic 中为 Nothing）。
		/// </exception>
		public Attachment( string encodedContent, string fileName, string contentTye, MailEncoding contentTransferEncoding, Encoding charsetEncoding, bool needSplit)
		{
			// This constructor never sets contentLength, so ContentLength stays 0 for content
			// supplied already encoded.
			this.fileName=fileName;
			this.contentType=contentTye;
			this.contentTransferEncoding=contentTransferEncoding;
			this.charsetEncoding=charsetEncoding;
			// With needSplit false the string is stored verbatim, so the caller must supply it
			// already line-split.
			if( needSplit )
				this.encodedContent=MailHelper.SplitString( encodedContent );
			else
				this.encodedContent=encodedContent;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets or sets file nme.
		/// </summary>
		public string FileName
		{
			get
			{ 
				return fileName; 
			}
			set
			{ 
				// Null is rejected here, though the constructors assign fileName without this
				// check.
				if(value!=null)
				{
					fileName=value;	
				}
				else
				{
					throw new ArgumentNullException();
				}
			}
		}
		/// <summary>
		/// Gets or sets content type.
		/// </summary>
		public string ContentType
		{
			get
			{
				return contentType;
			}
			set
			{
				contentType=value;
			}
		}
		/// <summary>
		/// Gets or sets content transfer encoding.
		/// </summary>
		public MailEncoding ContentTransferEncoding
		{
			get
			{
				return contentTransferEncoding;
			}
			set
			{
				contentTransferEncoding=value;
			}
		}
		/// <summary>
		/// Gets or sets charset encoding.
		/// </summary>
		public Encoding CharsetEncoding
		{
			get
			{
				return charsetEncoding;
			}
			set
			{
				charsetEncoding=value;
			}
		}
		/// <summary>
		/// Gets content length.
		/// </summary>
		public long ContentLength
		{
			get
			{
				return contentLength;
			}
		}
		/// <summary>
		/// Gets or sets content id.
		/// </summary>
		public string ContentId
		{
			get
			{ 
				return contentId; 
			}
			set
			{ 
				contentId=value;
			}
		}
		/// <summary>
		/// 读取附件进入字符串
		/// </summary>
		public string EncodedContent
		{
			get{return encodedContent;}
			set{encodedContent=value;}
		}
		#endregion
		#region METHOD 
		/// <summary>
		/// 得到文件类型
		/// </summary>
		private string getMimeType(string fileExtension)
		{
			try
			{
				// fi.Extension includes the leading dot, e.g. ".png", which is the form the key
				// under HKEY_CLASSES_ROOT takes. This lookup depends on the Windows registry.
				RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(fileExtension);
				// A missing key or value ends in the catch below, which gives the octet-stream
				// fallback.
				string contentType = (string)regKey.GetValue("Content Type");
				if(contentType.ToString() != null)
					return contentType.ToString();
				else
					return "application/octet-stream";
			}
			catch(Exception)
			{
				return "application/octet-stream";
			}
		}
		#endregion
		#region Exchanges_Mail_Message_Component


		internal string ToMime()
		{
			StringBuilder mime = new StringBuilder();
			// The "\r\n\t" continues the Content-Type header onto a folded line.
			mime.Append("Content-Type: " + this.ContentType + ";\r\n\tname=\"" + this.FileName + "\"" + "\r\n");
			// The enum member name is written as the header value, so renaming a MailEncoding
			// member changes the header.
			mime.Append("Content-Transfer-Encoding: " + this.ContentTransferEncoding.ToString() + "\r\n");

			// A non-empty ContentId makes the part an inline resource referenced by Content-ID,
			// with no Content-Disposition.
			if(this.contentId!=null && this.contentId!=string.Empty)
			{
				mime.Append("Content-ID: <" + this.contentId + ">\r\n\r\n");
			}
			else
			{
				mime.Append("Content-Disposition: attachment;\r\n\tfilename=\"" + this.FileName + "\"\r\n\r\n");
			}

			// Both branches end the headers with a blank line, so the body starts right here.
			mime.Append(this.EncodedContent);
			return mime.ToString();
		}
		#endregion
	}
}
