/*
 * Internal constants for JPEG 2000 file handling, held in a struct with no instance fields, so
 * only the constants matter. The large values are 32-bit box type identifiers; the small ones (0,
 * 1, 7, 16, 17, 256) are field values, and DefaultPrecedence, DefaultApproximation and
 * KnownColorSpace all equal 0.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal struct Jp2BoxTypes
    {
        /// <summary>
        /// Every box type here is below int.MaxValue (2147483647), so each fits a signed int.
        /// </summary>
        internal const int BitsPerComponent = 1651532643;
        internal const int CaptureResolution = 1919251299;
        internal const int ChannelDefinition = 1667523942;
        internal const int ColorSpecification = 1668246642;
        internal const int ComponentMapping = 1668112752;
        internal const int ContiguousCodestream = 1785737827;
        internal const int DefaultPrecedence = 0;
        internal const int GreyscaleColorSpace = 17;
        internal const int SrgbColorSpace = 16;
        internal const int EnumeratedColorMethod = 1;
        internal const int DefaultApproximation = 0;
        internal const int DisplayResolution = 1919251300;
        internal const int FileType = 1718909296;
        internal const int Jp2Brand = 1785737760;
        internal const int ImageHeader = 1768449138;
        internal const int CompressionType = 7;
        internal const int KnownColorSpace = 0;
        internal const int DefaultVersion = 1;
        internal const int PaletteSize = 256;
        internal const int AuxiliaryBox = 1685074537;
        internal const int Jp2Header = 1785737832;
        internal const int Signature = 1783636000;
        internal const int Palette = 1885564018;
        internal const int ReaderRequirements = 1920099697;
        internal const int Resolution = 1919251232;
        internal const int DataEntryUrl = 1970433056;
        internal const int Uuid = 1970628964;
        internal const int UuidInfo = 1969843814;
        internal const int UuidList = 1969451892;
        internal const int Xml = 2020437024;
    }
}
