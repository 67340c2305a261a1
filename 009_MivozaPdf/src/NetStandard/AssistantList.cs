using System;
using System.Collections.Generic;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    internal class AssistantList
    {

        #region Fields





        #endregion

        #region Constructors


        public AssistantList()
        {

        }
        #endregion

        #region Methods
        internal static PdfCosDictionary RegisterGroup(PdfCosDictionary firstWindow)
        {
            // check if field is widget

            string subtype = firstWindow.CleanPath("/Subtype", "");
            string type = firstWindow.CleanPath("/FT", "");

            PdfCosDictionaryContainer widget = null;

            // field is widget
            PdfCosArray kids = firstWindow[PdfNames.Kids] as PdfCosArray;

            // A bare widget with no kids and no /FT is returned as is; it needs no split.
            if (kids == null && subtype == "/Widget")
            {
                if ((type == ""))
                {
                    widget = firstWindow as PdfCosDictionaryContainer;
                    return widget;
                }
            }
            if (widget == null)
            {
                // An existing /Kids array is kept and the new widget is added to it.
                if (kids == null)
                {
                    kids = new PdfCosArray();
                    firstWindow[PdfNames.Kids] = kids;
                }

                widget = new PdfCosDictionaryContainer();

                widget[PdfNames.Type] = PdfNames.Annot;
                widget[PdfNames.Subtype] = PdfNames.Widget;
                widget[PdfNames.Parent] = firstWindow;

                kids.Add(widget);

                // These keys are moved, not copied, so after the split they live only on the
                // widget and the field keeps just its field keys.
                InsertPath("/Type", firstWindow, widget);
                InsertPath("/Subtype", firstWindow, widget);
                InsertPath("/Rect", firstWindow, widget);
                InsertPath("/AP", firstWindow, widget);
                InsertPath("/AA", firstWindow, widget);
                InsertPath("/AS", firstWindow, widget);
                InsertPath("/F", firstWindow, widget);
                InsertPath("/MK", firstWindow, widget);
                InsertPath("/BS", firstWindow, widget);
                InsertPath("/P", firstWindow, widget);
            }

            return widget;
        }

        /// <summary>
        /// Moves one key from source to target, removing it from the source; an absent key leaves
        /// both unchanged.
        /// </summary>
        private static void InsertPath(string firstWindow, PdfCosDictionary variableMap, PdfCosDictionary idInitialized)
        {
            PdfCosObject value = variableMap[firstWindow];
            if (value != null)
            {
                variableMap[firstWindow] = null;
                idInitialized[firstWindow] = value;
            }
        }

        /// <summary>
        /// /DA is inherited, so the nearest ancestor that sets it wins; an empty result means none
        /// was found on the whole chain.
        /// </summary>
        internal static string InsertEditor(PdfCosDictionary firstWindow)
        {
            PdfCosDictionary parent = firstWindow[PdfNames.Parent] as PdfCosDictionary;
            string font = firstWindow.CleanPath("/DA", "");
            while (font == "" && parent != null)
            {
                font = parent.CleanPath("/DA", "");
                parent = parent[PdfNames.Parent] as PdfCosDictionary;
            }
            return font;
        }

        /// <summary>
        /// Looks first in the normal appearance's own font resources, then in /DR up the parent
        /// chain.
        /// </summary>
        internal static PdfCosDictionary DeployAspect(PdfCosDictionary firstWindow, string variableMap)
        {
            PdfCosDictionary font = null;
            PdfCosDictionary ap = firstWindow[PdfNames.AP] as PdfCosDictionary;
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
                            font = fonts[variableMap] as PdfCosDictionary;
                        }
                    }
                }
            }

            // Fallback names tried in order: the requested name, then /Helv, then /Helvetica; each
            // pass walks the whole parent chain before the next name is tried.
            string[] idInitialized = { variableMap, "/Helv", "/Helvetica" };
            int i = 0;

            do
            {
                PdfCosDictionary tmp = firstWindow;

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
                                font = fonts[idInitialized[i]] as PdfCosDictionary;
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
                i++;
            } while (i != idInitialized.Length);

            // With nothing found, a few common names get a built-in Type1 font with
            // WinAnsiEncoding; any other name still returns null.
            if (font == null)
            {
                if (variableMap == "/Arial" || variableMap == "/ArialMT" || variableMap == "/Helv" || variableMap == "/Helvetica")
                {
                    font = new PdfCosDictionaryContainer();
                    font[PdfNames.Type] = PdfNames.Font;
                    font[PdfNames.Subtype] = PdfNames.Type1;
                    font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    font[PdfNames.BaseFont] = PdfNames.Helvetica;
                }
                else if (variableMap == "/Cour" || variableMap == "/Courier")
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

        internal static PdfCosDictionary ReplaceComponent(PdfCosDictionary firstWindow)
        {
            if (firstWindow == null)
            {
                return null;
            }

            // The copy is detached from its parent so the result is a standalone field dictionary
            // holding the inherited values.
            PdfCosDictionaryContainer ret_val = new PdfCosDictionaryContainer(firstWindow);
            ret_val[PdfNames.Parent] = null;

            string name = firstWindow.CleanPath("/T", "");
            string type = firstWindow.CleanPath("/FT", "");

            PdfCosDictionary parent = firstWindow[PdfNames.Parent] as PdfCosDictionary;
            while (parent != null)
            {
                if (type == "")
                {
                    type = parent.CleanPath("/FT", "");
                }

                string parent_name = parent.CleanPath("/T", "");
                // The walk stops at the first ancestor without /T, so neither its name part nor
                // its keys are inherited.
                if (parent_name == "")
                {
                    break;
                }
                if (type == "")
                {
                    type = parent.CleanPath("/FT", "");
                }
                // Names are prefixed per level, e.g. a field "city" under "address" under "form"
                // becomes "form.address.city".
                name = (name != "") ? parent_name + "." + name : parent_name;

                foreach (string key in parent.Keys)
                {
                    if (key != "/Kids" && key != "/Parent")
                    {
                        if (ret_val[key] == null)
                        {
                            ret_val[key] = parent[key].GenerateOptions();
                        }
                        else
                        {
                            // A key the field already has keeps its own value; only /AA is merged,
                            // so inherited actions add to the field's actions instead of being
                            // dropped.
                            if ((key != "/AA") && (parent[PdfNames.AA] == null))
                            {
                                continue;
                            }
                            PdfCosDictionary aa = ret_val[PdfNames.AA] as PdfCosDictionary;
                            if (aa == null)
                            {
                                aa = new PdfCosDictionary();
                            }
                            PdfCosDictionary new_aa = parent[PdfNames.AA] as PdfCosDictionary;
                            foreach (string aa_key in new_aa.Keys)
                            {
                                // Parent actions are copied over same-named triggers already in
                                // the merged set, so an ancestor's action overrides the field's
                                // for the same trigger.
                                aa[aa_key] = new_aa[aa_key].GenerateOptions();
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

            // A field with no /FT on itself or any named ancestor is treated as not a field and
            // yields null.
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

        internal static void ConnectPage(PdfCosArray firstWindow, PdfFieldCollection variableMap)
        {
            for (int i = 0; i < firstWindow.Length; i++)
            {
                PdfCosDictionary item = firstWindow[i] as PdfCosDictionary;
                if (item != null)
                {
                    PdfCosArray kids = item[PdfNames.Kids] as PdfCosArray;
                    // An empty /Kids array counts as no kids, so the item becomes a field itself.
                    bool hasKids = (kids != null && kids.Length != 0);
                    if (hasKids)
                    {
                        PdfCosDictionary tmp = kids[0] as PdfCosDictionary;
                        string subtype = tmp.CleanPath("/Subtype", "");
                        string fieldName = tmp.CleanPath("/T", "");

                        if (subtype == "/Widget")
                        {
                            // Kids that are widgets without a name are the item's own widgets, so
                            // the item is a terminal field, not a group; only the first kid is
                            // checked.
                            if (fieldName.Length == 0)
                            {
                                hasKids = false;
                            }
                        }
                    }
                    if (hasKids)
                    {
                        // Named children form a subtree that is walked recursively; only terminal
                        // items are added to the collection.
                        ConnectPage(kids, variableMap);
                    }
                    else
                    {
                        PdfField field = BatchBuildPlugin(item, false);
                        variableMap.AddFieldFromPage(field);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a dotted /T such as "a.b.c" into a chain: the field keeps "c" and new parents "b"
        /// and then "a" are built above it; the topmost new node is returned.
        /// </summary>
        internal static PdfCosDictionary OrderCondition(PdfCosDictionary firstWindow)
        {
            // build T hierarchy
            string[] parts = firstWindow.CleanPath("/T", "").Split('.');

            PdfCosDictionary parent = firstWindow;
            firstWindow[PdfNames.T] = new PdfCosString(parts[parts.Length - 1]);

            // A name with no dot gives one part, so no parents are made and the field itself is
            // returned.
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

        internal static PdfField BatchBuildPlugin(PdfCosDictionary firstWindow, bool variableMap)
        {
            string type = firstWindow.CleanPath("/FT", "");
            // /Ff defaults to 0 when absent, which makes /Btn a checkbox and /Ch a list box.
            int ff = firstWindow.EditMenu("/Ff", 0);

            PdfFieldType fieldType = ConnectDatabase(type, ff);

            string name = firstWindow.CleanPath("/T", "");

            PdfField ret_val = null;

            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    ret_val = new PdfTextBoxField(name, firstWindow, variableMap);
                    break;
                case PdfFieldType.PushButton:
                    ret_val = new PdfPushButtonField(name, firstWindow, variableMap);
                    break;
                case PdfFieldType.CheckBox:
                    ret_val = new PdfCheckBoxField(name, firstWindow, variableMap);
                    break;
                case PdfFieldType.RadioButton:
                    ret_val = new PdfRadioButtonField(name, firstWindow, variableMap);
                    break;
                case PdfFieldType.ComboBox:
                    ret_val = new PdfComboBoxField(name, firstWindow, variableMap);
                    break;
                case PdfFieldType.ListBox:
                    ret_val = new PdfListBoxField(name, firstWindow, variableMap);
                    break;
                case PdfFieldType.Signature:
                    ret_val = new PdfSignatureField(name, firstWindow, variableMap);
                    break;
                // Unknown field types get a plain field holding only the name.
                case PdfFieldType.Unknown:
                    ret_val = new PdfField(name);
                    break;
            }

            return ret_val;
        }

        private static PdfFieldType ConnectDatabase(string firstWindow, int variableMap)
        {
            PdfFieldType fieldType = PdfFieldType.Unknown;

            if (firstWindow == "/Tx")
            {
                fieldType = PdfFieldType.TextBox;
            }

            // Bit 65536 marks a push button and takes priority over bit 32768, the radio flag.
            if (firstWindow == "/Btn" && (variableMap & 65536) == 65536)
            {
                fieldType = PdfFieldType.PushButton;
            }

            if (firstWindow == "/Btn" && (variableMap & 65536) != 65536 && (variableMap & 32768) != 32768)
            {
                fieldType = PdfFieldType.CheckBox;
            }

            if (firstWindow == "/Btn" && (variableMap & 65536) != 65536 && (variableMap & 32768) == 32768)
            {
                fieldType = PdfFieldType.RadioButton;
            }

            // Bit 131072 marks a combo; without it a /Ch field is a list box.
            if (firstWindow == "/Ch" && (variableMap & 131072) == 131072)
            {
                fieldType = PdfFieldType.ComboBox;
            }

            if (firstWindow == "/Ch" && (variableMap & 131072) != 131072)
            {
                fieldType = PdfFieldType.ListBox;
            }

            if (firstWindow == "/Sig")
            {
                fieldType = PdfFieldType.Signature;
            }
            return fieldType;
        }

        /// <summary>
        /// Picks a font able to show the text and caches every built replacement in the dictionary
        /// under "Font:" plus its name, so repeated fields share one instance.
        /// </summary>
        internal static PdfFont ConnectCondition(PdfFont firstWindow, string variableMap, Dictionary<string, object> idInitialized)
        {
            PdfFont ret_val = firstWindow;

            // A null or empty text needs no replacement, so the given font is returned as is.
            if (!String.IsNullOrEmpty(variableMap))
            {
                int fontType = TextLayoutHelper.ClassifyScript(variableMap);
                switch (fontType)
                {
                    // Standard faces are mapped to a TrueType font with the matching look; a face
                    // not listed falls back to "Arial".
                    case 1:
                        {
                            PdfStandardFont standard_font = firstWindow as PdfStandardFont;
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
                                if (idInitialized.ContainsKey("Font:" + font))
                                {
                                    ret_val = idInitialized["Font:" + font] as PdfTrueTypeFont;
                                }
                                else
                                {
                                    System.IO.Stream stream = AddinResolver.HideTreeNode(font, 0);
                                    // If no font stream is found, the original font is kept.
                                    if (stream != null)
                                    {
                                        ret_val = new PdfTrueTypeFont(stream, 10, true, true);
                                        // The new font starts at size 10, so the size is copied
                                        // from the original font.
                                        ret_val.Size = firstWindow.Size;
                                        stream = null;
                                        idInitialized["Font:" + font] = ret_val;
                                    }
                                }
                            }
                            else
                            {
                                PdfTrueTypeFont ttf = firstWindow as PdfTrueTypeFont;
                                // For TrueType fonts only those with InsertStream set are
                                // replaced; the rest are returned unchanged.
                                if (ttf != null && ttf.InsertStream)
                                {
                                    if (idInitialized.ContainsKey("Font:" + ttf.TestMenuItem))
                                    {
                                        ret_val = idInitialized["Font:" + ttf.TestMenuItem] as PdfTrueTypeFont;
                                    }
                                    else
                                    {
                                        ret_val = ttf.ReducePane();
                                        idInitialized["Font:" + ttf.TestMenuItem] = ret_val;
                                    }
                                }
                            }
                        }
                        break;
                    case 2:
                        {
                            // Fonts whose OrderStore is already a WindowInvoker are kept; others
                            // are replaced by a shared cached PdfType0Font of the same size.
                            if (firstWindow.OrderStore is WindowInvoker)
                            {
                                ret_val = firstWindow;
                            }
                            else
                            {
                                if (idInitialized.ContainsKey("Font:HanyangSystemsGothicMedium"))
                                {
                                    ret_val = idInitialized["Font:HanyangSystemsGothicMedium"] as PdfType0Font;
                                }
                                else
                                {
                                    ret_val = new PdfType0Font(CjkFontFace.HYGoThicMedium, firstWindow.Size);
                                    idInitialized["Font:HanyangSystemsGothicMedium"] = ret_val;
                                }
                            }
                        }
                        break;
                    case 3:
                        {
                            if (firstWindow.OrderStore is WindowInvoker)
                            {
                                ret_val = firstWindow;
                            }
                            else
                            {
                                if (idInitialized.ContainsKey("Font:SinoTypeSongLight"))
                                {
                                    ret_val = idInitialized["Font:SinoTypeSongLight"] as PdfType0Font;
                                }
                                else
                                {
                                    ret_val = new PdfType0Font(CjkFontFace.STSongLight, firstWindow.Size);
                                    idInitialized["Font:SinoTypeSongLight"] = ret_val;
                                }
                            }
                        }
                        break;
                    case 4:
                        {
                            if (firstWindow.OrderStore is WindowInvoker)
                            {
                                ret_val = firstWindow;
                            }
                            else
                            {
                                if (idInitialized.ContainsKey("Font:KozMinProVIRegular"))
                                {
                                    ret_val = idInitialized["Font:KozMinProVIRegular"] as PdfType0Font;
                                }
                                else
                                {
                                    ret_val = new PdfType0Font(CjkFontFace.KozMinPr6NRegular, firstWindow.Size);
                                    idInitialized["Font:KozMinProVIRegular"] = ret_val;
                                }
                            }
                        }
                        break;
                }
            }
            return ret_val;
        }


        #endregion
    }
}
