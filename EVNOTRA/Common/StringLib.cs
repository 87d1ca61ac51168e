using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EVNOTRA.Common
{
	/// <summary>
	/// 字符串处理
	/// </summary>
	public class StringLib
	{
		public StringLib()
		{
		}

		/// <summary>
		/// 去掉末尾的逗号（"1,2,3," 得 "1,2,3"；null 得 ""）
		/// </summary>
		public static string TrimRightDot(string str)
		{
			if (str == null) return "";
			// All trailing commas go: "1,," gives "1".
			return str.TrimEnd(',');
		}

		/// <summary>
		/// 取出文本中全部 startKey…endKey 之间的片段，按出现顺序；
		/// isContainKey 为 true 时含两端标记。从不返回 null，true 与 false 两次调用的结果按下标对应。
		/// </summary>
		public static string[] GetListFromTxtByTwoKeystr(string txt, string startKey, string endKey, bool isContainKey)
		{
			List<string> list = new List<string>();
			if (string.IsNullOrEmpty(txt) || string.IsNullOrEmpty(startKey) || string.IsNullOrEmpty(endKey))
			{
				return list.ToArray();
			}
			// The scan resumes after each end marker, so fragments never overlap. A start marker
			// with no later end marker stops the scan.
			int pos = 0;
			while (pos < txt.Length)
			{
				int start = txt.IndexOf(startKey, pos, StringComparison.Ordinal);
				if (start < 0) break;
				int inner = start + startKey.Length;
				// The end is searched from after the start marker, so a start marker inside a
				// fragment becomes part of that fragment's text.
				int end = txt.IndexOf(endKey, inner, StringComparison.Ordinal);
				if (end < 0) break;
				if (isContainKey)
				{
					list.Add(txt.Substring(start, end + endKey.Length - start));
				}
				else
				{
					list.Add(txt.Substring(inner, end - inner));
				}
				pos = end + endKey.Length;
			}
			return list.ToArray();
		}

		/// <summary>
		/// 取出第一个 startKey…endKey 之间的片段，没有时返回 ""
		/// </summary>
		public static string GetStrFromTxtByTwoKeystr(string txt, string startKey, string endKey, bool isContainKey)
		{
			string[] list = GetListFromTxtByTwoKeystr(txt, startKey, endKey, isContainKey);
			if (list.Length > 0) return list[0];
			return "";
		}

		/// <summary>
		/// 截取前 len 个字符（不加省略号）；较短时原样返回，null 得 ""
		/// </summary>
		public static string GetStrLen(string str, int len)
		{
			if (str == null) return "";
			// A negative length is treated as 0 and gives "".
			if (len < 0) len = 0;
			if (str.Length <= len) return str;
			return str.Substring(0, len);
		}

		/// <summary>
		/// 去掉 HTML 标记，只留文字
		/// </summary>
		public static string NoHTML(string html)
		{
			if (html == null) return "";
			// Comments are removed first so that a ">" inside a comment cannot cut the tag match
			// short.
			html = Regex.Replace(html, @"<!--[\s\S]*?-->", "");
			return Regex.Replace(html, @"<[^>]*>", "");
		}

		/// <summary>
		/// 取得 &lt;title&gt; 中的文字，没有时返回 ""
		/// </summary>
		public static string GetHtmlTitle(string html)
		{
			if (html == null) return "";
			Match m = Regex.Match(html, @"<title[^>]*>([\s\S]*?)</title>", RegexOptions.IgnoreCase);
			if (!m.Success) return "";
			return m.Groups[1].Value.Trim();
		}

		/// <summary>
		/// 统计 token 在 html 中出现的次数（不区分大小写，不重叠；token 为空得 0）
		/// </summary>
		public static int stringCountInHtml(string html, string token)
		{
			if (string.IsNullOrEmpty(html) || string.IsNullOrEmpty(token)) return 0;
			int count = 0;
			int pos = html.IndexOf(token, 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				count++;
				// Counting resumes after the match, so "aa" in "aaa" counts once.
				pos = html.IndexOf(token, pos + token.Length, StringComparison.OrdinalIgnoreCase);
			}
			return count;
		}

		/// <summary>
		/// 数组中是否已有该字符串
		/// </summary>
		public static bool CheckStrExistInArray(string[] array, string str)
		{
			if (array == null) return false;
			for (int i = 0; i < array.Length; i++)
			{
				// Ordinal, case-sensitive comparison; a null entry matches a null str.
				if (array[i] == str) return true;
			}
			return false;
		}

		/// <summary>
		/// 返回末尾加上该字符串的新数组，原顺序不变
		/// </summary>
		public static string[] AddStrIntoArray(string[] array, string str)
		{
			int len = array == null ? 0 : array.Length;
			// Always a new array; the input is left unchanged, and null counts as empty.
			string[] result = new string[len + 1];
			if (len > 0) Array.Copy(array, result, len);
			result[len] = str;
			return result;
		}
	}
}
