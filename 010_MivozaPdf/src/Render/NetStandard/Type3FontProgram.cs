using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.Core.Fonts;
using System.Collections.Generic;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Resource context for drawing a form. It caches the decoded XObject streams by slot index and
    /// carries the form matrix and bounding box.
    /// </summary>
    internal class Type3FontProgram : FontProgram
    {     
        private Dictionary<int, Core.PdfStream> xObjectCache;
        private PdfMatrix initialMatrix;
        private double[] bBox;
        private EncodingRecord[] effectiveResources;

        internal Type3FontProgram()
        {
            this.programKind = FontProgramKind.Type3;
            this.initialMatrix = new PdfMatrix();
            // Unit square until a caller sets FontBBox.
            this.bBox = new double[] { 0, 0, 1 , 1};
            this.xObjectCache = new Dictionary<int, Core.PdfStream>();
            this.effectiveResources = new EncodingRecord[1];           
        }
    
        internal PdfMatrix FontMatrix
        {
            get { return this.initialMatrix; }
            set { this.initialMatrix = value; }
        }

        internal double[] FontBBox
        {
            get { return this.bBox; }
            set { this.bBox = value; }
        }

        internal override EncodingRecord[] EncodingRecords
        {
            get { return this.effectiveResources; }
        }

        /// <summary>
        /// Returns null when LoadCharProcs stored nothing for the slot.
        /// </summary>
        internal Core.PdfStream GetXObject(int index)
        {
            Core.PdfStream XObjectStream = null;
            if (this.xObjectCache.ContainsKey(index))
            {
                XObjectStream = this.xObjectCache[index];
            }
            return XObjectStream;
        }

        internal override int GlyphIndexOfCid(int index)
        {
            return index;
        }     


        protected override GlyphDefinition LoadGlyph(int index)
        {
            return null;    
        }

        internal override int GlyphIndexOfName(string name)
        { 
            return -1;                               
        }

        /// <summary>
        /// For each non-null entry of glyphNames, looks up "/" plus that name in the dictionary.
        /// Only entries that are streams are cached, under the same index. Slots that don't match
        /// keep any older value.
        /// </summary>
        internal void LoadCharProcs(PdfCosDictionary dictionary)
        {      
            for (int i = 0; i < this.glyphNames.Length; i++)
            {
                if (this.glyphNames[i] != null)
                {
                    PdfCosStream XObjectStream = dictionary["/" + this.glyphNames[i]] as PdfCosStream;
                    if (XObjectStream != null)
                    {
                        this.xObjectCache[i] = XObjectStream.DecodedStream;
                    }
                }
            }
        }       
    }
}
