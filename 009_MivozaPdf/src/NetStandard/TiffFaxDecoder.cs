/*
 * Records what is needed to decode a TIFF image's strip data: the compression kind, pixel width
 * and height, rows per strip, the list of strip byte arrays and the fill order. From the width it
 * derives the byte length of one row packed at one bit per pixel. The other fields and the byte
 * state codes are declared alongside that setup; the constructor does not set them, so they start
 * at their defaults (zero, false or null).
 */
namespace Mivoza.Pdf.NetStandard {
    internal partial class TiffFaxDecoder {

        private int width;
        private int height;
        private int rowsPerStrip;
        private System.Collections.Generic.List<byte[]> strips;
        private int fillOrder;
        private int rowBytes;
        private byte[] bitOrderTable;

        /// <summary>
        /// The state codes below are distinct byte values from 0 to 12; only their distinctness is
        /// used by name here.
        /// </summary>
        private const int propStoreHeader = 1;
        private const byte StateNull = 0;
        private const byte StatePass = 1;
        private const byte StateHorizontal = 2;
        private const byte StateVertical0 = 3;
        private const byte StateVerticalRight = 4;
        private const byte StateVerticalLeft = 5;
        private const byte StateExtension = 6;
        private const byte StateWhiteTerminating = 7;
        private const byte StateBlackTerminating = 8;
        private const byte StateWhiteMakeUp = 9;
        private const byte StateBlackMakeUp = 10;
        private const byte StateMakeUp = 11;
        private const byte StateEol = 12;

        private ClientType mode;
        private int bitBuffer;
        private int bitCount;
        private int eolCount;
        private int[] runs;
        private int refRunsStart;
        private int curRunsStart;
        private int a0;
        private int runLength;
        private int rowRunsStart;
        private int runPos;
        private int refRunPos;
        private bool parentData;
        private byte[] referenceLine;
        private int containerInitialized;
        private int managerEnabled;
        private int row;
        private byte[] captionSet;
        private int wrapperList;
        private TiffCompression categoryCollection;
        private TiffCompression compression;
        private int dataPos;
        private int dataLength;
        private byte[] data;

        /// <summary>
        /// Only stores its arguments; the strips list is kept by reference, so later changes to
        /// that list are seen by this decoder.
        /// </summary>
        internal TiffFaxDecoder(TiffCompression compression, int width, int height, int rowsPerStrip, System.Collections.Generic.List<byte[]> strips, int fillOrder) {
            this.compression = compression;
            this.width = width;
            this.height = height;
            this.rowsPerStrip = rowsPerStrip;
            this.strips = strips;
            this.fillOrder = fillOrder;
            // Rounds the bit width up to whole bytes: a width of 10 gives (10 + 7) / 8 = 2, and a
            // width of 8 gives exactly 1.
            this.rowBytes = (width + 7) / 8;
        }
    }
}
