/*
 * List box field plus the item descriptor it holds. ListFields starts empty in both constructors
 * and is not filled from the source field, while each ListItemProperty pairs a title and a
 * property name with a property type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PDF.Parser.Interfaces;

namespace PDF.Parser.Frm.Formfields
{
    [Serializable]
    public class ListBoxFormField : FormField
    {
        public List<ListItemProperty> ListFields;

        public ListBoxFormField(IParserField copy)
            : base(copy)
        {
            ListFields = new List<ListItemProperty>();
        }

        public ListBoxFormField()
        {
            ListFields = new List<ListItemProperty>();
        }

        public override FieldType FieldType
        {
            get
            {
                return FieldType.Listbox;
            }
        }
    }

    [Serializable]
    public class ListItemProperty
    {
        public ListItemProperty()
        {
        }

        /// <summary>
        /// Copies the three properties one by one; a null tocopy throws NullReferenceException.
        /// </summary>
        public ListItemProperty(ListItemProperty tocopy)
        {
            PropName = tocopy.PropName;
            PropType = tocopy.PropType;
            Title = tocopy.Title;
        }

        public string Title { get; set; }

        public string PropName { get; set; }

        public ListItemPropertyType PropType { get; set; }

        public override string ToString()
        {
            // e.g. PropName "Qty" and Title "Quantity" give "Qty | Quantity | " followed by the
            // PropType enum name.
            return PropName + " | " + Title + " | " + PropType;
        }
    }
}
