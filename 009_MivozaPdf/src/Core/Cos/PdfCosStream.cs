/*
 * Represents a PDF stream object: a dictionary inherited from PdfCosDictionaryContainer plus a
 * byte body held in a PdfStream. DecodedStream reads /Filter and /DecodeParms into two aligned
 * arrays and runs StreamFilters.Decode on a clone of the body. Stream reads the body's bytes or
 * replaces the body. Save passes the body through the save context's security handler, updates
 * /Length, and writes the object header, the dictionary and the body. KeepPosition decides whether
 * decoding starts at offset zero or continues from the body's current position and moves that
 * position forward.
 */
using Mivoza.Pdf.NetStandard;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

#pragma warning disable 1591, 1587
namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosStream : PdfCosDictionaryContainer
    {

        bool streamFlag;
        /// <summary>
        /// When true, DecodedStream reads from internalStream's current position and afterwards
        /// writes the advanced position back to it.
        /// </summary>
        bool keepPosition;
        long streamOffset;
        PdfStream internalStream;

        public PdfCosStream() : base()
        {

        }

        internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> items) : base(items)
        {
        }

        internal bool ToggleDrive
        {
            get
            {
                return streamFlag;
            }
            set
            {
                streamFlag = value;
            }
        }

        internal bool KeepPosition
        {
            get
            {
                return keepPosition;
            }
            set
            {
                keepPosition = value;
            }
        }

        internal long DisposeBitmap
        {
            get { return streamOffset; }
            set { streamOffset = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Gets or sets the PdfStream instance that represents PDF stream object.
        /// </summary>
        public PdfStream InternalStream
        {
            get { return internalStream; }
            set { internalStream = value; }
        }

        /// <summary>
        /// Gets decoded PdfStream instance that represents PDF stream object.
        /// </summary>
        public PdfStream DecodedStream
        {
            get
            {
                // Decoding reads from a clone, so the body's own position changes only when
                // keepPosition copies it back below.
                PdfStream oldStream = internalStream.Clone();

                if (!keepPosition)
                {
                    oldStream.Position = 0;
                }

                // /Filter may be an array or a single name. A single name is wrapped in a
                // one-element array, so /FlateDecode becomes [/FlateDecode]. A missing entry gives
                // an empty array, which means no filters are applied.
                PdfCosArray filters = this[PdfNames.Filter] as PdfCosArray;
                if (filters == null)
                {
                    filters = new PdfCosArray();
                    PdfCosName filterName = this[PdfNames.Filter] as PdfCosName;
                    
                    if (filterName != null)
                    {
                        filters.Add(filterName);
                    }
                }

                // /DecodeParms may also be a single dictionary or an array. An array is copied
                // into a new one, so the padding and DCT substitution below never change the
                // stream's own dictionary entry.
                PdfCosArray decodeParams = this[PdfNames.DecodeParms] as PdfCosArray;
                if (decodeParams == null)
                {
                    PdfCosDictionary decodeParam = this[PdfNames.DecodeParms] as PdfCosDictionary;

                    if (decodeParam != null)
                    {
                        decodeParams = new PdfCosArray();
                        decodeParams.Add(decodeParam);
                    }
                }
                else
                {
                    PdfCosArray array = new PdfCosArray();
                    for (int i = 0; i < decodeParams.Length; i++)
                    {
                        array.Add(decodeParams[i]);
                    }
                    decodeParams = array;
                }

                if (decodeParams == null)
                {
                    decodeParams = new PdfCosArray();
                }

                // One null is appended per filter, so the parameter array is at least as long as
                // the filter array and index f2 lines up with filter f2. For example, two filters
                // and one parameter dictionary give [dict, null, null].
                int f = 0;

                while (f < filters.Length)
                {
                    decodeParams.Add(PdfCosNull.Instance);
                    f++;
                }

                for (int f2 = 0; f2 < filters.Length; f2++)
                {
                    string filterName = (filters[f2] as PdfCosName).Value;

                    // For the DCT filter, under either its full or abbreviated name, the stream
                    // itself replaces the parameters at that index, so the decoder receives the
                    // whole stream dictionary.
                    if (filterName == "/DCTDecode" || filterName == "/DCT")
                    {
                        decodeParams[f2] = this;
                    }
                }

                // In keepPosition mode the clone starts from the body's current position instead
                // of zero.
                if (keepPosition)
                {
                    oldStream.Position = internalStream.Position;
                }

                PdfBlockStream decodedStream = new PdfBlockStream();
                // decodedStream is passed by ref, so Decode may replace the block stream created
                // above with another one.
                StreamFilters.Decode(oldStream, filters, decodeParams, keepPosition, ref decodedStream);

                if (keepPosition)
                {
                    // The clone's position after decoding is copied back, so the next call
                    // continues where this one stopped.
                    internalStream.Position = oldStream.Position;
                }

                return decodedStream;
            }
        }

        /// <summary>
        /// Gets or sets uncompressed stream bytes from PDF stream. If value is set, stream will be cleared and new bytes will be written to the stream.
        /// </summary>
        public byte[] Stream
        {
            get
            {
                if (internalStream == null)
                {
                    return null;
                }

                // The body is read through PdfBlockStream.ResolveDisk, and the setter below always
                // stores a PdfBlockStream.
                return (internalStream as PdfBlockStream).ResolveDisk();
            }
            set
            {
                // Setting a value replaces the body with a new block stream holding those bytes.
                // Null removes the body, and Save then writes no stream section.
                if (value != null)
                {
                    internalStream = new PdfBlockStream();
                    internalStream.Write(value, 0, value.Length);
                }
                else
                {
                    internalStream = null;
                }
            }
        }

        /// <summary>
        /// Gets PDF stream object string representation.
        /// </summary>
        public override string ToString()
        {
            // The body is shown as "...", and DisconnectPage and DisableReference fill the two
            // slots before the obj keyword.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj", DisconnectPage, DisableReference, base.ToString());
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // A non-incremental save writes every stream, while an incremental save writes only
            // dirty ones.
            if (IsDirty || !saveContext.Incremental)
            {
                // A matching context id means this stream was already written in the current save,
                // so a stream reached twice is written once.
                if (this.saveContextID != saveContext.ContextId)
                {
                    this.saveContextID = saveContext.ContextId;

                    PdfStream stream = internalStream;
                    if (stream != null)
                    {
                        // The body is rewound so that encryption reads all of it. EncryptData
                        // receives DisconnectPage as the object number and 0 as the generation.
                        stream.Position = 0;
                        stream = saveContext.SecurityHandler.EncryptData(stream, (int)DisconnectPage, 0) as PdfStream;
                        // /Length is set to the encrypted length before the dictionary is written,
                        // so it describes the bytes that actually follow "stream".
                        this["/Length"] = new PdfCosNumber(stream.Length);
                    }

                    // Records the output offset where this object begins, under the DisconnectPage
                    // key in saveContext.Offsets.
                    saveContext.Offsets[DisconnectPage] = saveContext.Stream.Position;
					PdfTokenWriter.WriteInteger(saveContext.Stream, new long[] { DisconnectPage });
					// The header always carries generation 0, the same value passed to
					// EncryptData.
					PdfTokenWriter.WriteString(saveContext.Stream, "0 obj\n");
                    SearchDockingPane(saveContext, DisconnectPage);


                    if (stream != null)
                    {
						PdfTokenWriter.WriteString(saveContext.Stream, "\nstream\n");
						stream.WriteTo(saveContext.Stream);
						PdfTokenWriter.WriteString(saveContext.Stream, "\nendstream");
                    }

					PdfTokenWriter.WriteString(saveContext.Stream, "\nendobj\r\n");
                }
            }
        }
    }
}
