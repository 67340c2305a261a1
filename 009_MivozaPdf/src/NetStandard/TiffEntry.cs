/*
 * Holds one TIFF directory entry as settable data: a tag, a field kind, one unsigned 32-bit value
 * and a count; nothing here reads, checks or converts them.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class TiffEntry
    {
        private TiffTag tag;
        private TiffFieldKind fieldType;
        /// <summary>
        /// A single number only; no array of values is kept beside Count.
        /// </summary>
        private uint unsignedValue;
        private int count;

        internal TiffEntry()
        {
        }

        internal TiffTag Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        internal TiffFieldKind FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }
        internal uint Value
        {
            get { return unsignedValue; }
            set { unsignedValue = value; }
        }
        internal int Count
        {
            get { return count; }
            set { count = value; }
        }
    }
}
