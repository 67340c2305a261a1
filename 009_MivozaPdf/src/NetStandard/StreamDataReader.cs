/*
 * Base reader over a stream. It reads single bytes and byte blocks itself and leaves multi-byte
 * integers to subclasses that fix a byte order; its integer methods return -1 or 0 unless
 * overridden.
 */
using System;
using System.IO;


namespace Mivoza.Pdf.NetStandard
{
	internal class StreamDataReader
	{
		protected Stream stream;

		internal StreamDataReader(Stream stream)
		{
			this.stream = stream;
		}

		internal Stream BaseStream
		{
			get
			{
				return this.stream;
			}
		}

		internal virtual int ReadByte()
		{
			// Returns -1 at the end of the stream, as Stream.ReadByte does.
			return this.stream.ReadByte();
		}

		internal byte[] ReadBytes(int count)
		{
			byte[] array = new byte[count];
			// Only one Read call is made, so a short read returns a shorter array even before the
			// end; a read of 0 bytes, which includes count 0, returns null.
			int num = this.stream.Read(array, 0, array.Length);
			if (num <= 0)
			{
				return null;
			}
			if (num != count)
			{
				byte[] array2 = new byte[num];
				Buffer.BlockCopy(array, 0, array2, 0, num);
				array = array2;
			}
			return array;
		}

		/// <summary>
		/// fills the first count bytes of buffer, repeating Read until they arrive. If the stream
		/// ends first, an EndOfStreamException is thrown.
		/// </summary>
		protected void ReadFully(byte[] buffer, int count)
		{
			int offset = 0;
			while (offset < count)
			{
				int read = this.stream.Read(buffer, offset, count - offset);
				if (read <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += read;
			}
		}

		internal virtual short ReadInt16()
		{
			// Placeholder value; BigEndianDataReader and LittleEndianDataReader override all four
			// integer methods.
			return -1;
		}

		internal virtual ushort ReadUInt16()
		{
			return 0;
		}

		internal virtual int ReadInt32()
		{
			return -1;
		}

		internal virtual uint ReadUInt32()
		{
			return 0U;
		}
	}
}
