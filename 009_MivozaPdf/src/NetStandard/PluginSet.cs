using Mivoza.Pdf.Core.Cos;

using System.Globalization;
using Mivoza.Pdf.Core;

#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Indirect reference to another object, identified by object number and generation.
    /// </summary>
    internal class PluginSet : PdfCosObject
    {
        long referencedNumber;
        int referencedGeneration;

        public PluginSet()
        {
            messageHandle = PdfCosObjectType.IndirectReference; 
        }

        public PluginSet(int number, int generation) : this()
        {
            referencedNumber = number;
            referencedGeneration = generation;
        }

        public long DisconnectPage
        {
            get
            {
                return referencedNumber;
            }
            set
            {
                referencedNumber = value;
            }
        }

        public int DisableReference
        {
            get
            {
                return referencedGeneration;
            }
            set
            {
                referencedGeneration = value;
            }
        }

        public virtual string ConnectEditor()
        {
            // Text form of the reference, e.g. number 12 and generation 0 give "12 0 R"; invariant
            // culture keeps digit formatting fixed.
            return (string.Format(CultureInfo.InvariantCulture, "{0} {1} R", referencedNumber, referencedGeneration));
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // Writes the two numbers before the R keyword, matching the "num gen R" form of
            // ConnectEditor.
            PdfTokenWriter.WriteInteger(saveContext.Stream, new long[] { referencedNumber, referencedGeneration });
            PdfTokenWriter.WriteString(saveContext.Stream, "R");
        }

        /// <summary>
        /// Two references match only when both the object number and the generation are equal.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PluginSet indirectReference = objectToMatch as PluginSet;
            if (indirectReference == null)

                return false;

            if (indirectReference.DisconnectPage == this.DisconnectPage)
                return indirectReference.DisableReference == this.DisableReference;

            return false;
        }
    }
}
