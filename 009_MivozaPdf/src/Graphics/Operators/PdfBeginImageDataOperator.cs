/*
 * Writes an inline image into a content stream. WriteTo emits BI, then each image dictionary entry
 * as a key and a value on its own line, then ID, the raw image bytes and EI. A value that is a
 * PdfCosDictionaryContainer is written as a "0 R" reference; any other value saves itself. If no
 * dictionary is set, nothing is written.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    /// <summary>
    /// Represents operator that begins an image object.
    /// </summary>
    public class PdfBeginImageDataOperator : PdfContentStreamOperator
    {
        private PdfCosDictionary m_imageDictionary;
        private byte[] m_imageData;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of PdfBeginImageData class.
        /// </summary>
        public PdfBeginImageDataOperator()
            : base(PdfContentStreamOperatorType.BeginImageData)
        {
        }

        /// <summary>
        /// Initializes a new instance of PdfBeginImageData class.
        /// </summary>
        /// <param name="imageDictionary">Image dictionary that describes image properties.</param>
        /// <param name="imageData">Image data.</param>
        public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData)
            : base(PdfContentStreamOperatorType.BeginImageData)
        {
            // Unlike the ImageDictionary setter, this constructor accepts null; a null dictionary
            // makes WriteTo write nothing.
            m_imageDictionary = imageDictionary;
            m_imageData = imageData;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets image dictionary that describes image properties.
        /// </summary>
        public PdfCosDictionary ImageDictionary
        {
            get
            {
                return m_imageDictionary;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ImageDictionary");
                }

                m_imageDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets image data.
        /// </summary>
        public byte[] ImageData
        {
            get
            {
                return m_imageData;
            }
            set
            {
                m_imageData = value;
            }
        }

        #endregion

        /// <summary>
        /// Unlike the marked-content operator, this method never calls base.WriteTo, so BI, ID and
        /// EI are the only keywords it writes.
        /// </summary>
        internal override void WriteTo(Stream a_stream)
        {
            if (m_imageDictionary != null)
            {
                PdfTokenWriter.WriteString(a_stream, "BI\n");
                // This one SaveContext is shared by every value in the loop that is not a
                // container.
                SaveContext saveSettings = new SaveContext(0, a_stream, new PassThroughSecurityHandler(), false);

                foreach (var item in m_imageDictionary.QuoteIcon)
                {
                    PdfTokenWriter.WriteString(a_stream, item.Key.Value);
                    a_stream.WriteByte((byte)' ');

                    // A container value is written as a reference rather than inline.
                    PdfCosDictionaryContainer cosDictMember = item.Value as PdfCosDictionaryContainer;
                    if (cosDictMember != null)
                    {
                        PdfTokenWriter.WriteInteger(a_stream, new long[] { cosDictMember.DisconnectPage });
                        PdfTokenWriter.WriteString(a_stream, "0 R");
                    }
                    else
                    {
                        item.Value.Save(saveSettings, 0);
                    }

                    // Each entry ends with a newline, giving one key and value pair per line.
                    a_stream.WriteByte((byte)'\n');
                }

                PdfTokenWriter.WriteString(a_stream, "ID\n");
                // The image bytes are copied as they are. m_imageData must not be null here
                // because its Length is read. An empty array puts ID and EI on consecutive lines.
                a_stream.Write(m_imageData, 0, m_imageData.Length);
                // This newline keeps the last data byte apart from the EI keyword.
                a_stream.WriteByte((byte)'\n');
                PdfTokenWriter.WriteString(a_stream, "EI\n");
            }
        }
    }
}
