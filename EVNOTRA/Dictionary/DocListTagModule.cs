/*
 * Turns a doclist tag body into document list settings and renders that list as HTML. The text
 * inside the parentheses after the doclist prefix is a comma-separated formula. It is parsed into
 * a DocListTagEntity, and its fields are passed one by one to Doc.DocModule.GetDocListHtml. When
 * the input does not fit, a step returns an empty string or null, and callers pass that on as an
 * empty string.
 */
using System;
using System.Collections.Generic;

using EVNOTRA.Common;


namespace EVNOTRA.Dictionary
{
	public class DocListTagModule
	{
		public DocListTagModule()
		{ }


		/// <summary>
		/// 获取Formula
		/// </summary>
		public static string GetFormulaByDocListCore(string DocListCore)
		{
			// Trimmed; the prefix check ignores case, and the formula keeps the case it was written in.
			DocListCore = DocListCore.Trim();
			// DocListCore must not be null, since Trim is called on it first. Text that does not
			// start with doclist gives an empty formula, which GetEntityByFormula turns into null.
			if (!DocListCore.StartsWith("doclist", StringComparison.OrdinalIgnoreCase) && !DocListCore.StartsWith("doclistcake", StringComparison.OrdinalIgnoreCase))
			{
				return "";
			}
			// Both parentheses become marker tags so StringLib.GetListFromTxtByTwoKeystr can work
			// with a start key and an end key. Only the first entry it returns is used, and a null
			// or empty list gives an empty formula.
			DocListCore = DocListCore.Replace("(", "<evnotra>");
			DocListCore = DocListCore.Replace(")", "</evnotra>");

			string[] templist = EVNOTRA.Common.StringLib.GetListFromTxtByTwoKeystr(DocListCore, "<evnotra>", "</evnotra>", false);
			string result = "";
			if (templist != null && templist.Length > 0)
			{
				result = templist[0];
			}
			return result;

		}

		/// <summary>
		/// 获取Entity
		/// </summary>
		public static DocListTagEntity GetEntityByFormula(string Formula)
		{
			if (Formula == "")
			{
				return null;
			}
			else
			{
				char[] separator = new char[] { ',' };


				// At least 11 comma-separated fields are needed, read by position: class id,
				// include-child flag, line count, font width, order field, order direction, then
				// the show-class, new-window, show-date and show-hits flags, then the CSS name.
				// Fields past the eleventh are ignored, so "0,1,10,30,id,1,0,0,1,0,list" fills
				// every property.
				string[] fields = Formula.Split(separator);
				if (fields == null)
				{
					return null;
				}
				else if (fields.Length < 11)
				{
					return null;
				}
				else
				{
					DocListTagEntity tag = new DocListTagEntity();

					tag.classid = DataFormat.FormatInt32(fields[0]);
					tag.IsIncludeChildClass = DataFormat.FormatInt32(fields[1]);

					tag.linenumber = DataFormat.FormatInt32(fields[2]);
					tag.fontwidth = DataFormat.FormatInt32(fields[3]);

					tag.orderfield = DataFormat.FormatString(fields[4]);
					tag.orderdir = DataFormat.FormatInt32(fields[5]);

					tag.isshowclass = DataFormat.FormatInt32(fields[6]);
					tag.isopennewwindow = DataFormat.FormatInt32(fields[7]);

					tag.isshowdate = DataFormat.FormatInt32(fields[8]);
					tag.isshowhits = DataFormat.FormatInt32(fields[9]);

					tag.cssname = DataFormat.FormatString(fields[10]);

					return tag;
				}
			}
		}

		public static DocListTagEntity GetEntityByDocListCore(string DocListCore)
		{
			string formula = GetFormulaByDocListCore(DocListCore);
			return GetEntityByFormula(formula);
		}

		public static string GetHtmlByFormular(int PageIndex, int ClassId, string Formular, int isShowMore)
		{
			DocListTagEntity tag = GetEntityByFormula(Formular);
			if (tag == null)
			{
				return "";
			}
			return GetHtmlByDocListTagEntity(PageIndex, ClassId, tag, isShowMore);
		}

		public static string GetHtmlByDocListTagEntity(int PageIndex, int DefaultClassid, DocListTagEntity tag, int isShowMore)
		{
			int classid = 0;

			// A class id of 0 in the tag means no fixed class, so DefaultClassid is listed
			// instead. tag must not be null here.
			if (tag.classid == 0)
			{
				classid = DefaultClassid;
			}
			else
			{
				classid = tag.classid;
			}



			return Doc.DocModule.GetDocListHtml(PageIndex, classid, tag.IsIncludeChildClass, tag.linenumber, tag.fontwidth, tag.orderfield, tag.orderdir,
				tag.isshowclass, tag.isopennewwindow, tag.isshowdate, tag.isshowhits, tag.cssname, isShowMore);

		}

		public static string GetHtmlByDocListTagCoreString(int PageIndex, int ClassId, string DocListCore, int isShowMore)
		{
			DocListTagEntity tag = GetEntityByDocListCore(DocListCore);
			if (tag != null)
			{
				return GetHtmlByDocListTagEntity(PageIndex, ClassId, tag, isShowMore);
			}
			else
			{
				return "";
			}
		}
	}
}
