/*
 * Defines radio-button form fields, whose options live in a PropertyList. Also defines a template
 * field subtype that carries a title and a tag value.
 */
using PDF.Parser.Interfaces;
using LorleVel;

namespace PDF.Parser.Frm.Formfields
{
    [System.Serializable]
    public class RadioFormField : FormField
    {
        public RadioFormField()
        {
            Values = new PropertyList();
        }

        public RadioFormField(IParserField copy) : base(copy)
        {
            Values = new PropertyList();
            // Each item of a radio control becomes an entry whose key and value are the same text;
            // any other kind of source field gives an empty list.
            if (copy is IParserRadioButtonControl iparser)
                foreach (string s in iparser.GetItems())
                    Values.Add(s, s);
        }

        public PropertyList Values { get; set; }
        public Orientation Orientation { get; set; }
        public RadioTemplateField Sonstige { get; set; }
        public bool MultiSelection { get; set; }
        public override FieldType FieldType => FieldType.Radiobutton;
    }

    [System.Serializable]
    public class RadioTemplateField : TemplateField
    {
        public string TagValue;
        public string Title;

        public RadioTemplateField(string title, string name, string tagValue, FieldType ft) : base(name, ft)
        {
            Title = title;
            TagValue = tagValue;
        }

        public RadioTemplateField()
        {
        }

        public TemplateField GetTf()
        {
            // Wraps this radio field in a new TemplateField through the copy constructor.
            return new TemplateField(this);
        }
    }
}
