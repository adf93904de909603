using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CommonLib
{
	public class Tools
	{
		/// <summary>
		/// Deep copy by binary serialization. The object and all it holds must be [Serializable];
		/// [NonSerialized] fields come back as null or zero.
		/// </summary>
		public static object CopyObject(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, obj);
				stream.Position = 0;
				return formatter.Deserialize(stream);
			}
		}
	}
}
