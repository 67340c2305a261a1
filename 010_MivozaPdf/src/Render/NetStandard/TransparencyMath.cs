using System;

namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// This class implements PDF 1.7 transparency model as defined in the ISO 32000 specification.
	/// </summary>
	internal class TransparencyMath
	{
		public TransparencyMath() { }

		/// <summary>
		/// Converts an 8-bit alpha value to the 0..256 range.
		/// </summary>
		/// <param name="alpha">Alpha value.</param>
		internal static int AlphaTo256(int alpha)
		{
			// Maps 0..255 onto 0..256 so a shift by 8 can stand in for division by 255, for
			// example 255 becomes 256 and 127 stays 127.
			return alpha + (alpha >> 7);
		}

		/// <summary>
		/// Scales a value by an alpha in the 0..256 range.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="alpha">Alpha.</param>
		internal static int ScaleByAlpha(int value, int alpha)
		{
			// Expects alpha already in 0..256; with 256 the value comes back unchanged, for
			// example 200 * 256 >> 8 = 200.
			return value * alpha >> 8;
		}

		/// <summary>
		/// Adds two values, each scaled by its own alpha.
		/// </summary>
		/// <param name="value1">First value.</param>
		/// <param name="alpha1">First alpha.</param>
		/// <param name="value2">Second value.</param>
		/// <param name="alpha2">Second alpha.</param>
		internal static int AddScaled(int value1, int alpha1, int value2, int alpha2)
		{
			return ((value1 * alpha1) >> 8) + ((value2 * alpha2) >> 8);
		}

		/// <summary>
		/// Adds two packed colors channel by channel, each scaled by its own alpha.
		/// </summary>
		/// <param name="color1">First packed color.</param>
		/// <param name="alpha1">First alpha.</param>
		/// <param name="color2">Second packed color.</param>
		/// <param name="alpha2">Second alpha.</param>
		internal static int AddScaledColors(int color1, int alpha1, int color2, int alpha2)
		{
			// Each channel sum is cut to a byte, so a sum above 255 wraps instead of saturating;
			// callers must keep alpha1 + alpha2 within 256.
			byte da = (byte)((((((color1 >> 24) & 0xFF) * alpha1) >> 8) + ((((color2 >> 24) & 0xFF) * alpha2) >> 8)));
			byte ca = (byte)((((((color1 >> 16) & 0xFF) * alpha1) >> 8) + ((((color2 >> 16) & 0xFF) * alpha2) >> 8)));
			byte ba = (byte)((((((color1 >> 8) & 0xFF) * alpha1) >> 8) + ((((color2 >> 8) & 0xFF) * alpha2) >> 8)));
			byte aa = (byte)((((((color1 >> 0) & 0xFF) * alpha1) >> 8) + ((((color2 >> 0) & 0xFF) * alpha2) >> 8)));
			// Channels are packed from the top byte down; a top byte of 128 or more makes the
			// result negative.
			return ((((da) << 24) + ((ca) << 16)) + ((ba) << 8)) + (aa);
		}

		/// <summary>
		/// Adds two packed colors channel by channel, each scaled by its own alpha.
		/// </summary>
		/// <param name="color1">First packed color.</param>
		/// <param name="alpha1">First alpha.</param>
		/// <param name="color2">Second packed color.</param>
		/// <param name="alpha2">Second alpha.</param>
		internal static int ReplaceComponent(int color1, int alpha1, int color2, int alpha2)
		{
			byte da = (byte)((((((color1 >> 24) & 0xFF) * alpha1) >> 8) + ((((color2 >> 24) & 0xFF) * alpha2) >> 8)));
			byte ca = (byte)((((((color1 >> 16) & 0xFF) * alpha1) >> 8) + ((((color2 >> 16) & 0xFF) * alpha2) >> 8)));
			byte ba = (byte)((((((color1 >> 8) & 0xFF) * alpha1) >> 8) + ((((color2 >> 8) & 0xFF) * alpha2) >> 8)));
			byte aa = (byte)((((((color1 >> 0) & 0xFF) * alpha1) >> 8) + ((((color2 >> 0) & 0xFF) * alpha2) >> 8)));
			return ((((da) << 24) + ((ca) << 16)) + ((ba) << 8)) + (aa);
		}

		/// <summary>
		/// Interpolates between backdrop and source using an alpha in the 0..256 range.
		/// </summary>
		/// <param name="source">Source value.</param>
		/// <param name="backdrop">Backdrop value.</param>
		/// <param name="alpha">Alpha.</param>
		internal static int Interpolate(int source, int backdrop, int alpha)
		{
			// Lerp in 8.8 fixed point, with the backdrop shifted up so one final shift rounds both
			// terms, for example source 200, backdrop 100, alpha 128 gives 150.
			return  ((((source - backdrop) * alpha) + (backdrop << 8)) >> 8);
		}

		/// <summary>
		/// Multiplies two 8-bit values.
		/// </summary>
		/// <param name="first">First value.</param>
		/// <param name="second">Second value.</param>
		internal static int Multiply(int first, int second)
		{
			// Rounded divide by 255 without a division: add 128, then add the high byte before
			// shifting, for example 255 * 255 gives 255 and 128 * 128 gives 64.
			int temp = ((first * second) + 128);
			return ((temp + (temp >> 8)) >> 8);
		}

		/// <summary>
		/// Screen blend of two 8-bit values.
		/// </summary>
		/// <param name="first">First value.</param>
		/// <param name="second">Second value.</param>
		internal static int Screen(int first, int second)
		{
			// Screen is a + b - a*b, so a zero input returns the other value and 255 returns 255.
			return (first + second) - Multiply(first, second);
		}

		/// <summary>
		/// Hard light blend of two 8-bit values.
		/// </summary>
		/// <param name="backdrop">Backdrop value.</param>
		/// <param name="source">Source value.</param>
		internal static int HardLight(int backdrop, int source)
		{
			// The source is doubled so each half of its range spans 0..255 again; the upper half
			// subtracts 255 to give 1..255.
			int temp = (source << 1);
			if (source <= 0x7f)
			{
				return Multiply(backdrop, temp);
			}
			else
			{
				return Screen(backdrop, temp - 0xff);
			}
		}

		/// <summary>
		/// Color dodge blend of two 8-bit values.
		/// </summary>
		/// <param name="backdrop">Backdrop value.</param>
		/// <param name="source">Source value.</param>
		internal static int ColorDodge(int backdrop, int source)
		{
			// Inverting the source makes the test backdrop >= 255 - source equivalent to backdrop
			// + source >= 255, which saturates to white.
			source = 255 - source;
			if (backdrop == 0)
			{
				return 0;
			}
			else if (backdrop >= source)
			{
				return 255;
			}
			else
			{
				// Adding source before the division by 2*source rounds to nearest; source is
				// non-zero here because backdrop is positive and smaller than it.
				return (((backdrop << 1) * 255) + source) / (source << 1);
			}
		}

		/// <summary>
		/// Color burn blend of two 8-bit values.
		/// </summary>
		/// <param name="backdrop">Backdrop value.</param>
		/// <param name="source">Source value.</param>
		internal static int ColorBurn(int backdrop, int source)
		{
			// Mirror of color dodge on the inverted backdrop; a white backdrop always stays white.
			backdrop = 0xff - backdrop;
			if (backdrop == 0)
			{
				return 255;
			}
			else if (backdrop >= source)
			{
				return 0;
			}
			else
			{
				// Source is non-zero here because it is larger than the inverted backdrop, which
				// is at least 1.
				return 255 - ((((backdrop << 1) * 255) + source) / (source << 1));
			}
		}

		/// <summary>
		/// Soft light blend of two 8-bit values.
		/// </summary>
		/// <param name="backdrop">Backdrop value.</param>
		/// <param name="source">Source value.</param>
		internal static int SoftLight(int backdrop, int source)
		{
			if (source < 0x80)
			{
				// Darkening branch: backdrop minus (1 - 2s) * b * (1 - b) in 0..255 units.
				return backdrop - Multiply(Multiply((0xff - (source << 1)), backdrop), (0xff - backdrop));
			}
			else
			{
				int temp;
				if (backdrop < 64)
				{
					// For dark backdrops a polynomial ((16b - 12) * b + 4) * b in 0..255 units is
					// used instead of the square root.
					temp = Multiply(Multiply((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
				}
				else
				{
					// Square root of the backdrop in 0..255 units, since sqrt(255 * b) = 255 *
					// sqrt(b / 255), for example b 255 gives 255.
					temp = (int)Math.Sqrt(255.0 * backdrop);
				}
				return backdrop + Multiply((source << 1) - 0xff, temp - backdrop);
			}
		}

		/// <summary>
		/// Applies the luminosity of the first color to the second color.
		/// </summary>
		/// <param name="lumR">Red of the luminosity color.</param>
		/// <param name="lumG">Green of the luminosity color.</param>
		/// <param name="lumB">Blue of the luminosity color.</param>
		/// <param name="colorR">Red of the base color.</param>
		/// <param name="colorG">Green of the base color.</param>
		/// <param name="colorB">Blue of the base color.</param>
		/// <param name="resultR">Resulting red.</param>
		/// <param name="resultG">Resulting green.</param>
		/// <param name="resultB">Resulting blue.</param>
		internal static void ApplyLuminosity(int lumR, int lumG, int lumB, int colorR, int colorG, int colorB, out int resultR, out int resultG, out int resultB)
		{
			// The argument order is swapped so the luminosity comes from the first color and the
			// hue and saturation from the second.
			SetLuminosity(colorR, colorG, colorB, lumR, lumG, lumB, out resultR, out resultG, out resultB);
		}

		/// <summary>
		/// Applies the luminosity and then the saturation of the first color to the second color.
		/// </summary>
		/// <param name="refR">Red of the reference color.</param>
		/// <param name="refG">Green of the reference color.</param>
		/// <param name="refB">Blue of the reference color.</param>
		/// <param name="colorR">Red of the base color.</param>
		/// <param name="colorG">Green of the base color.</param>
		/// <param name="colorB">Blue of the base color.</param>
		/// <param name="resultR">Resulting red.</param>
		/// <param name="resultG">Resulting green.</param>
		/// <param name="resultB">Resulting blue.</param>
		internal static void ApplyLuminosityAndSaturation(int refR, int refG, int refB, int colorR, int colorG, int colorB, out int resultR, out int resultG, out int resultB)
		{
			int temp1, temp2, temp3;
			// Luminosity is applied first, then the saturation is taken from the reference color;
			// the order of the two calls matters.
			SetLuminosity(colorR, colorG, colorB, refR, refG, refB, out temp1, out temp2, out temp3);
			SetSaturation(temp1, temp2, temp3, refR, refG, refB, out resultR, out resultG, out resultB);
		}

		/// <summary>
		/// Sets the luminosity of a color to the luminosity of another color.
		/// </summary>
		/// <param name="colorR">Red of the base color.</param>
		/// <param name="colorG">Green of the base color.</param>
		/// <param name="colorB">Blue of the base color.</param>
		/// <param name="lumR">Red of the luminosity color.</param>
		/// <param name="lumG">Green of the luminosity color.</param>
		/// <param name="lumB">Blue of the luminosity color.</param>
		/// <param name="resultR">Resulting red.</param>
		/// <param name="resultG">Resulting green.</param>
		/// <param name="resultB">Resulting blue.</param>
		internal static void SetLuminosity(int colorR, int colorG, int colorB, int lumR, int lumG, int lumB, out int resultR, out int resultG, out int resultB)
		{
			// Weights 77, 151 and 28 add up to 256, so the shift by 8 gives a rounded luminosity
			// difference in 0..255 units.
			int l = (((((lumR - colorR) * 77) + ((lumG - colorG) * 151)) + ((lumB - colorB) * 28)) + 128) >> 8;
			int scale;
			int r = colorR + l;
			int g = colorG + l;
			int b = colorB + l;
			// Bit 256 is set on overflow above 255 and on any negative value, so one test catches
			// both ways out of range.
			if (((r | g | b) & 256) != 0)
			{
				int lum = (((lumR * 77) + (lumG * 151)) + (lumB * 28) + 128) >> 8;

				if (l > 0)
				{
					int max = Math.Max(r, Math.Max(g, b));
					// 16.16 factor that pulls the largest channel back to exactly 255 while
					// keeping the luminosity.
					scale = ((0xff - lum) << 16) / (max - lum);
				}
				else
				{
					int min = Math.Min(r, Math.Min(g, b));
					// 16.16 factor that lifts the smallest channel up to exactly 0 while keeping
					// the luminosity.
					scale = (lum << 16) / (lum - min);
				}
				r = lum + ((((r - lum) * scale) + (1 << 15)) >> 16);
				g = lum + ((((g - lum) * scale) + (1 << 15)) >> 16);
				b = lum + ((((b - lum) * scale) + (1 << 15)) >> 16);
			}
			resultR = r;
			resultG = g;
			resultB = b;
		}

		/// <summary>
		/// Sets the saturation of a color to the saturation of another color.
		/// </summary>
		/// <param name="colorR">Red of the base color.</param>
		/// <param name="colorG">Green of the base color.</param>
		/// <param name="colorB">Blue of the base color.</param>
		/// <param name="satR">Red of the saturation color.</param>
		/// <param name="satG">Green of the saturation color.</param>
		/// <param name="satB">Blue of the saturation color.</param>
		/// <param name="resultR">Resulting red.</param>
		/// <param name="resultG">Resulting green.</param>
		/// <param name="resultB">Resulting blue.</param>
		internal static void SetSaturation(int colorR, int colorG, int colorB, int satR, int satG, int satB, out int resultR, out int resultG, out int resultB)
		{
			int min = Math.Min(colorR, Math.Min(colorG, colorB));
			int max = Math.Max(colorR, Math.Max(colorG, colorB));
			// A grey color has no hue, so every channel gets the same value and the division by
			// max - min is never reached.
			if (min == max)
			{
				resultR = colorG;
				resultG = colorG;
				resultB = colorG;
				return;
			}
			int mins = Math.Min(satR, Math.Min(satG, satB));
			// 16.16 ratio of the reference color's channel spread to this color's spread.
			int scale = ((Math.Max(satR, Math.Max(satG, satB)) - mins) << 16) / (max - min);
			int lum = (((colorR * 77) + (colorG * 151) + (colorB * 28) + 128) >> 8);
			int r = lum + (((colorR - lum) * scale + (1 << 15)) >> 16);
			int g = lum + (((colorG - lum) * scale + (1 << 15)) >> 16);
			int b = lum + (((colorB - lum) * scale + (1 << 15)) >> 16);
			// Rescaling around the luminosity can leave 0..255; the smaller of the two clip
			// factors keeps both ends in range.
			if (((r | g | b) & 256) != 0)
			{
				int t0, t1;
				int min2 = Math.Min(r, Math.Min(g, b));
				int max2 = Math.Max(r, Math.Max(g, b));

				if (min2 < 0)
				{
					t0 = (lum << 16) / (lum - min2);
				}
				else
				{
					t0 = 1 << 16;
				}

				if (max2 > 255)
				{
					t1 = ((255 - lum) << 16) / (max2 - lum);
				}
				else
				{
					t1 = 1 << 16;
				}
				scale = Math.Min(t0, t1);
				r = lum + (((r - lum) * scale + (1 << 15)) >> 16);
				g = lum + (((g - lum) * scale + (1 << 15)) >> 16);
				b = lum + (((b - lum) * scale + (1 << 15)) >> 16);
			}

			resultR = r;
			resultG = g;
			resultB = b;
		}
	}
}
