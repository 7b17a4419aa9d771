using System.Buffers.Binary;
using System.IO;

namespace LuaFramework
{
	// A message for the game's Java server, written in Java's byte order (big-endian): its protocol id first, then its body.
	public class ByteBufferForJava
	{
		readonly MemoryStream stream = new MemoryStream();

		public void WriteInt(int value)
		{
			byte[] bytes = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(bytes, value);
			stream.Write(bytes);
		}

		public void WriteShort(short value)
		{
			byte[] bytes = new byte[2];
			BinaryPrimitives.WriteInt16BigEndian(bytes, value);
			stream.Write(bytes);
		}

		public void WriteBytes(byte[] bytes) => stream.Write(bytes);

		public byte[] ToBytes() => stream.ToArray();
	}
}
