/*
 * Orders KeyWordEntity objects by Boost descending, since y is compared to x; other types throw on
 * the cast.
 */
using System;
using System.Web;
using System.Collections;

namespace EVNOTRA.KeyWord
{
	public class BoostComparer : IComparer
    {
        int IComparer.Compare(Object x, Object y)
        {
            return ( new CaseInsensitiveComparer().Compare(((KeyWordEntity)y).Boost, ((KeyWordEntity)x).Boost));
            }
	}
}
