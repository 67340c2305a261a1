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
    internal abstract class EmulatorFactory
    {
        /// <summary>
        /// Kind of font program.
        /// </summary>
        protected NodeLayout filterAvailable;
        /// <summary>
        /// Glyph names by code, or by glyph index for name-keyed programs.
        /// </summary>
        protected string[] reasonHandle;
        /// <summary>
        /// The cmap record the encoding uses.
        /// </summary>
        protected EncodingRecord colorAvailable;
        protected internal int DeleteIcon;
        protected BoundingBox firstAddress;
        /// <summary>
        /// Font units per em.
        /// </summary>
        protected int versionEnabled = 1000;
        protected int activeManager;
        protected int firstLock;
        protected int ViewTreeNode;
        protected int parentData;
        protected int idToken;
        protected int containerInitialized;
        protected int managerEnabled;
        protected int lastCaption;
        protected int FreeGroup;
        protected int CloseStub;
        protected PdfMatrix captionSet;
        private string fontName = "";
        private int flags;
        private Dictionary<int, GlyphDefinition> glyphs = new Dictionary<int, GlyphDefinition>();

        internal NodeLayout SortProject
        {
            get { return filterAvailable; }
        }

        internal string[] FreeMenuItem
        {
            get { return reasonHandle; }
            set { reasonHandle = value; }
        }

        internal EncodingRecord PrintAddin
        {
            get { return colorAvailable; }
            set { colorAvailable = value; }
        }

        internal int DisposeForm
        {
            get { return versionEnabled; }
        }

        /// <summary>
        /// Name of the font the program was loaded for.
        /// </summary>
        internal string FormatSelection
        {
            get { return fontName; }
        }

        /// <summary>
        /// Font descriptor flags the program stands for (4 marks a symbolic font).
        /// </summary>
        internal int DisableServer
        {
            get { return flags; }
            set { flags = value; }
        }

        internal abstract EncodingRecord[] RebuildResource { get; }

        /// <summary>
        /// Glyph index of a character code through the program's own encoding.
        /// </summary>
        internal virtual int UnregisterOptions(int code)
        {
            int glyph;
            if (colorAvailable != null && colorAvailable.EncodingMap.Count > 0)
            {
                // A (3,0) symbol cmap keeps its codes at 0xF000 and up.
                if (colorAvailable.EncodingMap.TryGetValue((char)code, out glyph)
                    || (code < 256 && colorAvailable.EncodingMap.TryGetValue((char)(0xF000 + code), out glyph)))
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
        internal virtual int UnregisterStub(int cid)
        {
            return cid;
        }

        /// <summary>
        /// Glyph index of a glyph name; 0 (the missing glyph) when the name is unknown.
        /// </summary>
        internal virtual int DisconnectFile(string name)
        {
            if (reasonHandle != null)
            {
                for (int i = 0; i < reasonHandle.Length; i++)
                {
                    if (reasonHandle[i] == name)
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
        internal virtual void JoinToolbar()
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
                glyph = AllocateToolbox(glyphIndex);
                glyphs[glyphIndex] = glyph;
            }

            return glyph;
        }

        protected abstract GlyphDefinition AllocateToolbox(int glyphIndex);

        /// <summary>
        /// Reads a font program. A Type 3 font has no program; a missing stream means a standard
        /// or substitute font, read from the standard font files. Type 1 programs, TrueType
        /// (with TrueType or CFF outlines) and bare CFF programs each get their reader.
        /// </summary>
        internal static EmulatorFactory UncheckAction(Stream stream, string subtype, string name, int faceIndex, bool isCidFont)
        {
            EmulatorFactory loader = null;
            if (subtype == "/Type3")
            {
                loader = new CommandEventArgs();
            }
            else if (stream == null)
            {
                loader = PaneQueue.ConnectPage(name);
            }
            else
            {
                // The program's first bytes tell Type 1 from TrueType, whatever the subtype says.
                long position = stream.Position;
                bool isType1 = TypeBuilder.IsEncrepted(stream);
                stream.Position = position;
                bool isTrueType = !isType1 && ProcessLoader.SearchAspect(stream);
                stream.Position = position;
                if (isType1)
                {
                    TypeBuilder type1 = new TypeBuilder();
                    type1.DisposeProcess(stream);
                    loader = type1;
                }
                else if (isTrueType)
                {
                    // An OpenType font with CFF outlines hands back its CFF table.
                    ProcessLoader trueType = new ProcessLoader();
                    byte[] cff = trueType.DisposeProcess(stream, faceIndex);
                    loader = cff == null ? (EmulatorFactory)trueType : new StreamResolver(cff);
                }
                else if (stream.ReadByte() == 1)
                {
                    // A bare CFF program starts with major version 1.
                    stream.Position = position;
                    MemoryStream copy = new MemoryStream();
                    stream.CopyTo(copy);
                    loader = new StreamResolver(copy.ToArray());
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
