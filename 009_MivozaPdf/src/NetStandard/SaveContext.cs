/*
 * Carries the shared state of one save pass: the output stream, the security handler, an array of
 * offsets, a start reference and whether the save is incremental. The id, stream and incremental
 * flag are fixed at construction, while the handler, offsets and start reference can be replaced
 * during the pass.
 */
using System;
using System.IO;

using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.NetStandard
{
    internal class SaveContext
    {
        private int m_ContextId;
        private Stream m_Stream;
        private PdfSecurityHandler m_SecurityHandler;
        /// <summary>
        /// Null until it is assigned or ResizeOffsets runs.
        /// </summary>
        private long[] m_Offsets;
        private long m_StartReference;
        private bool m_Incremental;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveContext"/> class.
        /// </summary>
        /// <param name="contextId">Tells one save pass from another: an object is numbered and written once per id.</param>
        internal SaveContext(int contextId, Stream stream, PdfSecurityHandler securityHandler, bool incremental)
        {
            m_ContextId = contextId;
            m_Stream = stream;
            m_Incremental = incremental;
            m_SecurityHandler = securityHandler;
        }

        #region Public Interfaces

        internal int ContextId
        {
            get
            {
                return m_ContextId;
            }
        }

        internal Stream Stream
        {
            get
            {
                return m_Stream;
            }
        }

        internal PdfSecurityHandler SecurityHandler
        {
            get
            {
                return m_SecurityHandler;
            }

            set
            {
                m_SecurityHandler = value;
            }
        }

        internal long[] Offsets
        {
            get
            {
                return m_Offsets;
            }

            set
            {
                m_Offsets = value;
            }
        }

        internal long StartReference
        {
            get
            {
                return m_StartReference;
            }

            set
            {
                m_StartReference = value;
            }
        }

        internal bool Incremental
        {
            get
            {
                return m_Incremental;
            }
        }

        internal void ResizeOffsets(long count)
        {
            // Keeps existing values and makes count a valid index: count 5 gives length 6, indices
            // 0 to 5. On a null array it creates a zeroed one, and a smaller count drops the
            // entries above it.
            Array.Resize(ref m_Offsets, (int)(count + 1));
        }

        #endregion
    }
}
