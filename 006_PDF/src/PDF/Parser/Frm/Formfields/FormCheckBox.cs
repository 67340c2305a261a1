/*
 * Checkbox form field serialised as XML with attributes for the checked, unchecked and new-record
 * values, plus a flag allowing the new-record value; the runtime Checked state is not part of the
 * XML.
 */
using PDF.Parser.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PDF.Parser.Frm.Formfields
{
    [Serializable]
    [XmlRoot("FormCheckBox")]
    public class FormCheckBox : FormControl
    {
        /// <summary>
        /// Held only at runtime; XmlIgnore keeps it out of serialised XML.
        /// </summary>
        [XmlIgnore]
        public bool Checked { get; set; }

        /// <summary>
        /// Wert für Ankreuzung
        /// </summary>
        [XmlAttribute("ValueChecked")]
        public String ValueChecked { get; set; }

        /// <summary>
        /// Wert für Nichtankreuzung
        /// </summary>
        [XmlAttribute("ValueUnChecked")]
        public String ValueUnChecked { get; set; }

        /// <summary>
        /// Wert bei Neuanlage
        /// </summary>
        [XmlAttribute("ValueNull")]
        public string ValueNull { get; set; }

        /// <summary>
        /// Darf ValueNull überhaupt genommen werden
        /// </summary>
        [XmlAttribute("ValueNullAllowed")]
        public bool ValueNullAllowed { get; set; }

        public override void Writexml(StreamWriter w, List<string> typelist)
        {
            // Typelist records tags already written, so a tag already in the list is skipped and
            // each tag yields at most one element for that list.
            if (!typelist.Contains(this.tag))
            {
                typelist.Add(this.tag);
                // The bool flag is written through string concatenation, giving True or False as
                // the attribute text.
                w.WriteLine("<FormCheckBox " + Writexmlbase() +
                    " ValueChecked=\"" +ValueChecked +
                    "\" ValueUnChecked=\"" + ValueUnChecked +
                    "\" ValueNull=\"" + ValueNull +
                    "\" ValueNullAllowed=\"" + ValueNullAllowed +
                    "\"> </FormCheckBox>");
            }
        }
    }
}
