/*
 * Converts HTML to plain text in three ways and cleans article HTML. ConvertHTML2Text hands off to
 * the regex version. ConvertHTML2TextMs lets the mshtml COM document parse the markup and reads
 * the body text. ConvertHTML2TextRegex2 maps block tags to carriage returns and tabs before it
 * strips the rest. FilterDocContent chains four filters that unwrap links and drop script, frame
 * and object blocks.
 */
using System;
using System.Text.RegularExpressions;
using EVNOTRA.Common;

namespace EVNOTRA.Html
{
	public class ConvertHtml
	{
		public static string ConvertHTML2Text(string html)
		{
			return ConvertHTML2TextRegex(html);
		}

		/// <summary>  
		/// 转换HTML至文本(C#)(使用COM组件)  
		/// 在C#中使用mshtml必须首先引用Microsoft HTML Object Library，位置.Net选项下的COM。  
		/// </summary>  
		/// <param name="html">被转换的HTML文本</param>  
		/// <returns>转换后的结果</returns>  
		public static string ConvertHTML2TextMs(string html)
		{
			mshtml.HTMLDocumentClass doc = new mshtml.HTMLDocumentClass();
			mshtml.IHTMLDocument2 doc2 = (mshtml.IHTMLDocument2)doc;

			// The markup is written and the document closed so parsing is complete before
			// body.innerText is read.
			doc2.write(new object[] { html });
			doc2.close();

			if (doc2.body.innerText != null)
				return doc2.body.innerText;
			else
				return "";

		}

		/// <summary>  
		/// 将HTML转换成纯文本(C#)(使用正则表达式)  
		/// </summary>  
		/// <param name="html">要转换的字符串</param>  
		/// <returns>转换后的纯文本字符串</returns>  
		public static string ConvertHTML2TextRegex(string html)
		{
			// Patterns run in array order, and each is replaced by the aryRep entry at the same
			// index, so the two arrays must stay aligned. Script and style blocks go before the
			// generic tag pattern, which would otherwise drop only their tags and leave the code
			// text behind.
			string[] aryReg ={  
                @"<%=[\w\W]*?%>",      //ASP代码  
@"<script[\w\W]*?</script>",   //javascript代码  
@"<style[\w\W]*?</style>",   //style代码  
 
@"<[/]?[\w\W]*?>",      //Html代码  
 
@"([\r\n])[\s]+",  
 
@"&(nbsp|#160);",  
@"&(iexcl|#161);",  
@"&(cent|#162);",  
@"&(pound|#163);",  
@"&(copy|#169);",  
@"&#(\d+);",
@"-->",      
@"<!--.*\n"  
            };

			// Only the sixth entry is non-empty, turning &nbsp; into a space; every other match is
			// deleted outright.
			string[] aryRep ={  
                "",  
"",  
"",  
"",  
"",  
" ",  
"",  
"",  
"",  
"",  
"",
"",
""
            };



			string newReg = html;


			try
			{
				//
				//  Remove all unwanted tags  
				// 
				for (int i = 0; i < aryReg.Length; i++)
				{
					// Each pattern is built again on every call and matched ignoring case. The
					// fifth pattern deletes a line break together with any whitespace after it.
					Regex regEx = new Regex(aryReg[i], RegexOptions.IgnoreCase);

					newReg = regEx.Replace(newReg, aryRep[i]);
				}

				//
				//  Remove unwanted characters like \r & \n 
				//
				newReg = newReg.Replace("\r\n", "");
				newReg = newReg.Replace("\t", "");


			}
			catch (System.Exception)
			{
				// Any exception returns the original html, not the partly converted text.
				return html;
			}


			return newReg;
		}

		/// <summary>  
		/// 将HTML转换成纯文本(C#)(使用正则表达式)  
		/// </summary>  
		/// <param name="html">要转换的字符串</param>  
		/// <returns>转换后的纯文本字符串</returns>  
		public static string ConvertHTML2TextRegex2(string html)
		{
			try
			{
				//删除回车符和换行符  
				string strOutput = html.Replace("\r", " ");
				strOutput = strOutput.Replace("\n", " ");
				//删除制表符  
				strOutput = strOutput.Replace("\t", string.Empty);

				//删除多余的空格  
				strOutput = Regex.Replace(strOutput, @"( )+", " ");

				//删除 head  
				strOutput = Regex.Replace(strOutput, "<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase); //(<( )*(/)( )*head( )*>)  
				// The head match is greedy, removing everything from the first head tag to the
				// last closing one. Script and style use lazy matches, so each of those blocks is
				// removed separately. The steps before each removal rewrite the opening and
				// closing tags to a bare form, so matches find them whatever attributes or spacing
				// they had.
				strOutput = Regex.Replace(strOutput, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);

				//删除script  
				strOutput = Regex.Replace(strOutput, "<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);

				//删除style  
				strOutput = Regex.Replace(strOutput, "<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);

				//删除 td  
				strOutput = Regex.Replace(strOutput, "<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);

				//删除换行 br  
				strOutput = Regex.Replace(strOutput, "<( )*br( )*>", "\r", RegexOptions.IgnoreCase);

				//删除列表li  
				strOutput = Regex.Replace(strOutput, "<( )*li( )*>", "\r", RegexOptions.IgnoreCase);

				//删除div
				strOutput = Regex.Replace(strOutput, "<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);

				//删除tr
				strOutput = Regex.Replace(strOutput, "<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);

				//删除p
				strOutput = Regex.Replace(strOutput, "<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);



				//删除其他的便签
				strOutput = Regex.Replace(strOutput, "<[^>]*>", string.Empty, RegexOptions.IgnoreCase);

				//以下处理转义字符
				strOutput = Regex.Replace(strOutput, "&nbsp;", " ", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&bull;", " * ", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&lsaquo;", "<", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&rsaquo;", ">", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&trade;", "(tm)", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&frasl;", "/", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&lt;", "<", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&gt;", ">", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&copy;", "(c)", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "&reg;", "(r)", RegexOptions.IgnoreCase);
				// Any entity of 2 to 6 characters not mapped above is dropped. It runs last so the
				// named entities are converted first.
				strOutput = Regex.Replace(strOutput, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);

				//取出大于两个的回车符,不管他用什么方式来回车的
				strOutput = strOutput.Replace("\n", "\r");

				// Spaces or tabs left between break and tab characters are collapsed so the loop
				// below sees repeats side by side.
				strOutput = Regex.Replace(strOutput, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);

				strOutput = Regex.Replace(strOutput, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
				strOutput = Regex.Replace(strOutput, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);



				string strRegEx = "\r\r\r";
				string strRegEx2 = "\t\t\t\t\t";

				// Each pass replaces the current run, which starts at three carriage returns and
				// five tabs and grows by one character per pass, with two carriage returns or four
				// tabs. The bound is the string length, read again each pass.
				for (int i = 0; i < strOutput.Length; i++)
				{
					strOutput = strOutput.Replace(strRegEx, "\r\r");
					strOutput = strOutput.Replace(strRegEx2, "\t\t\t\t");

					strRegEx += "\r";
					strRegEx2 += "\t";

				}

				return strOutput;
			}
			catch
			{
				// Any exception returns the input unchanged.
				return html;
			}
		}

		/// <summary>
		/// 处理后的文章，去除css,a,script,frame
		/// </summary>
		public static string FilterDocContent(string html)
		{
			// Links are unwrapped before the block filters run, so a link inside a script, frame
			// or object block is processed and then removed with that block.
			html = ClearHtmlGetRidOfA(html);
			html = ClearHtmlGetRidOfScript(html);
			html = ClearHtmlGetRidOfFrame(html);
			html = ClearHtmlGetRidOfObject(html);
			return html;
		}

		/// <summary>
		/// 去除A标签中的内容
		/// </summary>
		public static string ClearHtmlGetRidOfA(string html)
		{
			// Each segment is swapped everywhere in html for its StringLib.NoHTML form. Because
			// string.Replace changes every occurrence, a repeated link is handled once, and later
			// duplicates match nothing.
			string[] alist = StringLib.GetListFromTxtByTwoKeystr(html, "<a", "</a>", true);
			//替换a中的内容去除
			for (int i = 0; i < alist.Length; i++)
			{
				if (alist[i].Length > 0)
				{
					string reasource = alist[i].ToString();
					string restr = StringLib.NoHTML(reasource).ToString();
					html = html.Replace(reasource, restr);
				}
			}
			return html;
		}

		/// <summary>
		/// 去除Script
		/// </summary>
		public static string ClearHtmlGetRidOfScript(string html)
		{
			// (\w|\W) matches any character, line breaks included, and the lazy *? stops at the
			// nearest closing tag, so each block is removed on its own. An opening tag with no
			// later closing tag stays.
			string script = @"(?i)<script([^>])*>(\w|\W)*?</script([^>])*>";
			return Regex.Replace(html, script, string.Empty, RegexOptions.IgnoreCase);
		}



		/// <summary>
		/// 去除Frame
		/// </summary>
		public static string ClearHtmlGetRidOfFrame(string html)
		{
			// iframe blocks go first. The second pattern needs frame right after the bracket, so
			// it never matches iframe, and only a frame followed by a closing frame tag is
			// removed.
			string script = @"(?i)<iframe([^>])*>(\w|\W)*?</iframe([^>])*>";
			html = Regex.Replace(html, script, string.Empty, RegexOptions.IgnoreCase);

			script = @"(?i)<frame([^>])*>(\w|\W)*?</frame([^>])*>";
			html = Regex.Replace(html, script, string.Empty, RegexOptions.IgnoreCase);

			return html;
		}

		/// <summary>
		/// 去除Object
		/// </summary>
		public static string ClearHtmlGetRidOfObject(string html)
		{
			string script = @"(?i)<object([^>])*>(\w|\W)*?</object([^>])*>";
			return Regex.Replace(html, script, string.Empty, RegexOptions.IgnoreCase);
		}

	}
}
