using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.DigitalSignatures;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Represents a signature dictionary with placeholders for the /Contents and /ByteRange entries.
    /// </summary>
    internal class SignatureDictionary : PdfCosDictionaryContainer
    {

        #region Fields

        private PdfDigitalSignature m_signature;
        private long m_contents = 0;
        private long m_contentsEnd;
        private long m_byteRange;

        #endregion

        #region Constructors

        /// <summary>
        /// m_signature is needed by Save. An instance built from a dictionary leaves it null.
        /// </summary>
        internal SignatureDictionary(PdfDigitalSignature signature)
        {
            m_signature = signature;
        }



        /// <summary>
        /// Converts <see cref="PdfCosDictionary"/> to <see cref="SignatureDictionary"/>, every <see cref="PdfCosObject"/> is copied
        /// and the /Contents object is re-created as a placeholder.
        /// </summary>
        internal SignatureDictionary(PdfCosDictionary trailer)
        {
            foreach (string key in trailer.Keys)
            {
                // Every value is deep copied, so changes made to the signature dictionary never
                // reach the source dictionary.
                this[key] = trailer[key].Copy();
            }

            PdfCosString content = trailer[PdfNames.Contents] as PdfCosString;

            if (content != null)
            {
                //create a new instance
                String cms = PdfStringHelper.ToHexString(content.BinaryValue); //create placeholder
                this[PdfNames.Contents] = new PdfCosRawString(cms);
            }

            //create place-holder for the byte range.
            this[PdfNames.ByteRange] = new PdfCosRawString("[                                ]");
        }

        #endregion Constructors

        #region Properties

        internal long ContentsStart
        {
            get { return this.m_contents; }
            set { this.m_contents = value; }
        }



        internal long ContentsEnd
        {
            get { return this.m_contentsEnd; }
            set { this.m_contentsEnd = value; }
        }



        internal long ByteRangeStart
        {
            get { return this.m_byteRange; }
            set { this.m_byteRange = value; }
        }

        #endregion

        #region Implementation

        #region Implementation

        internal override void Save(SaveContext saveContext, long objectNumber)
        {

            // When a signature is set, /Contents is rebuilt on every save from a zero-filled buffer
            // sized by SearchResource. The placeholder always has the same length, so the recorded
            // offsets stay valid.
            if (m_signature != null)
            {
                String cms = PdfStringHelper.ToHexString(new Byte[m_signature.EstimateContentsLength()]);
                this[PdfNames.Contents] = new PdfCosRawString(cms);
            }

            //record the offset of this object.
            saveContext.Offsets[this.DisconnectPage] = saveContext.Stream.Position;

            PdfTokenWriter.WriteInteger(saveContext.Stream, DisconnectPage);
            PdfTokenWriter.WriteString(saveContext.Stream, "0 obj\n");

            PdfTokenWriter.WriteString(saveContext.Stream, "<<\n");

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in Items)
            {
                PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;

                if (container != null)
                {
                    PdfTokenWriter.WriteString(saveContext.Stream, entry.Key.Value + " ");
                    PdfTokenWriter.WriteInteger(saveContext.Stream, container.DisconnectPage);
                    PdfTokenWriter.WriteString(saveContext.Stream, "0 R\n");
                    continue;
                }

                PdfTokenWriter.WriteString(saveContext.Stream, entry.Key.Value + " ");

                if (entry.Key.Equals(PdfNames.ByteRange))
                {
                    // This is the position where the /ByteRange value starts, recorded before the
                    // value is written.
                    m_byteRange = saveContext.Stream.Position;
                }

                if (entry.Key.Equals(PdfNames.Contents))
                {
                    // The start and end of /Contents are recorded around the write. Together they
                    // mark the gap that the byte range excludes.
                    m_contents = saveContext.Stream.Position;
                }

                entry.Value.Save(saveContext, objectNumber);

                if (entry.Key.Equals(PdfNames.Contents))
                {
                    m_contentsEnd = saveContext.Stream.Position;
                }
            }

            PdfTokenWriter.WriteString(saveContext.Stream, ">>");
            PdfTokenWriter.WriteString(saveContext.Stream, "\nendobj\r\n");
        }

        #endregion Implementation

        #endregion
    }
}
