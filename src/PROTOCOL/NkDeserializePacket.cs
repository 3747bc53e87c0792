namespace PROTOCOL
{
	public delegate void ReceivePaketFunction(NkDeserializePacket kDeserializePacket);

	/// <summary>
	/// Reads packet records at their fixed binary layout: fields in declaration order,
	/// little-endian, char arrays as fixed-length UTF-16, arrays and nested records inline.
	/// </summary>
	public class NkDeserializePacket
	{
		private System.IO.BinaryReader m_kReader;

		private int m_iStartIndex;

		public NkDeserializePacket(byte[] btBuffer, int index)
		{
			this.m_kReader = new System.IO.BinaryReader(new System.IO.MemoryStream(btBuffer), System.Text.Encoding.Unicode);
			this.m_kReader.BaseStream.Position = index;
			this.m_iStartIndex = index;
		}

		public int TotalReadByte
		{
			get
			{
				return (int)this.m_kReader.BaseStream.Position - this.m_iStartIndex;
			}
		}

		public T GetPacket<T>() where T : new()
		{
			return (T)NkDeserializePacket.Layout(typeof(T), new T(), this.m_kReader, null);
		}

		/// <summary>
		/// Reads a value of the type with the reader, or writes it with the writer. The length of an
		/// array is the one the record's field initializer gives it.
		/// </summary>
		public static object Layout(System.Type type, object value, System.IO.BinaryReader reader, System.IO.BinaryWriter writer)
		{
			if (type.IsEnum)
			{
				System.Type underlying = System.Enum.GetUnderlyingType(type);
				return System.Enum.ToObject(type, NkDeserializePacket.Layout(underlying, System.Convert.ChangeType(value, underlying), reader, writer));
			}
			if (type.IsArray)
			{
				System.Array array = (System.Array)value;
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(NkDeserializePacket.Layout(type.GetElementType(), array.GetValue(i), reader, writer), i);
				}
				return array;
			}
			if (type.IsPrimitive)
			{
				if (reader != null)
				{
					return typeof(System.IO.BinaryReader).GetMethod("Read" + type.Name).Invoke(reader, null);
				}
				writer.Write((dynamic)value);
				return value;
			}
			if (value == null)
			{
				value = System.Activator.CreateInstance(type);
			}
			foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				field.SetValue(value, NkDeserializePacket.Layout(field.FieldType, field.GetValue(value), reader, writer));
			}
			return value;
		}
	}

	public class SendPacket
	{
		private static SendPacket s_kInstance = new SendPacket();

		/// <summary>
		/// The connection the bytes are handed to. The start joins it to the server.
		/// </summary>
		public System.Action<byte[]> Connection;

		public static SendPacket GetInstance()
		{
			return SendPacket.s_kInstance;
		}

		public void SendObject(GAME.ID.ePACKET_ID id, object packet)
		{
			this.Connection(SendPacket.Pack((int)id, packet));
		}

		/// <summary>
		/// A PacketHeader carrying the id, then each record at its layout.
		/// </summary>
		public static byte[] Pack(int id, params object[] records)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream, System.Text.Encoding.Unicode);
			BASE.PacketHeader header = new BASE.PacketHeader();
			header.type = id;
			NkDeserializePacket.Layout(typeof(BASE.PacketHeader), header, null, writer);
			foreach (object record in records)
			{
				NkDeserializePacket.Layout(record.GetType(), record, null, writer);
			}
			writer.Flush();
			return stream.ToArray();
		}
	}
}

namespace PROTOCOL.BASE
{
	public class PacketHeader
	{
		public int type;
	}
}

namespace PROTOCOL.WORLD.ID
{
	/// <summary>
	/// World packet ids lie strictly between 268435456 and 268645462.
	/// </summary>
	public enum eWORLD_PACKET_ID
	{
		WORLD_PACKET_BEGIN = 268435457
	}
}
