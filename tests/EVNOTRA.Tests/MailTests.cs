/*
 * Runs the library's SmtpMail and Pop3Client against loopback peers run inside the test. Each Peer
 * accepts one TCP connection on a background task, passes every received line to a callback and
 * collects what it saw in Log and Mail. The Smtp and Pop3 factories build those callbacks as small
 * state machines. Tests assert the exact command sequence the client sent, then parse the
 * delivered or served mail with Part, which checks header and multipart structure strictly. Finish
 * waits for the peer's task, so the lists are complete before they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EVNOTRA.Email;
using EVNOTRA.Email.Pop3;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Sending mail over SMTP and reading mail over POP3, each against a small peer inside the test.</summary>
	public class MailTests
	{
		/// <summary>
		/// The server end of one connection on 127.0.0.1 at a free port: it greets, hands each line received to answer,
		/// writes the reply it gives (null: none) and ends after QUIT or when the client closes. Each read gives up
		/// after 5 s, so a client that stops talking ends the peer instead of hanging it.
		/// </summary>
		sealed class Peer
		{
			/// <summary>
			/// Log gets command lines (for SMTP, not the lines inside DATA) and Mail gets each
			/// finished SMTP message. Both are filled on the peer's task.
			/// </summary>
			public readonly List<string> Log = new List<string>(), Mail = new List<string>();
			public readonly int Port;
			readonly Task done;

			public Peer(string greeting, Func<Peer, string, string> answer)
			{
				// Port 0 lets the system pick a free port; it is read back into Port so the client
				// knows where to connect.
				TcpListener l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				Port = ((IPEndPoint)l.LocalEndpoint).Port;
				// The listener is stopped in finally however the session ends: QUIT, client close,
				// timeout or a reset.
				done = Task.Run(() =>
				{
					try
					{
						using (TcpClient c = l.AcceptTcpClient())
						{
							c.ReceiveTimeout = 5000;
							Stream s = c.GetStream();
							// Replies are written straight to the stream as UTF-8 bytes ending in
							// CRLF, so no writer buffer has to be flushed.
							StreamReader r = new StreamReader(s, Encoding.UTF8);
							// A client that closes with replies unread resets the connection; what it sent can still be read.
							Action<string> say = t => { byte[] b = Encoding.UTF8.GetBytes(t + "\r\n"); try { s.Write(b, 0, b.Length); } catch (IOException) { } };
							say(greeting);
							// ReadLine gives null once the client closes its end, which ends the
							// loop.
							for (string line; (line = r.ReadLine()) != null; )
							{
								// A multi-line reply such as the EHLO answer is one string with
								// inner CRLFs; say adds only the final CRLF.
								string reply = answer(this, line);
								if (reply != null) say(reply);
								// The check comes after the reply, so the goodbye line is sent
								// before the connection closes. The comparison ignores case.
								if (line.ToUpperInvariant() == "QUIT") break;
							}
						}
					}
					catch (IOException) { }
					finally { l.Stop(); }
				});
			}

			/// <summary>
			/// Waits up to 10 s for the peer's task and fails the test if it is still running.
			/// </summary>
			public void Finish() { Assert.True(done.Wait(10000), "the peer did not end"); }
		}

		/// <summary>An SMTP peer (RFC 5321) offering AUTH LOGIN with the given password; each message lands in Mail.</summary>
		static Peer Smtp(string password = null)
		{
			// A non-null data means the peer is inside DATA. auth is 0 normally, 1 while waiting
			// for the user name and 2 while waiting for the password.
			StringBuilder data = null;
			int auth = 0;
			return new Peer("220 peer ESMTP", (p, line) =>
			{
				if (data != null)
				{
					// Lines inside DATA are not logged. A lone "." ends the message, and a leading
					// dot is removed, so a client that sends "..y" stores ".y".
					if (line != ".") { data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n"); return null; }
					p.Mail.Add(data.ToString());
					data = null;
					return "250 2.0.0 queued";
				}
				p.Log.Add(line);
				// The user-name line is logged but never checked. Only the password line after it
				// decides the result.
				if (auth == 1) { auth = 2; return "334 UGFzc3dvcmQ6"; }
				// auth returns to 0 whether the password matched or not.
				if (auth == 2) { auth = 0; return line == B64(password) ? "235 2.7.0 accepted" : "535 5.7.8 credentials invalid"; }
				switch (line.Split(' ')[0].ToUpperInvariant())
				{
					// The "250-" line is a continuation, and the last line advertises AUTH LOGIN.
					case "EHLO": return "250-peer\r\n250 AUTH LOGIN";
					case "AUTH": auth = 1; return "334 VXNlcm5hbWU6";
					// Any recipient whose address starts with "nobody@" is refused with 550. The
					// refused-recipient test relies on this.
					case "RCPT": return line.Contains("<nobody@") ? "550 5.1.1 no such user" : "250 2.0.0 ok";
					case "DATA": data = new StringBuilder(); return "354 end data with <CR><LF>.<CR><LF>";
					case "QUIT": return "221 2.0.0 bye";
					// HELO, MAIL and anything else not listed get a plain 250.
					default: return "250 2.0.0 ok";
				}
			});
		}

		/// <summary>A POP3 peer (RFC 1939) holding mails for user and pass.</summary>
		static Peer Pop3(string user, string pass, params string[] mails)
		{
			// named records whether USER matched. open is set only when PASS matches right after a
			// matching USER. A wrong USER still gets +OK, and the following PASS then fails.
			bool named = false, open = false;
			return new Peer("+OK POP3 peer ready", (p, line) =>
			{
				p.Log.Add(line);
				string[] w = line.Split(' ');
				string cmd = w[0].ToUpperInvariant();
				// QUIT is accepted before and after logon.
				if (cmd == "QUIT") return "+OK bye";
				if (!open)
				{
					if (cmd == "USER") { named = line == "USER " + user; return "+OK send PASS"; }
					if (cmd == "PASS" && named && line == "PASS " + pass) { open = true; return "+OK maildrop ready"; }
					return "-ERR invalid user or password";
				}
				int no;
				// The second word is a 1-based message number. "retr 2" picks mails[1]; a missing,
				// non-numeric or out-of-range number gives null and then "-ERR".
				string mail = w.Length > 1 && int.TryParse(w[1], out no) && no >= 1 && no <= mails.Length ? mails[no - 1] : null;
				// The size is the sum of the strings' character counts.
				if (cmd == "STAT") return "+OK " + mails.Length + " " + mails.Sum(m => m.Length);
				// The requested line count is ignored. Only the header is returned, up to and
				// including its blank line; IndexOf + 4 keeps the CRLF CRLF.
				if (cmd == "TOP" && mail != null) return "+OK top of message follows\r\n" + Lines(mail.Substring(0, mail.IndexOf("\r\n\r\n") + 4));
				if (cmd == "RETR" && mail != null) return "+OK " + mail.Length + " octets\r\n" + Lines(mail);
				return "-ERR no such message";
			});
		}

		/// <summary>A multi-line POP3 reply: the lines dot-stuffed, then the closing ".".</summary>
		static string Lines(string text)
		{
			// With Multiline, ^ matches at the start of every line, so each line beginning with
			// "." gets a second dot. The closing dot is placed on its own line: "a\r\n.b" becomes
			// "a\r\n..b\r\n.", and say then adds the final CRLF.
			return Regex.Replace(text, "^\\.", "..", RegexOptions.Multiline) + (text.EndsWith("\r\n") ? "." : "\r\n.");
		}

		/// <summary>
		/// A null string is encoded as an empty one.
		/// </summary>
		static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? "")); }

		/// <summary>A MIME entity read strictly: header fields (unfolded, names in lower case), body, parts of a multipart.</summary>
		sealed class Part
		{
			/// <summary>
			/// Keys are lower-cased field names. If a field repeats, its last occurrence wins.
			/// </summary>
			public readonly Dictionary<string, string> H = new Dictionary<string, string>();
			public readonly List<Part> Parts = new List<Part>();
			public readonly string Body;

			public Part(string text)
			{
				// The header ends at the first blank line; end > 0 also rules out an empty header.
				int end = text.IndexOf("\r\n\r\n");
				Assert.True(end > 0, "no blank line ends the header");
				// The split happens only at CRLFs not followed by a space or tab, so folded
				// continuation lines stay with their field.
				foreach (string field in Regex.Split(text.Substring(0, end), "\r\n(?![ \t])"))
				{
					// A field name is printable ASCII without the colon. Singleline lets the value
					// span the folded lines.
					Match f = Regex.Match(field, "^([!-9;-~]+):(.*)$", RegexOptions.Singleline);
					Assert.True(f.Success, "not a header field: " + field);
					// Unfolding turns each CRLF plus its leading whitespace into one space, then
					// trims the result.
					H[f.Groups[1].Value.ToLowerInvariant()] = Regex.Replace(f.Groups[2].Value, "\r\n[ \t]+", " ").Trim();
				}
				Body = text.Substring(end + 4);
				// Only a quoted boundary parameter is recognised; a multipart type without one is
				// read as a leaf.
				Match b = Regex.Match(Type, "^multipart/.*boundary=\"([^\"]+)\"");
				if (!b.Success) return;
				// The CRLF prefix lets a delimiter at the very start of the body match
				// "\r\n--boundary". Chunk 0 is the preamble, the last chunk must open with "--" as
				// the closing delimiter, and each chunk between them starts with the CRLF ending
				// its delimiter line, which is stripped before the part is parsed.
				string[] s = ("\r\n" + Body).Split(new[] { "\r\n--" + b.Groups[1].Value }, StringSplitOptions.None);
				Assert.StartsWith("--", s[s.Length - 1]);
				for (int i = 1; i < s.Length - 1; i++)
				{
					Assert.StartsWith("\r\n", s[i]);
					Parts.Add(new Part(s[i].Substring(2)));
				}
			}

			/// <summary>
			/// A part without Content-Type counts as text/plain.
			/// </summary>
			public string Type { get { string t; return H.TryGetValue("content-type", out t) ? t : "text/plain"; } }

			/// <summary>The base64 body decoded; its lines are at most 76 characters.</summary>
			public byte[] Bytes()
			{
				Assert.Equal("base64", H["content-transfer-encoding"].ToLowerInvariant());
				// Trailing line breaks are dropped so no empty last line is checked, then the
				// lines are joined back before decoding.
				string[] lines = Body.TrimEnd('\r', '\n').Split(new[] { "\r\n" }, StringSplitOptions.None);
				Assert.All(lines, l => Assert.True(l.Length <= 76, l));
				return Convert.FromBase64String(string.Concat(lines));
			}

			public string Text()
			{
				// Only the exact value "7bit" returns the body as it is. Any other value goes
				// through Bytes, which demands base64, and the charset must appear in quotes.
				if (H["content-transfer-encoding"] == "7bit") return Body;
				return Encoding.GetEncoding(Regex.Match(Type, "charset=\"([^\"]+)\"").Groups[1].Value).GetString(Bytes());
			}
		}

		/// <summary>A header value with its RFC 2047 encoded words decoded.</summary>
		static string Words(string s)
		{
			// Only B-encoded words are decoded; Q-encoded words and the text between words are
			// left as they are.
			return Regex.Replace(s, "=\\?([^?]+)\\?B\\?([^?]*)\\?=", m => Encoding.GetEncoding(m.Groups[1].Value).GetString(Convert.FromBase64String(m.Groups[2].Value)));
		}

		/// <summary>
		/// The byte cast wraps, giving 0..255 then 0..43, so every byte value occurs. 300 bytes
		/// make 400 base64 characters: five full 76-character lines plus one of 20.
		/// </summary>
		static readonly byte[] Doc = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
		static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 };
		/// <summary>
		/// The umlauts force a charset and transfer encoding, and "cid:logo" refers to the inline
		/// image added in HtmlMail.
		/// </summary>
		const string Html = "<p>Grüße, Bob <img src=\"cid:logo\"></p>";

		/// <summary>A mail from another mailer: Q-encoded subject, German date, an HTML part with no transfer encoding, an attachment
		/// whose transfer encoding follows its disposition, and an attachment with no file name.</summary>
		static readonly string Other = "From: Ann <ann@example.com>\r\nTo: bob@example.com\r\nSubject: =?utf-8?Q?=C3=9Cbersicht?=\r\n"
			+ "Date: Mo, 14 Dez 2026 10:57:05 +0100\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n"
			+ "--b1\r\nContent-Type: text/html; charset=utf-8\r\n\r\n<p>Hi</p>\r\n--b1\r\nContent-Type: application/pdf; name=\"a.pdf\"\r\n"
			+ "Content-Disposition: attachment; filename=\"a.pdf\"\r\nContent-Transfer-Encoding: base64\r\nX-Attachment-Id: f_1\r\n\r\n"
			+ Regex.Replace(Convert.ToBase64String(Doc), ".{76}", "$0\r\n") + "\r\n--b1\r\nContent-Type: application/octet-stream\r\n\r\nraw\r\n--b1--\r\n";

		/// <summary>An HTML mail, its subject not ASCII, with the file doc.bin attached and the inline image logo.png.</summary>
		static MailMessage HtmlMail()
		{
			// A GUID makes the temporary directory unique. The directory is deleted before the
			// message is returned, so later asserts on doc.bin's bytes depend on the attachment
			// already holding the content.
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evnotra-mail-" + Guid.NewGuid().ToString("N"))).FullName;
			File.WriteAllBytes(Path.Combine(dir, "doc.bin"), Doc);
			MailMessage m = new MailMessage("ann@example.com", "bob@example.com", "Grüße 测试", Html);
			m.BodyFormat = MailFormat.Html;
			m.CcAddresses.Add(new EmailAddress("cy@example.com", "Cy"));
			m.Attachments.Add(new Attachment(Path.Combine(dir, "doc.bin")));
			// ContentId "logo" matches the cid in Html; the sent part is expected to carry it as
			// "<logo>".
			m.RelatedImages.Add(new Attachment(new MemoryStream(Png), "logo.png", "image/png") { ContentId = "logo" });
			Directory.Delete(dir, true);
			return m;
		}

		[Fact]
		public void Smtp_SendsATextMail()
		{
			Peer peer = Smtp();
			SmtpMail smtp = new SmtpMail(new SmtpServer("127.0.0.1", peer.Port));
			smtp.Send("ann@example.com", "bob@example.com", "Hello", "Line one\r\nLine two");
			peer.Finish();
			// Without credentials the client greets with HELO; the exact spacing of "MAIL FROM:
			// <...>" is part of the assertion.
			Assert.Equal(new[] { "HELO 127.0.0.1", "MAIL FROM: <ann@example.com>", "RCPT TO:<bob@example.com>", "DATA", "QUIT" }, peer.Log);
			Part m = new Part(Assert.Single(peer.Mail));
			Assert.Equal("Hello", m.H["subject"]);
			Assert.Equal("\"ann@example.com\" <ann@example.com>", m.H["from"]);
			Assert.Equal("\"bob@example.com\" <bob@example.com>", m.H["to"]);
			Assert.Equal("1.0", m.H["mime-version"]);
			Assert.StartsWith("text/plain;", m.Type);
			// The decoded body gains a trailing CRLF.
			Assert.Equal("Line one\r\nLine two\r\n", m.Text());
			// the same SmtpMail sends again
			Peer again = Smtp();
			smtp.SmtpServer = new SmtpServer("127.0.0.1", again.Port);
			// The lone "." line would end DATA early unless the client stuffs it. The peer
			// unstuffs, so getting the exact text back shows the stuffing happened.
			smtp.Send("ann@example.com", "bob@example.com", "Again", "x\r\n.\r\n.y");
			again.Finish();
			Part a = new Part(Assert.Single(again.Mail));
			Assert.Equal("Again", a.H["subject"]);
			Assert.Equal("x\r\n.\r\n.y\r\n", a.Text());
		}

		[Fact]
		public void Smtp_HtmlMailWithAttachmentAndInlineImage_LogsOnAndArrivesWellFormed()
		{
			Peer peer = Smtp("s3cret");
			MailMessage mail = HtmlMail();
			// The Bcc address gets its own RCPT but must not appear anywhere in the sent text.
			mail.BccAddresses.Add(new EmailAddress("dee@example.com", "Dee"));
			mail.Headers["X-Campaign"] = "spring";
			new SmtpMail(new SmtpServer("127.0.0.1", peer.Port, "ann", "s3cret")).Send(mail);
			peer.Finish();
			// Credentials switch the greeting to EHLO followed by AUTH LOGIN. Recipients go out in
			// the order To, Cc, Bcc.
			Assert.Equal(new[] { "EHLO 127.0.0.1", "AUTH LOGIN", B64("ann"), B64("s3cret"), "MAIL FROM: <ann@example.com>",
				"RCPT TO:<bob@example.com>", "RCPT TO:<cy@example.com>", "RCPT TO:<dee@example.com>", "DATA", "QUIT" }, peer.Log);
			string text = Assert.Single(peer.Mail);
			Assert.DoesNotContain("dee@example.com", text);
			// No character above 0x7F may appear, so every non-ASCII subject and body has to be
			// encoded.
			Assert.DoesNotMatch("[^\\x00-\\x7f]", text);
			Part m = new Part(text);
			Assert.Matches("^=\\?[-\\w]+\\?B\\?[A-Za-z0-9+/=]+\\?=$", m.H["subject"]);
			Assert.Equal("Grüße 测试", Words(m.H["subject"]));
			Assert.Equal("\"Cy\" <cy@example.com>", m.H["cc"]);
			Assert.Equal("spring", m.H["x-campaign"]);
			Assert.StartsWith("multipart/mixed;", m.Type);
			// The expected tree is mixed[related[alternative[plain, html], image], doc].
			Part related = m.Parts[0], alt = related.Parts[0], image = related.Parts[1], doc = m.Parts[1];
			Assert.Equal(2, m.Parts.Count);
			Assert.StartsWith("multipart/related;", related.Type);
			Assert.Equal(2, related.Parts.Count);
			Assert.StartsWith("multipart/alternative;", alt.Type);
			Assert.Equal(new[] { "text/plain", "text/html" }, alt.Parts.Select(p => p.Type.Split(';')[0]));
			// The plain alternative is expected to equal the HTML's text with its tags removed.
			Assert.Equal("Grüße, Bob", alt.Parts[0].Text().Trim());
			Assert.Equal(Html, alt.Parts[1].Text().TrimEnd());
			Assert.Equal("<logo>", image.H["content-id"]);
			Assert.StartsWith("image/png;", image.Type);
			Assert.Equal(Png, image.Bytes());
			Assert.Equal("attachment; filename=\"doc.bin\"", doc.H["content-disposition"]);
			Assert.Equal(Doc, doc.Bytes());
		}

		[Fact]
		public void Smtp_RefusedLogon_Throws_AndSendsNoMail()
		{
			Peer peer = Smtp("s3cret");
			// After the 535 the client throws, and the log ends at the password line, so no MAIL
			// FROM was sent.
			Assert.ThrowsAny<Exception>(() => new SmtpMail(new SmtpServer("127.0.0.1", peer.Port, "ann", "wrong")).Send("ann@example.com", "bob@example.com", "Hi", "x"));
			Assert.Equal(new[] { "EHLO 127.0.0.1", "AUTH LOGIN", B64("ann"), B64("wrong") }, peer.Log);
			// a refused recipient: no DATA, no mail
			Peer rcpt = Smtp();
			SmtpMail smtp = new SmtpMail(new SmtpServer("127.0.0.1", rcpt.Port));
			// A 550 on RCPT makes Send throw before DATA, so the peer collects no mail.
			Assert.ThrowsAny<Exception>(() => smtp.Send("ann@example.com", "nobody@example.com", "Hi", "x"));
			Assert.Equal(new[] { "HELO 127.0.0.1", "MAIL FROM: <ann@example.com>", "RCPT TO:<nobody@example.com>" }, rcpt.Log);
			// the same SmtpMail sends on afterwards
			Peer next = Smtp();
			smtp.SmtpServer = new SmtpServer("127.0.0.1", next.Port);
			smtp.Send("ann@example.com", "bob@example.com", "Hi", "x");
			next.Finish();
			Assert.Single(next.Mail);
		}

		[Fact]
		public void Pop3_LogsOn_CountsListsAndReadsMails()
		{
			// The three served mails are a plain MailMessage's text, HtmlMail's text and Other.
			Peer peer = Pop3("bob", "pw", new MailMessage("ann@example.com", "bob@example.com", "Hello", "Hello Bob").ToString(), HtmlMail().ToString(), Other);
			Pop3Client pop = new Pop3Client();
			Assert.True(pop.ConnectToServer("127.0.0.1", peer.Port));
			((NetworkStream)pop.sr.BaseStream).ReadTimeout = 5000;
			Assert.True(pop.LogonServer("bob", "pw"));
			int count;
			pop.GetMailCount(out count);
			Assert.Equal(3, count);
			// With arguments (2, 1, count) the client sends one "top 2 0" and returns one row, as
			// the log at the end confirms.
			DataRow row = Assert.Single(pop.GetMailList(2, 1, count).Rows.Cast<DataRow>());
			Assert.Equal("2", row["ID"]);
			Assert.Equal("Grüße 测试", ((string)row["Subject"]).Trim());
			Assert.Equal("\"ann@example.com\" <ann@example.com>", ((string)row["From"]).Trim());
			Assert.IsType<DateTime>(row["Date"]);
			DataTable all = pop.GetMailList(1, 3, count);
			Assert.Equal(3, all.Rows.Count);
			Assert.Equal("Übersicht", ((string)all.Rows[2]["Subject"]).Trim());
			// Other's date is not in a form the client parses, so Date is DBNull.
			Assert.Equal(DBNull.Value, all.Rows[2]["Date"]);
			// Each content list is [html, plain text, attachments], and each attachment is [name,
			// encoding, type, bytes]; the plain mail's html is empty.
			ArrayList plain = pop.GetMailContent(1);
			Assert.Equal(new object[] { "", "Hello Bob", new ArrayList() }, plain.ToArray());
			ArrayList rich = pop.GetMailContent(2);
			Assert.Equal(Html, rich[0]);
			Assert.Equal("Grüße, Bob", ((string)rich[1]).Trim());
			ArrayList doc = (ArrayList)Assert.Single((ArrayList)rich[2]);
			Assert.Equal(new object[] { "doc.bin", "BASE64", "application/octet-stream", Doc }, doc.ToArray());
			// GetMailHtml fetches the message again; the log shows a second "retr 2".
			Assert.Equal(Html, pop.GetMailHtml(2));
			Assert.Equal("", pop.GetMailHtml(1));
			ArrayList other = pop.GetMailContent(3);
			Assert.Equal("<p>Hi</p>", other[0]);
			// Other has two attachments, the named PDF and the nameless octet-stream part, and its
			// HTML comes from a part without a transfer encoding.
			Assert.Equal(2, ((ArrayList)other[2]).Count);
			Assert.Equal(new object[] { "a.pdf", "BASE64", "application/pdf", Doc }, ((ArrayList)((ArrayList)other[2])[0]).ToArray());
			Assert.Equal("<p>Hi</p>", pop.GetMailHtml(3));
			pop.CloseConnect();
			peer.Finish();
			// The client sends its commands in lower case after the logon, each content or HTML
			// call costs one RETR, and no QUIT reaches the peer.
			Assert.Equal(new[] { "USER bob", "PASS pw", "stat", "top 2 0", "top 1 0", "top 2 0", "top 3 0", "retr 1", "retr 2",
				"retr 2", "retr 1", "retr 3", "retr 3" }, peer.Log);
		}

		[Fact]
		public void Pop3_WrongPassword_IsRefused()
		{
			Peer peer = Pop3("bob", "pw");
			Pop3Client pop = new Pop3Client();
			Assert.True(pop.ConnectToServer("127.0.0.1", peer.Port));
			((NetworkStream)pop.sr.BaseStream).ReadTimeout = 5000;
			// The peer's "-ERR" after PASS makes LogonServer return false.
			Assert.False(pop.LogonServer("bob", "wrong"));
			pop.CloseConnect();
			peer.Finish();
			Assert.Equal(new[] { "USER bob", "PASS wrong" }, peer.Log);
		}
	}
}
