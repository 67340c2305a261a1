namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// An entry of the cross-reference table: its number (the byte offset of an n entry, the
    /// object stream of an o entry), its position, its type byte (n, f or o) and the object once
    /// loaded.
    /// </summary>
    internal class XrefEntry
    {
        private long m_Number;
        private int m_Position;
        private char m_ContentByte;
        private Core.Cos.PdfCosObject m_CosObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="XrefEntry"/> class.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="position">The position.</param>
        /// <param name="contentByte">The content byte.</param>
        internal XrefEntry(long number, int position, char contentByte)
        {
            m_Number = number;
            m_Position = position;
            m_ContentByte = contentByte;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XrefEntry"/> class.
        /// </summary>
        /// <param name="other">Other.</param>
        internal XrefEntry(XrefEntry other)
        {
            m_Number = other.m_Number;
            m_Position = other.m_Position;
            m_ContentByte = other.m_ContentByte;
            // The object reference is shared, not deep-copied; changes to that object are visible
            // through both items.
            m_CosObject = other.CosObject;
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        internal long Number
        {
            get { return m_Number; }
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>The position.</value>
        internal int Position
        {
            get { return m_Position; }
        }

        /// <summary>
        /// Gets the content byte.
        /// </summary>
        /// <value>The content byte.</value>
        internal char EntryType
        {
            get { return m_ContentByte; }
        }

        /// <summary>
        /// Gets the PDF cos object.
        /// </summary>
        /// <value>The PDF cos object.</value>
        internal Core.Cos.PdfCosObject CosObject
        {
            get { return m_CosObject; }
            set { m_CosObject = value; }
        }
    }
}
