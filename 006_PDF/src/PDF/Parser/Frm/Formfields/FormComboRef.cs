/*
 * Combobox form field derived from FormById, with XML attributes for value, editability, link and
 * refresh, written out by Writexml.
 */
using PDF.Parser.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml.Serialization;
using LorleVel;

namespace PDF.Parser.Frm.Formfields
{
    /// <summary>
    /// Tabelleneinfügung aus der Plankunde bzw. Kundenwahl
    /// als Combobox vorbereiten
    /// </summary> 
    [Serializable]
    [XmlRoot("FormComboRef")]
    public class FormComboRef : FormById
    {
        [XmlAttribute("Value")]
        public String Value { get; set; }

        [XmlAttribute("Editable")]
        public bool Editable { get; set; }

        [XmlAttribute("Link")]
        public string Link { get; set; }

        [XmlAttribute("Refresh")]
        public string Refresh { get; set; }

        public override void Writexml(StreamWriter w, List<string> typelist)
        {
            // Skips tags already in typelist, so each tag is written at most once for the list
            // passed in.
            if (!typelist.Contains(this.tag))
            {
                typelist.Add(this.tag);
                // Text attributes go through SecurityElement.Escape, so characters such as quotes
                // and ampersands become XML entities; Editable is written as True or False.
                w.WriteLine("<FormComboRef " + Writexmlbase() +
                                        " Value=\"" + SecurityElement.Escape(Value) +
                                        "\" Link=\"" + SecurityElement.Escape(Link) +
                                        "\" Refresh=\"" + SecurityElement.Escape(Refresh) +
                                        "\" Editable=\"" + Editable +
                                        "\"> </FormComboRef>");
            }
        }

    }
}
