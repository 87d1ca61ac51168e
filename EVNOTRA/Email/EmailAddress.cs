using System;
using System.Collections;

namespace EVNOTRA.Email
{
	/// <summary>
	/// Summary description for EmailAddress.
	/// </summary>
	public class EmailAddress
	{
		string email = string.Empty;
	    string name = string.Empty;

		/// <summary>
		/// Private, so every instance has to be built with an address.
		/// </summary>
		private EmailAddress()
		{
		}

		/// <summary>
		/// constructure of EmailAddress object
		/// </summary>
		/// <param name="email">email of the name</param>
		public EmailAddress(string email) : this(email, string.Empty)
		{
		}

		/// <summary>
		/// constructure of EmailAddress object
		/// </summary>
		/// <param name="email">email of the name</param>
        /// <param name="name">initial value of name</param>
		public EmailAddress(string email, string name)
		{
			// The address is trimmed here and in the Email setter, so a stored address never has
			// leading or trailing white space. A null email throws on Trim.
			this.email = email.Trim();
			this.name = name;
		}

		/// <summary>
		/// read/write property Email address
		/// </summary>
		public string Email
		{
			get
			{
				return email;
			}
			set
			{
				email = value.Trim();
			}
		}
		
		/// <summary>
		/// read/write property Name
		/// </summary>
		public string Name
		{
			get
			{
				// An empty name falls back to the address, so the display part is never empty
				// while the address is set.
				if (name == string.Empty)
					return email;
				else return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// transforms to string
		/// </summary>
		/// <returns>address string</returns>
		public override string ToString()
		{
			return this.ToString(System.Text.Encoding.Default);
		}

		/// <summary>
		/// transform to string
		/// </summary>
		/// <param name="encoding">character encode of the email address.</param>
		/// <returns>address string</returns>
		public string ToString(System.Text.Encoding encoding)
		{
			// The display name is quoted and passed through MailEncoder.ConvertHeaderToBase64 with
			// the given encoding, and the address follows in angle brackets.
			return "\"" + MailEncoder.ConvertHeaderToBase64(Name, encoding) + "\" <" + this.Email + ">"  ;
		}
	}

	/// <summary>
	/// collection of email address
	/// </summary>
	public class EmailAddressCollection : CollectionBase
	{
		/// <summary>
		/// add email address to the collection
		/// </summary>
		/// <param name="email">email address object</param>
		public virtual void Add(EmailAddress email)
		{
			this.InnerList.Add(email);
		}

		/// <summary>
		/// read/write the address item of the collection by index
		/// </summary>
		public EmailAddress this[int index]
		{
			get
			{
				return (EmailAddress)this.InnerList[index];
			}
			set
			{
				this.InnerList[index] = value;
			}
		}

		/// <summary>
		/// transforms to string
		/// </summary>
		/// <returns>addresses string</returns>
		public override string ToString()
		{
			return this.ToString(System.Text.Encoding.Default);
		}

		/// <summary>
		/// transform to string
		/// </summary>
		/// <param name="encoding">character encode of the addresses</param>
		/// <returns>addresses string</returns>
		public string ToString(System.Text.Encoding encoding)
		{
			int count = this.Count;
			string[] addresses = new string[count];
			for (int i=0; i<count; i++)
			{
				addresses[i] = this[i].ToString(encoding);
			}
			// Addresses are joined with a comma, CRLF and a tab, which puts each further address
			// on a folded header continuation line. An empty collection gives an empty string.
			return String.Join(",\r\n\t", addresses);
		}
	}
}
