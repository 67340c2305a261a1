/*
 * Models a Separation color space, where one tint value is mapped by a tint transform function
 * into an alternate color space. The internal constructor reads the alternate space and the
 * function from an existing COS array. The public constructor builds a default array: colorant
 * All, a CMYK alternate, and a PostScript function. Property setters write each new value back
 * into its fixed array slot, so the fields and the COS array stay in step. ConvertToRgb caches the
 * RGB bytes it computes, keyed by tint.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents Separation color space.
	/// </summary>
	public class PdfSeparationColorSpace : PdfColorSpace
	{
		private PdfFunction m_tintTransformFunction;
		private PdfColorSpace m_alternateColorSpace;
		/// <summary>
		/// Maps a tint value to the three RGB bytes that ConvertToRgb produced for it. Each
		/// instance has its own cache.
		/// </summary>
		private Dictionary<double, byte[]> m_cache;

		internal PdfSeparationColorSpace(PdfCosArray cosArray)
			: base(cosArray)
		{
			// The array layout is [0] Separation, [1] colorant name, [2] alternate space, [3] tint
			// function.
			PdfCosObject cosAlternate = m_cosArray.ReduceTemplate(2);
			m_alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosAlternate);

			// Slot 3 is parsed into a function only when it holds a dictionary; otherwise the
			// field stays null.
			PdfCosDictionary cosFunction = m_cosArray[3] as PdfCosDictionary;
			if (cosFunction != null)
			{
				m_tintTransformFunction = PdfFunction.CreateFromCosFunction(cosFunction);
			}
			type = PdfColorSpaceType.Separation;
			strokeOperator = "SCN";
			fillOperator = "scn";
			m_cache = new Dictionary<double, byte[]>();
		}

		/// <summary>
		/// Creates new SeparationColorSpace instance.
		/// </summary>
		public PdfSeparationColorSpace()
			: base(new PdfCosArray())
		{
			// Add appends, so these four calls must run in this order to fill slots 0 to 3, which
			// the properties address by index.
			m_cosArray.Add(PdfNames.Separation);
			m_cosArray.Add(PdfNames.All);
			m_alternateColorSpace = new PdfCmykColorSpace();
			m_cosArray.Add(m_alternateColorSpace.CosObject);
			m_tintTransformFunction = new PdfPostScriptFunction();
			m_tintTransformFunction.Domain = new double[] { 0, 1 };
			// The four output ranges match the four CMYK components. The PostScript "{dup dup
			// dup}" turns tint t into t t t t, so 0.4 becomes (0.4, 0.4, 0.4, 0.4).
			m_tintTransformFunction.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
			(m_tintTransformFunction as PdfPostScriptFunction).PostScript = NetStandard.WinAnsiEncoding.Instance.GetBytes("{dup dup dup}");
			m_cosArray.Add(m_tintTransformFunction.CosDictionary);
			type = PdfColorSpaceType.Separation;
			strokeOperator = "SCN";
			fillOperator = "scn";
			m_cache = new Dictionary<double, byte[]>();
		}

		internal PdfCosArray m_cosArray
		{
			get
			{
				return CosObject as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets or sets tint transform function.
		/// </summary>
		public PdfFunction TintTransform
		{
			get
			{
				return m_tintTransformFunction;
			}

			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("TintTransform", "TintTransform cannot be null");
				}
				m_tintTransformFunction = value;
				// Keeps slot 3 of the array in sync with the field.
				m_cosArray[3] = m_tintTransformFunction.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets colorant name of the color space.
		/// </summary>
		public string Colorant
		{
			get
			{
				// The name is stored with a leading slash. Substring(1) drops it before
				// unescaping, and the setter adds it back.
				return NetStandard.PdfSyntax.UnescapeName(m_cosArray.GetElementAsString(1).Substring(1));
			}

			set
			{
				if (value == null || value.Length == 0)
				{
					throw new System.ArgumentNullException("Colorant", "Colorant cannot be null or empty.");
				}
				m_cosArray[1] = new PdfCosName("/" + NetStandard.PdfSyntax.EscapeName(value));
			}
		}

		/// <summary>
		/// Gets or sets alternate color space.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return m_alternateColorSpace;
			}

			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("AlternateColorSpace", "AlternateColorSpace cannot be null");
				}
				m_alternateColorSpace = value;
				m_cosArray[2] = m_alternateColorSpace.CosObject;
			}
		}

		/// <summary>
		/// Gets number of color components.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		internal override PdfColorSpaceType ProcessColorSpaceType
		{
			get
			{
				// Tints end up in the alternate space, so its process type is reported.
				return m_alternateColorSpace.ProcessColorSpaceType;
			}
		}

		/// <summary>
		/// Do NOT use directly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			byte[] cachedRgb;
			// The cache key is the tint at colorOffset.
			if (m_cache.ContainsKey(color[colorOffset]))
			{
				// A later call with an equal tint double copies the cached bytes and skips the
				// function.
				cachedRgb = m_cache[color[colorOffset]];
				rgb[rgbOffset] = cachedRgb[0];
				rgb[rgbOffset + 1] = cachedRgb[1];
				rgb[rgbOffset + 2] = cachedRgb[2];
				return;
			}

			byte[] newValue = new byte[3];

			// Only the element at colorOffset is passed to the transform.
			double[] tintResult = m_tintTransformFunction.Calculate(new double[] { color[colorOffset] });
			// The alternate space writes straight into the caller's buffer. The three bytes are
			// then copied into a new array for the cache.
			m_alternateColorSpace.ConvertToRgb(tintResult, 0, rgb, rgbOffset);

			newValue[0] = rgb[rgbOffset];
			newValue[1] = rgb[rgbOffset + 1];
			newValue[2] = rgb[rgbOffset + 2];
			m_cache[color[colorOffset]] = newValue;
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			double[] tintResult = m_tintTransformFunction.Calculate(new double[] { color[colorOffset] });
			m_alternateColorSpace.ConvertToProcessColor(tintResult, 0, result, resultOffset);
		}

		internal override PdfColor CreateColor(double[] components)
		{
			// The Tint setter clamps to 0..1, so a component of 1.7 becomes 1. Only the first
			// element is read.
			return new PdfSeparationColor(this)
			{
				Tint = components[0]
			};
		}
	}
}
