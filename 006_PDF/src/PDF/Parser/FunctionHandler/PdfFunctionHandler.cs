/*
 * Handles script functions for PDF output by turning them into JavaScript actions on the current
 * field or on the document's open action, and hands everything else to the base handler. Docfield
 * and Document come from the base class and are cast to the PDF field and document types, so they
 * must wrap those types. Most cases append to an existing script, so repeated calls add up in call
 * order; EXECUTEOPENSCRIPT instead replaces the open action.
 */
using System.Linq;
using PDF.Parser.Interfaces;
using PDF.Parser.ParserControls;
using ScriptEngine;
using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Forms;

namespace PDF.Parser.FunctionHandler
{
    public class PdfFunctionHandler : DocumentFunctionHandler
    {
        public PdfFunctionHandler(IScriptData data, IParser iparser)
            : base(data, iparser)
        {
        }

        /// <summary>
        /// Makes a field copy its value into the same-named fields on spawned template pages, named
        /// "P" + page + ".BeldadexTemplate." + name. Fields that are themselves such copies are
        /// skipped, so a copy never pushes its value on to further copies.
        /// </summary>
        public void MakePagesDependable(TemplateField tf)
        {
            // Docfield must be an IParserControl whose Control is a PdfField.
            PdfField targetField = (PdfField)((IParserControl)Docfield)?.Control;
            if (!tf.PageDependent && !targetField.Name.Contains(".BeldadexTemplate."))
            {
                // The loop starts at 1 and stops before numPages, so it reaches copies P1 to
                // P(numPages-1), and it runs on the field's validate event with the value just
                // entered.
                string script =
                    "for(var i = 1; i < this.numPages; i++){var f = this.getField(\"P\"+ i + \".BeldadexTemplate." + targetField.Name + "\"); if(f!=null){f.value = event.value;}}";
                if (targetField.ValidateAction == null)
                {
                    PdfJavaScriptAction action = new PdfJavaScriptAction { Script = script };
                    targetField.ValidateAction = action;
                }
                else
                {
                    // Appending keeps any earlier validate script, which runs before this loop.
                    targetField.ValidateAction.Script += script;
                }
            }
        }

        public override bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result)
        {
            // With no current field, every function goes straight to the base handler.
            PdfField targetField = (PdfField)((IParserControl)Docfield)?.Control;
            PdfControl pdfDocument = (PdfControl)Document;
            result = null;
            if (targetField != null)
            {
                // Function names match regardless of case, e.g. "pageCount" selects PAGECOUNT.
                switch (function.ToUpper())
                {
                    case "RESETFORM":
                        string script = "this.form.reset();";
                        // The form reset is attached to the field's keystroke action, after any
                        // existing script.
                        if (targetField.KeyPressAction == null)
                        {
                            PdfJavaScriptAction action = new PdfJavaScriptAction { Script = script };
                            targetField.KeyPressAction = action;
                        }
                        else
                        {
                            targetField.KeyPressAction.Script += script;
                        }
                        break;
                    case "COPYPAGE":
                        // parameter[1] names the page count field and parameter[0] the page number
                        // field, so parameter needs at least two entries. After a template page is
                        // spawned, the count field and its copies get numPages, while the number
                        // field gets 1 and copy P{i} gets i+1, e.g. with 3 pages P1 gets 2 and P2
                        // gets 3.
                        string additionalScript = "var a = this.getTemplate(\"BeldadexTemplate\"); " +
                                                  "a.spawn(); var f = this.getField(\"" +
                                                  parameter[1] +
                                                  "\");f.value = this.numPages; " +
                                                  "for(var i = 1; i <= this.numPages; i++){f = this.getField(\"P\"+ i + \".BeldadexTemplate." +
                                                  parameter[1] + "\"); if(f!=null){f.value = this.numPages;}}";
                        additionalScript += "var g = this.getField(\"" + parameter[0] + "\");" +
                                            "g.value = 1; for(var i = 1; i <= this.numPages; i++){g = this.getField(\"P\"+ i + \".BeldadexTemplate." +
                                            parameter[0] + "\"); if(g!=null){g.value = i+1;}}";
                        // Only a first widget without a mouse-up action gets the script; with no
                        // widgets, or an existing mouse-up action, the call goes to the base
                        // handler.
                        if (targetField.Widgets?[0] == null || targetField.Widgets[0].MouseUp != null)
                        {
                            return base.Execute(executionObject, function, caller, parameter, out result);
                        }

                        PdfJavaScriptAction action1 = new PdfJavaScriptAction { Script = additionalScript };
                        targetField.Widgets[0].MouseUp = action1;
                        break;
                    case "PAGENR":
                        // On open the field shows its page number counted from 1, since the
                        // JavaScript page property counts from 0.
                        string retfunc = "var f = this.getField(\"" + targetField.Name + "\"); f.value = f.page+1;";
                        // An existing open action must be a PdfJavaScriptAction, because it is
                        // cast before its script is extended.
                        if (pdfDocument.OpenAction == null)
                        {
                            PdfJavaScriptAction pAction = new PdfJavaScriptAction { Script = retfunc };
                            pdfDocument.OpenAction = pAction;
                        }
                        else
                        {
                            ((PdfJavaScriptAction)pdfDocument.OpenAction).Script += retfunc;
                        }
                        break;
                    case "PAGECOUNT":
                        // The page count is fixed when the script is built, e.g. a 4-page document
                        // yields "f.value = 4", so pages spawned later are not counted.
                        string retfunc1 = "var f = this.getField(\"" + targetField.Name + "\"); f.value = " + pdfDocument.Pages.Count.ToString() + " ;";
                        if (pdfDocument.OpenAction == null)
                        {
                            PdfJavaScriptAction pAction = new PdfJavaScriptAction { Script = retfunc1 };
                            pdfDocument.OpenAction = pAction;
                        }
                        else
                        {
                            ((PdfJavaScriptAction)pdfDocument.OpenAction).Script += retfunc1;
                        }
                        break;
                    // Executeopenscript
                    case "EXECUTEOPENSCRIPT":
                        object[] mparam = parameter;
                        // Missing or empty parameters succeed without touching the open action.
                        if (!(mparam?.Length > 0))
                        {
                            return true;
                        }
                        
                        // Replaces the whole open action, dropping any scripts that PAGENR or
                        // PAGECOUNT added before.
                        PdfJavaScriptAction openAction = new PdfJavaScriptAction { Script = parameter[0]?.ToString() };
                        pdfDocument.OpenAction = openAction;
                        return true;
                    case "DOCUMENTFIELD":
                        if (Document != null)
                        {
                            // Every page is searched and a later match overwrites result, so the
                            // last page holding the name wins. CURRENTPAGE is set to the one-based
                            // page before each lookup and ends at the page count. Names are
                            // compared trimmed and upper-cased, and result stays null if no page
                            // has the field.
                            for (int num = 0; num < pdfDocument.Pages.Count; num++)
                            {
                                Data.AddGlobal("CURRENTPAGE", num + 1);
                                PdfField field = pdfDocument.Pages[num]?.Fields.FirstOrDefault(p => p.Name.ToUpper().Trim().Equals(parameter[0].ToString().ToUpper().Trim()));
                                if (field != null)
                                {
                                    result = field.Value;
                                }
                            }
                            return true;
                        }
                        // With no document, the call falls through to the base handler.
                        break;
                }

                // Cases that end with break, such as RESETFORM or PAGECOUNT, still reach the base
                // handler, which supplies result and the return value.
                return base.Execute(executionObject, function, caller, parameter, out result);
            }

            return base.Execute(executionObject, function, caller, parameter, out result);
        }

        protected override LorleVel.UnitTypeDefs.Doctype GetDocType()
        {
            return LorleVel.UnitTypeDefs.Doctype.PDF;
        }
    }
}
