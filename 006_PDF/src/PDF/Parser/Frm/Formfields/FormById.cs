using System;
using System.Xml.Serialization;

namespace PDF.Parser.Frm.Formfields
{
    /// <summary>
    /// A control that refers to a record by its id.
    /// </summary>
    [Serializable]
    public abstract class FormById : FormControl
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        protected override string Writexmlbase()
        {
            return base.Writexmlbase() + " Id=\"" + Id + "\"";
        }
    }
}
