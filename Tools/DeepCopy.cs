using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tools
{
    public class DeepCopy
    {
        /// <summary>
        /// A copy that shares nothing with the original; T must be [Serializable].
        /// </summary>
        public T DeepClone<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
