using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PDF.Parser.Interfaces;

namespace PDF.Parser.Frm.Formfields
{
    /// <summary>
    /// fügt zu einem loaden dokument feld die info hinzu
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TextFormField))]
    [XmlInclude(typeof(CheckBoxFormField))]
    [XmlInclude(typeof(ComboBoxFormField))]
    [XmlInclude(typeof(ListBoxFormField))]
    [XmlInclude(typeof(RadioFormField))]
    [XmlInclude(typeof(RadioTemplateField))]
    [XmlInclude(typeof(ContainerFormField))]
    [XmlInclude(typeof(PictureFormField))]
    [XmlInclude(typeof(ButtonFormField))]
    public class FormTab : FormField, IParserPage
    {
        #region Implementation of IParserField

        /// <summary>
        /// XmlSerializer only writes the subclasses listed in XmlInclude on this class, so any new
        /// FormField subclass stored in Fields must be listed there too.
        /// </summary>
        public List<FormField> Fields;

        public FormTab()
        {
            Fields = new List<FormField>();
        }

        /// <summary>
        /// Only the base properties are taken; Fields starts empty and IconFile stays null.
        /// </summary>
        public FormTab(IParserField copy):base(copy)
        {
            Fields = new List<FormField>();
        }
        /// <summary>
        /// Das IConfile
        /// </summary>
        public string IconFile { get; set; }

        #endregion

        #region Implementation of IParserPage

        /// <summary>
        /// delets a exiisting item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool DeleteItem(IParserField item)
        {
            // Only FormField items can be removed; anything else returns false.
            var field = item as FormField;
            if (field == null)
            {
                return false;
            }
            if (Fields.Remove(field))
            {
                return true;
            }
            // Nested pages are searched depth-first, stopping at the first one that removes the
            // item.
            return Fields.OfType<IParserPage>().Any(cont => cont.DeleteItem(item));
        }

        /// <summary>
        /// Adds a new field
        /// </summary>
        /// <param name="item">formfield</param>
        /// <param name="pos">insert position, -1 appends</param>
        public void AddItem(IParserField item, int pos = -1)
        {
            // Items that are not FormField are ignored. A position other than -1 must lie between
            // 0 and Fields.Count.
            if (!(item is FormField field))
            {
                return;
            }

            if (pos == -1)
            {
                Fields.Add(field);
            }
            else
            {
                Fields.Insert(pos, field);
            }
        }

        public int IndexOf(IParserField item)
        {
            // A non-null item that is not a FormField makes the cast throw.
            return Fields.IndexOf((FormField)item);
        }

        /// <summary>
        /// finds a existing child field
        /// </summary>
        /// <param name="name">name of the fields</param>
        /// <returns></returns>
        public IParserField FindField(string name)
        {
            // Names are compared trimmed and upper-cased; the first match in parent-before-child
            // order wins.
            string search = name.ToUpper().Trim();
            foreach (IParserField current in GetAllFields())
            {
                if (current.Name != null && current.Name.ToUpper().Trim()
                    .Equals(search))
                {
                    return current;
                }
                var td = (current as IParserPage)?.FindField(search);
                if (td != null)
                {
                    return td;
                }
            }

            return null;
        }

        /// <summary>
        /// gets a complete list of all fields
        /// </summary>
        /// <returns></returns>
        public List<IParserField> GetAllFields()
        {
            // Each field comes before its descendants.
            var result = new List<IParserField>();
            foreach (IParserField current in GetNextLevelFields())
            {
                result.Add(current);
                // wenn das Klind eine Parser-Page ist dann geht es weiter
                if (current is IParserFieldCollection)
                {
                    result.AddRange((current as IParserFieldCollection).GetAllFields());
                }
            }

            return result;
        }

        /// <summary>
        /// gets the complete Parrent/Child Subdocument-List
        /// </summary>
        /// <returns></returns>
        public List<IParserField> GetNextLevelFields()
        {
            // Returns a new list, so changing it does not change Fields.
            return Fields.Cast<IParserField>().ToList();
        }

        #endregion
    }
}
