/*
 * Converts any object graph marked Serializable to a byte array and back with BinaryFormatter,
 * through an in-memory stream. Serialize(null) returns null, and Deserialize returns null for
 * null, empty or unreadable input, so a null result alone cannot tell a stored null from corrupt
 * bytes. Callers cast the object Deserialize returns to the type they stored.
 */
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
            if (o == null)
            {
                return null;
            }
            else
            {
                BinaryFormatter formatter = new BinaryFormatter();
                MemoryStream stream = new MemoryStream();
                // Throws SerializationException if any object reachable from o lacks the
                // Serializable attribute. Serialize does not catch this exception, unlike
                // Deserialize.
                formatter.Serialize(stream, o);
                // Rewinding is required: without it Read would start at the end of the stream,
                // copy nothing, and return an array of zeros.
                stream.Position = 0;
                Byte[] bytes = new Byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                stream.Close();
                return bytes;
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static object Deserialize(byte[] b)
        {
            if (b == null || b.Length == 0)
            {
                return null;
            }
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                MemoryStream stream = new MemoryStream();
                stream.Write(b, 0, b.Length);
                stream.Position = 0;
                object result = formatter.Deserialize(stream);
                stream.Close();
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
