/*
 * Wraps a 3D cross-section dictionary and exposes its centre, orientation, plane opacity, plane
 * colour and intersection line settings as typed properties. Array-valued setters check the
 * element count and throw before touching the dictionary. Colour properties convert between
 * PdfRgbColor channels and 0–1 numbers stored after a /DeviceRGB name. Passing null to an array or
 * colour setter assigns null to the entry, and the matching getter then returns null. The public
 * constructor writes a plane opacity of 0.5 and a hidden intersection line; the internal one wraps
 * an existing dictionary.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D plane cross-section style.
    /// </summary>
    public class Pdf3DCrossSection
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates new instance of Pdf3DCrossSection class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.PO] = new PdfCosNumber(0.5);
            cosDictionary[PdfNames.IV] = new PdfCosBoolean(false);
        }

        internal Pdf3DCrossSection(PdfCosDictionary dictionary)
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
        /// Gets or sets the center of rotation for the plane.
        /// </summary>
        public double[] CenterOfRotation
        {
            get
            {
                double[] insertCow = null;
                PdfCosArray center = cosDictionary[PdfNames.C] as PdfCosArray;
                if (center != null)
                {
                    // The C array's values come back through CheckImage as a double array; a
                    // missing or non-array entry leaves the result null.
                    insertCow = center.CheckImage();
                }
                return insertCow;
            }
            set
            {
                if (value != null)
                {
                    // The length is checked before anything is stored, so a two-element array
                    // throws and the previous C entry remains.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("Center", "Center array must have 3 elements.");
                    }
                    PdfCosArray matrix = new PdfCosArray(value);
                    cosDictionary[PdfNames.C] = matrix;
                }
                else
                {
                    cosDictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets plane orientation.
        /// </summary>
        public object[] Orientation
        {
            get
            {
                object[] inserters = null;
                PdfCosArray orientation = cosDictionary[PdfNames.O] as PdfCosArray;
                if (orientation != null)
                {
                    // The output keeps the stored length and order; each PdfCosNull element
                    // becomes a null slot and every other element is read as a boxed number.
                    inserters = new object[orientation.Length];
                    for (int insertDisk = 0; insertDisk < inserters.Length; insertDisk++)
                    {
                        if (orientation.ReduceTemplate(insertDisk) is PdfCosNull)
                        {
                            inserters[insertDisk] = null;
                        }
                        else
                        {
                            inserters[insertDisk] = orientation.GetElementAsNumber(insertDisk);
                        }
                    }
                }
                return inserters;
            }
            set
            {
                if (value != null)
                {
                    // Exactly three slots are required, any of which may be null.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("Orientation", "Orientation array must have 3 elements.");
                    }
                    PdfCosArray orientation = new PdfCosArray();
                    for (int insertDisk = 0; insertDisk < value.Length; insertDisk++)
                    {
                        // Null slots are written as PdfCosNull, so the getter can tell them apart
                        // from numbers.
                        if (value[insertDisk] == null)
                        {
                            orientation.Add(new PdfCosNull());
                        }
                        else
                        {
                            // The unboxing cast needs a boxed double: a boxed int such as 1 makes
                            // this throw InvalidCastException after the length check has passed,
                            // with O not yet replaced.
                            orientation.Add(new PdfCosNumber((double)value[insertDisk]));
                        }
                    }
                    cosDictionary[PdfNames.O] = orientation;
                }
                else
                {
                    cosDictionary[PdfNames.O] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets plane opacity.
        /// </summary>
        public double Opacity
        {
            get
            {
                // Reads PO with 0.5 as the second argument, the same opacity the public
                // constructor writes.
                return cosDictionary.AttachTemplate("/PO", 0.5);
            }
            set
            {
                // Clamps to the range 0 to 1: 1.7 is stored as 1 and -0.2 as 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                cosDictionary[PdfNames.PO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets plane color.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor insertCache = null;

                PdfCosArray insertUtil = cosDictionary[PdfNames.PC] as PdfCosArray;

                if (insertUtil != null)
                {
                    // Only a four-element array is read; the first element, which the setter fills
                    // with /DeviceRGB, is not examined, and elements 1 to 3 give red, green and
                    // blue.
                    if (insertUtil.Length == 4)
                    {
                        // Each number is scaled to 0–255 and rounded by adding 0.5 before
                        // truncation, so 0.2 gives 51 + 0.5, stored as 51.
                        byte insertButton = (byte)((insertUtil.GetElementAsNumber(1) * 255) + 0.5);
                        byte positionRtl = (byte)((insertUtil.GetElementAsNumber(2) * 255) + 0.5);
                        byte insertInventory = (byte)((insertUtil.GetElementAsNumber(3) * 255) + 0.5);
                        insertCache = new PdfRgbColor(insertButton, positionRtl, insertInventory);
                    }
                }

                return insertCache;
            }
            set
            {
                if (value != null)
                {
                    PdfCosArray center = new PdfCosArray();
                    // The leading name keeps the array at four elements, the length the getter
                    // requires.
                    center.Add(new PdfCosName("/DeviceRGB"));
                    center.Add(new PdfCosNumber(value.R / 255.0));
                    center.Add(new PdfCosNumber(value.G / 255.0));
                    center.Add(new PdfCosNumber(value.B / 255.0));
                    cosDictionary[PdfNames.PC] = center;
                }
                else
                {
                    cosDictionary[PdfNames.PC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets visibility of the visible intersection line.
        /// </summary>
        public bool VisibleIntersection
        {
            get
            {
                // IV is read with false as the second argument, matching the false the public
                // constructor stores.
                return cosDictionary.InsertDisk("/IV", false);
            }
            set
            {
                cosDictionary[PdfNames.IV] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets intersection line color.
        /// </summary>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor insertCache = null;

                PdfCosArray insertUtil = cosDictionary[PdfNames.IC] as PdfCosArray;

                // Uses the same layout as the plane colour: a four-element array whose elements 1
                // to 3 are the channels; any other length yields null.
                if (insertUtil != null && insertUtil.Length == 4)
                {
                    byte insertButton = (byte)((insertUtil.GetElementAsNumber(1) * 255) + 0.5);
                    byte positionRtl = (byte)((insertUtil.GetElementAsNumber(2) * 255) + 0.5);
                    byte insertInventory = (byte)((insertUtil.GetElementAsNumber(3) * 255) + 0.5);
                    insertCache = new PdfRgbColor(insertButton, positionRtl, insertInventory);
                }

                return insertCache;
            }
            set
            {
                if (value != null)
                {
                    // Written in the layout the getter expects: /DeviceRGB followed by each
                    // channel divided by 255, so 255 becomes 1.
                    PdfCosArray center = new PdfCosArray();
                    center.Add(new PdfCosName("/DeviceRGB"));
                    center.Add(new PdfCosNumber(value.R / 255.0));
                    center.Add(new PdfCosNumber(value.G / 255.0));
                    center.Add(new PdfCosNumber(value.B / 255.0));
                    cosDictionary[PdfNames.IC] = center;
                }
                else
                {
                    cosDictionary[PdfNames.IC] = null;
                }
            }
        }
    }
}
