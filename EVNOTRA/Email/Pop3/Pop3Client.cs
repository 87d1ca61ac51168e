/*
 * Talks POP3 over one TCP connection: ConnectToServer opens the stream and consumes the greeting,
 * LogonServer sends USER then PASS, and GetMailCount (STAT), GetMailList (TOP n 0), GetMailContent
 * and GetMailHtml (RETR) each write a command and read its reply line by line through the shared
 * sr/sw pair until CloseConnect closes them. Because every method reads the reply to its own
 * command from the same reader, a method that stops before the reply's closing "." line leaves
 * those lines for the next command's read. Header values are decoded from "=?charset?B|Q?data?="
 * words by GetMessage and GetCharset, and part bodies by ReplaceBase64 and ReplaceQP. Most methods
 * catch exceptions and report failure as false, -1 or null.
 */
using System;
using System.Data;
using System.Collections;
using System.Net.Sockets;
using System.IO;

namespace EVNOTRA.Email.Pop3
{
	/// <summary>
	/// POP3邮件客户端
	/// </summary>
	public class Pop3Client
	{
		/// <summary>
		/// Static, so setting DefaultCharset on any instance changes it for every Pop3Client, both
		/// for readers created later and for parts that carry no charset parameter.
		/// </summary>
		private static string strDefaultCharset="GB2312";
		public string DefaultCharset
		{
			get
			{
				return strDefaultCharset;
			}
			set
			{
				strDefaultCharset=value;
			}
		}

		private NetworkStream ns; //流
		public StreamReader sr;   //读取
		public StreamWriter sw;   //发送

        /// <summary>
        /// The same table is cleared and refilled by each GetMailList call and returned by
        /// reference, so a table obtained earlier changes on the next call.
        /// </summary>
        private DataTable dtMailTitle;
		
		//构造函数
		public Pop3Client()
		{
			// GetMailList fills columns by index (ID 0, From 1, Subject 2, Date 3, To 4, Cc 5), so
			// this order must stay as added; Plain, Html and Size are not filled there.
			dtMailTitle = new DataTable();
			dtMailTitle.Columns.Add("ID",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("From",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("Subject",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("Date",System.Type.GetType("System.DateTime"));
			dtMailTitle.Columns.Add("To",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("Cc",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("Plain",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("Html",System.Type.GetType("System.String"));
			dtMailTitle.Columns.Add("Size",System.Type.GetType("System.String"));
		}

		/// <summary>
		/// 连接POP3服务器
		/// </summary>
		/// <param name="strServer">POP3服务器地址，如：pop.163.com</param>
		/// <param name="intPort">端口，默认 110</param>
		/// <returns>true -- 成功/false</returns>
		public bool ConnectToServer(string strServer, int intPort = 110)
		{
			// Only the stream is kept, not the TcpClient, so CloseConnect ends the connection by
			// closing the stream.
			TcpClient tc = new TcpClient();
			try
			{
				tc.Connect(strServer,intPort);
				ns = tc.GetStream();
				// The reader's encoding is fixed here; changing DefaultCharset after connecting
				// does not affect sr.
				sr = new StreamReader(ns,System.Text.Encoding.GetEncoding(strDefaultCharset));
				// Writes are buffered, which is why every command below is followed by Flush
				// before its reply is read.
				sw = new StreamWriter(ns);
				sr.ReadLine();	//服务器的问候行，之后每个应答都按命令的顺序读取
				return true;
			}
			catch
			{	
				// On failure ns, sr and sw stay unset, so the other methods must not be called
				// after a false result.
				return false;
			}
		}

		/// <summary>
		/// 登录POP3服务器
		/// </summary>
		/// <param name="strUser">用户名</param>
		/// <param name="strPass">邮箱密码</param>
		/// <returns></returns>
		public bool LogonServer(string strUser,string strPass)
		{
			//发送用户名
			sw.WriteLine("USER " + strUser);
			// Only a reply starting with -ERR counts as rejection; a reply shorter than four
			// characters or a null line from a closed stream throws inside the try and also yields
			// false.
			sw.Flush();
			try
			{
				if(sr.ReadLine().Substring(0,4)=="-ERR")
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			
			// PASS is sent only after USER was not rejected, matching the order POP3 requires.
			sw.WriteLine("PASS " + strPass);	//发送密码
			sw.Flush();
			try
			{
				if(sr.ReadLine().Substring(0,4)=="-ERR")
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			// True means neither reply began with -ERR; a reply that is neither +OK nor -ERR is
			// accepted as well.
			return true;
		}

		/// <summary>
		/// 获得邮箱邮件数
		/// </summary>
		/// <param name="intCount">out邮箱邮件数</param>
		/// <returns></returns>
		public void GetMailCount(out int intCount)
		{
			// -1 marks failure: it stays when the reply is not +OK and is set again if reading or
			// parsing throws.
			intCount=-1;
            sw.WriteLine("stat");
			sw.Flush();
			try
			{
				string strRead = sr.ReadLine();
				if(strRead.Substring(0,3)=="+OK")
				{
					// A reply like "+OK 12 34567" splits into {"+OK","12","34567"}, so element 1
					// gives 12 messages; the size in octets is ignored.
					string[] strCount = strRead.Split(' ');
					intCount = Convert.ToInt32(strCount[1]);
				}
			}
			catch
			{
				intCount=-1;
			}
		}

        /// <summary>
        /// 获得部分邮件列表(主题、主送人、抄送人、日期)
        /// </summary>
        /// <param name="intPage">页码</param>
        /// <param name="intPageSize">每页邮件数</param>
        /// <param name="intCount">邮件总数</param>
        /// <returns></returns>
		public DataTable GetMailList(int intPage,int intPageSize,int intCount)
		{
			// Messages are numbered from 1; page 3 with size 10 and 25 messages reads numbers 21
			// to 25 because intEnd is capped at intCount, while page 4 starts at 31, skips the
			// loop and returns an empty table.
			int intEnd=intPage*intPageSize<intCount?intPage*intPageSize:intCount;
			dtMailTitle.Rows.Clear();
			for(int i=(intPage-1)*intPageSize+1;i<= intEnd;i++)
			{		
				// TOP with 0 body lines returns headers only, and each reply is read up to its
				// lone "." line before the next command is sent.
				sw.WriteLine("top "+ i.ToString().Trim() +" 0");								
				sw.Flush();
				try
				{
					string strRead = sr.ReadLine();					
					//是否成功接收信息
					if(strRead.Substring(0,3)=="+OK")	
					{
						DataRow drMailTitle = dtMailTitle.NewRow();
						while(true)
						{
							//读取新行
							strRead = sr.ReadLine();
							if(strRead==".")
							{
								break;
							}
							//分离出信息头
							int intAdd1 = strRead.IndexOf(":");						
							// Only lines whose text before the first colon is exactly From,
							// Subject, Date, To or Cc are used; the match is case-sensitive,
							// folded continuation lines match none of the cases and are dropped,
							// and a header with nothing after the colon is skipped.
							if ( intAdd1 != -1  &&  strRead.Length > intAdd1+1 )
							{
								switch(strRead.Substring(0,intAdd1))
								{
									case "From":	//发件人
										drMailTitle[1] = GetMessage(strRead.Substring(intAdd1 + 1));
										break;
									case "Subject":	//主题
										drMailTitle[2] = GetMessage(strRead.Substring(intAdd1 + 1));
										break;
									case "Date":	//发送日期
										// For a value shaped like "Date: Ddd, d Mon yyyy hh:mm:ss
										// +zone" the cut starts after the comma (or after the
										// first colon when there is none) and ends two characters
										// past the last colon, keeping " d Mon yyyy hh:mm:ss" and
										// dropping the zone.
										int intAdd1Date = strRead.IndexOf(",");
										int intAdd2Date = strRead.LastIndexOf(":");
										if(intAdd1Date == -1)
										{
											intAdd1Date = strRead.IndexOf(":");
										}
										strRead = strRead.Substring(intAdd1Date + 1,intAdd2Date+2-intAdd1Date);
										DateTime dtDate;
										if(DateTime.TryParse(strRead, out dtDate))	//认不出的日期留空
										{
											drMailTitle[3] = dtDate;
										}
										break;
									case "To":	//收件人
										drMailTitle[4] = GetMessage(strRead.Substring(intAdd1 + 1));
										break;
									case "Cc":	//抄送
										drMailTitle[5] = GetMessage(strRead.Substring(intAdd1 + 1));
										break;
									default:
										break;
								}
							}
						}
						// A message whose reply is not +OK gets no row, so a page can hold fewer
						// rows than its size; ID keeps the number to pass to GetMailContent or
						// GetMailHtml.
						drMailTitle[0] = i.ToString();
						dtMailTitle.Rows.Add(drMailTitle);
					}
				}
				catch
				{
					// Any exception abandons the whole page and returns null; rows already added
					// stay in dtMailTitle.
					return null;
				}
			}
			return dtMailTitle;
		}

		/// <summary>
		/// 关闭连接
		/// </summary>
		public void CloseConnect()
		{
			// Ends the session by closing reader, writer and stream without sending any command;
			// call only after a successful ConnectToServer, since the fields are unset otherwise.
			sr.Close();
			sw.Close();
			ns.Close();
		}

		/// <summary>
		/// Base64编码还原
		/// </summary>
		/// <param name="strSource">源字符串</param>
		/// <returns>还原后的字符数组</returns>
		public byte[] ReplaceBase64(string strSource)
		{
			try
			{
				// Malformed Base64 returns null instead of throwing; callers then pass it to
				// Encoding.GetString, which throws inside their own try blocks.
				return Convert.FromBase64String(strSource);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Quoted-printable编码还原
		/// </summary>
		/// <param name="strSource">源字符串</param>
		/// <returns>还原后的字节数组</returns>
		public byte[] ReplaceQP(string strSource)
		{
            ArrayList arrAsk = new ArrayList();
			// A trailing soft-break "=" is removed first; an empty string makes this Substring
			// throw before the try is reached.
			if(strSource.Substring(strSource.Length - 1 ,1) == "=")
			{
				strSource = strSource.Substring(0,strSource.Length-1);
			}
			try
			{
				// Escapes are decoded on the bytes that Encoding.Default gives for the text, and
				// all other bytes are copied through unchanged.
				byte[] intArray = System.Text.Encoding.Default.GetBytes( strSource);
				for(int i = 0 ;i < intArray.Length ; i++)
				{
					// 61 is '=' and the next two bytes are read as hex digits: "=C4" gives 'C'
					// (67) - 55 = 12 and '4' (52) - 48 = 4, so 12 << 4 | 4 = 0xC4.
					if( intArray[i] == 61)
					{
						// With fewer than two bytes after it, the '=' is dropped and the bytes
						// that follow are copied as they are, so "A=4" gives "A4".
						if(i+2 < intArray.Length)
						{
							//High 4 bits
							byte byteHigh;
							// Bytes from 65 ('A') up subtract 55 so 'A' to 'F' map to 10 to 15,
							// and digits '0' to '9' subtract 48 to give 0 to 9.
							if(intArray[i+1]>=65)
							{
								byteHigh = (byte)(intArray[i+1]-55);
							}
							else
							{
								byteHigh = (byte)(intArray[i+1]-48);
							}
							//Low 4 bits
							byte byteLow;
							if(intArray[i+2]>=65)
							{
								byteLow = (byte)(intArray[i+2]-55);
							}
							else
							{
								byteLow = (byte)(intArray[i+2]-48);
							}
							byte byteContent;
							byteContent = (byte)(byteHigh <<4);
							byteContent = (byte)(byteContent|byteLow);
							//Add this byte to arraylist
							arrAsk.Add(byteContent);
							//point at the FIRST number after "="
							i = i + 2;
						}
					}
					else
					{						
						//Add this byte to bytearraylist
						arrAsk.Add(intArray[i]);
					}
				}
				// The ArrayList holds boxed bytes, so they are copied one by one into a plain
				// array.
				byte[] result = new byte[arrAsk.Count];
				for(int i=0;i<arrAsk.Count;i++)
				{
					result[i] = Convert.ToByte(arrAsk[i]);
				}
				return result;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// 获取字符编码和编码内容
		/// </summary>
		/// <param name="strSource">源字符串</param>
		/// <returns>还原后的字符串</returns>
		public string GetCharset(string strSource)
		{
			string strCharset;
			byte[] byteArray;
			
			int intAdd;
			// Input is the text between "=?" and "?=", such as "utf-8?Q?<data>": the part before
			// "?B?" or "?Q?" is the charset and the rest is the data; the markers are matched in
			// upper case only, and B is tried whenever "?B?" occurs.
			if(strSource.IndexOf("?B?") == -1)
			{
				intAdd = strSource.IndexOf("?Q?");
				// Q needs a non-empty charset and at least one data character; B needs only a
				// non-empty charset, and empty data decodes to an empty string.
				if(intAdd != -1 && 0 < intAdd &&strSource.Length > intAdd +3)
				{
					strCharset = strSource.Substring(0,intAdd);
					strSource = strSource.Substring(intAdd + 3);
					byteArray = this.ReplaceQP(strSource);
					try
					{
						// A GBK label is decoded with the GB2312 encoding.
						if(strCharset.ToUpper() == "GBK")
						{
							strCharset="GB2312";
						}
						// An unknown charset name or a null byte array throws here and yields
						// null, which GetMessage treats as undecodable.
						return  System.Text.Encoding.GetEncoding(strCharset).GetString(byteArray);
					}
					catch
					{
						return null;
					}
				}
			}
			else
			{
				intAdd = strSource.IndexOf("?B?");
				if(intAdd != -1 && 0 < intAdd)
				{
					strCharset = strSource.Substring(0,intAdd);
					strSource = strSource.Substring(intAdd + 3);
					byteArray = this.ReplaceBase64(strSource);
					try
					{
						if(strCharset.ToUpper() == "GBK")
						{
							strCharset="GB2312";
						}
						return  System.Text.Encoding.GetEncoding(strCharset).GetString(byteArray);
					}
					catch
					{
						return null;
					}
				}
			}
			// Null also results when no marker is found or the charset before it is empty;
			// GetMessage then keeps the encoded word as written.
			return null;
		}

		/// <summary>
		/// 获取字符内容
		/// </summary>
		/// <param name="strSource">源字符串</param>
		/// <returns>还原后的字符串</returns>
		public string GetMessage(string strSource)
		{
			// Walks the value left to right, copying plain text and replacing each "=?...?=" word
			// with its decoded text; "Re: =?utf-8?B?<data>?= x" gives "Re: " plus the decoded text
			// plus " x".
			string strMessage =string.Empty;
			while (true)
			{
				string strContent = null;
				int intStart,intEnd;
				intStart = strSource.IndexOf("=?");
				//结束符在字符集和编码方式之后找，编码内容可能以“=”开头
				intEnd = intStart == -1 ? -1 : strSource.IndexOf("?=", strSource.IndexOf("?", strSource.IndexOf("?", intStart + 2) + 1) + 1);

				// Without a complete encoded word, the remaining text is appended unchanged and
				// the loop ends.
				if(intStart!=-1 && intEnd!=-1 && intStart+1<intEnd)
				{
					if(intStart !=0)
					{
						strMessage += strSource.Substring(0,intStart);
					}
					// Only the charset?encoding?data part is passed, without the "=?" and "?="
					// delimiters.
					strContent = this.GetCharset(strSource.Substring(intStart+2,intEnd-(intStart+2)));
					if(strContent == null)
					{
						strMessage += strSource.Substring(intStart,intEnd +2 - intStart);
					}
					else
					{
						strMessage += strContent;
					}
					// Text after the closing "?=" is kept for the next pass, so whitespace between
					// two adjacent encoded words is copied into the result as well.
					if (strSource.Length > intEnd + 2)
					{
						strSource = strSource.Substring(intEnd + 2);
					}
					else
					{
						// strSource carries the finished result out of the loop and is what the
						// method returns.
						strSource = strMessage;
						break;
					}
				}
				else
				{
					strMessage += strSource;
					strSource = strMessage;
					break;
				}
			}
			return strSource;
		}

		/// <summary>
		/// 获取邮件内容
		/// </summary>
		/// <param name="intMailNo">邮件编号</param>
		/// <returns>Arraylist中[0]为HTML正文/[1]为文本正文/[2]为附件列表，每个附件[0]为附件名称/[1]为编码方式如“BASE64”、“QP”/[2]为附件类别/[3]为附件内容</returns>
		public ArrayList GetMailContent(int intMailNo)
		{
			// On success the list holds three entries in this order: HTML text, plain text, then
			// the attachment list, whose items are GetAccessorie results and may be null.
			ArrayList arrReturn = new ArrayList();
			string strRead;
			string[] strarrBoundary= new string[2];
			string strMessage = string.Empty;
			string strMessageHtml =string.Empty;
			ArrayList arrAccessorie=new ArrayList();
			// Set to 0 once any recognised Content-Type line is seen; while it is still -1, a
			// blank line is taken as the end of the headers of a message without a type line.
			int intTypeFound = -1;

			// RETR returns the whole message, headers and body, ending with a line holding only
			// ".".
			sw.WriteLine("retr "+intMailNo.ToString().Trim());
			sw.Flush();
			try
			{
				strRead =sr.ReadLine();
				if(strRead.Substring(0,3)=="+OK")			//信息头
				{
					while (true)						//取消息头信息
					{
						int intAdd = -1;						//指示器，判断用。
						//没有边界的单部分邮件，正文或附件已读到结束行“.”
						strRead = (intTypeFound == 0 && strarrBoundary[0] == null && strarrBoundary[1] == null) ? "." : sr.ReadLine();	
						// A null line from a closed stream also ends the message, returning
						// whatever was gathered so far.
						if(strRead=="." || strRead==null)	//只有信息头
						{
							arrReturn.Add(strMessageHtml);
							arrReturn.Add(strMessage);
							arrReturn.Add(arrAccessorie);
							return arrReturn;
						}
						//查找回车以读取邮件内容
						if(strRead == "" && intTypeFound ==-1)
						{
							while (true)
							{
								strRead = sr.ReadLine();
								if(strRead=="." )
								{
									arrReturn.Add(strMessageHtml);
									arrReturn.Add(strMessage);
									arrReturn.Add(arrAccessorie);
									return arrReturn;
								}
								else
								{
									strMessage += strRead;
								}
							}
						}
						//查找混合邮件边界
                        intAdd = strRead.ToLower().IndexOf("content-type: multipart/mixed");
						// A header counts only when it starts the line (index 0), matched
						// case-insensitively; GetBoundary reads ahead when the boundary parameter
						// sits on a folded line.
						if(intAdd == 0)
						{
							intTypeFound = 0;
							// The multipart/mixed boundary goes in slot 0 and the
							// multipart/alternative one in slot 1; the part readers stop at a line
							// containing "--" plus either of them.
							strarrBoundary[0] = GetBoundary(strRead);
						}

						//查找备用邮件边界
                        intAdd = strRead.ToLower().IndexOf("content-type: multipart/alternative");
						if(intAdd == 0)
						{
							intTypeFound = 0;
							strarrBoundary[1] = GetBoundary(strRead);
						}
					
						//查找TXT邮件内容
                        intAdd = strRead.ToLower().IndexOf("content-type: text/plain");
						if(intAdd == 0)
						{
							intTypeFound = 0;
							// GetMailText consumes this part's headers and body; when several
							// text/plain parts occur, the last one read is kept.
							strMessage = this.GetMailText(strRead,strarrBoundary);
						}	

						//查找Html邮件内容
                        intAdd = strRead.ToLower().IndexOf("content-type: text/html");
						if(intAdd == 0)
						{
							intTypeFound = 0;
							strMessageHtml = this.GetMailText(strRead,strarrBoundary);
						}

						// 查找附件
                        intAdd = strRead.ToLower().IndexOf("content-type: application/");
						if(intAdd == 0)
						{
							intTypeFound = 0;
							arrAccessorie.Add(this.GetAccessorie(strRead,strarrBoundary));
						}
					}
				}
				else
				{
					return null;
				}
			}
			catch
			{
				return null;
			}
		}
		
		/// <summary>
		/// 获取邮件正文
		/// </summary>
		/// <param name="strMessage">正文头</param>
		/// <param name="strarrBoundary">邮件边界</param>
		/// <returns></returns>
		public string GetMailText(string strMessage, string[] strarrBoundary)
		{
			// Starts from the part's Content-Type line, reads the remaining headers for charset
			// and transfer encoding, then reads body lines until "." or a line containing a
			// boundary marker, which is consumed.
			System.Text.StringBuilder strbMessage = new System.Text.StringBuilder();
			string strCharset = string.Empty;
			string strCTE = string.Empty;
			string strDeadLine = null;
			string strDeadLine1=null;
			// "--" plus a boundary marks the start of the next part; a missing or empty boundary
			// disables that check.
			if(strarrBoundary[0] != null && strarrBoundary[0] !="")
			{
				strDeadLine ="--" + strarrBoundary[0];
			}
			if(strarrBoundary[1] != null && strarrBoundary[1] !="")
			{
				strDeadLine1="--" + strarrBoundary[1];
			}

			try
			{
			#region 读取公共信息头信息
				while (true)
				{
					// charset= is searched on the current line before the next one is read, so it
					// is found on the Content-Type line or any later header line; charset="utf-8"
					// is cut between the quotes (intAdd3 + 9 skips charset="), while an unquoted
					// value runs to the line end.
					int intAdd3 = strMessage.ToLower().IndexOf("charset=");
					if( intAdd3 != -1)
					{
						int intAdd4 = strMessage.LastIndexOf("\"");
						if(intAdd4 != -1)
						{
							strCharset = strMessage.Substring(intAdd3+9,intAdd4-intAdd3-9);
						}
						else
						{
							strCharset = strMessage.Substring(intAdd3+8);
						}
					}
					// The headers end at the first blank line, after which the body starts.
					strMessage = sr.ReadLine();
					
					if(strMessage =="")	//当检查到""时，为邮件存储部分开始
					{
						break;
					}
					if(strMessage.ToLower().IndexOf("content-transfer-encoding") == 0)
					{//编码方式
						if(strMessage.ToUpper().IndexOf("BASE64") !=-1)
						{
							strCTE = "BASE64";
						}
						if(strMessage.ToUpper().IndexOf("QUOTED-PRINTABLE") !=-1)
						{
							strCTE = "QP";
						}
					}
				}
				#endregion

				// A part without a charset falls back to strDefaultCharset.
				if(strCharset == "")
				{
					strCharset = strDefaultCharset;
				}
				if(strCharset.ToUpper() == "GBK")
				{
					strCharset="GB2312";
				}
				switch(strCTE)  //根据正文编码类型读取正文
				{
					case "BASE64":
						#region BASE64编码
						while(true)
						{
							strMessage=sr.ReadLine();
							// A line containing a boundary anywhere, not only at its start, ends
							// the body; that line is consumed here and GetMailContent does not see
							// it.
							if((strMessage !=	".") && (strDeadLine == null || strMessage.IndexOf(strDeadLine) == -1) && (strDeadLine1 == null || strMessage.IndexOf(strDeadLine1) == -1))
							{
								strbMessage.Append(strMessage);
							}
							else
							{
								break;
							}
						}
						// Base64 lines are joined without separators so the decoder receives one
						// continuous string.
						return System.Text.Encoding.GetEncoding(strCharset).GetString(this.ReplaceBase64(strbMessage.ToString()));
						#endregion
					case "QP":
						#region QP编码
						while(true)
						{
							strMessage=sr.ReadLine();
							if((strMessage !=	".") && (strDeadLine == null || strMessage.IndexOf(strDeadLine) == -1) && (strDeadLine1 == null || strMessage.IndexOf(strDeadLine1) == -1))
							{
								// A trailing '=' is a soft break and is removed so the line joins
								// the next; other lines also lose their line break when appended.
								if(strMessage.LastIndexOf("=") == strMessage.Length - 1 && strMessage !="")
								{
									strMessage=strMessage.Substring(0,strMessage.Length -1);
								}
								strbMessage.Append(strMessage);
							}
							else
							{
								break;
							}
						}
						return System.Text.Encoding.GetEncoding(strCharset).GetString(this.ReplaceQP(strbMessage.ToString()));						
						#endregion
				}

				#region 默认

				// Without Base64 or QP the lines are joined without breaks, turned into bytes with
				// Encoding.Default and decoded with the part's charset.
				while(true)
				{
					strMessage=sr.ReadLine();
					if((strMessage !=	".") && (strDeadLine == null || strMessage.IndexOf(strDeadLine) == -1) && (strDeadLine1 == null || strMessage.IndexOf(strDeadLine1) == -1))
					{
						strbMessage.Append(strMessage);
					}
					else
					{
						break;
					}
				}
				return System.Text.Encoding.GetEncoding(strCharset).GetString(System.Text.Encoding.Default.GetBytes(strbMessage.ToString()));	
				#endregion
			}
			catch
			{
				// Any exception, including a null line when the stream ends, yields null.
				return null;
			}
		}

		/// <summary>
		/// 获取HTML邮件正文
		/// </summary>
		/// <param name="intMailNo">邮件编号</param>
		/// <returns></returns>
		public string GetMailHtml(int intMailNo)
		{
			// Sends its own RETR and scans for the first text/html header, then reads only that
			// part; unlike GetMailContent it ends the body at any line beginning with "--" rather
			// than at a known boundary.
			string strRead;
			System.Text.StringBuilder strbMessage = new System.Text.StringBuilder();
			string strCharset = string.Empty;
			string strCTE = string.Empty;
			sw.WriteLine("retr "+intMailNo.ToString().Trim());
			sw.Flush();
			try
			{
				strRead =sr.ReadLine();
				if(strRead.Substring(0,3)!="+OK")			//信息头
				{
					return null;
				}
				while (true)
				{
					strRead = sr.ReadLine();
					if(strRead == ".")	//没有Html部分
					{
						// Reaching "." first means the whole reply was consumed, so an empty
						// string, not null, signals that no HTML part exists.
						return string.Empty;
					}
					//寻找Html部分
					int intAdd = strRead.ToLower().IndexOf("content-type: text/html");
					if(intAdd == 0)
					{
						// charset= is checked on the Content-Type line and on the next line only;
						// each miss reads another line, so after two misses strRead has moved two
						// lines ahead.
						for(int i = 0; i< 2 ; i++)
						{
							//字符编码格式
							int intAdd1 = strRead.ToLower().IndexOf("charset=");
							if(intAdd1 == -1)
							{
								strRead = sr.ReadLine();
							}
							else
							{
								int intAdd2 = strRead.LastIndexOf("\"");
								if(intAdd2 != -1)
								{
									strCharset = strRead.Substring(intAdd1+9,intAdd2-intAdd1-9);
									break;
								}
								else
								{
									strCharset = strRead.Substring(intAdd1+8);
									break;
								}
							}
						}
						if(strCharset == "" || strCharset == null)
						{
							strCharset = strDefaultCharset;
						}
						if(strCharset.ToUpper() == "GBK")
						{
							strCharset="GB2312";
						}
						//编码方式
						for(int i = 0; i< 2 ; i++)
						{
							// Up to two more lines are checked for the transfer encoding, stopping
							// at the blank line that ends the headers; a line containing BIT
							// (7bit, 8bit) leaves strCTE empty so the plain read below is used.
							if(strRead == "")	//信息头已结束
							{
								break;
							}
							strRead=sr.ReadLine();
							if(strRead.ToUpper().IndexOf("BASE64")!=-1)
							{
								strCTE = "BASE64";
								break;
							}
							if(strRead.ToUpper().IndexOf("QUOTED-PRINTABLE")!=-1)
							{
								strCTE = "QP";
								break;
							}
							if(strRead.ToUpper().IndexOf("BIT")!=-1)
							{
								break;
							}
						}
						break;
					}
				}
				// Skips any header lines still left so the body read starts right after the blank
				// line.
				while (strRead != "")
				{
					strRead = sr.ReadLine();
					if(strRead =="")
					{
						break;
					}
				}
				switch(strCTE)  //根据正文编码类型读取正文
				{
					case "BASE64":
						#region BASE64编码
						while(true)
						{
							strRead=sr.ReadLine();
							// The body ends at "." or at the first line beginning with "--", which
							// is taken as the next boundary.
							if(strRead != "." && strRead.IndexOf("--") != 0)
							{
								strbMessage.Append(strRead);
							}
							else
							{
								break;
							}
						}
						while(strRead != "." && strRead != null) strRead = sr.ReadLine();	//读到结束行“.”，邮件其余部分不留给下一个命令
						return System.Text.Encoding.GetEncoding(strCharset).GetString(this.ReplaceBase64(strbMessage.ToString()));
						#endregion
					case "QP":
						#region QP编码
						while(true)
						{
							strRead=sr.ReadLine();
							if(strRead != "." && strRead.IndexOf("--") != 0)
							{
								if(strRead.LastIndexOf("=") == strRead.Length - 1 && strRead !="")
								{
									strRead=strRead.Substring(0,strRead.Length -1);
								}
								strbMessage.Append(strRead);
							}
							else
							{
								break;
							}
						}
						while(strRead != "." && strRead != null) strRead = sr.ReadLine();	//读到结束行“.”，邮件其余部分不留给下一个命令
						return System.Text.Encoding.GetEncoding(strCharset).GetString(this.ReplaceQP(strbMessage.ToString()));						
						#endregion
				}
				#region  默认
				while(true)
				{
					strRead=sr.ReadLine();
					if(strRead != "." && strRead.IndexOf("--") != 0)
					{
						strbMessage.Append(strRead);
					}
					else
					{
						break;
					}
				}
				while(strRead != "." && strRead != null) strRead = sr.ReadLine();	//读到结束行“.”，邮件其余部分不留给下一个命令
				return System.Text.Encoding.GetEncoding(strCharset).GetString(System.Text.Encoding.Default.GetBytes(strbMessage.ToString()));	
				#endregion
			}
			catch
			{
				return null;
			}
		} 

		/// <summary>
		/// 获取附件
		/// </summary>
		/// <param name="strMessage">附件头</param>
		/// <param name="strarrBoundary">邮件边界</param>
		/// <returns></returns>		
		public ArrayList GetAccessorie(string strMessage, string[] strarrBoundary)
		{
			// Returns [name, transfer encoding ("BASE64", "QP" or empty), content type, content
			// bytes], or null when no file name was found or an exception occurs.
			ArrayList arrReturn = new ArrayList();
			string AccessorieName =string.Empty;
			string AccessorieCTE = string.Empty;
			string strContentType = string.Empty;
			System.Text.StringBuilder strbMessage = new System.Text.StringBuilder();
			byte[] byteAccessorie; 
			string strDeadLine = null;
			string strDeadLine1=null;
			if(strarrBoundary[0] != null && strarrBoundary[0] !="")
			{
				strDeadLine ="--" + strarrBoundary[0];
			}
			if(strarrBoundary[1] != null && strarrBoundary[1] !="")
			{
				strDeadLine1="--" + strarrBoundary[1];
			}
			try
			{
			#region  读取附件头信息
				// Offset 14 skips "Content-Type: " (14 characters), so "Content-Type:
				// application/pdf; name=x" gives "application/pdf".
				if(strMessage.IndexOf(";") != -1)
				{
					strContentType = strMessage.Substring(14,strMessage.IndexOf(";")-14);  //文件类别
				}
				else
				{
					strContentType = strMessage.Substring(14);
				}
				// Header lines are read until the blank line; the first line containing filename=
				// switches to collecting the name and then leaves this loop.
				while (true)
				{
					strMessage=sr.ReadLine();
					if(strMessage=="")	//信息头已结束，没有文件名
					{
						break;
					}
					if(strMessage.ToLower().IndexOf("content-transfer-encoding") == 0)
					{//编码方式
						if(strMessage.ToUpper().IndexOf("BASE64") !=-1)
						{
							AccessorieCTE = "BASE64";
						}
						if(strMessage.ToUpper().IndexOf("QUOTED-PRINTABLE") !=-1)
						{
							AccessorieCTE = "QP";
						}
					}
					// intAdd1 tells a quoted filename from an unquoted one, which decides how the
					// name is trimmed below.
					int intAdd = strMessage.ToLower().IndexOf("filename=");				
					int intAdd1 = strMessage.ToLower().IndexOf("filename=\"");
					string strTemp =string.Empty;
					if(intAdd != -1)
					{
						while(true)
						{
							// Folded lines are appended to the name, and the space before each
							// encoded word is removed so the pieces join before GetMessage decodes
							// them.
							strTemp += strMessage.Replace(" =?","=?");
							strMessage = sr.ReadLine();
							if(strMessage=="")
							{
								if(intAdd1 != -1)
								{
									// A quoted name skips filename=" (10 characters) and drops the
									// final character, the closing quote, so filename="a.txt"
									// gives a.txt.
									AccessorieName = this.GetMessage(strTemp.Substring(intAdd+10,strTemp.Length-intAdd-11));
								}
								else
								{
									AccessorieName = this.GetMessage(strTemp.Substring(intAdd+9));
								}
								break;
							}
							if(strMessage[0] != ' ' && strMessage[0] != '\t')
							{//文件名之后的其他信息头不并入文件名，编码方式也可能在其中
								if(strMessage.ToLower().IndexOf("content-transfer-encoding") == 0)
								{
									AccessorieCTE = strMessage.ToUpper().IndexOf("BASE64") != -1 ? "BASE64" : (strMessage.ToUpper().IndexOf("QUOTED-PRINTABLE") != -1 ? "QP" : AccessorieCTE);
								}
								// Clearing strMessage keeps this other header out of the name; the
								// next pass appends the empty string and reads on.
								strMessage = string.Empty;
							}
						}
						break;
					}
				}
				#endregion
				switch(AccessorieCTE)  
				{
					case "BASE64":  //根据编码类型还原
						#region BASE64编码
						while(true)
						{
							strMessage=sr.ReadLine();		
							if((strMessage !=	".") && (strDeadLine == null || strMessage.IndexOf(strDeadLine) == -1) && (strDeadLine1 == null || strMessage.IndexOf(strDeadLine1) == -1))
							{					
								strbMessage.Append(strMessage);
							}
							else
							{
								break;
							}
						}
						byteAccessorie = this.ReplaceBase64(strbMessage.ToString());
						break;
						#endregion
					case "QP":
						#region QP编码
						while(true)
						{
							strMessage=sr.ReadLine();
							if((strMessage !=	".") && (strDeadLine == null || strMessage.IndexOf(strDeadLine) == -1) && (strDeadLine1 == null || strMessage.IndexOf(strDeadLine1) == -1))
							{
								strbMessage.Append(strMessage);
							}
							else
							{
								break;
							}
						}
						byteAccessorie = this.ReplaceQP(strbMessage.ToString());						
						break;
						#endregion
					default:
						#region 默认编码读取响应
						while (true)
						{
							strMessage=sr.ReadLine();
							if((strMessage !=	".") && (strDeadLine == null || strMessage.IndexOf(strDeadLine) == -1) && (strDeadLine1 == null || strMessage.IndexOf(strDeadLine1) == -1))
							{
								strbMessage.Append(strMessage);
							}
							else
							{
								break;
							}
						}
						// Without a known encoding the collected text is returned as its
						// Encoding.Default bytes.
						byteAccessorie = System.Text.Encoding.Default.GetBytes(strbMessage.ToString());
						break;
						#endregion
				}
				// A part without a file name yields null, although its body has already been read
				// from the stream.
				if((AccessorieName == null)||(AccessorieName==""))
                {
                    return null;
                }
                else
                {
                    arrReturn.Add(AccessorieName);
                    arrReturn.Add(AccessorieCTE);
                    arrReturn.Add(strContentType);
                    arrReturn.Add(byteAccessorie);
                    return arrReturn;
                }
				
			}
			catch
			{
                return null;
			}
		}

		/// <summary>
		/// 获取分隔符
		/// </summary>
		/// <param name="strMessage">头部</param>
		/// <returns></returns>
		public string GetBoundary(string strMessage)
		{
			// Checks the given line, and when it lacks boundary= reads the next line from sr and
			// checks that one; a miss on both reads one more line and returns null. boundary="x"
			// is cut from intAdd + 10 to the last quote on the line, while an unquoted value runs
			// to the line end.
			for (int i=0;i<2;i++)
			{
				int intAdd = strMessage.ToLower().IndexOf("boundary=");
				if(intAdd != -1)
				{
					int intAdd1 = strMessage.LastIndexOf("\"");
					if(intAdd1 != -1)
					{
						return strMessage.Substring(intAdd + 10,intAdd1-intAdd-10);
					}
					else
					{
						return strMessage.Substring(intAdd+9);
					}
				}
				else
				{
					strMessage=sr.ReadLine();
				}
			}
			return null;
		}
	}
	
}
