namespace Mivoza.Pdf.Graphics
{
	public partial class PdfRgbColor
	{
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor AliceBlue
		{
			get
			{
				// Every getter builds a new instance, so callers may change the result without
				// affecting later reads.
				return new PdfRgbColor(240, 248, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor AntiqueWhite
		{
			get
			{
				return new PdfRgbColor(250, 235, 215);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Aqua
		{
			get
			{
				// Aqua and Cyan have the same components and compare equal.
				return new PdfRgbColor(0, 255, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Aquamarine
		{
			get
			{
				return new PdfRgbColor(127, 255, 212);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Azure
		{
			get
			{
				return new PdfRgbColor(240, 255, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Beige
		{
			get
			{
				return new PdfRgbColor(245, 245, 220);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Bisque
		{
			get
			{
				return new PdfRgbColor(255, 228, 196);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Black
		{
			get
			{
				// The parameterless constructor leaves all components at zero, giving this same
				// black.
				return new PdfRgbColor(0, 0, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor BlanchedAlmond
		{
			get
			{
				return new PdfRgbColor(255, 235, 205);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Blue
		{
			get
			{
				return new PdfRgbColor(0, 0, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor BlueViolet
		{
			get
			{
				return new PdfRgbColor(138, 43, 226);
			}
		}


		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Brown
		{
			get
			{
				return new PdfRgbColor(165, 42, 42);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor BurlyWood
		{
			get
			{
				return new PdfRgbColor(222, 184, 135);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor CadetBlue
		{
			get
			{
				return new PdfRgbColor(95, 158, 160);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Chartreuse
		{
			get
			{
				return new PdfRgbColor(127, 255, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Chocolate
		{
			get
			{
				return new PdfRgbColor(210, 105, 30);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Coral
		{
			get
			{
				return new PdfRgbColor(255, 127, 80);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor CornflowerBlue
		{
			get
			{
				return new PdfRgbColor(100, 149, 237);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Cornsilk
		{
			get
			{
				return new PdfRgbColor(255, 248, 220);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Crimson
		{
			get
			{
				return new PdfRgbColor(220, 20, 60);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Cyan
		{
			get
			{
				return new PdfRgbColor(0, 255, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkBlue
		{
			get
			{
				return new PdfRgbColor(0, 0, 139);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkCyan
		{
			get
			{
				return new PdfRgbColor(0, 139, 139);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkGoldenrod
		{
			get
			{
				return new PdfRgbColor(184, 134, 11);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkGray
		{
			get
			{
				return new PdfRgbColor(169, 169, 169);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkGreen
		{
			get
			{
				return new PdfRgbColor(0, 100, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkKhaki
		{
			get
			{
				return new PdfRgbColor(189, 183, 107);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkMagenta
		{
			get
			{
				return new PdfRgbColor(139, 0, 139);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkOliveGreen
		{
			get
			{
				return new PdfRgbColor(85, 107, 47);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkOrange
		{
			get
			{
				return new PdfRgbColor(255, 140, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkOrchid
		{
			get
			{
				return new PdfRgbColor(153, 50, 204);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkRed
		{
			get
			{
				return new PdfRgbColor(139, 0, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkSalmon
		{
			get
			{
				return new PdfRgbColor(233, 150, 122);
			}
		}
		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkSeaGreen
		{
			get
			{
				return new PdfRgbColor(143, 188, 139);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkSlateBlue
		{
			get
			{
				return new PdfRgbColor(72, 61, 139);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkSlateGray
		{
			get
			{
				return new PdfRgbColor(47, 79, 79);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkTurquoise
		{
			get
			{
				return new PdfRgbColor(0, 206, 209);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DarkViolet
		{
			get
			{
				return new PdfRgbColor(148, 0, 211);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DeepPink
		{
			get
			{
				return new PdfRgbColor(255, 20, 147);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DeepSkyBlue
		{
			get
			{
				return new PdfRgbColor(0, 191, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DimGray
		{
			get
			{
				return new PdfRgbColor(105, 105, 105);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor DodgerBlue
		{
			get
			{
				return new PdfRgbColor(30, 144, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Firebrick
		{
			get
			{
				return new PdfRgbColor(178, 34, 34);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor FloralWhite
		{
			get
			{
				return new PdfRgbColor(255, 250, 240);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor ForestGreen
		{
			get
			{
				return new PdfRgbColor(34, 139, 34);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Fuchsia
		{
			get
			{
				// Fuchsia and Magenta have the same components and compare equal.
				return new PdfRgbColor(255, 0, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Gainsboro
		{
			get
			{
				return new PdfRgbColor(220, 220, 220);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor GhostWhite
		{
			get
			{
				return new PdfRgbColor(248, 248, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Gold
		{
			get
			{
				return new PdfRgbColor(255, 215, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Goldenrod
		{
			get
			{
				return new PdfRgbColor(218, 165, 32);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Gray
		{
			get
			{
				// Gray is 128 per channel while DarkGray is 169, so DarkGray is the lighter of the
				// two.
				return new PdfRgbColor(128, 128, 128);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Green
		{
			get
			{
				return new PdfRgbColor(0, 128, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor GreenYellow
		{
			get
			{
				return new PdfRgbColor(173, 255, 47);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Honeydew
		{
			get
			{
				return new PdfRgbColor(240, 255, 240);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor HotPink
		{
			get
			{
				return new PdfRgbColor(255, 105, 180);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor IndianRed
		{
			get
			{
				return new PdfRgbColor(205, 92, 92);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Indigo
		{
			get
			{
				return new PdfRgbColor(75, 0, 130);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Ivory
		{
			get
			{
				return new PdfRgbColor(255, 255, 240);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Khaki
		{
			get
			{
				return new PdfRgbColor(240, 230, 140);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Lavender
		{
			get
			{
				return new PdfRgbColor(230, 230, 250);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LavenderBlush
		{
			get
			{
				return new PdfRgbColor(255, 240, 245);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LawnGreen
		{
			get
			{
				return new PdfRgbColor(124, 252, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LemonChiffon
		{
			get
			{
				return new PdfRgbColor(255, 250, 205);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightBlue
		{
			get
			{
				return new PdfRgbColor(173, 216, 230);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightCoral
		{
			get
			{
				return new PdfRgbColor(240, 128, 128);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightCyan
		{
			get
			{
				return new PdfRgbColor(224, 255, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightGoldenrodYellow
		{
			get
			{
				return new PdfRgbColor(250, 250, 210);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightGreen
		{
			get
			{
				return new PdfRgbColor(144, 238, 144);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightGray
		{
			get
			{
				return new PdfRgbColor(211, 211, 211);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightPink
		{
			get
			{
				return new PdfRgbColor(255, 182, 193);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightSalmon
		{
			get
			{
				return new PdfRgbColor(255, 160, 122);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightSeaGreen
		{
			get
			{
				return new PdfRgbColor(32, 178, 170);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightSkyBlue
		{
			get
			{
				return new PdfRgbColor(135, 206, 250);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightSlateGray
		{
			get
			{
				return new PdfRgbColor(119, 136, 153);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightSteelBlue
		{
			get
			{
				return new PdfRgbColor(176, 196, 222);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LightYellow
		{
			get
			{
				return new PdfRgbColor(255, 255, 224);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Lime
		{
			get
			{
				return new PdfRgbColor(0, 255, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor LimeGreen
		{
			get
			{
				return new PdfRgbColor(50, 205, 50);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Linen
		{
			get
			{
				return new PdfRgbColor(250, 240, 230);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Magenta
		{
			get
			{
				return new PdfRgbColor(255, 0, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Maroon
		{
			get
			{
				return new PdfRgbColor(128, 0, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumAquamarine
		{
			get
			{
				return new PdfRgbColor(102, 205, 170);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumBlue
		{
			get
			{
				return new PdfRgbColor(0, 0, 205);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumOrchid
		{
			get
			{
				return new PdfRgbColor(186, 85, 211);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumPurple
		{
			get
			{
				return new PdfRgbColor(147, 112, 219);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumSeaGreen
		{
			get
			{
				return new PdfRgbColor(60, 179, 113);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumSlateBlue
		{
			get
			{
				return new PdfRgbColor(123, 104, 238);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumSpringGreen
		{
			get
			{
				return new PdfRgbColor(0, 250, 154);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumTurquoise
		{
			get
			{
				return new PdfRgbColor(72, 209, 204);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MediumVioletRed
		{
			get
			{
				return new PdfRgbColor(199, 21, 133);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MidnightBlue
		{
			get
			{
				return new PdfRgbColor(25, 25, 112);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MintCream
		{
			get
			{
				return new PdfRgbColor(245, 255, 250);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor MistyRose
		{
			get
			{
				return new PdfRgbColor(255, 228, 225);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Moccasin
		{
			get
			{
				return new PdfRgbColor(255, 228, 181);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor NavajoWhite
		{
			get
			{
				return new PdfRgbColor(255, 222, 173);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Navy
		{
			get
			{
				return new PdfRgbColor(0, 0, 128);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor OldLace
		{
			get
			{
				return new PdfRgbColor(253, 245, 230);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Olive
		{
			get
			{
				return new PdfRgbColor(128, 128, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor OliveDrab
		{
			get
			{
				return new PdfRgbColor(107, 142, 35);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Orange
		{
			get
			{
				return new PdfRgbColor(255, 165, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor OrangeRed
		{
			get
			{
				return new PdfRgbColor(255, 69, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Orchid
		{
			get
			{
				return new PdfRgbColor(218, 112, 214);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PaleGoldenrod
		{
			get
			{
				return new PdfRgbColor(238, 232, 170);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PaleGreen
		{
			get
			{
				return new PdfRgbColor(152, 251, 152);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PaleTurquoise
		{
			get
			{
				return new PdfRgbColor(175, 238, 238);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PaleVioletRed
		{
			get
			{
				return new PdfRgbColor(219, 112, 147);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PapayaWhip
		{
			get
			{
				return new PdfRgbColor(255, 239, 213);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PeachPuff
		{
			get
			{
				return new PdfRgbColor(255, 218, 185);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Peru
		{
			get
			{
				return new PdfRgbColor(205, 133, 63);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Pink
		{
			get
			{
				return new PdfRgbColor(255, 192, 203);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Plum
		{
			get
			{
				return new PdfRgbColor(221, 160, 221);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor PowderBlue
		{
			get
			{
				return new PdfRgbColor(176, 224, 230);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Purple
		{
			get
			{
				return new PdfRgbColor(128, 0, 128);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Red
		{
			get
			{
				return new PdfRgbColor(255, 0, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor RosyBrown
		{
			get
			{
				return new PdfRgbColor(188, 143, 143);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor RoyalBlue
		{
			get
			{
				return new PdfRgbColor(65, 105, 225);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SaddleBrown
		{
			get
			{
				return new PdfRgbColor(139, 69, 19);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Salmon
		{
			get
			{
				return new PdfRgbColor(250, 128, 114);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SandyBrown
		{
			get
			{
				return new PdfRgbColor(244, 164, 96);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SeaGreen
		{
			get
			{
				return new PdfRgbColor(46, 139, 87);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SeaShell
		{
			get
			{
				return new PdfRgbColor(255, 245, 238);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Sienna
		{
			get
			{
				return new PdfRgbColor(160, 82, 45);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Silver
		{
			get
			{
				return new PdfRgbColor(192, 192, 192);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SkyBlue
		{
			get
			{
				return new PdfRgbColor(135, 206, 235);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SlateBlue
		{
			get
			{
				return new PdfRgbColor(106, 90, 205);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SlateGray
		{
			get
			{
				return new PdfRgbColor(112, 128, 144);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Snow
		{
			get
			{
				return new PdfRgbColor(255, 250, 250);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SpringGreen
		{
			get
			{
				return new PdfRgbColor(0, 255, 127);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor SteelBlue
		{
			get
			{
				return new PdfRgbColor(70, 130, 180);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Tan
		{
			get
			{
				return new PdfRgbColor(210, 180, 140);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Teal
		{
			get
			{
				return new PdfRgbColor(0, 128, 128);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Thistle
		{
			get
			{
				return new PdfRgbColor(216, 191, 216);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Tomato
		{
			get
			{
				return new PdfRgbColor(255, 99, 71);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Turquoise
		{
			get
			{
				return new PdfRgbColor(64, 224, 208);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Violet
		{
			get
			{
				return new PdfRgbColor(238, 130, 238);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Wheat
		{
			get
			{
				return new PdfRgbColor(245, 222, 179);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor White
		{
			get
			{
				return new PdfRgbColor(255, 255, 255);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor WhiteSmoke
		{
			get
			{
				return new PdfRgbColor(245, 245, 245);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor Yellow
		{
			get
			{
				return new PdfRgbColor(255, 255, 0);
			}
		}

		/// <summary>
		/// Gets a system-defined color.
		/// </summary>
		public static PdfRgbColor YellowGreen
		{
			get
			{
				return new PdfRgbColor(154, 205, 50);
			}
		}
	}
}
