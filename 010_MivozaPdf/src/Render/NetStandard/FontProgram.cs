using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Base of the font program readers: the kind of program, its glyph names and metrics, the
    /// code-to-glyph lookups and the glyph outlines, each built once and kept.
    /// </summary>
    internal abstract class FontProgram
    {
        /// <summary>
        /// Kind of font program.
        /// </summary>
        protected FontProgramKind programKind;
        /// <summary>
        /// Glyph names by code, or by glyph index for name-keyed programs.
        /// </summary>
        protected string[] glyphNames;
        /// <summary>
        /// The cmap record the encoding uses.
        /// </summary>
        protected EncodingRecord encodingRecord;
        protected internal int glyphCount;
        protected BoundingBox fontBBox;
        /// <summary>
        /// Font units per em.
        /// </summary>
        protected int unitsPerEm = 1000;
        protected int ascent;
        protected int descent;
        protected int ViewTreeNode;
        protected int lineSpacing;
        protected int maxAdvanceWidth;
        protected int containerInitialized;
        protected int underlinePosition;
        protected int underlineThickness;
        protected int faceCount;
        protected int faceIndex;
        protected PdfMatrix captionSet;
        private string fontName = "";
        private int flags;
        private Dictionary<int, GlyphDefinition> glyphs = new Dictionary<int, GlyphDefinition>();

        internal FontProgramKind Kind
        {
            get { return programKind; }
        }

        internal string[] GlyphNames
        {
            get { return glyphNames; }
            set { glyphNames = value; }
        }

        internal EncodingRecord EncodingRecord
        {
            get { return encodingRecord; }
            set { encodingRecord = value; }
        }

        internal int UnitsPerEm
        {
            get { return unitsPerEm; }
        }

        /// <summary>
        /// Name of the font the program was loaded for.
        /// </summary>
        internal string FontName
        {
            get { return fontName; }
        }

        /// <summary>
        /// Font descriptor flags the program stands for (4 marks a symbolic font).
        /// </summary>
        internal int Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        internal abstract EncodingRecord[] EncodingRecords { get; }

        /// <summary>
        /// Glyph index of a character code through the program's own encoding.
        /// </summary>
        internal virtual int GlyphIndexOfCode(int code)
        {
            int glyph;
            if (encodingRecord != null && encodingRecord.EncodingMap.Count > 0)
            {
                // A (3,0) symbol cmap keeps its codes at 0xF000 and up.
                if (encodingRecord.EncodingMap.TryGetValue((char)code, out glyph)
                    || (code < 256 && encodingRecord.EncodingMap.TryGetValue((char)(0xF000 + code), out glyph)))
                {
                    return glyph;
                }

                return 0;
            }

            return code;
        }

        /// <summary>
        /// Glyph index of a CID.
        /// </summary>
        internal virtual int GlyphIndexOfCid(int cid)
        {
            return cid;
        }

        /// <summary>
        /// Glyph index of a glyph name; 0 (the missing glyph) when the name is unknown.
        /// </summary>
        internal virtual int GlyphIndexOfName(string name)
        {
            if (glyphNames != null)
            {
                for (int i = 0; i < glyphNames.Length; i++)
                {
                    if (glyphNames[i] == name)
                    {
                        return i;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Called once the encoding is known; programs that need no more work keep this empty.
        /// </summary>
        internal virtual void OnEncodingKnown()
        {
        }

        /// <summary>
        /// Outline of a glyph in em units, built on first use.
        /// </summary>
        internal GlyphDefinition GetGlyph(int glyphIndex)
        {
            GlyphDefinition glyph;
            if (!glyphs.TryGetValue(glyphIndex, out glyph))
            {
                glyph = LoadGlyph(glyphIndex);
                glyphs[glyphIndex] = glyph;
            }

            return glyph;
        }

        protected abstract GlyphDefinition LoadGlyph(int glyphIndex);

        /// <summary>
        /// Reads a font program. A Type 3 font has no program; a missing stream means a standard
        /// or substitute font, read from the standard font files. Type 1 programs, TrueType
        /// (with TrueType or CFF outlines) and bare CFF programs each get their reader.
        /// </summary>
        internal static FontProgram Load(Stream stream, string subtype, string name, int faceIndex, bool isCidFont)
        {
            FontProgram loader = null;
            if (subtype == "/Type3")
            {
                loader = new Type3FontProgram();
            }
            else if (stream == null)
            {
                loader = StandardFontProgram.LoadFont(name);
            }
            else
            {
                // The program's first bytes tell Type 1 from TrueType, whatever the subtype says.
                long position = stream.Position;
                bool isType1 = Type1FontProgram.IsEncrepted(stream);
                stream.Position = position;
                bool isTrueType = !isType1 && TrueTypeFontProgram.IsTrueType(stream);
                stream.Position = position;
                if (isType1)
                {
                    Type1FontProgram type1 = new Type1FontProgram();
                    type1.Read(stream);
                    loader = type1;
                }
                else if (isTrueType)
                {
                    // An OpenType font with CFF outlines hands back its CFF table.
                    TrueTypeFontProgram trueType = new TrueTypeFontProgram();
                    byte[] cff = trueType.Read(stream, faceIndex);
                    loader = cff == null ? (FontProgram)trueType : new CffFontProgram(cff);
                }
                else if (stream.ReadByte() == 1)
                {
                    // A bare CFF program starts with major version 1.
                    stream.Position = position;
                    MemoryStream copy = new MemoryStream();
                    stream.CopyTo(copy);
                    loader = new CffFontProgram(copy.ToArray());
                }
            }

            if (loader != null)
            {
                loader.fontName = name != null && name.StartsWith("/") ? name.Substring(1) : name;
            }

            return loader;
        }
    }
}
