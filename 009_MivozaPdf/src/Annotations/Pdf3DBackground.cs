/*
 * Wraps a 3D background dictionary and converts its C array between 0–1 colour components and a
 * PdfRgbColor with 0–255 channels. The public constructor writes the subtype, the type, a
 * DeviceRGB colour space, EA false and white. The internal constructor wraps an existing
 * dictionary.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D background color.
    /// </summary>
    public class Pdf3DBackground
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates new instance of Pdf3DBackground class.
        /// </summary>
        public Pdf3DBackground()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Subtype] = PdfNames.SC;
            cosDictionary[PdfNames.Type] = PdfNames._3DBG;
            cosDictionary[PdfNames.CS] = PdfNames.DeviceRGB;
            cosDictionary[PdfNames.EA] = new PdfCosBoolean(false);
            // The default array holds the 3 bare numbers of white, as the Color setter stores.
            PdfCosArray defaultColor = new PdfCosArray(new double[] { 1, 1, 1 });
            cosDictionary[PdfNames.C] = defaultColor;
        }

        internal Pdf3DBackground(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                cosDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets 3D background color.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor insertCache = null;

                // A C entry that is missing, is not an array, or is not exactly three elements
                // long yields null rather than a colour.
                PdfCosArray insertUtil = cosDictionary[PdfNames.C] as PdfCosArray;

                if (insertUtil != null)
                {
                    if (insertUtil.Length == 3)
                    {
                        // Each component is scaled to 0–255 and rounded half up by adding 0.5
                        // before the cast truncates: 0.5 gives 127.5 + 0.5 = 128.
                        byte insertButton = (byte)((insertUtil.GetElementAsNumber(0) * 255) + 0.5);
                        byte positionRtl = (byte)((insertUtil.GetElementAsNumber(1) * 255) + 0.5);
                        byte insertInventory = (byte)((insertUtil.GetElementAsNumber(2) * 255) + 0.5);
                        insertCache = new PdfRgbColor(insertButton, positionRtl, insertInventory);
                    }
                }

                return insertCache;
            }
            set
            {
                if (value != null)
                {
                    // Channels are divided by 255, so 128 is stored as about 0.502 and reads back
                    // as 128 through the getter's rounding.
                    PdfCosArray defaultColor = new PdfCosArray();
                    defaultColor.Add(new PdfCosNumber(value.R / 255.0));
                    defaultColor.Add(new PdfCosNumber(value.G / 255.0));
                    defaultColor.Add(new PdfCosNumber(value.B / 255.0));
                    cosDictionary[PdfNames.C] = defaultColor;
                }
                else
                {
                    // Null assigns null to C, after which the getter returns null.
                    cosDictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets extend rendering.
        /// </summary>
        public bool Extend
        {
            get
            {
                // EA is read with false as the second argument, matching the false the public
                // constructor stores.
                return cosDictionary.InsertDisk("/EA", false);
            }
            set
            {
                cosDictionary[PdfNames.EA] = new PdfCosBoolean(value);
            }
        }
    }
}
