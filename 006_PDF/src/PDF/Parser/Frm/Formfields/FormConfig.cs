using System;
using System.Collections.Generic;
using PDF.Parser.Interfaces;
using LorleVel;

namespace PDF.Parser.Frm.Formfields
{
    /// <summary>
    /// fügt zu einem loaden dokument feld die info hinzu
    /// </summary>
    [Serializable]
    public class FormConfig
        : IParserPage
    {
        /// <summary>
        /// Root of a form layout. It holds only FormTab items, and the nested fields are reached
        /// through those tabs.
        /// </summary>
        public FormConfig()
        {
        }

        #region Implementation of IParserField

        public PropertyList Properties { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// verwendet im Report zum ersetzen. Wert begint mit $ gefolgt von nem Array Index. Danach kommt ein : dann das Zeichen m für Mandatory...
        /// -$1:m:r =>> setzt das Mandatory auf Required =>> erseztzt dem wert im Array index 1 durch das true
        /// -$2: =>> ersetz den Wert im array 2 durch ""
        /// </summary>
        public string FieldName
        {
            // No separate field name is stored; this always returns Name.
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Ist der Wert des Feldes oder der Inhalt einbaubar
        /// </summary>
        public bool Mandatory { get; set; }

       

        /// <summary>
        /// givesoverall position of the row 
        /// 0-r4c0-rs0-cs0
        /// rx -> row (defaults to position);cx -> column(defaults to 0);sx -> rowspan (defaults to 0); csx - colspan (defaults to 0)
        /// </summary>
        public int RowConfig { get; set; }

        /// <summary>
        /// Definiert den Feldtyp
        /// </summary>
        public FieldType FieldType
        {
            get
            {
                return FieldType.Tab;
            }
        }

        public bool ReadOnly { get; set; }

      

        /// <summary>
        /// Breite des Feldes
        /// </summary>
        public int FieldWidth { get; set; }

        public bool Visible { get; set; }

        public object FieldTag { get; set; }

        #endregion

        #region Implementation of IParserPage

        /// <summary>
        /// Only FormTab items are kept here. AddItem ignores other items and IndexOf returns -1 for
        /// them.
        /// </summary>
        public List<FormTab> Tabs { get; } = new List<FormTab>();

        /// <summary>
        /// delets a exiisting item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool DeleteItem(IParserField item)
        {
            // A non-tab item casts to null, Remove(null) finds nothing, and the tabs are then
            // searched.
            var tab = item as FormTab;
            if (Tabs.Remove(tab))
            {
                return true;
            }
            foreach (var cont in Tabs)
            {
                if (cont.DeleteItem(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a new field
        /// </summary>
        /// <param name="item">formfield</param>
        /// <param name="pos">insert position, -1 appends</param>
        public void AddItem(IParserField item, int pos = -1)
        {
            if (item is FormTab tab)
            {
                if (pos == -1)
                {
                    Tabs.Add(tab);
                }
                else
                {
                    // A position other than -1 must lie between 0 and Tabs.Count.
                    Tabs.Insert(pos, tab);
                }
            }
        }

        public int IndexOf(IParserField item)
        {
            return item is FormTab ? Tabs.IndexOf((FormTab)item) : -1;
        }

        /// <summary>
        /// gets a complete list of all fields
        /// </summary>
        /// <returns></returns>
        public List<IParserField> GetAllFields()
        {
            List<IParserField> result = new List<IParserField>();
            foreach (FormTab current in Tabs)
            {
                // Each tab comes before all of its fields.
                result.Add(current);
                // wenn das Klind eine Parser-Page ist dann geht es weiter
                result.AddRange(current.GetAllFields());
            }

            return result;
        }

        /// <summary>
        /// gets the complete Parrent/Child Subdocument-List
        /// </summary>
        /// <returns></returns>
        public List<IParserField> GetNextLevelFields()
        {
            // Returns a new list, so changing it does not change Tabs.
            return new List<IParserField>(Tabs);
        }

        /// <summary>
        /// Finds a existing child field by name
        /// </summary>
        /// <param name="name">name</param>
        /// <returns></returns>
        public IParserField FindField(string name)
        {
            // Tab names are checked first, then each tab's own search. The first match in tab
            // order wins.
            string search = name.ToUpper().Trim();
            foreach (FormTab current in Tabs)
            {
                if (current.Name.ToUpper().Trim().Equals(search))
                {
                    return current;
                }
                var td = current.FindField(search);
                if (td != null)
                {
                    return td;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the tab tree from the document view. Tabs already present are kept, so a second
        /// call adds another copy of each tab.
        /// </summary>
        public void CloneFields(IDocument doc)
        {
            // Each top-level entry must be an IParserContainerControl, or the foreach cast throws.
            foreach (IParserContainerControl v in doc.DocView.Tabs)
            {
                AddTabFields(null, v);
            }
        }
        private void AddTabFields(IParserPage tab, IParserField newField)
        {
            // A collection becomes a FormTab that is filled before it is attached, either to Tabs
            // at the top level or to the parent page.
            if (newField is IParserFieldCollection nFieldCollection)
            {
                var ttab = new FormTab(nFieldCollection);
                foreach (IParserField v1 in nFieldCollection.GetNextLevelFields())
                {
                    AddTabFields(ttab, v1);
                }

                if (tab == null)
                {
                    Tabs?.Add(ttab);
                }
                else
                {
                    tab.AddItem(ttab);
                }
            }
            // Runs for every field, collections included. With a null tab, at the top level,
            // nothing is added here.
            tab?.AddItem(FormFieldCreator.CreateFormField(newField));
        }
        #endregion
    }
}
