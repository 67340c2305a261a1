namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A mutable entry of the table that LzwDecoderState preallocates. It holds one int, one ushort and
    /// two bytes, all zero until set, and assignments are not range-checked.
    /// </summary>
    internal class LzwTableEntry
    {
        private int number;
        private ushort shortValue;
        private byte firstByte;
        private byte secondByte;
        internal LzwTableEntry()
        {
        }

        internal int Prefix
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        internal ushort Length
        {
            get
            {
                return shortValue;
            }
            set
            {
                shortValue = value;
            }
        }

        internal byte Suffix
        {
            get
            {
                return firstByte;
            }
            set
            {
                firstByte = value;
            }
        }

        internal byte FirstByte
        {
            get
            {
                return secondByte;
            }
            set
            {
                secondByte = value;
            }
        }
    }
}
