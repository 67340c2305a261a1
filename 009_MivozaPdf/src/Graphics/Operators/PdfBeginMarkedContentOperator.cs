using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    /// <summary>
    /// Represents operator that begins marked content sequence.
    /// </summary>
    public class PdfBeginMarkedContentOperator : PdfContentStreamOperator
    {
        private PdfCosName m_tag;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of PdfBeginMarkedContent class.
        /// </summary>
        public PdfBeginMarkedContentOperator()
            : base(PdfContentStreamOperatorType.BeginMarkedContent)
        {
        }

        /// <summary>
        /// Initializes a new instance of PdfBeginMarkedContent class.
        /// </summary>
        /// <param name="tag">Name object indicating the role or significance of the point.</param>
        public PdfBeginMarkedContentOperator(PdfCosName tag)
            : base(PdfContentStreamOperatorType.BeginMarkedContent)
        {
            m_tag = tag;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets name object indicating the role or significance of the point.
        /// </summary>
        public PdfCosName Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Tag");
                }

                m_tag = value;
            }
        }

        #endregion

        /// <summary>
        /// Writes the tag followed by a space, then the operator keyword from the base class. With
        /// no tag, only the keyword is written.
        /// </summary>
        internal override void WriteTo(Stream a_stream)
        {
            if (m_tag != null)
            {
                PdfTokenWriter.WriteString(a_stream, m_tag.Value);
                a_stream.WriteByte((byte)' ');
            }

            base.WriteTo(a_stream);
        }
    }
}
