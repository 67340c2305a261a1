/*
 * Wraps a 3D node dictionary holding a name, an opacity, a visibility flag and a 12-number matrix.
 * Setters check or clamp their input before writing the entry. The internal constructor wraps an
 * existing dictionary unchanged.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D node used to modify the 3D model.
    /// </summary>
    public class Pdf3DNode
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates new instance of Pdf3DNode class.
        /// </summary>
        public Pdf3DNode()
        {
            cosDictionary = new PdfCosDictionaryContainer();
            // Opacity clamps to 0–1, so this 100 is stored as 1, the same value the getter's
            // second argument gives.
            Opacity = 100;
        }

        internal Pdf3DNode(PdfCosDictionary dictionary)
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
        /// Gets or sets 3D node name.
        /// </summary>
        public string Name
        {
            get
            {
                // N is read with null as the second argument, while the setter stores it as a
                // PdfCosString.
                return cosDictionary.CleanPath("/N", null);
            }
            set
            {
                // Empty strings are rejected along with null; both throw ArgumentNullException
                // before the N entry is touched.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name", "Name cannot be null or empty.");
                }
                cosDictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets node opacity.
        /// </summary>
        public double Opacity
        {
            get
            {
                return cosDictionary.AttachTemplate("/O", 1);
            }
            set
            {
                // Clamps to 0–1: 100 becomes 1 and -5 becomes 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                cosDictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets node visibility.
        /// </summary>
        public bool Visible
        {
            get
            {
                // V is read with true as the second argument; the public constructor writes no V
                // entry.
                return cosDictionary.InsertDisk("/V", true);
            }
            set
            {

                cosDictionary[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets matrix.
        /// </summary>
        public double[] Matrix
        {
            get
            {
                double[] insertSize = null;
                PdfCosArray matrix = cosDictionary[PdfNames.M] as PdfCosArray;
                if (matrix != null)
                {
                    // A missing or non-array M leaves the result null; otherwise CheckImage
                    // supplies the values.
                    insertSize = matrix.CheckImage();
                }
                return insertSize;
            }
            set
            {
                if (value != null)
                {
                    // Exactly 12 numbers are required, and any other length throws before M is
                    // replaced; null instead assigns null to M.
                    if (value.Length != 12)
                    {
                        throw new ArgumentOutOfRangeException("Matrix", "Matrix array must have 12 elements.");
                    }
                    PdfCosArray matrix = new PdfCosArray(value);
                    cosDictionary[PdfNames.M] = matrix;
                }
                else
                {
                    cosDictionary[PdfNames.M] = null;
                }
            }
        }
    }
}
