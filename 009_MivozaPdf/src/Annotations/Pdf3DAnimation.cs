/*
 * Wraps a 3D animation style dictionary and maps its Subtype, PC and TM entries to typed
 * properties. The public constructor builds a new dictionary with its type, subtype None and a
 * time multiplier of 1. The internal constructor wraps an existing dictionary unchanged.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a3D animation style.
    /// </summary>
    public class Pdf3DAnimation
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates new instance of Pdf3DAnimation class.
        /// </summary>
        public Pdf3DAnimation()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Type] = PdfNames._3DAnimationStyle;
            cosDictionary[PdfNames.Subtype] = PdfNames.None;
            cosDictionary[PdfNames.TM] = new PdfCosNumber(1);
        }

        internal Pdf3DAnimation(PdfCosDictionary dictionary)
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
        /// Gets or sets 3D animation style.
        /// </summary>
        public Pdf3DAnimationStyle Style
        {
            get
            {
                Pdf3DAnimationStyle style = Pdf3DAnimationStyle.None;

                // Recognised subtypes are /None, /Linear and /Oscillating; any other name reads as
                // None.
                string subtype = cosDictionary.CleanPath("/Subtype", "/None");

                if (subtype == "/None")
                {
                    style = Pdf3DAnimationStyle.None;
                }
                else if (subtype == "/Linear")
                {
                    style = Pdf3DAnimationStyle.Linear;
                }
                else if (subtype == "/Oscillating")
                {
                    style = Pdf3DAnimationStyle.Oscillating;
                }

                return style;
            }
            set
            {
                // The stored name is the enum member's name with a leading slash, for example
                // Linear becomes /Linear, which is exactly what the getter compares against.
                cosDictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets replay count.
        /// </summary>
        public int PlayCount
        {
            get
            {
                return cosDictionary.EditMenu("/PC", 0);
            }
            set
            {
                // No range check is made here, unlike TimeMultiplier; any int, negative included,
                // is stored as given.
                cosDictionary[PdfNames.PC] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets time multiplier.
        /// </summary>
        public double TimeMultiplier
        {
            get
            {
                return cosDictionary.AttachTemplate("/TM", 1);
            }
            set
            {
                // Zero or negative multipliers are replaced by 1, so setting -2 or 0 stores 1;
                // positive values, however small, are kept.
                if (value <= 0)
                {
                    value = 1;
                }
                cosDictionary[PdfNames.TM] = new PdfCosNumber(value);
            }
        }
    }
}
