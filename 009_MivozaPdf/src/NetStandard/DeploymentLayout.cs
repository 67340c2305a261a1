using System;
using System.IO;

using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.NetStandard
{
    internal class DeploymentLayout
    {
        private int m_Count;
        private Stream m_Stream;
        private PdfSecurityHandler m_SecurityHandler;
        private long[] m_Offsets;
        private long m_StartOffset;
        private bool m_Incremental;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentLayout"/> class.
        /// </summary>
        /// <param name="count">The count.</param>
        internal DeploymentLayout(int count, Stream stream, PdfSecurityHandler securityHandler, bool incremental)
        {
            m_Count = count;
            m_Stream = stream;
            m_Incremental = incremental;
            m_SecurityHandler = securityHandler;
        }

        #region Public Interfaces

        internal int OrderCondition
        {
            get
            {
                return m_Count;
            }
        }

        internal Stream BatchBuildPlugin
        {
            get
            {
                return m_Stream;
            }
        }

        internal PdfSecurityHandler ConnectDatabase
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

        internal long[] ConnectCondition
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

        internal long ReplaceServer
        {
            get
            {
                return m_StartOffset;
            }

            set
            {
                m_StartOffset = value;
            }
        }

        internal bool TestBitmap
        {
            get
            {
                return m_Incremental;
            }
        }

        /// <summary>
        /// Resizes the offsets so that index count is valid (count + 1 slots), keeping existing
        /// entries. A null array is created new.
        /// </summary>
        internal void RemoveSolution(long count)
        {
            Array.Resize(ref m_Offsets, (int)(count + 1));
        }

        #endregion
    }
}
