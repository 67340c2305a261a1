/*
 * Reads 16- and 32-bit integers from a stream with the least significant byte first, overriding
 * the base reader's placeholder methods.
 */
using System.IO;


namespace Mivoza.Pdf.NetStandard
{
	internal class LittleEndianDataReader: StreamDataReader
	{
        private byte[] buffer;

        internal LittleEndianDataReader(Stream stream)
            : base(stream)
        {
            this.buffer = new byte[8];
        }

        internal override short ReadInt16()
        {
            // Read is repeated until both bytes arrive. If the stream ends first, an
            // EndOfStreamException is thrown.
            this.ReadFully(this.buffer, 2);
            // Example: the bytes 0x34 0x12 give 0x1234 = 4660, while 0xFE 0xFF give 65534, which
            // the short cast wraps to -2.
            return (short)((int)this.buffer[0] + (int)this.buffer[1] * 256);
        }

        internal override ushort ReadUInt16()
        {
            this.ReadFully(this.buffer, 2);
            return (ushort)((int)this.buffer[0] + (int)this.buffer[1] * 256);
        }

        internal override int ReadInt32()
        {
            this.ReadFully(this.buffer, 4);
            // buffer[3] carries the top byte; from 0x80 up the sum overflows int and, in the
            // default unchecked context, yields the negative two's-complement value.
            return (int)this.buffer[0] + (int)this.buffer[1] * 256 + (int)this.buffer[2] * 256 * 256 + (int)this.buffer[3] * 256 * 256 * 256;
        }

		internal override uint ReadUInt32()
		{
			this.ReadFully(this.buffer, 4);
			// Computed in uint, so the same bytes read as unsigned: 0xFF 0xFF 0xFF 0xFF gives
			// 4294967295.
			return (uint)this.buffer[0] + (uint)this.buffer[1] * 256U + (uint)this.buffer[2] * 256U * 256U + (uint)this.buffer[3] * 256U * 256U * 256U;
		}
	}
}
