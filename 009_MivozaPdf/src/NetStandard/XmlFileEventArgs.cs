namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A mutable entry of the table that LzwDecoderState preallocates. It holds one int, one ushort and
    /// two bytes, all zero until set, and assignments are not range-checked.
    /// </summary>
    internal class XmlFileEventArgs
    {
        private int number;
        private ushort shortValue;
        private byte firstByte;
        private byte secondByte;
        internal XmlFileEventArgs()
        {
        }

        internal int ReplaceComponent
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

        internal ushort ConnectPage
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

        internal byte OrderCondition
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

        internal byte BatchBuildPlugin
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
