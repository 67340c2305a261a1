/*
 * Wraps a 3D view dictionary and exposes its names, camera placement, and its projection,
 * background, render mode and lighting sub-dictionaries. Each sub-object setter keeps the wrapper
 * for its getter and writes that wrapper's dictionary under the matching key. The loading
 * constructor wraps whichever of those keys already hold dictionaries. The cross-section and node
 * collections are built over this same dictionary, and the node collection mirrors each insert,
 * replace and remove into its /NA array. CameraToWorldMatrix and U3DPath both write /MS, so the
 * one set last decides its value.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents 3D view.
    /// </summary>
    public class Pdf3DView
    {
        PdfCosDictionary m_cosDic;
        Pdf3DProjection m_projection;
        Pdf3DBackground m_background;
        Pdf3DRendering m_renderMode;
        Pdf3DLightingScheme m_lightingScheme;
        Pdf3DCrossSectionCollection m_crossSections;
        Pdf3DNodeCollection m_nodes;

        /// <summary>
        /// Creates a new instance of Pdf3DView class.
        /// </summary>
        public Pdf3DView()
        {
            // Only /Type /3DView is seeded. Both collections receive this dictionary, so edits
            // made through them are written into this view.
            m_cosDic = new PdfCosDictionaryContainer();
            m_cosDic[PdfNames.Type] = PdfNames._3DView;
            m_crossSections = new Pdf3DCrossSectionCollection(m_cosDic);
            m_nodes = new Pdf3DNodeCollection(m_cosDic);
        }
        internal Pdf3DView(PdfCosDictionary p_cosDic)
        {
            // A sub-entry is wrapped only when it is a dictionary. Any other value leaves its
            // field null, so the getter returns null and the entry stays as it is until a setter
            // replaces it.
            m_cosDic = p_cosDic;
            m_crossSections = new Pdf3DCrossSectionCollection(m_cosDic);
            m_nodes = new Pdf3DNodeCollection(m_cosDic);

            PdfCosDictionary projDic = m_cosDic[PdfNames.P] as PdfCosDictionary;
            if (projDic != null)
            {
                m_projection = new Pdf3DProjection(projDic);
            }
            PdfCosDictionary bgDic = m_cosDic[PdfNames.BG] as PdfCosDictionary;
            if (bgDic != null)
            {
                m_background = new Pdf3DBackground(bgDic);
            }
            PdfCosDictionary rmDic = m_cosDic[PdfNames.RM] as PdfCosDictionary;
            if (rmDic != null)
            {
                m_renderMode = new Pdf3DRendering(rmDic);
            }
            PdfCosDictionary lsDic = m_cosDic[PdfNames.LS] as PdfCosDictionary;
            if (lsDic != null)
            {
                m_lightingScheme = new Pdf3DLightingScheme(lsDic);
            }
        }
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDic;
            }
        }

        public string ExternalName
        {
            get
            {
                return m_cosDic.CleanPath("/XN", null);
            }
            set
            {
                // Null or empty throws, so this setter cannot remove /XN once it has been set.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("ExternalName", "ExternalName cannot be null or empty.");
                }
                m_cosDic[PdfNames.XN] = new PdfCosString(value);
            }
        }

        public string InternalName
        {
            get
            {
                return m_cosDic.CleanPath("/IN", null);
            }
            set
            {
                // Follows the same rule as ExternalName: null or empty throws, so /IN cannot be
                // removed through this setter.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("InternalName", "InternalName cannot be null or empty.");
                }
                m_cosDic[PdfNames.IN] = new PdfCosString(value);
            }
        }

        public double[] CameraToWorldMatrix
        {
            get
            {
                double[] retVal = null;
                // Returns null when /C2W is missing or holds something other than an array.
                PdfCosArray array = m_cosDic[PdfNames.C2W] as PdfCosArray;
                if (array != null)
                {
                    retVal = array.CheckImage();
                }
                return retVal;
            }
            set
            {
                if (value != null)
                {
                    // Exactly 12 numbers are required, and the matrix also sets /MS to M. Null
                    // removes both /C2W and /MS, even when /MS was last written by U3DPath.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException("CameraToWorldMatrix", "CameraToWorldMatrix array must have 12 elements.");
                    }
                    PdfCosArray array = new PdfCosArray(value);
                    m_cosDic[PdfNames.C2W] = array;
                    m_cosDic[PdfNames.MS] = PdfNames.M;
                }
                else
                {
                    m_cosDic[PdfNames.C2W] = null;
                    m_cosDic[PdfNames.MS] = null;
                }
            }
        }

        public string U3DPath
        {
            get
            {
                return m_cosDic.CleanPath("/U3DPath", null);
            }
            set
            {
                // Null or empty clears /U3DPath and /MS. Any other value sets /MS to U3D,
                // replacing the M written by CameraToWorldMatrix.
                if (string.IsNullOrEmpty(value))
                {
                    m_cosDic[PdfNames.U3DPath] = null;
                    m_cosDic[PdfNames.MS] = null;
                }
                else
                {
                    m_cosDic[PdfNames.U3DPath] = new PdfCosString(value);
                    m_cosDic[PdfNames.MS] = PdfNames.U3D;
                }
            }
        }

        public double CenterOfOrbit
        {
            get
            {
                return m_cosDic.AttachTemplate("/CO", 0);
            }
            set
            {
                m_cosDic[PdfNames.CO] = new PdfCosNumber(value);
            }
        }

        public Pdf3DProjection Projection
        {
            get
            {
                return m_projection;
            }
            set
            {
                m_projection = value;
                // Stores the projection's CosDictionary under /P and keeps the same wrapper for
                // the getter. Null clears both /P and the field.
                if (m_projection != null)
                {
                    m_cosDic[PdfNames.P] = m_projection.CosDictionary;
                }
                else
                {
                    m_cosDic[PdfNames.P] = null;
                }
            }
        }

        public Pdf3DBackground Background
        {
            get
            {
                return m_background;
            }
            set
            {
                m_background = value;
                if (m_background != null)
                {
                    m_cosDic[PdfNames.BG] = m_background.CosDictionary;
                }
                else
                {
                    m_cosDic[PdfNames.BG] = null;
                }
            }
        }

        public Pdf3DRendering RenderMode
        {
            get
            {
                return m_renderMode;
            }
            set
            {
                m_renderMode = value;
                if (m_renderMode != null)
                {
                    m_cosDic[PdfNames.RM] = m_renderMode.CosDictionary;
                }
                else
                {
                    m_cosDic[PdfNames.RM] = null;
                }
            }
        }

        public Pdf3DLightingScheme LightingScheme
        {
            get
            {
                return m_lightingScheme;
            }
            set
            {
                m_lightingScheme = value;
                if (m_lightingScheme != null)
                {
                    m_cosDic[PdfNames.LS] = m_lightingScheme.CosDictionary;
                }
                else
                {
                    m_cosDic[PdfNames.LS] = null;
                }
            }
        }

        /// <summary>
        /// The collection was built over this view's dictionary in both constructors, so the same
        /// instance is returned on every call.
        /// </summary>
        public Pdf3DCrossSectionCollection CrossSections
        {
            get
            {
                return m_crossSections;
            }
        }

        /// <summary>
        /// Insert ignores a node whose dictionary is already in /NA. Removing the last node, or
        /// clearing the collection, sets /NA to null.
        /// </summary>
        public Pdf3DNodeCollection Nodes
        {
            get
            {
                return m_nodes;
            }
        }

        public bool ResetNodes
        {
            get
            {
                return m_cosDic.InsertDisk("/NR", false);
            }
            set
            {
                // Writes a PdfCosBoolean under /NR for both true and false, so an explicit false
                // is stored rather than cleared.
                m_cosDic[PdfNames.NR] = new PdfCosBoolean(value);
            }
        }
    }
}
