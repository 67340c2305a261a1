/*
 * Declares a positioned stream that reads and writes signed and unsigned integers, fixed-point
 * numbers and raw bytes, and supports peeking, seeking, flushing and closing.
 */
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads and writes binary values.
    /// </summary>
    internal interface IBinaryDataStream
    {
        int Position
        {
            get;
        }

        int Length
        {
            get;
        }

        byte ReadByte();

        byte PeekByte();

        short ReadInt16();

        int ReadInt32();

        /// <summary>
        /// Unsigned reads come back in wider signed types, 16- and 24-bit as int and 32-bit as
        /// long, so their full unsigned range fits without turning negative; WriteUInt32 takes long
        /// for the same reason.
        /// </summary>
        int ReadUInt16();

        long ReadInt64();

        long ReadUInt32();

        double ReadFixed();

        double ReadF2Dot14();

        int Seek(int position);

        void WriteInt16(int value);

        void WriteUInt16(int value);

        void WriteInt32(int value);

        void WriteUInt32(long value);

        void WriteFixed(double value);

        void WriteF2Dot14(double value);

        void Flush();

        void Close();

        int ReadUInt24();

        void WriteUInt24(int value);

        byte ReadChar();

        void Write(byte[] buffer, int offset, int count);

        void WriteByte(byte value);
    }
}
