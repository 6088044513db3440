using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Common.Utilities
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copies a [Serializable] object graph through a binary round trip, so the copy shares no
        /// references with the original.
        /// </summary>
        public static object DeepClone(this object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                bf.Serialize(stream, obj);
                stream.Position = 0;
                return bf.Deserialize(stream);
            }
        }
    }
}
