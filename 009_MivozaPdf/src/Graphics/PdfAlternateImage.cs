using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an alternate image.
    /// </summary>
    public class PdfAlternateImage
    {
        private PdfCosDictionary m_CosDictionary;
        /// <summary>
        /// Creates instance of PdfAlternateImage class.
        /// </summary>
        /// <param name="image">Image.</param>
        public PdfAlternateImage(PdfImage image)
        {
            m_CosDictionary = new PdfCosDictionary();
            
            Image = image;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return m_CosDictionary; }
        }

        private PdfImage m_Image;
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public PdfImage Image
        {
            get {return m_Image; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Image");

                m_Image = value;
                m_CosDictionary[PdfNames.Image] = m_Image.CosStream;
            }
        }               

        /// <summary>
        /// Gets or sets a value indicating whether the image should be used as the default for printing.
        /// </summary>
        public bool DefaultForPrinting
        {
            // Returns false when the entry is absent.
            get { return m_CosDictionary.InsertDisk("/DefaultForPrinting", false); }
            set { m_CosDictionary[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value); }
        }
    }
}
