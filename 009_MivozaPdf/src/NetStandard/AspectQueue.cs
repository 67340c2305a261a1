namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds a fixed table of entries, a byte stack and scalar fields that callers read and write.
    /// The class itself enforces no relation between them.
    /// </summary>
    internal class AspectQueue
    {
        private bool flag;
        private int firstValue;

        private int secondValue;
        private int thirdValue;
        private int fourthValue;
        private int fifthValue;

        private XmlFileEventArgs[] table;
        private byte[] stack;
        private int sixthValue;

        private int seventhValue;
        internal AspectQueue()
        {
            // Every slot is filled up front, so callers can write through entries without null
            // checks. The table size stays 8192.
            table = new XmlFileEventArgs[8192];

            for (int i = 0; i < table.Length; i++)
            {
                table[i] = new XmlFileEventArgs();
            }

            stack = new byte[4097];
        }

        internal bool ReplaceServer
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }

        internal int TestBitmap
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }

        internal int RemoveSolution
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }

        internal int ReplaceEditor
        {
            get
            {
                return thirdValue;
            }
            set
            {
                thirdValue = value;
            }
        }

        internal int CloneDevice
        {
            get
            {
                return fourthValue;
            }
            set
            {
                fourthValue = value;
            }
        }

        internal int UpdateBuilder
        {
            get
            {
                return fifthValue;
            }
            set
            {
                fifthValue = value;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, so changes to entries are seen by every holder of
        /// this queue.
        /// </summary>
        internal XmlFileEventArgs[] ResolveDisk
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// This is also the live array, and its length stays 4097.
        /// </summary>
        internal byte[] RegisterOptions
        {
            get
            {
                return stack;
            }
        }

        internal int ShowActivator
        {
            get
            {
                return sixthValue;
            }
            set
            {
                sixthValue = value;
            }
        }

        internal int SelectAssembly
        {
            get
            {
                return seventhValue;
            }
            set
            {
                seventhValue = value;
            }
        }
    }
}
