using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Collects the text of a content stream as fragments, one per text-showing operator, with the
    /// glyphs' corners in user space (ISO 32000-1, 9.4: text state, text matrices and glyph
    /// displacement). Form XObjects are entered with their own resources.
    /// </summary>
    internal class TextFragmentParser : PdfContentParser
    {
        private List<PdfTextFragment> fragments = new List<PdfTextFragment>();
        private Stack<PdfCosDictionary> containers = new Stack<PdfCosDictionary>();
        private Dictionary<PdfCosDictionary, PdfTextExtractor> extractors = new Dictionary<PdfCosDictionary, PdfTextExtractor>();

        public TextFragmentParser()
        {
        }

        /// <summary>
        /// The text fragments found so far, in content stream order.
        /// </summary>
        internal List<PdfTextFragment> CopyMemory
        {
            get { return fragments; }
        }

        private PdfTextExtractionContext TextContext
        {
            get { return context as PdfTextExtractionContext; }
        }

        private PdfCosDictionary Container
        {
            get
            {
                if (containers.Count > 0)
                {
                    return containers.Peek();
                }
                return TextContext != null ? TextContext.TestBitmap : context as PdfCosDictionary;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            PdfGraphicsState gs = graphicsState.Peek();

            switch (op)
            {
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    graphicsState.Push(new PdfGraphicsState(gs));
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    if (graphicsState.Count > 1)
                    {
                        graphicsState.Pop();
                    }
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    gs.CTM.Prepend(new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]));
                    break;
                case PdfContentStreamOperatorType.BeginText:
                    HandleBeginText(gs);
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    HandleSetTextMatrix(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    MoveLine(gs, doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    gs.TextLeading = -doubleOperands[2];
                    MoveLine(gs, doubleOperands[1], doubleOperands[2]);
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    MoveLine(gs, 0, -gs.TextLeading);
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    HandleSetCharacterSpacing(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    HandleSetWordSpacing(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    HandleSetTextHorizontalScaling(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    HandleSetTextLeading(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    HandleSetTextRendering(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    HandleSetTextRise(gs, doubleOperands);
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    gs.FontDictionaryID = fontName.Value;
                    gs.FontDictionary = FindFont(fontName);
                    gs.FontSize = doubleOperands[1];
                    break;
                case PdfContentStreamOperatorType.ShowText:
                    ShowText(gs, new List<PdfCosObject>() { objectOperands[0] });
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    {
                        PdfCosArray array = objectOperands[0] as PdfCosArray;
                        List<PdfCosObject> items = new List<PdfCosObject>();
                        for (int i = 0; i < array.Length; i++)
                        {
                            items.Add(array[i]);
                        }
                        ShowText(gs, items);
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    MoveLine(gs, 0, -gs.TextLeading);
                    ShowText(gs, new List<PdfCosObject>() { objectOperands[0] });
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    gs.WordSpacing = doubleOperands[1];
                    gs.CharacterSpacing = doubleOperands[2];
                    MoveLine(gs, 0, -gs.TextLeading);
                    ShowText(gs, new List<PdfCosObject>() { objectOperands[0] });
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    ShowFormXObject(gs, objectOperands[0] as PdfCosName);
                    break;
            }
        }

        /// <summary>
        /// Whether a glyph is kept; every glyph is by default.
        /// </summary>
        internal virtual bool AcceptGlyph(PdfTextGlyph glyph)
        {
            return true;
        }

        private static void MoveLine(PdfGraphicsState gs, double tx, double ty)
        {
            gs.Tlm.Translate(tx, ty);
            gs.Tm = new PdfMatrix(gs.Tlm);
        }

        private PdfCosDictionary FindFont(PdfCosName name)
        {
            PdfCosDictionary font = FindFontInResources(Container, name);
            if (font == null && containers.Count > 0 && TextContext != null)
            {
                font = FindFontInResources(TextContext.TestBitmap, name);
            }
            return font;
        }

        private void ShowFormXObject(PdfGraphicsState gs, PdfCosName name)
        {
            PdfCosStream xObject = FindXObjectInResources(Container, name);
            if (xObject == null && containers.Count > 0 && TextContext != null)
            {
                xObject = FindXObjectInResources(TextContext.TestBitmap, name);
            }
            if (xObject == null || xObject.GetString("/Subtype", "") != "/Form" || containers.Contains(xObject) || containers.Count > 16)
            {
                return;
            }

            PdfGraphicsState formState = new PdfGraphicsState(gs);
            PdfCosArray matrix = xObject[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null && matrix.Length == 6)
            {
                formState.CTM.Prepend(new PdfMatrix(matrix.ToDoubleArray()));
            }

            TextFragmentParser formParser = (TextFragmentParser)Activator.CreateInstance(GetType());
            formParser.context = context;
            formParser.containers = new Stack<PdfCosDictionary>(new Stack<PdfCosDictionary>(containers));
            formParser.containers.Push(xObject);
            formParser.extractors = extractors;
            formParser.ConnectNetwork(formState);
            formParser.ParseContent(xObject.DecodedStream, true, false);
            fragments.AddRange(formParser.fragments);
        }

        private void ShowText(PdfGraphicsState gs, List<PdfCosObject> items)
        {
            PdfCosDictionary font = gs.FontDictionary;
            if (font == null)
            {
                return;
            }

            PdfTextExtractor extractor;
            if (!extractors.TryGetValue(font, out extractor))
            {
                extractor = new PdfTextExtractor(font, TextContext != null ? TextContext.CloneDevice : null);
                extractors[font] = extractor;
            }

            double fontSize = gs.FontSize;
            double scaling = gs.HorizontalScaling;
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            double transformedFontSize = 0;

            foreach (PdfCosObject item in items)
            {
                PdfCosNumber adjustment = item as PdfCosNumber;
                if (adjustment != null)
                {
                    gs.Tm.Translate(-adjustment.Value / 1000 * fontSize * scaling, 0);
                    continue;
                }

                PdfCosString text = item as PdfCosString;
                if (text == null || text.BinaryValue == null)
                {
                    continue;
                }

                foreach (PdfTextGlyph glyph in extractor.GetGlyphs(text.BinaryValue))
                {
                    double width = GetGlyphWidth(font, glyph.CharCode) / 1000;

                    PdfMatrix rendering = PdfMatrix.Product(PdfMatrix.Product(new PdfMatrix(fontSize * scaling, 0, 0, fontSize, 0, gs.TextRise), gs.Tm), gs.CTM);
                    glyph.GlyphCorners = new PdfPoint[]
                    {
                        rendering.TransformPoint(new PdfPoint(0, 0)),
                        rendering.TransformPoint(new PdfPoint(width, 0)),
                        rendering.TransformPoint(new PdfPoint(width, 1)),
                        rendering.TransformPoint(new PdfPoint(0, 1))
                    };
                    transformedFontSize = Math.Sqrt(rendering.M21 * rendering.M21 + rendering.M22 * rendering.M22);

                    if (glyph.Text == null)
                    {
                        glyph.Text = "";
                    }
                    if (AcceptGlyph(glyph))
                    {
                        glyphs.Add(glyph);
                    }

                    double wordSpacing = (glyph.CharCodeLength == 1 && glyph.CharCode == 32) ? gs.WordSpacing : 0;
                    gs.Tm.Translate((width * fontSize + gs.CharacterSpacing + wordSpacing) * scaling, 0);
                }
            }

            if (glyphs.Count == 0)
            {
                return;
            }

            PdfTextFragment fragment = new PdfTextFragment();
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (PdfTextGlyph glyph in glyphs)
            {
                builder.Append(glyph.Text);
            }
            fragment.Text = builder.ToString();
            fragment.Font = font;
            fragment.PostScriptFontName = BaseFontName(font);
            fragment.FontSize = fontSize;
            fragment.TransformedFontSize = transformedFontSize;
            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
            fragment.CalculateCornerPoints();
            fragments.Add(fragment);
        }

        private static string BaseFontName(PdfCosDictionary font)
        {
            string name = font.GetString("/BaseFont", "/");
            name = name.Length > 0 && name[0] == '/' ? name.Substring(1) : name;
            // A subset font's name starts with a tag of six capitals and a plus sign (9.6.4).
            if (name.Length > 7 && name[6] == '+')
            {
                name = name.Substring(7);
            }
            return name;
        }

        /// <summary>
        /// The width of a glyph in thousandths of text space: /Widths of a simple font, /W of the
        /// descendant of a composite font, the metrics of a standard 14 font.
        /// </summary>
        private static double GetGlyphWidth(PdfCosDictionary font, int code)
        {
            PdfCosArray descendants = font[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendants != null && descendants.Length > 0 && descendants[0] is PdfCosDictionary)
            {
                PdfCosDictionary descendant = (PdfCosDictionary)descendants[0];
                PdfCosArray w = descendant[PdfNames.W] as PdfCosArray;
                for (int i = 0; w != null && i + 1 < w.Length; )
                {
                    int first = (int)w.GetElementAsNumber(i);
                    PdfCosArray list = w[i + 1] as PdfCosArray;
                    if (list != null)
                    {
                        if (code >= first && code < first + list.Length)
                        {
                            return list.GetElementAsNumber(code - first);
                        }
                        i += 2;
                    }
                    else
                    {
                        if (i + 2 < w.Length && code >= first && code <= (int)w.GetElementAsNumber(i + 1))
                        {
                            return w.GetElementAsNumber(i + 2);
                        }
                        i += 3;
                    }
                }
                return descendant.GetNumber("/DW", 1000);
            }

            PdfCosArray widths = font[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                int index = code - font.GetInteger("/FirstChar", 0);
                if (index >= 0 && index < widths.Length)
                {
                    double width = widths.GetElementAsNumber(index);
                    PdfCosArray fontMatrix = font[PdfNames.FontMatrix] as PdfCosArray;
                    return fontMatrix != null && fontMatrix.Length == 6 ? width * fontMatrix.GetElementAsNumber(0) * 1000 : width;
                }
            }
            else
            {
                int face = Array.IndexOf(StreamList.firstWindow, "/" + BaseFontName(font));
                if (face >= 0 && code >= 0 && code < 256)
                {
                    return StreamList.childVariable[face][code];
                }
            }

            PdfCosDictionary descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            return descriptor != null ? descriptor.GetNumber("/MissingWidth", 500) : 500;
        }
    }
}
