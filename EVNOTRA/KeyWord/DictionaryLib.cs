/*
 * Supplies keyword word lists. One is the standard list loaded through DictionaryWordModule,
 * either fresh or from a static cache. The other is a small list with fixed entries built in code.
 */
using System;
using System.Collections;

namespace EVNOTRA.KeyWord
{
    public class DictionaryLib
    {
        private static Hashtable htDictionaryWordList = new Hashtable();
        /// <summary>
        /// 获取 本系统的标准词库
        /// </summary>
        public static DictionaryWordList StandardLib
        {
            get
            {
                return DictionaryWordModule.GetDictionaryWordList();
            }
        }

        public static DictionaryWordList StandardLibInCache
        {
            get
            {
                // The first read loads StandardLib and stores it under one key. Every later read
                // returns that same list object, so later changes to the source are not seen while
                // the static table lives.
                if (!(htDictionaryWordList.Contains("StandardLibWordList")))
                {
                    htDictionaryWordList.Add("StandardLibWordList",StandardLib);
                }

                return (DictionaryWordList) htDictionaryWordList["StandardLibWordList"];
            }
        }
        /// <summary>
        /// 获取游戏专用的简化词库，为了以后分词先过滤掉一些问题词
        /// </summary>
        public static DictionaryWordList SimpleLib
        {
            get
            {
                // A new list is built on every read, so a caller that changes it does not affect
                // other callers. Each entry pairs a word with a comma-separated second string.
                DictionaryWordList list = new DictionaryWordList();
                list.Add(new DictionaryWordEntity("奔驰", "bens,大奔"));
                list.Add(new DictionaryWordEntity("马自达", "马六,马自大"));

                return list;
            }
        }
    }
}
