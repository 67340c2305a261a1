/*
 * Provides two COS objects that write themselves during a save: an indirect wrapper, and a stream
 * whose data come from a source Stream. Save passes a SaveContext down the call chain. Each object
 * compares its stored context id with the context's ContextId, so it is numbered and written at
 * most once per save. It then records its byte offset in saveContext.Offsets and writes the
 * header, the body and the closing keywords. The stream's Length entry is an indirect number
 * object created in the constructor and filled in only after the data are written.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Encapsulates an indirectly referenced COS object.
    /// </summary>
    internal class PdfCosIndirectObject : PdfCosObject, IIndirectObject
    {
        PdfCosObject m_value;
        long m_objectNumber;
        long m_generation;
        /// <summary>
        /// Data context identifier.
        /// </summary>
        protected int numberedContextId;
        /// <summary>
        /// Data context identifier.
        /// </summary>
        protected int savedContextId;

        internal PdfCosIndirectObject(PdfCosObject value)
        {
            objectType = PdfCosObjectType.CosContainer;
            m_value = value;
        }

        internal PdfCosObject Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// [Not supported] Gets or sets object number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            // Assignments are ignored. The number is set through ObjectNumber or TakeObjectNumber.
            get
            {
                return ObjectNumber;
            }
            set
            {
            }
        }

        internal long ObjectNumber
        {
            get
            {
                return m_objectNumber;
            }
            set
            {
                m_objectNumber = value;
            }
        }

        internal long Generation
        {
            get
            {
                return m_generation;
            }
            set
            {
                m_generation = value;
            }
        }

        /// <summary>
        /// Assigns objectNumber on the first call in a context and returns the next free number;
        /// later calls in the same context return the input unchanged. Example: a call with 7 in a
        /// new context stores 7 and returns 8, and a repeat call with 8 returns 8.
        /// </summary>
        internal long TakeObjectNumber(SaveContext saveContext, long objectNumber)
        {
            if (saveContext.ContextId != numberedContextId)
            {
                numberedContextId = saveContext.ContextId;
                m_objectNumber = objectNumber;
                objectNumber++;
            }
            return objectNumber;
        }

        /// <summary>
        /// [Not Supported] Assigns object number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            // An argument that is not a SaveContext becomes null here.
            return TakeObjectNumber(saveContext as SaveContext, objectNumber);
        }

        /// <summary>
        /// The objectNumber argument is not used. The stored m_objectNumber is written with
        /// generation 0, and the same number is passed to the wrapped value.
        /// </summary>
        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // This guard is kept separate from numberedContextId, so numbering and writing each happen
            // at most once per context.
            if (saveContext.ContextId != savedContextId)
            {
                savedContextId = saveContext.ContextId;

                // The offset is taken before the header is written, so it points at the object's
                // first byte.
                saveContext.Offsets[m_objectNumber] = saveContext.Stream.Position;
                PdfTokenWriter.WriteInteger(saveContext.Stream, new long[] { m_objectNumber });
                PdfTokenWriter.WriteString(saveContext.Stream, "0 obj\n");

                Value.Save(saveContext, m_objectNumber);

                PdfTokenWriter.WriteString(saveContext.Stream, "\nendobj\n");
            }
        }

        /// <summary>
        /// [Not Supported] Writes object value the specified stream and applies encryption if required.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            Save(saveContext as SaveContext, objectNumber);
        }
    }

    /// <summary>
    /// Encapsulates PDF COS stream object.
    /// </summary>
    internal class PdfCosSourceStream : PdfCosStream
    {
        protected Stream sourceStream;
        private bool m_isOwner;
        internal StreamDataWriter WriteData;

        internal PdfCosSourceStream(Stream source, bool isOwner) 
            : base()
        {
            sourceStream = source;
            m_isOwner = isOwner;
            // The length is unknown until Save writes the data, so Length is an indirect number
            // whose value is set afterward. It must be written after this stream for the saved
            // value to be correct.
            PdfCosIndirectObject length = new PdfCosIndirectObject(new PdfCosNumber());
            this[PdfNames.Length] = length;

        }

        /// <summary>
        /// Gets or sets content stream file ownership.
        /// </summary>
        internal bool IsOwner
        {
            get
            {
                return m_isOwner;
            }
            set
            {
                m_isOwner = value;
            }
        }

        /// <summary>
        /// Returns a System.String that represents the current data source.
        /// </summary>
        public override string ToString()
        {
            // Formats DisconnectPage and DisableReference as the object header and base.ToString()
            // as the dictionary, with the stream data shown as "...".
            return String.Format(CultureInfo.InvariantCulture, "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj", 
                DisconnectPage, 
                DisableReference, 
                base.ToString());
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // In an incremental save only changed streams are written, while a full save writes
            // all of them. saveContextID limits each write to once per context.
            if (IsDirty || !saveContext.Incremental)
            {
                if (saveContext.ContextId != saveContextID)
                {
                    saveContextID = saveContext.ContextId;

                    saveContext.Offsets[DisconnectPage] = saveContext.Stream.Position;
                    PdfTokenWriter.WriteInteger(saveContext.Stream, new long[] { DisconnectPage });
                    PdfTokenWriter.WriteString(saveContext.Stream, "0 obj\n");

                    // SearchDockingPane runs between the object header and the stream keyword.
                    SearchDockingPane(saveContext, DisconnectPage);

                    PdfTokenWriter.WriteString(saveContext.Stream, "\nstream\n");
                    // The values beginning and end bracket exactly what WriteData emits, excluding
                    // the surrounding keywords and newlines. With no WriteData set, the length is
                    // 0.
                    long beginning = saveContext.Stream.Position;

                    if (WriteData != null)
                    {
                        WriteData(sourceStream, saveContext, DisconnectPage);
                    }

                    long end = saveContext.Stream.Position;

                    PdfTokenWriter.WriteString(saveContext.Stream, "\nendstream");
                    // After endobj is written, Length is set to the data byte count. This needs
                    // Length to still hold the indirect number set by the constructor.
                    PdfTokenWriter.WriteString(saveContext.Stream, "\nendobj\n");

                    ((this[PdfNames.Length] as PdfCosIndirectObject).Value as PdfCosNumber).Value = end - beginning;

                    // An owned source is disposed once its data are written, so a later save can't
                    // read it again.
                    if (m_isOwner)
                    {
                        sourceStream.Dispose();
                    }
                }
            }
        }
    }
}
