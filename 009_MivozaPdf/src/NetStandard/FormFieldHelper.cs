/*
 * Static helpers that turn raw PDF AcroForm dictionaries into typed form field objects and choose
 * fonts for filling them. CollectFields walks a /Kids tree and treats a node as a terminal field
 * when it has no kids or its first kid is an unnamed widget. It hands each terminal node to
 * CreateField, which maps /FT and the /Ff bits to a concrete field class. SplitWidget,
 * SplitDottedName and ResolveInherited reshape dictionaries: they separate widget annotation keys
 * from a field, turn a dotted /T into a parent chain, and flatten inherited keys into a copy.
 * FindDefaultAppearance and FindFontResource climb /Parent links for /DA and font resources, and
 * SelectFontForText swaps fonts by script, reusing instances through a cache owned by the caller.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds only static members; the public constructor does nothing and there is no instance
    /// state.
    /// </summary>
    internal class FormFieldHelper
    {

        #region Fields





        #endregion

        #region Constructors


        public FormFieldHelper()
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the widget dictionary for a field. A node without /Kids that has /Subtype
        /// /Widget and no /FT is already a bare widget and is returned as is. Otherwise a new
        /// /Annot /Widget is appended to the field's /Kids and linked back through /Parent.
        /// Annotation and appearance keys then move from the field onto it, so the field keeps only
        /// field-level entries.
        /// </summary>
        internal static PdfCosDictionary SplitWidget(PdfCosDictionary field)
        {
            // check if field is widget

            string subtype = field.CleanPath("/Subtype", "");
            string type = field.CleanPath("/FT", "");

            PdfCosDictionaryContainer widget = null;

            // field is widget
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

            if (kids == null && subtype == "/Widget")
            {
                // A widget that also carries /FT is a merged field and widget, so it falls through
                // and is split like any other field.
                if ((type == ""))
                {
                    widget = field as PdfCosDictionaryContainer;
                    return widget;
                }
            }
            if (widget == null)
            {
                // An existing /Kids array is kept and the new widget is added to it.
                if (kids == null)
                {
                    kids = new PdfCosArray();
                    field[PdfNames.Kids] = kids;
                }

                widget = new PdfCosDictionaryContainer();

                widget[PdfNames.Type] = PdfNames.Annot;
                widget[PdfNames.Subtype] = PdfNames.Widget;
                widget[PdfNames.Parent] = field;

                // The widget is added to /Kids before the keys move. MoveKey then overwrites the
                // /Type and /Subtype set above whenever the field had its own values; for example,
                // a field with /Subtype /Widget passes that value on and loses it.
                kids.Add(widget);

                MoveKey("/Type", field, widget);
                MoveKey("/Subtype", field, widget);
                MoveKey("/Rect", field, widget);
                MoveKey("/AP", field, widget);
                MoveKey("/AA", field, widget);
                MoveKey("/AS", field, widget);
                MoveKey("/F", field, widget);
                MoveKey("/MK", field, widget);
                MoveKey("/BS", field, widget);
                MoveKey("/P", field, widget);
            }

            return widget;
        }

        /// <summary>
        /// Moves a key only when the source has a value. The source entry is cleared and the target
        /// receives the same object, so nothing is copied, and a key the source lacks leaves any
        /// existing target value intact.
        /// </summary>
        private static void MoveKey(string key, PdfCosDictionary source, PdfCosDictionary target)
        {
            PdfCosObject value = source[key];
            if (value != null)
            {
                source[key] = null;
                target[key] = value;
            }
        }

        /// <summary>
        /// Returns the first non-empty /DA found, starting at the field itself and climbing /Parent
        /// links. If no ancestor has one, it returns an empty string. For example, a widget without
        /// /DA under a field that has /DA yields the parent's string.
        /// </summary>
        internal static string FindDefaultAppearance(PdfCosDictionary field)
        {
            PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
            string font = field.CleanPath("/DA", "");
            while (font == "" && parent != null)
            {
                font = parent.CleanPath("/DA", "");
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return font;
        }

        /// <summary>
        /// Looks up a font dictionary by resource name in three stages. It first checks the normal
        /// appearance stream's /Resources /Font, by the exact name only. It then checks /DR font
        /// dictionaries on the field and each ancestor. Finally it builds a Type1 dictionary for a
        /// few standard names, and returns null when none of these applies.
        /// </summary>
        internal static PdfCosDictionary FindFontResource(PdfCosDictionary field, string fontName)
        {
            PdfCosDictionary font = null;
            PdfCosDictionary ap = field[PdfNames.AP] as PdfCosDictionary;
            if (ap != null)
            {
                PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
                if (n != null)
                {
                    PdfCosDictionary resources = n[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                        if (fonts != null)
                        {
                            font = fonts[fontName] as PdfCosDictionary;
                        }
                    }
                }
            }

            // These are the candidates for the /DR search, in order. The whole parent chain is
            // searched for one name before the next is tried, so /Helv on a grandparent wins over
            // /Helvetica on the field itself.
            string[] fallbackNames = { fontName, "/Helv", "/Helvetica" };
            int i = 0;

            do
            {
                PdfCosDictionary tmp = field;

                // This is skipped when the appearance stream already supplied the font; the break
                // below then ends the loop on the first pass.
                if (font == null)
                {
                    while (tmp != null)
                    {
                        PdfCosDictionary dr = tmp[PdfNames.DR] as PdfCosDictionary;
                        if (dr != null)
                        {
                            PdfCosDictionary fonts = dr[PdfNames.Font] as PdfCosDictionary;
                            if (fonts != null)
                            {
                                font = fonts[fallbackNames[i]] as PdfCosDictionary;
                            }
                        }

                        if (font != null)
                        {
                            break;
                        }

                        tmp = tmp[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (font != null)
                {
                    break;
                }
                // The loop stops after three names, and the do-while runs its body at least once.
                // With a fontName of /Helv, that name is searched twice.
                i++;
            } while (i != fallbackNames.Length);

            // This is the last resort for names of standard fonts. /Arial, /ArialMT, /Helv and
            // /Helvetica become Helvetica, and /Cour and /Courier become Courier. Each is a new
            // WinAnsi Type1 dictionary that is not attached to any resource dictionary. Any other
            // name leaves the result null.
            if (font == null)
            {
                if (fontName == "/Arial" || fontName == "/ArialMT" || fontName == "/Helv" || fontName == "/Helvetica")
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (fontName == "/Cour" || fontName == "/Courier")
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Courier;
                }
            }

            return font;
        }

        /// <summary>
        /// Builds a detached copy of a field with inherited entries filled in and a fully qualified
        /// /T. /Parent is cleared on the copy. Keys missing on it are copied from each named
        /// ancestor, nearest first, so closer values win. Returns null for a null field or when
        /// neither the field nor any visited ancestor has /FT.
        /// </summary>
        internal static PdfCosDictionary ResolveInherited(PdfCosDictionary field)
        {
            if (field == null)
            {
                return null;
            }

            PdfCosDictionaryContainer ret_val = new PdfCosDictionaryContainer(field);
            ret_val[PdfNames.Parent] = null;

            string name = field.CleanPath("/T", "");
            string type = field.CleanPath("/FT", "");

            PdfCosDictionary parent = field[PdfNames.Parent] as PdfCosDictionary;
            while (parent != null)
            {
                // /FT is read before the name check so that an unnamed parent, which ends the
                // walk, can still supply the type.
                if (type == "")
                {
                    type = parent.CleanPath("/FT", "");
                }

                string parent_name = parent.CleanPath("/T", "");
                // An ancestor without /T ends both inheritance and name building, so its keys and
                // those of higher ancestors are ignored.
                if (parent_name == "")
                {
                    break;
                }
                if (type == "")
                {
                    type = parent.CleanPath("/FT", "");
                }
                // Names are prefixed as the walk climbs: a field with /T c under b under a gives
                // a.b.c. A field with an empty /T takes the parent's name alone.
                name = (name != "") ? parent_name + "." + name : parent_name;

                foreach (string key in parent.Keys)
                {
                    if (key != "/Kids" && key != "/Parent")
                    {
                        if (ret_val[key] == null)
                        {
                            ret_val[key] = parent[key].Copy();
                        }
                        else
                        {
                            // For a key the copy already has, nothing happens unless the parent
                            // has /AA. In that case, and for /AA itself, the parent's /AA entries
                            // are written into the copy's /AA, replacing entries with the same
                            // key.
                            if ((key != "/AA") && (parent[PdfNames.AA] == null))
                            {
                                continue;
                            }
                            PdfCosDictionary aa = ret_val[PdfNames.AA] as PdfCosDictionary;
                            if (aa == null)
                            {
                                // A new /AA is stored on the copy only if the parent contributed
                                // at least one entry.
                                aa = new PdfCosDictionary();
                            }
                            PdfCosDictionary new_aa = parent[PdfNames.AA] as PdfCosDictionary;
                            foreach (string aa_key in new_aa.Keys)
                            {
                                aa[aa_key] = new_aa[aa_key].Copy();
                            }
                            if (aa.Count > 0)
                            {
                                ret_val[PdfNames.AA] = aa;
                            }
                        }
                    }
                }
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }

            // Only a node with a type found somewhere on the walk gets the qualified /T; otherwise
            // the result is null.
            if (type != "")
            {
                ret_val[PdfNames.T] = new PdfCosString(name);
            }
            else
            {
                ret_val = null;
            }


            return ret_val;
        }

        /// <summary>
        /// Recursively walks an array of field dictionaries depth first and adds one PdfField per
        /// terminal node, in array order, through AddFieldFromPage. Entries that are not
        /// dictionaries are skipped, and the fields are created with initializeState false.
        /// </summary>
        internal static void CollectFields(PdfCosArray items, PdfFieldCollection fields)
        {
            for (int i = 0; i < items.Length; i++)
            {
                PdfCosDictionary item = items[i] as PdfCosDictionary;
                if (item != null)
                {
                    PdfCosArray kids = item[PdfNames.Kids] as PdfCosArray;
                    bool hasKids = (kids != null && kids.Length != 0);
                    if (hasKids)
                    {
                        PdfCosDictionary tmp = kids[0] as PdfCosDictionary;
                        string subtype = tmp.CleanPath("/Subtype", "");
                        string fieldName = tmp.CleanPath("/T", "");

                        // Only the first kid is inspected. If it is a widget without /T, the kids
                        // are taken as the item's widget annotations, making the item itself the
                        // terminal field. A named first kid, even a widget, makes the kids child
                        // fields that are recursed into.
                        if (subtype == "/Widget")
                        {
                            if (fieldName.Length == 0)
                            {
                                hasKids = false;
                            }
                        }
                    }
                    if (hasKids)
                    {
                        CollectFields(kids, fields);
                    }
                    else
                    {
                        PdfField field = CreateField(item, false);
                        fields.AddFieldFromPage(field);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a dotted /T into a chain of new ancestors and returns the topmost one. For /T
        /// a.b.c, the field keeps /T c; a new node b gets /Kids [field] and becomes its /Parent; a
        /// new node a does the same for b, and a is returned. A name without dots returns the field
        /// itself. The top node has no /Parent and is placed in no array.
        /// </summary>
        internal static PdfCosDictionary SplitDottedName(PdfCosDictionary field)
        {
            // build T hierarchy
            string[] parts = field.CleanPath("/T", "").Split('.');

            PdfCosDictionary parent = field;
            field[PdfNames.T] = new PdfCosString(parts[parts.Length - 1]);

            for (int i = parts.Length - 2; i >= 0; i--)
            {
                PdfCosDictionaryContainer item = new PdfCosDictionaryContainer();
                item[PdfNames.T] = new PdfCosString(parts[i]);

                parent[PdfNames.Parent] = item;
                PdfCosArray kids = new PdfCosArray();
                kids.Add(parent);

                item[PdfNames.Kids] = kids;

                parent = item;
            }
            return parent;
        }

        /// <summary>
        /// Maps /FT and the /Ff integer to a field class and builds it with the field's own /T, not
        /// a qualified name. initializeState is passed to every typed constructor. An unknown type
        /// gets a bare PdfField that holds only the name, not the dictionary.
        /// </summary>
        internal static PdfField CreateField(PdfCosDictionary field, bool initializeState)
        {
            string type = field.CleanPath("/FT", "");
            int ff = field.EditMenu("/Ff", 0);

            PdfFieldType fieldType = GetFieldType(type, ff);

            string name = field.CleanPath("/T", "");

            PdfField ret_val = null;

            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    ret_val = new PdfTextBoxField(name, field, initializeState);
                    break;
                case PdfFieldType.PushButton:
                    ret_val = new PdfPushButtonField(name, field, initializeState);
                    break;
                case PdfFieldType.CheckBox:
                    ret_val = new PdfCheckBoxField(name, field, initializeState);
                    break;
                case PdfFieldType.RadioButton:
                    ret_val = new PdfRadioButtonField(name, field, initializeState);
                    break;
                case PdfFieldType.ComboBox:
                    ret_val = new PdfComboBoxField(name, field, initializeState);
                    break;
                case PdfFieldType.ListBox:
                    ret_val = new PdfListBoxField(name, field, initializeState);
                    break;
                case PdfFieldType.Signature:
                    ret_val = new PdfSignatureField(name, field, initializeState);
                    break;
                case PdfFieldType.Unknown:
                    ret_val = new PdfField(name);
                    break;
            }

            return ret_val;
        }

        /// <summary>
        /// The checks are mutually exclusive, so their order does not matter. The masks are the PDF
        /// field flags Pushbutton (65536), Radio (32768) and Combo (131072). /Btn with Ff 49152 has
        /// 32768 set and 65536 clear, so it is a RadioButton; /Btn with Ff 98304 has 65536 set and
        /// is a PushButton whatever the radio bit. Any other /FT stays Unknown.
        /// </summary>
        private static PdfFieldType GetFieldType(string type, int flags)
        {
            PdfFieldType fieldType = PdfFieldType.Unknown;

            if (type == "/Tx")
            {
                fieldType = PdfFieldType.TextBox;
            }

            if (type == "/Btn" && (flags & 65536) == 65536)
            {
                fieldType = PdfFieldType.PushButton;
            }

            if (type == "/Btn" && (flags & 65536) != 65536 && (flags & 32768) != 32768)
            {
                fieldType = PdfFieldType.CheckBox;
            }

            if (type == "/Btn" && (flags & 65536) != 65536 && (flags & 32768) == 32768)
            {
                fieldType = PdfFieldType.RadioButton;
            }

            if (type == "/Ch" && (flags & 131072) == 131072)
            {
                fieldType = PdfFieldType.ComboBox;
            }

            if (type == "/Ch" && (flags & 131072) != 131072)
            {
                fieldType = PdfFieldType.ListBox;
            }

            if (type == "/Sig")
            {
                fieldType = PdfFieldType.Signature;
            }
            return fieldType;
        }

        /// <summary>
        /// Returns a font for the text, chosen by the script class that ClassifyScript reports.
        /// Null or empty text returns currentFont untouched, and a class not handled below keeps
        /// currentFont. The cache maps "Font:" plus a face name to a font instance and persists
        /// across calls, so a replacement is built once and reused.
        /// </summary>
        internal static PdfFont SelectFontForText(PdfFont currentFont, string text, Dictionary<string, object> cache)
        {
            PdfFont ret_val = currentFont;

            if (!String.IsNullOrEmpty(text))
            {
                int fontType = TextLayoutHelper.ClassifyScript(text);
                switch (fontType)
                {
                    // Class 1 replaces a standard font by an installed TrueType of the matching
                    // family: Helvetica becomes Arial, Courier becomes Courier New, Times-Roman
                    // becomes Times New Roman, and any other face becomes Arial. A simple TrueType
                    // font is replaced by the result of its LoadFontProgram. When no installed
                    // font is found, currentFont is kept and nothing is cached.
                    case 1:
                        {
                            PdfStandardFont standard_font = currentFont as PdfStandardFont;
                            if (standard_font != null)
                            {
                                string font = "Arial";
                                switch (standard_font.FontFace)
                                {
                                    case PdfStandardFontFace.Helvetica:
                                        font = "Arial";
                                        break;
                                    case PdfStandardFontFace.Courier:
                                        font = "Courier New";
                                        break;
                                    case PdfStandardFontFace.TimesRoman:
                                        font = "Times New Roman";
                                        break;
                                }
                                if (cache.ContainsKey("Font:" + font))
                                {
                                    ret_val = cache["Font:" + font] as PdfTrueTypeFont;
                                }
                                else
                                {
                                    System.IO.Stream stream = TrueTypeFontData.FindInstalledFont(font, 0);
                                    if (stream != null)
                                    {
                                        // The size is set here as well, although the assignment
                                        // after the switch sets it again.
                                        ret_val = new PdfTrueTypeFont(stream, 10, true, true);
                                        ret_val.Size = currentFont.Size;
                                        stream = null;
                                        cache["Font:" + font] = ret_val;
                                    }
                                }
                            }
                            else
                            {
                                PdfTrueTypeFont ttf = currentFont as PdfTrueTypeFont;
                                // For TrueType fonts only simple ones (IsSimpleFont) are
                                // replaced; the rest are returned unchanged.
                                if (ttf != null && ttf.IsSimpleFont)
                                {
                                    if (cache.ContainsKey("Font:" + ttf.FontName))
                                    {
                                        ret_val = cache["Font:" + ttf.FontName] as PdfTrueTypeFont;
                                    }
                                    else
                                    {
                                        ret_val = ttf.LoadFontProgram();
                                        cache["Font:" + ttf.FontName] = ret_val;
                                    }
                                }
                            }
                        }
                        break;
                    case 2:
                        {
                            // Fonts whose OrderStore is already a IdentityHEncoding are kept; others
                            // are replaced by a shared cached PdfType0Font of the same size.
                            if (currentFont.FontEncoding is IdentityHEncoding)
                            {
                                ret_val = currentFont;
                            }
                            else
                            {
                                // Classes 2 to 4 each keep one Type0 font per face under a fixed
                                // cache key, and the same literal is used for both lookup and
                                // store. A font already using IdentityHEncoding is left as is.
                                if (cache.ContainsKey("Font:HanyangSystemsGothicMedium"))
                                {
                                    ret_val = cache["Font:HanyangSystemsGothicMedium"] as PdfType0Font;
                                }
                                else
                                {
                                    ret_val = new PdfType0Font(CjkFontFace.HYGoThicMedium, currentFont.Size);
                                    cache["Font:HanyangSystemsGothicMedium"] = ret_val;
                                }
                            }
                        }
                        break;
                    case 3:
                        {
                            if (currentFont.FontEncoding is IdentityHEncoding)
                            {
                                ret_val = currentFont;
                            }
                            else
                            {
                                if (cache.ContainsKey("Font:SinoTypeSongLight"))
                                {
                                    ret_val = cache["Font:SinoTypeSongLight"] as PdfType0Font;
                                }
                                else
                                {
                                    ret_val = new PdfType0Font(CjkFontFace.STSongLight, currentFont.Size);
                                    cache["Font:SinoTypeSongLight"] = ret_val;
                                }
                            }
                        }
                        break;
                    case 4:
                        {
                            if (currentFont.FontEncoding is IdentityHEncoding)
                            {
                                ret_val = currentFont;
                            }
                            else
                            {
                                if (cache.ContainsKey("Font:KozMinProVIRegular"))
                                {
                                    ret_val = cache["Font:KozMinProVIRegular"] as PdfType0Font;
                                }
                                else
                                {
                                    ret_val = new PdfType0Font(CjkFontFace.KozMinPr6NRegular, currentFont.Size);
                                    cache["Font:KozMinProVIRegular"] = ret_val;
                                }
                            }
                        }
                        break;
                }
                // A cached font may have been built for another size, so it takes the size asked for now.
                ret_val.Size = currentFont.Size;
            }
            // The returned object may be the instance held in the cache, so a later size change on
            // it affects every caller that received the same font.
            return ret_val;
        }


        #endregion
    }
}
