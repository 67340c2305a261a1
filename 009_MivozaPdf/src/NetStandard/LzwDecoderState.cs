/*
 * Holds the state of one LZW decode. Flags, code values and stack counters are plain read-write
 * properties. A code table and a byte stack are allocated once in the constructor. Table and Stack
 * have only getters, so their arrays stay the same objects while their contents change in place.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class LzwDecoderState
    {
        /// <summary>
        /// All scalar fields start at their defaults: false and 0.
        /// </summary>
        private bool endOfData;
        private int earlyChange;

        private int codeLength;
        private int code;
        private int previousCode;
        private int nextCode;

        private LzwTableEntry[] table;
        private byte[] stack;
        private int stackPosition;

        private int stackLength;
        internal LzwDecoderState()
        {
            // Each of the 8192 slots gets its own entry object up front, so no index in range
            // holds null and entries can be changed without allocating.
            table = new LzwTableEntry[8192];

            for (int i = 0; i < table.Length; i++)
            {
                table[i] = new LzwTableEntry();
            }

            // Holds 4097 bytes, so valid indexes run from 0 to 4096; StackPosition and StackLength
            // start at 0.
            stack = new byte[4097];
        }

        internal bool EndOfData
        {
            get
            {
                return endOfData;
            }
            set
            {
                endOfData = value;
            }
        }

        internal int EarlyChange
        {
            get
            {
                return earlyChange;
            }
            set
            {
                earlyChange = value;
            }
        }

        internal int CodeLength
        {
            get
            {
                return codeLength;
            }
            set
            {
                codeLength = value;
            }
        }

        internal int Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        internal int PreviousCode
        {
            get
            {
                return previousCode;
            }
            set
            {
                previousCode = value;
            }
        }

        internal int NextCode
        {
            get
            {
                return nextCode;
            }
            set
            {
                nextCode = value;
            }
        }

        internal LzwTableEntry[] Table
        {
            get
            {
                return table;
            }
        }

        internal byte[] Stack
        {
            get
            {
                return stack;
            }
        }

        internal int StackPosition
        {
            get
            {
                return stackPosition;
            }
            set
            {
                stackPosition = value;
            }
        }

        internal int StackLength
        {
            get
            {
                return stackLength;
            }
            set
            {
                stackLength = value;
            }
        }
    }
}
