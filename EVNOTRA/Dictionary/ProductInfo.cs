/*
 * Exposes one compile-time string constant on an otherwise empty class.
 */
using System.Collections.Generic;

namespace EVNOTRA.Dictionary
{
    public class ProductInfo
    {
        public const string adminSystemTitle="houtaiguali";
    }
}
