/*
 * Wraps a 3D stream dictionary that holds the compressed 3D content, the view array, the default
 * view, the animation and the instantiate script. The view collection is built over the same array
 * that sits under /VA. Each object-valued property keeps its wrapper while writing that wrapper's
 * dictionary into the stream dictionary. DefaultView, DefaultViewIndex and DefaultViewName all
 * write /DV, so whichever is set last decides what is stored.
 */
using System;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using System.IO;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents 3D stream.
    /// </summary>
    public class Pdf3DStream
    {
        PdfCosDictionary m_cosDic;
        PdfJavaScriptBlock m_onInstantiate;
        Pdf3DViewCollection m_views;
        Pdf3DView m_defaultView;
        Pdf3DAnimation m_animation;

        /// <summary>
        /// Creates a new instance of Pdf3DStream class.
        /// </summary>
        public Pdf3DStream()
        {
            // A new stream carries /Type /3D, /Subtype U3D and an empty /VA array. The array
            // instance placed under /VA is the same one handed to Pdf3DViewCollection.
            m_cosDic = new PdfCosStream();
            m_cosDic[PdfNames.Type] = PdfNames._3D;
            m_cosDic[PdfNames.Subtype] = PdfNames.U3D;
            PdfCosArray cosArray = new PdfCosArray();
            m_cosDic[PdfNames.VA] = cosArray;
            m_views = new Pdf3DViewCollection(cosArray);
        }

        internal Pdf3DStream(PdfCosDictionary p_cosDic)
        {
            m_cosDic = p_cosDic;

            PdfCosArray cosArray = m_cosDic[PdfNames.VA] as PdfCosArray;
            // If a loaded dictionary has no array under /VA, it gets a new empty one, so wrapping
            // it adds a /VA entry.
            if (cosArray == null)
            {
                cosArray = new PdfCosArray();
                m_cosDic[PdfNames.VA] = cosArray;
            }
            m_views = new Pdf3DViewCollection(cosArray);

            // On load, only /VA and /AN are wrapped. OnInstantiate and DefaultView start null here
            // whatever the dictionary holds.
            PdfCosDictionary animDic = m_cosDic[PdfNames.AN] as PdfCosDictionary;
            if (animDic != null)
            {
                m_animation = new Pdf3DAnimation(animDic);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDic;
            }
            set
            {
                m_cosDic = value;
            }
        }

        public byte[] Content
        {
            get
            {
                // Requires the wrapped dictionary to be a PdfCosStream whose decoded stream is a
                // PdfBlockStream. Otherwise one of the as casts yields null and the call throws.
                return ((m_cosDic as PdfCosStream).DecodedStream as PdfBlockStream).ResolveDisk();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Content", "Content canot be null.");
                }
                (m_cosDic as PdfCosStream).InternalStream = StreamFilters.FlateEncode(new MemoryStream(value));
                // The Flate-encoded bytes and the /FlateDecode filter are written together, so the
                // stored data matches its declared filter.
                m_cosDic[PdfNames.Filter] = PdfNames.FlateDecode;
            }
        }

        public PdfJavaScriptBlock OnInstantiate
        {
            get
            {
                return m_onInstantiate;
            }
            set
            {
                m_onInstantiate = value;
                if (m_onInstantiate != null)
                {
                    // Stores the JS entry of the script's own dictionary. If that entry is not a
                    // dictionary, the as cast gives null and null is written under /OnInstantiate.
                    PdfCosDictionary jsDic = m_onInstantiate.CosDictionary[PdfNames.JS] as PdfCosDictionary;
                    m_cosDic[PdfNames.OnInstantiate] = jsDic;
                }
                else
                {
                    m_cosDic[PdfNames.OnInstantiate] = null;
                }
            }
        }

        public Pdf3DViewCollection Views
        {
            get
            {
                return m_views;
            }
        }

        public Pdf3DView DefaultView
        {
            get
            {
                return m_defaultView;
            }
            set
            {
                m_defaultView = value;
                if (m_defaultView != null)
                {
                    m_cosDic[PdfNames.DV] = m_defaultView.CosDictionary;
                }
                else
                {
                    m_cosDic[PdfNames.DV] = null;
                }
            }
        }

        public int DefaultViewIndex
        {
            get
            {
                // Reads /DV through EditMenu with -1 as the second argument. /DV may instead hold
                // a dictionary or a string written by the neighbouring properties.
                return m_cosDic.EditMenu("/DV", -1);
            }
            set
            {
                // Overwrites /DV and replaces any view dictionary or name stored there.
                // m_defaultView keeps its old object, so DefaultView can return a view that /DV no
                // longer holds.
                m_cosDic[PdfNames.DV] = new PdfCosNumber(value);
            }
        }

        public string DefaultViewName
        {
            get
            {
                return m_cosDic.CleanPath("/DV", null);
            }
            set
            {
                // A non-null name replaces whatever DefaultView or DefaultViewIndex left in /DV.
                // Null clears /DV for all three properties.
                if (value != null)
                {
                    m_cosDic[PdfNames.DV] = new PdfCosString(value);
                }
                else
                {
                    m_cosDic[PdfNames.DV] = null;
                }
            }
        }

        public Pdf3DAnimation Animation
        {
            get
            {
                return m_animation;
            }
            set
            {
                m_animation = value;
                if (m_animation != null)
                {
                    m_cosDic[PdfNames.AN] = m_animation.CosDictionary;
                }
                else
                {
                    m_cosDic[PdfNames.AN] = null;
                }
            }
        }

    }
}
