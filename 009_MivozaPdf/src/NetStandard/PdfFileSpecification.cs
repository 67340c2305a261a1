/*
 * Wraps COS objects for an attached file. PdfFileSpecification holds a file specification
 * dictionary and keeps its entry keyed by PdfNames.F in step with the PdfEmbeddedFile it carries.
 * PdfEmbeddedFile reads and writes the embedded stream. Writing Data Flate-compresses the bytes
 * into the stream and records the uncompressed length. The MIME subtype is stored as a name, and
 * the dates are stored as PDF date strings in a Params dictionary that each setter creates on
 * first use.
 */
using Mivoza.Pdf.Core.Cos;
using System;

namespace Mivoza.Pdf.NetStandard
{
    internal class PdfFileSpecification
    {
        internal PdfFileSpecification()
        {
            dictionary = new PdfCosDictionary();
        }

        /// <summary>
        /// Picks up an embedded file only when that entry is a stream; otherwise EmbeddedFile stays
        /// null and the dictionary is kept as given.
        /// </summary>
        internal PdfFileSpecification(PdfCosDictionary fileSpec)
        {
            this.dictionary = fileSpec;
            PdfCosStream theFile = fileSpec[Mivoza.Pdf.Core.PdfNames.F] as PdfCosStream;
            if (theFile != null)
            {
                embeddedFile = new PdfEmbeddedFile(theFile);
            }
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
        }

        internal PdfEmbeddedFile EmbeddedFile
        {
            get
            {
                return embeddedFile;
            }
            // Writes the wrapped stream into the dictionary, or assigns null to the entry when the
            // file is cleared, so after a set the dictionary follows this property.
            set
            {
                embeddedFile = value;
                if (embeddedFile != null)
                {
                    dictionary[Mivoza.Pdf.Core.PdfNames.F] = embeddedFile.Stream;
                }
                else
                {
                    dictionary[Mivoza.Pdf.Core.PdfNames.F] = null;
                }
            }
        }

        private PdfCosDictionary dictionary;

        private PdfEmbeddedFile embeddedFile;

    }
    internal class PdfEmbeddedFile
    {
        internal PdfEmbeddedFile()
        {
            stream = new PdfCosStream();
        }

        internal PdfEmbeddedFile(PdfCosStream fileStream)
        {
            this.stream = fileStream;
        }

        internal PdfCosStream Stream
        {
            get
            {
                return stream;
            }
        }

        /// <summary>
        /// Gets the decoded bytes by casting DecodedStream to PdfBlockStream and calling
        /// ResolveDisk on it.
        /// </summary>
        internal byte[] Data
        {
            get
            {
                return ((stream.DecodedStream as Mivoza.Pdf.Core.PdfBlockStream).ResolveDisk());
            }
            // Null is rejected. The bytes are Flate-compressed into the stream, the Filter entry
            // names FlateDecode, and both DL and the Params Size entry hold the uncompressed
            // length. For example, 1000 input bytes give 1000 in each, whatever the compressed
            // size. ModificationDate is set to now as the last step.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("fileData", "fileData cannot be null.");
                }
                else
                {
                    Mivoza.Pdf.Core.PdfBlockStream compressedData = StreamFilters.FlateEncode(new System.IO.MemoryStream(value));
                    stream.InternalStream = compressedData;
                    stream[Mivoza.Pdf.Core.PdfNames.Filter] = Mivoza.Pdf.Core.PdfNames.FlateDecode;
                    stream[Mivoza.Pdf.Core.PdfNames.DL] = new PdfCosNumber(value.Length);
                    PdfCosDictionary entryMap = stream[Mivoza.Pdf.Core.PdfNames.Params] as PdfCosDictionary;
                    if (entryMap == null)
                    {
                        entryMap = new PdfCosDictionary();
                        stream[Mivoza.Pdf.Core.PdfNames.Params] = entryMap;
                    }
                    entryMap[Mivoza.Pdf.Core.PdfNames.Size] = new PdfCosNumber(value.Length);
                    ModificationDate = DateTime.Now;
                }
            }
        }

        internal string MimeType
        {
            // The stored Subtype value carries a leading slash, which is removed before
            // unescaping; when the entry is missing, the empty default is returned unchanged.
            get
            {
                string mimeType = stream.CleanPath("/Subtype", "");
                if (mimeType.Length > 0)
                {
                    mimeType = PdfSyntax.UnescapeName(mimeType.Substring(1));
                }
                return mimeType;
            }
            set
            {
                // The value is passed to PdfSyntax.EscapeName before it is written as /Subtype.
                PdfSyntax.EscapeName(value);
                // The value is written with a leading slash added, matching the slash the getter
                // strips.
                stream[Mivoza.Pdf.Core.PdfNames.Subtype] = new Mivoza.Pdf.Core.Cos.PdfCosName("/" + value);
            }
        }

        internal DateTime CreationDate
        {
            // Returns DateTime.MinValue when there is no Params dictionary or no CreationDate
            // string in it.
            get
            {
                DateTime creationDate = DateTime.MinValue;
                PdfCosDictionary entryMap = stream[Mivoza.Pdf.Core.PdfNames.Params] as PdfCosDictionary;
                if (entryMap != null)
                {
                    string value = entryMap.CleanPath("/CreationDate", "");
                    if (value != "")
                    {
                        creationDate = PdfStringHelper.ParsePdfDate(value);
                    }
                }
                return creationDate;
            }
            // Creates the Params dictionary if it is absent, then stores the date as a PDF string
            // formatted by PdfStringHelper.
            set
            {
                PdfCosDictionary entryMap = stream[Mivoza.Pdf.Core.PdfNames.Params] as PdfCosDictionary;
                if (entryMap == null)
                {
                    entryMap = new PdfCosDictionary();
                    stream[Mivoza.Pdf.Core.PdfNames.Params] = entryMap;
                }
                entryMap[Mivoza.Pdf.Core.PdfNames.CreationDate] = new PdfCosString(PdfStringHelper.FormatPdfDate(value));
            }
        }

        public DateTime ModificationDate
        {
            // Same lookup as CreationDate but under ModDate; the Data setter also writes this
            // value.
            get
            {
                DateTime modDate = DateTime.MinValue;
                PdfCosDictionary entryMap = stream[Mivoza.Pdf.Core.PdfNames.Params] as PdfCosDictionary;
                if (entryMap != null)
                {
                    string value = entryMap.CleanPath("/ModDate", "");
                    if (value != "")
                    {
                        modDate = PdfStringHelper.ParsePdfDate(value);
                    }
                }
                return modDate;
            }
            set
            {
                PdfCosDictionary entryMap = stream[Mivoza.Pdf.Core.PdfNames.Params] as PdfCosDictionary;
                if (entryMap == null)
                {
                    entryMap = new PdfCosDictionary();
                    stream[Mivoza.Pdf.Core.PdfNames.Params] = entryMap;
                }
                entryMap[Mivoza.Pdf.Core.PdfNames.ModDate] = new PdfCosString(PdfStringHelper.FormatPdfDate(value));
            }
        }

        private PdfCosStream stream;

    }
}
