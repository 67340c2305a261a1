/*
 * Holds one serializable template page: its zero-based number, an optional name and a bindable
 * list of template fields that XmlSerializer writes as TemplateField items.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PDF.Parser.Interfaces;

namespace PDF.Parser.Configs
{
    [System.Serializable]
    [XmlInclude(typeof(TemplateField))]
    public class TemplatePage
    {
        public string Name;
        public int PageNumber;
        private BindingList<TemplateField> templatefields = new BindingList<TemplateField>();

        public TemplatePage(int pageNumber)
        {
            PageNumber = pageNumber;
        }

        /// <summary>
        /// A call with only a number, such as TemplatePage(5), binds to the one-parameter
        /// constructor above and leaves Name null.
        /// </summary>
        public TemplatePage(int pageNumber, string name = "")
        {
            PageNumber = pageNumber;
            Name = name;
        }

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer.
        /// </summary>
        public TemplatePage()
        {
        }

        [XmlArrayItem("TemplateField")]
        public BindingList<TemplateField> TemplateFields
        {
            get => templatefields;
            set => templatefields = value;
        }

        public string GetName()
        {
            return Name;
        }

        public void SetName(string title)
        {
            Name = title;
        }

        public override string ToString()
        {
            // Pages are shown one-based: page 0 with no name gives " 1", and with name "Standard
            // Page" gives "(1) Standard Page".
            if(string.IsNullOrEmpty(Name))
                return " " + (PageNumber+1); 
            return "(" + (PageNumber + 1) + ") " + Name;
        }
    }
}
