using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    internal class AfmFontMetrics
    {
        /// <summary>
        /// Defaults that stay in place for every key the AFM data leaves out, in glyph space units.
        /// </summary>
        internal AfmFontMetrics()
        {
            FontName = "";
            FullName = "";
            FamilyName = "";
            Weight = "";
            ItalicAngle = 0;
            IsFixedPitch = false;
            CharacterSet = "";
            FontBBox = new double[] { -50, -200, 1000, 900 };
            UnderlinePosition = -100;
            UnderlineThickness = 50;
            EncodingScheme = "FontSpecific";
            CapHeight = 700;
            XHeight = 480;
            Ascender = 800;
            Descender = -200;
            StdHW = 0;
            StdVW = 80;
            Widths = new Dictionary<int, double>();
        }

        internal string FontName     { get; set; }
        internal string FullName    { get; set; }
        internal string FamilyName          { get; set; }
        internal string Weight       { get; set; }
        internal double ItalicAngle        { get; set; }
        internal bool IsFixedPitch        { get; set; }
        internal string CharacterSet     { get; set; }
        internal double[] FontBBox     { get; set; }
        internal double UnderlinePosition  { get; set; }
        internal double UnderlineThickness    { get; set; }
        internal string EncodingScheme  { get; set; }
        internal double CapHeight          { get; set; }
        internal double XHeight      { get; set; }
        internal double Ascender       { get; set; }
        internal double Descender      { get; set; }
        internal double StdHW       { get; set; }
        internal double StdVW        { get; set; }

        /// <summary>
        /// Width of each glyph by character code; the dictionary is filled in place and never
        /// replaced.
        /// </summary>
        internal Dictionary<int, double> Widths      { get; }

        /// <summary>
        /// PDF font descriptor flags: 1 FixedPitch, 4 Symbolic, 32 Nonsymbolic, 64 Italic, 131072
        /// SmallCap, 262144 ForceBold.
        /// </summary>
        internal int Flags
        {
            get
            {
                int d = 0;
                if (IsFixedPitch)
                {
                    d = d | 1;
                }

                // Exactly one of Nonsymbolic and Symbolic is always set; any scheme other than the
                // two standard names, the default FontSpecific included, counts as symbolic.
                if (EncodingScheme == "AdobeStandardEncoding" || EncodingScheme == "StandardEncoding")
                {
                    d = d | 32;
                }
                else
                {
                    d = d | 4;
                }

                // Only a negative angle, a slant to the right, marks the font italic.
                if (ItalicAngle < 0)
                {
                    d = d | 64;
                }

                // Case-sensitive: "Caps" anywhere in the name, or a name ending in "SC".
                if (FontName.IndexOf("Caps") >= 0 || FontName.EndsWith("SC"))
                {
                    d = d | 131072;
                }

                // Only the exact weight "Bold" sets ForceBold.
                if (Weight == "Bold")
                {
                    d = d | 262144;
                }

                return d;
            }
        }

        internal double SpaceWidth    { get; set; }

        internal double MaxWidth    { get; set; }

        internal int  FirstChar        { get; set; }

        internal int LastChar         { get; set; }
    }
}
