using System;
using System.Net;
using System.Collections;
using System.Net.Sockets;

namespace EVNOTRA.Email
{
	// asp.net 发送mail类
    /// <summary>
	/// Summary description for SmtpMail.
	/// </summary>
	public class SmtpMail
	{
		private SmtpServer smtpServer;
		private TcpClient tcpClient = new TcpClient();
		private NetworkStream netStream;

		/// <summary>
		/// constructor of SmtpMail
		/// </summary>
		public SmtpMail()
		{
			smtpServer = new SmtpServer();
		}

		/// <summary>
		/// constructor of SmtpMail
		/// </summary>
		/// <param name="smtpServer">parameter of SmtpServer object</param>
		public SmtpMail(SmtpServer smtpServer)
		{
			this.smtpServer = smtpServer;
		}

		/// <summary>
		/// read/write property SmtpServer
		/// </summary>
		public SmtpServer SmtpServer
		{
			get
			{
				return smtpServer;
			}
			set
			{
				smtpServer = value;
			}
		}

		/// <summary>
		/// Send mail message
		/// </summary>
		/// <param name="message">parameter of SmtpMailMessage object</param>
		public void Send(MailMessage message)
		{
			// 連線網站(smtp)
			this.Connect();
			//傳送hello彼此之間問候訊息
			this.Hello();
			// A user name turns on AUTH LOGIN, and Hello then greets with EHLO, since only the
			// extended greeting offers AUTH. After the envelope, DATA, the message text and a line
			// holding a single dot end the body before QUIT.
			if(smtpServer.UserName.Length > 0)
			{
				Auth();
			}
			//傳送發送者的email address
			this.SendData("MAIL FROM: <" + message.FromAddress.Email + ">");
			string response = Receive();
			if(!response.Substring(0, 3).Equals(MailHelper.OK))
				throw new Exception(response);
			//傳送收件者(To:)的email address
			this.SendRecipients(message.ToAddresses);
			//傳送副本收件者(CC:)的email address
			this.SendRecipients(message.CcAddresses);
			//傳送密件副本收件者(BCC:)的email address
			this.SendRecipients(message.BccAddresses);
			//傳送mail訊息
			this.SendData("DATA");
			response = Receive();
			if(!response.Substring(0, 3).Equals(MailHelper.START_INPUT))
				throw new Exception(response);
			//傳送Message，以"."開頭的行前再加一個"."
			this.SendData(message.ToString().Replace("\r\n.", "\r\n.."));
			//傳送結束符
			this.SendData(".");
			response = Receive();
			if(!response.Substring(0, 3).Equals(MailHelper.OK))
				throw new Exception(response);
			//傳送結束連線
			this.SendData("QUIT");
			// 結束網站連線
			this.Disconnect();
		}

		/// <summary>
		/// Send mail
		/// </summary>
		/// <param name="fromAddress">發件者</param>
		/// <param name="toAddress">收件者</param>
		/// <param name="subject">主旨</param>
		/// <param name="messageText">內容文字</param>
		public void Send(string fromAddress, string toAddress, string subject, string messageText)
		{
			MailMessage message = new MailMessage(fromAddress, toAddress, subject, messageText);
			this.Send(message);
		}

		/// <summary>
		/// Connect to mail SMTP server.
		/// </summary>
		private void Connect()
		{
			// 上次傳送失敗時留下的連線先關閉，每次傳送都用新的連線
			this.Disconnect();
			tcpClient = new TcpClient();
			tcpClient.ReceiveTimeout = MailHelper.recieveTimeout;
			tcpClient.SendTimeout = MailHelper.sendTimeout;
			tcpClient.ReceiveBufferSize = MailHelper.receiveBufferSize;
			tcpClient.SendBufferSize = MailHelper.sendBufferSize;
			// Close waits up to 10 seconds so that bytes still queued, such as QUIT, can be
			// delivered.
			LingerOption lingerOption = new LingerOption(true, 10);
			tcpClient.LingerState = lingerOption;
			string response;
			// Up to connectRetries attempts, and the loop stops at the first 220 service-ready
			// greeting. Earlier socket errors wait half a second; only one on the last attempt is
			// thrown.
			for(int i=0; i<MailHelper.connectRetries; i++)
			{
				try
				{
					tcpClient.Connect(smtpServer.HostName, smtpServer.Port);
					netStream = tcpClient.GetStream();
					response = Receive();
					if(response.Substring(0, 3).Equals(MailHelper.HELO_REPLY))
						break;
				}
				catch (SocketException socketException)
				{
					if(i == MailHelper.connectRetries - 1)
						throw socketException;
					// wait for 0.5 seconds before retry to connect
					System.Threading.Thread.Sleep(500);
				}
			}
		}

		/// <summary>
		/// Diconnect
		/// </summary>
		private void Disconnect()
		{
			if(tcpClient!=null)
			{
				tcpClient.Close();
				tcpClient = null;
			}
		}

		/// <summary>
		/// Send hello to the SMTP server
		/// </summary>
		private void Hello()
		{
			try
			{
				if(smtpServer.UserName.Length > 0)
				{
					SendData("EHLO " + smtpServer.HostName);
				}
				else
				{
					SendData("HELO " + smtpServer.HostName);
				}
				string str = Receive();
				// 250 is the only reply accepted to HELO or EHLO; any other reply text becomes the
				// exception message.
				if(!str.Substring(0, 3).Equals(MailHelper.OK))
				{
					throw new Exception(str);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Authorization
		/// </summary>
		private void Auth()
		{
			string str=string.Empty;
			try
			{
				SendData("AUTH LOGIN");
				str = Receive();
				// AUTH LOGIN exchange: 334 asks for the Base64 user name, 334 again for the Base64
				// password, and 235 confirms. If the first reply is not 334, the login steps are
				// skipped without an error.
				if(str.Substring(0, 3).Equals(MailHelper.SERVER_CHALLENGE))
				{
					SendData(MailEncoder.ConvertToBase64(smtpServer.UserName));
					str = Receive();
					if(!str.Substring(0, 3).Equals(MailHelper.SERVER_CHALLENGE))
					{
						throw new Exception(str);
					}
					SendData(MailEncoder.ConvertToBase64(smtpServer.Password));
					str = Receive();
					if(!str.Substring(0, 3).Equals(MailHelper.AUTH_SUCCESSFUL))
					{
						throw new Exception(str);
					}
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Send data to server,
		/// </summary>
		/// <param name="data">data</param>
		private void SendData(string data)
		{
			// Every command and the message body end with CRLF, as SMTP requires. Text is encoded
			// with the system default code page.
			data += "\r\n";
			byte[] sendBytes = System.Text.Encoding.Default.GetBytes(data.ToCharArray());
			this.SendData(sendBytes);
		}
		/// <summary>
		/// Send data
		/// </summary>
		/// <param name="data">mail content</param>
		private void SendData(byte[] data)
		{
			int offset = 0;
			int total = data.Length;
			// Count for the total package be sent.
			int totalPackage = 0;
			int sendLength = 75;
			// Send 75 chars per time
			int lastSendLength = sendLength;
			try
			{
				if(total > sendLength)
				{
					// Ceiling division: 160 bytes give 3 writes of 75, 75 and 10 bytes. Payloads
					// of 75 bytes or fewer go in a single write.
					totalPackage = (total % sendLength == 0) ? total / sendLength : total / sendLength + 1;
					for(int i = 0; i < totalPackage; i++)
					{
						offset = i * sendLength;
						if(i == (totalPackage - 1))
							lastSendLength = total - i * sendLength;
						netStream.Write(data, offset, lastSendLength);
					}
				}
				else
				{
					netStream.Write(data, 0, data.Length);
				}
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Receive data from server
		/// </summary>
		/// <returns>mail content received</returns>
		private string Receive()
		{
			string str = string.Empty;
			byte[] response = new byte[1024];
			// One Read of up to 1024 bytes is taken as the whole reply. If it returns zero bytes,
			// the result is an empty string.
			int bytes = netStream.Read(response, 0, response.Length);
			if(bytes > 0)
			{
				str = System.Text.Encoding.Default.GetString(response);
			}
			return str;
		}
		/// <summary>
		/// Send recipients
		/// </summary>
		/// <param name="addresses">email address</param>
		private void SendRecipients(IList addresses)
		{
			string response = null;
			// Sends one RCPT TO per address, in list order; an empty list sends nothing. A reply
			// other than 250 or 251 (not local, will forward) refuses the address and is thrown.
			foreach(EmailAddress address in addresses)
			{
				SendData("RCPT TO:<" + address.Email + ">");
				response = Receive();
				if(response != string.Empty)
				{
					if(!response.Substring(0, 3).Equals(MailHelper.OK) && !response.Substring(0, 3).Equals(MailHelper.NOT_LOCAL_WILL_FORWARD))
					{
						throw new Exception(response);
					}
				}
			}
		}
	}
}
