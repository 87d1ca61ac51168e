/*
 * Tests the search log with its per-word totals, and the keyword dictionary used by
 * KeyWordAnalyzer, against the database. Words carry a GUID slice so counts and matches cover only
 * this run's rows.
 */
using System;
using System.Data.SqlClient;
using EVNOTRA.KeyWord;
using EVNOTRA.SearchEngin;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Search log and hot words, keyword dictionary and keyword extraction.</summary>
	public class SearchTests
	{
		[Fact]
		public void LogsSearchesAndCountsHotWords()
		{
			TestWeb.Request();
			string w = "词" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Assert.StartsWith("保存成功,", SearchLogModule.Add(w));
			SearchLogEntity log = new SearchLogEntity();
			// The upper-case copy is still counted by the lower-case condition below, giving 2.
			log.SearchWord = w.ToUpper();
			int id = HtmlTests.NewId(SearchLogModule.Add(log));
			// A word of only whitespace is refused.
			Assert.Equal("SearchWord is empty", SearchLogModule.Add(" "));
			Assert.Equal(2, SearchLogModule.GetRecordNumByCondition("SearchWord='" + w + "'"));
			Assert.Equal(w.ToUpper(), SearchLogModule.GetEntity(id).SearchWord);

			SearchSumEntity sum = SearchSumModule.GetEntityBySql("select * from SearchSum where SearchWord=@w", new SqlParameter("@w", w));
			// Both adds are added into one SearchSum row for the word.
			Assert.Equal(2, sum.Num);
			SearchSumEntity[] hot = SearchSumModule.GetEntitys("*", 10, 1, "Num", 1, "SearchWord='" + w + "'");
			Assert.Equal(sum.id, Assert.Single(hot).id);
		}

		[Fact]
		public void KeepsDictionaryWordsAndFindsKeywordsInText()
		{
			string g = Guid.NewGuid().ToString("N").Substring(0, 8);
			DictionaryWordEntity a = new DictionaryWordEntity("alpha" + g, "syn" + g);
			a.Id = HtmlTests.NewId(DictionaryWordModule.Add(a));
			DictionaryWordEntity b = new DictionaryWordEntity("beta" + g, "");
			b.Id = HtmlTests.NewId(DictionaryWordModule.Add(b));
			b.OtherTokenWord = "gamma" + g; b.type = 2;
			Assert.Equal("保存成功", DictionaryWordModule.update(b));
			Assert.Equal(2, DictionaryWordModule.GetEntity(b.Id).type);

			string text = "<p>beta" + g + " alpha" + g + "</p> syn" + g + " alpha" + g + " gamma" + g;
			DictionaryWordList lib = DictionaryLib.StandardLib;
			// Alpha scores 3 (twice itself, once its synonym) and beta scores 2 (itself plus
			// gamma), so a limit of 1 keeps only alpha.
			Assert.Equal("alpha" + g, KeyWordAnalyzer.GetKeyWordsInHtmlRetuenStrings(text, lib, 1));
			Assert.Equal("alpha" + g + ",beta" + g, KeyWordAnalyzer.GetKeyWordsInHtmlRetuenStrings(text, lib, 3));
			KeyWordEntity[] found = KeyWordAnalyzer.GetKeyWordsEntitysInHtml(text, lib);
			Assert.Equal(new[] { 3, 2 }, Array.ConvertAll(found, k => k.Boost));
			Assert.Same(DictionaryLib.StandardLibInCache, DictionaryLib.StandardLibInCache);
			// A word's second Set gives its synonyms; the word is found whatever its case.
			DictionaryWordList own = new DictionaryWordList();
			own.Set("Java" + g, "");
			// The second Set replaces the word's synonyms.
			own.Set("Java" + g, "jvm" + g + ",java" + g + "script");
			KeyWordEntity java = Assert.Single(KeyWordAnalyzer.GetKeyWordsEntitysInHtml("I like Java" + g + " on jvm" + g, own));
			// The token is reported in lower case, with Java and jvm giving a boost of 2.
			Assert.Equal("java" + g + ":2", java.TokenWord + ":" + java.Boost);
			// Text counted for the word, in any case, is not counted again for a synonym holding it.
			Assert.Equal(1, Assert.Single(KeyWordAnalyzer.GetKeyWordsEntitysInHtml("I write Java" + g + "Script daily.", own)).Boost);

			Assert.Equal("删除成功", DictionaryWordModule.Delete(a.Id));
			Assert.Equal("删除成功", DictionaryWordModule.Delete(b.Id));
			Assert.Null(DictionaryWordModule.GetEntity(a.Id));
			// Once both entries are deleted, StandardLib read again yields no keywords.
			Assert.Equal("", KeyWordAnalyzer.GetKeyWordsInHtmlRetuenStrings(text, DictionaryLib.StandardLib, 3));
		}
	}
}
