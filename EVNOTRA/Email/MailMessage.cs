/*
 * Renders a mail message as the raw text of an RFC 822 header followed by a MIME body. ToString
 * writes the header lines and then calls GetMessageBody, which nests up to three multipart layers.
 * The outer multipart/mixed layer appears only when there are attachments, multipart/related only
 * when there are related images, and multipart/alternative only when BodyFormat is not Text. Each
 * layer ends by calling the next one inward, and the innermost is GetBaseMessageBody, which writes
 * one text/plain or text/html part. The three boundary strings are fixed when the message is
 * constructed, so every rendering of one instance reuses the same markers.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;


namespace EVNOTRA.Email
{
	/// <summary>
	/// Message just what it means.
	/// </summary>
	[Serializable()]
	public sealed class MailMessage
	{
        // ctors

		public MailMessage()
		{
			// Gives every collection, string and option a non-null starting value, so the
			// rendering methods can read Count and compare strings without null checks.
			// fromAddress is not set here, and ToString calls FromAddress.ToString(), so
			// FromAddress must be assigned before the message is rendered.
			returnAddress	= new EmailAddress( String.Empty );
			toAddresses		= new EmailAddressCollection();
			ccAddresses		= new EmailAddressCollection();
			bccAddresses	= new EmailAddressCollection();
			subject			= String.Empty;
			body			= String.Empty;
			// The charset written into each part and the encoding used for base64 both come from
			// this value, the platform default, unless BodyEncoding is changed later.
			bodyEncoding	= System.Text.Encoding.Default;
			bodyFormat		= MailFormat.Text;
			priority		= MailPriority.Normal;
			attachments		= new AttachmentCollection();
			relatedImages	= new RelatedImageCollection();
			notification	= false;
			headers			= new Hashtable();

			// Each boundary is "NextPart." followed by two numbers separated by a dot. Each number
			// comes from a new Random seeded with the low 32 bits of a tick count, its bitwise
			// complement, or a tick count one or two days ahead. The unchecked cast discards the
			// high bits instead of throwing on overflow.
			mixedBoundary	=	   "NextPart." 
								   + Convert.ToString( new Random( unchecked( (int)DateTime.Now.Ticks ) ).Next() )
								   + "."
								   + Convert.ToString( new Random( unchecked( (int)~DateTime.Now.Ticks ) ).Next() );

			relatedBoundary	=	   "NextPart." 
								   + Convert.ToString( new Random( unchecked( (int)~DateTime.Now.AddDays(2).Ticks ) ).Next() )
								   + "."
								   + Convert.ToString( new Random( unchecked( (int)DateTime.Now.AddDays(1).Ticks ) ).Next() );

			altBoundary		=	   "NextPart."
								   + Convert.ToString( new Random( unchecked( (int)~DateTime.Now.AddDays(1).Ticks ) ).Next() )
								   + "."
								   + Convert.ToString( new Random( unchecked( (int)DateTime.Now.AddDays(1).Ticks ) ).Next() );
		}

		/// <summary>
		/// Applies the same defaults and boundaries as the parameterless constructor, then sets the
		/// sender, a single To recipient, the subject and the body. Unlike that constructor,
		/// FromAddress is set, so the message can be rendered straight away.
		/// </summary>
		public MailMessage(
			string fromAddress,
			string toAddress,
			string subject,
			string messageText)
		{
			returnAddress			= new EmailAddress( String.Empty );
			toAddresses				= new EmailAddressCollection();
			ccAddresses				= new EmailAddressCollection();
			bccAddresses			= new EmailAddressCollection();
			this.subject			= String.Empty;
			body					= String.Empty;
			bodyEncoding			= System.Text.Encoding.Default;
			bodyFormat				= MailFormat.Text;
			priority				= MailPriority.Normal;
			attachments				= new AttachmentCollection();
			relatedImages			= new RelatedImageCollection();
			notification			= false;
			headers					= new Hashtable();
		
			mixedBoundary	=	   "NextPart." 
								   + Convert.ToString( new Random( unchecked( (int) DateTime.Now.Ticks ) ).Next() )
								   + "."
								   + Convert.ToString( new Random( unchecked( (int) ~DateTime.Now.Ticks ) ).Next() );

			relatedBoundary	=	   "NextPart." 
								   + Convert.ToString( new Random( unchecked( (int) ~DateTime.Now.AddDays(2).Ticks ) ).Next() )
								   + "."
								   + Convert.ToString( new Random( unchecked( (int) DateTime.Now.AddDays(1).Ticks ) ).Next() );

			altBoundary		=	   "NextPart."
								   + Convert.ToString( new Random( unchecked( (int) ~DateTime.Now.AddDays(1).Ticks ) ).Next() )
								   + "."
								   + Convert.ToString( new Random( unchecked( (int) DateTime.Now.AddDays(1).Ticks ) ).Next() );
		
			this.fromAddress		= new EmailAddress( fromAddress );
			toAddresses.Add( new EmailAddress( toAddress ) );
			this.subject			= subject;
			body					= messageText;
		}


        // stuff

		public EmailAddress FromAddress
		{
			set
			{
				fromAddress = value;
			}
			get
			{
				return fromAddress;
			}
		}

		public EmailAddress ReturnAddress
		{
			set
			{
				returnAddress = value;
			}
			get
			{
				// An empty or null return address falls back to the sender. The fallback is
				// written into the field, so it keeps pointing at that sender object even if
				// FromAddress is replaced later.
				if( returnAddress.Email == null || returnAddress.Email == String.Empty ) returnAddress = fromAddress;
				return returnAddress;
			}
		}

		public EmailAddressCollection ToAddresses
		{
			set
			{
				toAddresses = value;
			}
			get
			{
				return toAddresses;
			}
		}

		public EmailAddressCollection CcAddresses
		{
			set
			{
				ccAddresses = value;
			}
			get
			{
				return ccAddresses;
			}
		}

		public EmailAddressCollection BccAddresses
		{
			set
			{
				bccAddresses = value;
			}
			get
			{
				return bccAddresses;
			}
		}

		public string Subject
		{
			set
			{
				subject = value;
			}
			get
			{
				return subject;
			}
		}

		public string Body
		{
			set
			{
				body = value;
			}
			get
			{
				return body;
			}
		}

		public Encoding BodyEncoding
		{
			set
			{
				bodyEncoding = value;
			}
			get
			{
				return bodyEncoding;
			}
		}

		public MailFormat BodyFormat
		{
			set
			{
				bodyFormat = value;
			}
			get
			{
				return bodyFormat;
			}
		}

		public MailPriority Priority
		{
			set
			{
				priority = value;
			}
			get
			{
				return priority;
			}
		}

		public AttachmentCollection Attachments
		{
			set
			{
				attachments = value;
			}
			get
			{
				return attachments;
			}
		}

		public RelatedImageCollection RelatedImages
		{
			set
			{
				relatedImages = value;
			}
			get
			{
				return relatedImages;
			}
		}

		public Hashtable Headers
		{
			set
			{
				headers = value;
			}
			get
			{
				return headers;
			}
		}

		public bool Notification
		{
			set
			{
				notification = value;
			}
			get
			{
				return notification;
			}
		}

		public String UrlContentBase
		{
			set
			{
				urlContentBase = value;
			}
			get
			{
				return urlContentBase;
			}
		}

		public String UrlContentLocation
		{
			set
			{
				urlContentLocation = value;
			}
			get
			{
				return urlContentLocation;
			}
		}

		public override String ToString()
		{
			StringBuilder mail = new StringBuilder();

			// Creating minimal RFC 822 header.
			mail.Append( "Return-Path: "    + ReturnAddress.ToString()		+ "\r\n" );
			mail.Append( "Reply-To: "       + ReturnAddress.ToString()		+ "\r\n" );
			mail.Append( "From: "           + FromAddress.ToString()		+ "\r\n" );

			if( ToAddresses.Count > 0 )			mail.Append( "To: "  + ToAddresses.ToString() + "\r\n" );

			if( CcAddresses.Count > 0 )			mail.Append( "Cc: "  + CcAddresses.ToString() + "\r\n" );

			if( Notification == true )		{		mail.Append( "Disposition-Notification-To: " + ReturnAddress.ToString() + "\r\n" );}
		 
			// The subject line is written only when the subject is non-empty. It is passed through
			// MailEncoder with the body encoding, so non-ASCII subjects share the body's charset.
			if( Subject != String.Empty ) 
			{
				string subject = MailEncoder.ConvertHeaderToBase64(this.Subject, this.BodyEncoding);
				mail.Append( "Subject: "	+ subject +"\r\n");
			}

			// The "r" pattern always ends in "GMT". That suffix is replaced with the local offset
			// from "zz" plus "00", so an offset of +08 gives "+0800 (CST)". The CRLF that ends
			// this header line comes only from inside the replacement string.
			mail.Append("Date: "			+ DateTime.Now.ToString("r").Replace("GMT", DateTime.Now.ToString("zz")+"00 (CST)\r\n"));
			// The message id is built from the current time in file-time ticks, so two messages
			// rendered in the same tick get the same id.
			mail.Append("Message-Id: <"     + DateTime.Now.ToFileTime()+"@mailhost.example>\r\n");  
			// X-Priority gets the enum's numeric value through GetHashCode, which for an int-based
			// enum is that value. The X-MSMail-Priority line writes the enum name instead.
			mail.Append("X-Priority: "		+ Priority.GetHashCode()	+"\r\n");
			mail.Append("X-MSMail-Priority: : " + Priority			+"\r\n");
			mail.Append("X-Mailer: "		+ MailHelper.productVersionInfo +"\r\n");  
			// Headers the caller added to the Headers table, one "name: value" line each.
			foreach( DictionaryEntry header in Headers )	mail.Append( header.Key + ": " + header.Value + "\r\n" );
			// MIME-Version is the last header line; GetMessageBody then continues the same header
			// block with the outermost Content-Type.
			mail.Append("MIME-Version: 1.0\r\n");
			mail.Append(GetMessageBody());
			return mail.ToString();
		}

		// internal methods

		private string GetMessageBody()
		{
			// Example: an HTML body with one attachment and no related images renders as
			// multipart/mixed holding multipart/alternative (plain and HTML parts) followed by the
			// attachment part.
			StringBuilder h = new StringBuilder();

			// The preamble sentence and the opening boundary are written only when the mixed layer
			// exists. Without attachments, the inner layer's Content-Type line becomes the
			// message's own Content-Type.
			if( attachments.Count > 0 ) 
			{
				h.Append("Content-Type: multipart/mixed;");
				h.Append("boundary=\"" + mixedBoundary + "\"");
				h.Append("\r\n\r\nThis is a multi-part message in MIME format.");
				h.Append("\r\n\r\n--" + mixedBoundary + "\r\n" );
			}

			h.Append( GetInnerMessageBody() );

			if( attachments.Count > 0 ) 
			{
				foreach( Attachment a in attachments ) 
				{
					h.Append("\r\n\r\n--"+ mixedBoundary+"\r\n");
					h.Append( a.ToMime() );
				}
				// The closing marker ends with "--" after the boundary, which ends the mixed
				// multipart; the related and alternative layers close the same way.
				h.Append("\r\n\r\n--" + mixedBoundary + "--\r\n" );
			}
			return h.ToString();
		}

		private string GetInnerMessageBody() 
		{
			StringBuilder h = new StringBuilder();

			// Related images wrap the readable body in multipart/related. Each image is appended
			// as its own part after the body, using the same ToMime call that attachments use.
			if( relatedImages.Count > 0 ) 
			{
				h.Append("Content-Type: multipart/related;");
				h.Append("boundary=\"" + relatedBoundary + "\"" );
				h.Append("\r\n\r\n--" + relatedBoundary +"\r\n");
			}

			h.Append( GetReadableMessageBody( ) );

			if( relatedImages.Count > 0 ) 
			{
				foreach( Attachment a in relatedImages ) 
				{
					h.Append("\r\n\r\n--"+ relatedBoundary+"\r\n");
					h.Append( a.ToMime() );
				}
				h.Append("\r\n\r\n--"+relatedBoundary+"--" + "\r\n" ); 
			}
			return h.ToString();
		}

		private string GetReadableMessageBody()
		{
			StringBuilder body=new StringBuilder();
			// Any format other than Text is rendered as a multipart/alternative pair rather than
			// as a single HTML part.
			if( bodyFormat == MailFormat.Text ) 
			{
				body.Append( GetTextMessageBody ( this.body ) );
			} 
			else 
			{
				body.Append( GetAltMessageBody( this.body ) );
			}
			return body.ToString();
		}

		private string GetAltMessageBody( string messageBody ) 
		{
			StringBuilder body = new StringBuilder();

			body.Append("Content-Type: multipart/alternative;");
			body.Append("boundary=\"" + altBoundary + "\"");
			// The preamble sentence is added here only when there are no attachments. With
			// attachments, the mixed layer has already written one.
			if( Attachments.Count == 0 ) body.Append("\r\n\r\nThis is a multi-part message in MIME format.");
			body.Append("\r\n\r\n--" + altBoundary + "\r\n");
			// The plain-text alternative is the body with every tag removed by a lazy match that
			// can span newlines, each tag becoming one space. For example, "<b>Hi</b>" becomes "
			// Hi ". Entities such as &amp; are left unchanged.
			body.Append( GetTextMessageBody( Regex.Replace( messageBody, "<(.|\n)+?>", " ", RegexOptions.IgnoreCase ) ) );
			body.Append("\r\n\r\n--" + altBoundary + "\r\n" );
			body.Append( GetHtmlMessageBody ( messageBody ) );
			body.Append("\r\n\r\n--" + altBoundary + "--\r\n" );
			return body.ToString(); 
		}

		private string GetTextMessageBody( string messageBody )
		{
			return GetBaseMessageBody( messageBody, "text/plain");
		}

		private string GetHtmlMessageBody( string messageBody )
		{
			return GetBaseMessageBody( messageBody, "text/html");
		}

		private string GetBaseMessageBody( string messageBody, string contentType )
		{
			StringBuilder body = new StringBuilder();

			// The charset parameter is the encoding's BodyName and is continued onto a second,
			// tab-indented header line.
			body.Append("Content-Type: "+ contentType +";\r\n\tcharset=\""+ bodyEncoding.BodyName + "\"\r\n" );
			// A body that is all ASCII is written as-is under 7bit. Any other body is encoded with
			// bodyEncoding, converted to base64, and passed through MailHelper.SplitString before
			// being appended.
			if( !MailHelper.IsAscii( messageBody ) )
			{
				body.Append("Content-Transfer-Encoding: base64\r\n\r\n");
				body.Append( MailHelper.SplitString( MailEncoder.ConvertToBase64( messageBody, bodyEncoding ) ) );
			} 
			else 
			{
				body.Append("Content-Transfer-Encoding: 7bit\r\n\r\n");
				body.Append( messageBody );
			}

			return body.ToString();
		}
		
	#region Private Members
		private	 EmailAddress					fromAddress;
		private	 EmailAddress					returnAddress;
		private	 EmailAddressCollection			toAddresses;
		private	 EmailAddressCollection			ccAddresses;
		private	 EmailAddressCollection			bccAddresses;
		private	 string							subject;
		private	 string							body;
		private	 Encoding						bodyEncoding;
		private	 MailFormat						bodyFormat;
		private	 MailPriority					priority;
		private	 AttachmentCollection			attachments;
		private	 RelatedImageCollection			relatedImages;
		private	 bool							notification;
		private  Hashtable						headers;
		private  String							urlContentBase;
		private  String							urlContentLocation;

		/// <summary>
		/// The three boundaries are set once per instance by the constructors and read by the
		/// mixed, related and alternative layers respectively.
		/// </summary>
		private string							mixedBoundary;
		private string							relatedBoundary;
		private string							altBoundary;
	#endregion
	}
}
