/*
 * Scores dictionary words by how often each word and its comma-separated alternatives occur in a
 * text. It sorts the hits with BoostComparer and can join the first few tokens into one
 * comma-separated string.
 */
using System;
using System.Collections; 
using System.Text.RegularExpressions;
using EVNOTRA.Common;

namespace EVNOTRA.KeyWord
{
	public class KeyWordAnalyzer
	{
		static public string GetKeyWordsInHtmlRetuenStrings(string Html,DictionaryWordList wordlist,int ReturnFirstCount)
		{
			KeyWordEntity[] entitys=GetKeyWordsEntitysInHtml(Html, wordlist);
			string KeyWords="";			
			if(entitys!=null && entitys.Length>0 )
			{
				for(int i=0;i<entitys.Length;i++)
				{
					// Stops after ReturnFirstCount entries: a count of 0 or less gives an empty
					// string, and a count of 3 with five hits keeps the first three tokens.
					if(i>ReturnFirstCount-1)
						break;
					KeyWords=KeyWords+entitys[i].TokenWord.Trim()+",";
				}
			}
			KeyWords=StringLib.TrimRightDot(KeyWords);
			return KeyWords;
		}
		static public KeyWordEntity[] GetKeyWordsEntitysInHtml(string Html,DictionaryWordList wordlist)
		{
			ArrayList wordarraylist=GetKeyWordsArrayListInHtml(Html,wordlist); 
			BoostComparer bc=new BoostComparer();
			wordarraylist.Sort(bc);
			int len=wordarraylist.Count;
			KeyWordEntity[] entitys=new KeyWordEntity[len];
			if(len>0)
			{
				for(int i=0;i<len;i++)
				{
					entitys[i]=(KeyWordEntity)wordarraylist[i];
				}
			}
			return entitys;
		}
		static public ArrayList GetKeyWordsArrayListInHtml(string Html,DictionaryWordList wordlist)
		{
			string token="";
			string html="";
			int boost=0;
			ArrayList wordarraylist=new ArrayList(); 
			foreach(DictionaryWordEntity w in wordlist.List)
			{
				// Each dictionary word is counted against a fresh copy of the full text. The words
				// in wordlist are lowercased and trimmed in place, so the caller's list is
				// changed.
				html=Html;
				boost=0;
				w.TokenWord=w.TokenWord.ToLower();				
				w.TokenWord=w.TokenWord.Trim();
				w.OtherTokenWord=w.OtherTokenWord.ToLower();				
				w.OtherTokenWord=w.OtherTokenWord.Trim();
				token=w.TokenWord;
				boost=boost+StringLib.stringCountInHtml(html,token);
				// Occurrences already counted are removed before the alternatives are counted.
				// With token abc and alternative ab, the ab inside abc is therefore not counted a
				// second time.
				html=Regex.Replace(html,Regex.Escape(token),"",RegexOptions.IgnoreCase);
				//处理相似词
				for(int j=0;j<(w.OtherTokenWord.Split(',')).Length;j++)
				{
					token=(w.OtherTokenWord.Split(','))[j];
					if(token.Trim().Length>0 && html.Length>0)
					{
						boost=boost + StringLib.stringCountInHtml(html,token);
						html=Regex.Replace(html,Regex.Escape(token),"",RegexOptions.IgnoreCase);
					}
				}
				if(boost>0)
				{
					KeyWordEntity entity=new KeyWordEntity();
					entity.TokenWord=w.TokenWord;
					entity.Boost=boost;
					wordarraylist.Add(entity);
				}
			}
			return wordarraylist;
		}
	}
}
