#region FileNameSpace Using

using System;

#endregion

namespace EVNOTRA.Spider
{
	/// <summary>
	/// HTML string parser
	/// </summary>
	public class ParseHTML : Parse
	{
		/// <summary>
		/// Retreive a copy of the current tag and its attributes
		/// </summary>
		/// <returns>returns an object containing the current tag and attributes</returns>
		public AttributeList GetTag()
		{
			// make a copy of the attribute list before giving it away
			AttributeList returnlist=new AttributeList();
			returnlist.Name=m_tag;
										
			foreach(Attribute a in List)
			{				
				returnlist.Add((Attribute)a.Clone());								
			}				
						
			return returnlist;
		}		
		/// <summary>
		/// Generates the full string of the current tag
		/// </summary>
		/// <returns>Current tag string</returns>
		public string BuildTag()
		{
			// start tag
			string builttag="<";
			builttag+=m_tag;

			int i=0;
			Attribute attr=null;
			while((attr=this[i])!=null)
			{
				builttag+=" ";
				if(attr.Value==null)
				{
					// no value, just a flag							
					if(attr.Delim!=(char)0)
						builttag+=attr.Delim;
					builttag+=attr.Name;
					if(attr.Delim!=(char)0)
						builttag+=attr.Delim;
				}
				else
				{
					// has name/value							
					builttag+=attr.Name;
					if(attr.Value!=null)
					{
						builttag+="=";
						if(attr.Delim!=(char)0)
							builttag+=attr.Delim;
						builttag+=attr.Value;
						if(attr.Delim!=(char)0)
							builttag+=attr.Delim;							
					}

				}
				i++;
			}
			// end tag
			builttag+=">";

			return builttag;
		}		
		#region Parsing(Tag and Attributes)
		protected void ParseTag()
		{				
			// reset stored tag and attributes
			m_tag="";
			Clear();			
						
			if(GetCurrentChar()=='!' && 
				GetCurrentChar(1)=='-' &&
				GetCurrentChar(2)=='-')
			{		
				while(!Eof())
				{
					if(GetCurrentChar()=='-' &&
						GetCurrentChar(1)=='-' &&
						GetCurrentChar(2)=='>')
						break;						
					if(GetCurrentChar()!='\r')
						m_tag+=GetCurrentChar();
					Advance();
				}
				// skip closing comment
				m_tag+="--";
				Advance();
				Advance();
				Advance();
				ParseDelim=(char)0;
			}		
			else
			{		
				// parse out tag name
				while(!Eof())
				{
					if(IsWhiteSpace(GetCurrentChar()) || GetCurrentChar()=='>')
						break;
					m_tag+=GetCurrentChar();
					Advance();
				}

				// munch any whitespace before attributes
				EatWhiteSpace();

				while(GetCurrentChar()!='>')
				{
					// reset parsing variables
					ParseName="";
					ParseValue="";
					ParseDelim=(char)0;

					ParseAttributeName();

					// handle single element with no value (e.g. <sometag someattrib>)
					if(GetCurrentChar()=='>')
					{
						// add attribute without value
						AddAttribute();
						break;
					}				

					ParseAttributeValue();

					// add attribute					
					AddAttribute();
				}
				// skip over '>'
				Advance();
			}
		}
		#endregion
		/// <summary>
		/// Parses the html string one char at a time.  This is the main routine of the HTML Parser object.
		/// if the character is part of an html tag, the whole thing is read and can be retreived with GetTag().  
		/// If it is outside of an html tag, it is just a regular character that can be read with GetChar().  Returns true at the 
		/// end of the text.
		/// </summary>
		/// <returns></returns>
		public char Parse()
		{
			if(GetCurrentChar()=='<')
			{
				// get past '<'
				Advance();

				char ch=char.ToUpper(GetCurrentChar());
				if((ch>='A' && ch<='Z') ||
					ch=='!' || ch=='/')
				{
					// read the entire tag and all of its attributes
					ParseTag();
					return (char)0;
				}
				else
					return AdvanceCurrentChar();				
			}
			else
				return AdvanceCurrentChar();
		}
	}
}
