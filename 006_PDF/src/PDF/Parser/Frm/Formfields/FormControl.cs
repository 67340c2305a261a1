using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PDF.Parser.Frm.Formfields
{
    /// <summary>
    /// A control of a form definition that writes itself as one XML element. Its tag names the
    /// control; a tag already written (in typelist) is not written again.
    /// </summary>
    [Serializable]
    public abstract class FormControl
    {
        [XmlAttribute("Tag")]
        public string tag { get; set; }

        public abstract void Writexml(StreamWriter w, List<string> typelist);

        /// <summary>
        /// The attributes every control writes.
        /// </summary>
        protected virtual string Writexmlbase()
        {
            return "Tag=\"" + tag + "\"";
        }
    }
}
