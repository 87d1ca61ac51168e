/*
 * Finds template tags written between {% and %} and converts them to lower case. GetTagFulls and
 * GetTagCores both collect the text between the two markers through
 * StringLib.GetListFromTxtByTwoKeystr and differ only in the flag they pass. AllTagToLower uses
 * the GetTagFulls result to lower-case each tag inside the template.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using EVNOTRA.Common;

namespace EVNOTRA.Dictionary
{
    public class TagCommonModule
    {
        public const string Tag_Left = "{%";
        public const string Tag_Right = "%}";

        public TagCommonModule()
        {        
        }

        public static string[] GetTagFulls(string content)
        {
            return StringLib.GetListFromTxtByTwoKeystr(content, Tag_Left, Tag_Right, true);
        }

        public static string[] GetTagCores(string content)
        {
            return StringLib.GetListFromTxtByTwoKeystr(content, Tag_Left, Tag_Right, false);
        }

        public static bool CheckContentHaveTag(string content)
        {
            // Lower-casing cannot change the markers, and the test only needs each marker to
            // appear somewhere, so "%} x {%" also returns true.
            content = content.ToLower();
            if (content.IndexOf(Tag_Left) > -1 && content.IndexOf(Tag_Right) > -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static string AllTagToLower(string strTemplate)
        {
            string[] tags = GetTagFulls(strTemplate);
            for (int i = 0; i < tags.Length; i++)
            {
                if (tags[i].Trim().Length > 0)
                {
                    // Replace lower-cases every occurrence of the tag's text in the template;
                    // blank entries are skipped.
                    strTemplate = strTemplate.Replace(tags[i], tags[i].ToLower());
                }
            }

            return strTemplate;
        }
    }
}
