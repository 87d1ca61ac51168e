using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 序列化／反序列化助手
    /// </summary>
    public class SerializeHelper
    {
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static byte[] Serialize(object o)
        {
            // A null object gives back null instead of throwing, so callers must handle a null
            // result.
            if (o == null)
            {
                return null;
            }
            else
            {
                BinaryFormatter _F = new BinaryFormatter();
                MemoryStream _M = new MemoryStream();
                _F.Serialize(_M, o);
                // The stream is rewound because Serialize leaves the position at the end, and
                // reading from there would fill nothing.
                _M.Position = 0;
                Byte[] _B = new Byte[_M.Length];
                _M.Read(_B, 0, _B.Length);
                _M.Close();
                return _B;
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static object Deserialize(byte[] b)
        {
            // Null or empty input gives null without calling the formatter.
            if (b == null || b.Length == 0)
            {
                return null;
            }
            try
            {
                BinaryFormatter _F = new BinaryFormatter();
                MemoryStream _M = new MemoryStream();
                _M.Write(b, 0, b.Length);
                _M.Position = 0;
                object _Object = _F.Deserialize(_M);
                _M.Close();
                return _Object;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
