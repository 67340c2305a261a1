using System;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A proxy object that holds a value and is saved as the PDF null object.
    /// </summary>
    internal class PdfCosValueHolder : PdfCosObject
    {
        private object m_value;

        internal PdfCosValueHolder() { }



        internal PdfCosValueHolder(object value)
        {
            m_value = value;
        }

        internal object Value
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }



        /// <summary>
        /// This always returns "null", regardless of the stored value.
        /// </summary>
        public virtual String GetAlias()
        {
            return "null";
        }



        /// <summary>
        /// The held value is never written; the PDF null keyword is always emitted.
        /// </summary>
        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            PdfTokenWriter.WriteString(saveContext.Stream, "null");
        }
    }
}
