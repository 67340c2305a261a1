/*
 * Group field that holds an ordered list of child form fields and also acts as a page, so children
 * can be added, removed, found by name and flattened. Children that are themselves pages or field
 * collections are walked into, which makes the group a tree searched depth-first in list order.
 * Controls is the only store of children; GetNextLevelFields hands out a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PDF.Parser.Interfaces;

namespace PDF.Parser.Frm.Formfields
{
    [Serializable]
    public class ContainerFormField : FormField, IParserPage
    {
        /// <summary>
        /// Liste aller Formularcontrols
        /// </summary>
        public List<FormField> Controls;

        public ContainerFormField()
        {
            Controls = new List<FormField>();
            Orientation = Orientation.Vertical;
            HasFrame = true;
            Collapsed = true;
            Mini = false;
        }

        /// <summary>
        /// Takes only the base field data from copy; its children are not copied, and the group
        /// starts empty with the same defaults as the parameterless constructor.
        /// </summary>
        public ContainerFormField(FormField copy) : base(copy)
        {
            Controls = new List<FormField>();
            Orientation = Orientation.Vertical;
            HasFrame = true;
            Collapsed = true;
            Mini = false;
        }

        public bool Collapsed { get; set; }

        public bool Mini { get; set; }

        /// <summary>
        /// gibt die Ausrichtung der Unterelemente an
        /// </summary>
        public Orientation Orientation { get; set; }

        public bool HasFrame { get; set; }

        public override FieldType FieldType
        {
            get
            {
                return FieldType.Group;
            }
        }

        #region Implementation of IParserPage

        /// <summary>
        /// delets a exiisting item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool DeleteItem(IParserField item)
        {
            // Only FormField items can be children. Removal is by reference, because FormField
            // does not override Equals; direct children are tried first, then nested pages one by
            // one until one reports a delete.
            var field = item as FormField;
            if (field == null)
            {
                return false;
            }
            if (Controls.Remove(field))
            {
                return true;
            }
            return Controls.OfType<IParserPage>().Any(cont => cont.DeleteItem(item));
        }

        /// <summary>
        /// Adds a new field
        /// </summary>
        /// <param name="item">formfield</param>
        /// <param name="pos">insert position, -1 appends</param>
        public void AddItem(IParserField item, int pos = -1)
        {
            // Items that are not FormFields are ignored; a pos other than -1 must lie between 0
            // and Controls.Count, or Insert throws ArgumentOutOfRangeException.
            if (item is FormField field)
            {
                if (pos == -1)
                {
                    Controls.Add(field);
                }
                else
                {
                    Controls.Insert(pos, field);
                }
            }
        }

        public int IndexOf(IParserField item)
        {
            // Looks only at direct children, so a nested field gives -1; an item that is not a
            // FormField throws InvalidCastException on the cast.
            return Controls.IndexOf((FormField)item);
        }

        /// <summary>
        /// finds a existing child field
        /// </summary>
        /// <param name="name">name of the fields</param>
        /// <returns></returns>
        public IParserField FindField(string name)
        {
            // name must not be null. Matching ignores case and surrounding spaces; a child whose
            // name matches is returned before its own children are searched, and children with a
            // null Name are still searched into.
            string search = name.ToUpper().Trim();
            foreach (IParserField current in GetNextLevelFields())
            {
                if (current.Name != null && current.Name.ToUpper().Trim().Equals(search))
                {
                    return current;
                }
                // search is passed on already upper-cased and trimmed, so the nested page
                // normalising it again changes nothing.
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
            // Builds a pre-order list, e.g. children A, G(B, C), D give A, G, B, C, D.
            List<IParserField> result = new List<IParserField>();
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
            // Returns a new list, so changing it does not change Controls.
            return Controls.Cast<IParserField>().ToList();
        }

        #endregion
    }
}
