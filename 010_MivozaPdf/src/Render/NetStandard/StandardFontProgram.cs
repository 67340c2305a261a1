using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics.Fonts.TrueType;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// The standard 14 fonts, which a PDF need not embed. Their glyphs come from metric-compatible
    /// TrueType files in the folder the environment variable SKETCHCHIM_STANDARD_FONTS names
    /// (Debian's fonts-liberation folder when it is not set). Glyphs are found by name, as for a
    /// Type 1 font, through the Adobe Glyph List and the font's Unicode cmap.
    /// </summary>
    internal class StandardFontProgram : SubstituteTrueTypeProgram
    {
        private const string DefaultFolder = "/usr/share/fonts/truetype/liberation";

        private static readonly string[] StandardNames =
        {
            "Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique",
            "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique",
            "Times-Roman", "Times-Bold", "Times-Italic", "Times-BoldItalic",
            "Symbol", "ZapfDingbats"
        };

        private static Dictionary<string, StandardFontProgram> loaded = new Dictionary<string, StandardFontProgram>();

        private EncodingRecord unicode;

        private StandardFontProgram()
            : base(FontProgramKind.Type1)
        {
        }

        /// <summary>
        /// Whether the name is one of the standard 14 fonts; a leading slash and the usual
        /// alternative names (Arial, TimesNewRoman, CourierNew) count too.
        /// </summary>
        internal static bool IsStandardFont(string name)
        {
            return Array.IndexOf(StandardNames, StandardName(name)) >= 0;
        }

        /// <summary>
        /// Loads the file standing in for the font; every name that is no standard font gets the
        /// sans serif face of its weight and slant. Null when the file cannot be read.
        /// </summary>
        internal static StandardFontProgram LoadFont(string name)
        {
            string file = FileName(StandardName(name));
            lock (loaded)
            {
                StandardFontProgram font;
                if (!loaded.TryGetValue(file, out font))
                {
                    string folder = Environment.GetEnvironmentVariable("SKETCHCHIM_STANDARD_FONTS");
                    string path = Path.Combine(string.IsNullOrEmpty(folder) ? DefaultFolder : folder, file);
                    font = new StandardFontProgram();
                    // The reader keeps the stream for the glyphs it reads later.
                    font.Read(new MemoryStream(File.ReadAllBytes(path)), 0);

                    foreach (EncodingRecord record in font.EncodingRecords ?? new EncodingRecord[0])
                    {
                        if (record.PlatformID == 3 && record.EncodingID == 1 || record.PlatformID == 0 && font.unicode == null)
                        {
                            font.unicode = record;
                        }
                    }

                    loaded[file] = font;
                }

                return font;
            }
        }

        /// <summary>
        /// Width triples (code, code, width in thousandths of an em) for the codes whose glyph
        /// names are given, read from the standing-in font.
        /// </summary>
        internal static ushort[] GlyphWidths(string name, string[] glyphNames)
        {
            StandardFontProgram font = LoadFont(name);
            List<ushort> widths = new List<ushort>();
            for (int code = 0; glyphNames != null && code < glyphNames.Length; code++)
            {
                if (glyphNames[code] == null)
                {
                    continue;
                }

                int glyph = font.GlyphIndexOfName(glyphNames[code]);
                ushort[] advances = font.Hmtx.AdvanceWidth;
                int advance = advances[Math.Min(glyph, advances.Length - 1)];
                widths.Add((ushort)code);
                widths.Add((ushort)code);
                widths.Add((ushort)Math.Round(advance * 1000.0 / font.UnitsPerEm));
            }

            return widths.ToArray();
        }

        internal override int GlyphIndexOfName(string name)
        {
            int code = PdfAdobeGlyphList.LookupGlyphCode(name);
            int glyph;
            if (code != 0 && unicode != null && unicode.EncodingMap.TryGetValue((char)code, out glyph))
            {
                return glyph;
            }

            return 0;
        }

        private static string StandardName(string name)
        {
            name = (name ?? "").TrimStart('/');
            // A subset prefix such as ABCDEF+ is not part of the name.
            if (name.Length > 7 && name[6] == '+')
            {
                name = name.Substring(7);
            }

            return name.Replace("Arial", "Helvetica").Replace("TimesNewRoman", "Times").Replace("CourierNew", "Courier")
                .Replace(",Bold", "-Bold").Replace(",Italic", "-Italic").Replace("PS", "").Replace("MT", "");
        }

        private static string FileName(string name)
        {
            string family = name.StartsWith("Times") ? "LiberationSerif" : name.StartsWith("Courier") ? "LiberationMono" : "LiberationSans";
            bool bold = name.Contains("Bold");
            bool italic = name.Contains("Italic") || name.Contains("Oblique");
            return family + "-" + (bold ? (italic ? "BoldItalic" : "Bold") : (italic ? "Italic" : "Regular")) + ".ttf";
        }
    }
}
