/*
 * Builds on PdfParser to read the choices offered by a named radio-button or check-box field and
 * to save a document as a template. Both methods work on the Pdf document held by the base parser;
 * the constructor only passes its arguments to the base. PrepareDocument writes a /CONFIGFILES
 * entry into the document information dictionary before saving.
 */
using System;
using PDF.Parser.ParserControls;
using Mivoza.Pdf.Core.Cos;

namespace PDF.Parser.Parser
{
    public class PdfParserCreator : PdfParser
    {

        public PdfParserCreator(LorleVel.IDataModulProvider dataProvider, string configfolder) : base(dataProvider, configfolder)
        {

        }


        /// <summary>
        /// Searches every page's controls in order. It returns the list for the first radio-button
        /// or check-box field whose name matches ignoring case and outer spaces. It returns null
        /// when no such field exists.
        /// </summary>
        public LorleVel.PropertyList GetFieldProperties(string name)
        {

            foreach (var page in this.Pdf.Document.PdfPages)
            {
                foreach (var con in page.GetAllControls())
                {
                    // Other control types with this name are skipped, and the search goes on.
                    if ((con.Name.ToUpper().Trim() == name.ToUpper().Trim()))
                    {
                        if (con is PDF.Parser.Interfaces.IParserRadioButtonControl)
                        {
                            var ret = new LorleVel.PropertyList();

                            // There is one entry per widget. The raw export value is the key, and
                            // the value is a display label.
                            foreach (var item in ((Mivoza.Pdf.Forms.PdfField)con.Control).Widgets)
                            {
                                var wiget = (Mivoza.Pdf.Forms.PdfRadioButtonWidget)item;
                                string value = wiget.ExportValue;

                                // Export values "J" and "N", in any case or with spaces, become
                                // "Ja" and "Nein". Any other value is used as it is.
                                if ((wiget.ExportValue.ToUpper().Trim() == "J"))
                                {
                                    value = "Ja";
                                }
                                else if ((wiget.ExportValue.ToUpper().Trim() == "N"))
                                {
                                    value = "Nein";
                                }

                                ret.Add(wiget.ExportValue, value);
                            }

                            return ret;
                        }
                        else if (con is Interfaces.IParserCheckBoxControl)
                        {
                            var ret = new LorleVel.PropertyList();

                            foreach (var item in ((Mivoza.Pdf.Forms.PdfField)con.Control).Widgets)
                            {
                                var wiget = (Mivoza.Pdf.Forms.PdfCheckBoxWidget)item;
                                string value = wiget.ExportValue;

                                

                                // For check boxes the key and value are both the export value.
                                ret.Add(wiget.ExportValue, value);
                            }

                            return ret;
                        }

                    }


                }
            }

            return null;
        }


       


        public void PrepareDocument(string destination)
        {
            if ((this.Pdf?.Document == null)  | String.IsNullOrEmpty(destination))
            {
                return;
            }
            // For example, a destination of "C:\out\form.pdf" stores "form.xml;".
            this.Pdf.Document.DocumentInformation.CosDictionary["/CONFIGFILES"] = new PdfCosString(System.IO.Path.ChangeExtension(System.IO.Path.GetFileName(destination), ".xml") + ";");
            

            this.Pdf.SaveTemplate(destination);


        }

    }

}
