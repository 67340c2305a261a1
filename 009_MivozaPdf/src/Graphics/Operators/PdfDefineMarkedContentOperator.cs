/*
 * Represents the marked-content point operator that carries only a tag, written as the tag, a
 * space and then the keyword. The Tag setter refuses null, but the constructors do not check their
 * argument. WriteTo therefore allows a missing tag and writes the keyword on its own in that case.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfDefineMarkedContentOperator : PdfContentStreamOperator
    {
        private PdfCosName tagName;
        public PdfDefineMarkedContentOperator()
          : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
        }
        public PdfDefineMarkedContentOperator(PdfCosName tag)
          : base(PdfContentStreamOperatorType.DefineMarkedContent)
        {
            tagName = tag;
        }
        public PdfCosName Tag
        {
            get
            {
                return tagName;
            }
            set
            {
                if (value == (PdfCosName)null)
                    throw new ArgumentNullException("Tag");
                tagName = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            if (tagName != (PdfCosName)null)
            {
                PdfTokenWriter.WriteString(stream, tagName.Value);
                stream.WriteByte((byte)32);
            }
            base.WriteTo(stream);
        }
    }
}
