/*
 * Keeps form fields in one of two modes: a document-level list with no page set, tied to a
 * PdfForm, and a page-level list with a PdfPage set, whose changes are mirrored into that page's
 * annotations and the document's list. Fields are matched by name, so adding an existing name
 * merges its widgets into the existing field. Public Add and Insert go through InsertItem, which
 * rejects document-level use. Document-level entries arrive through AddField, AddFieldFromPage and
 * InsertNewFormField, which bypass that check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents collection of PdfField.
    /// </summary>
    public class PdfFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// The constructor accepts null here, but AddField, document-level removal and clearing
        /// dereference it.
        /// </summary>
        private PdfForm _form;
        private bool _readFromPage = false;
        /// <summary>
        /// When set, the collection works in page mode; when null, in document mode. Each
        /// overridden member branches on it.
        /// </summary>
        private PdfPage _page = null;

        /// <summary>
        /// Initializes a new instance of the PdfFieldCollection class that is empty.
        /// </summary>
        /// <param name="form">Form dictionary from PdfDocument class.</param>
        internal PdfFieldCollection(PdfForm form)
        {
            _form = form;
            if (form != null)
            {
                // Ensures the form dictionary holds a Fields array, storing a new empty one if the
                // entry is missing or is not an array.
                PdfCosArray fields = form.Dictionary[PdfNames.Fields] as PdfCosArray;
                if (fields == null)
                {
                    fields = new PdfCosArray();
                    form.Dictionary[PdfNames.Fields] = fields;
                }
            }
        }

        internal bool ReadFromPage
        {
            get { return _readFromPage; }
            set { _readFromPage = value; }
        }

        internal PdfPage PdfPage
        {
            get { return _page; }
            set { _page = value; }
        }

        internal void AddField(PdfField field)
        {
            if(_page != null)
                throw new InvalidOperationException("This method can be called only for document Fields.");

            field.Form = _form;
            // The field is registered with the form even if its name is already listed.
            _form.RegistryField(field, field.Name);

            // Only a new name adds an entry, through base.InsertItem so that the page-mode check
            // in InsertItem is skipped.
            if (this[field.Name] == null)
            {
                base.InsertItem(Count, field);
            }
        }

        protected override void InsertItem(int index, PdfField newItem)
        {
            if (_page == null)
            {
                throw new ArgumentException("A form field can be added only to the Fields collection of a PdfPage.");
            }

            for (int i = 0; i < newItem.Widgets.Count; i++)
            {
                // A widget with rotation 0 takes the page rotation: on a page rotated 90 it gets
                // 90. A nonzero rotation is kept.
                if (newItem.Widgets[i].Rotation == 0)
                {
                    newItem.Widgets[i].Rotation = _page.Rotation;
                }

                _page.Annotations.Add(newItem.Widgets[i]);
            }

            // If the name is already on this page, both fields get separate widget dictionaries,
            // the new widgets move to the existing field, and nothing is inserted. For example, an
            // existing "Name" with 1 widget plus a new "Name" with 2 leaves one entry with 3
            // widgets.
            if (this[newItem.Name] != null)
            {
                newItem.SplitWidgetDictionary();
                this[newItem.Name].SplitWidgetDictionary();

                for (int i = 0; i < newItem.Widgets.Count; i++)
                {
                    newItem.Widgets[i].Field = null;
                    this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
                }

                return;
            }

            if (_page.Document != null)
            {
                // A same-named document field absorbs the new widgets the same way and becomes the
                // entry this page lists. Otherwise the new field is registered in the document
                // collection.
                PdfField commonField = _page.Document.Form.Fields[newItem.Name];
                if (commonField != null)
                {
                    newItem.SplitWidgetDictionary();
                    commonField.SplitWidgetDictionary();

                    for (int i = 0; i < newItem.Widgets.Count; i++)
                    {
                        newItem.Widgets[i].Field = null;
                        commonField.Widgets.Add(newItem.Widgets[i]);
                    }

                    newItem = commonField;
                }
                else
                {
                    _page.Document.Form.Fields.AddField(newItem);
                }
            }

            // Stops the shared document field from being listed twice on one page.
            if (this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfField field = this[index];

            if (_page != null)
            {
                // Walks backwards because matching widgets are removed from the list being walked.
                // Only widgets on this page are dropped.
                for (int i = field.Widgets.Count - 1; i >= 0; i--)
                {
                    if (field.Widgets[i].Page == _page)
                    {
                        field.Widgets.Remove(field.Widgets[i]);
                    }
                }

                // Once no widgets remain, the field also leaves the document collection.
                if (field.Widgets.Count == 0)
                {
                    if (_page.Document != null)
                    {
                        bool result = _page.Document.Form.Fields.Remove(field);
                    }
                }

            }
            else
            {
                // Every widget is taken off its page's annotations before the form drops the
                // field.
                for (int i = field.Widgets.Count - 1; i >= 0; i--)
                {
                    bool result = field.Widgets[i].Page.Annotations.Remove(field.Widgets[i]);
                }
                _form.RemoveField(field);
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            int count = this.Count;
            if (_page != null)
            {
                // Goes through RemoveAt so that the widget and document bookkeeping in RemoveItem
                // runs for each entry.
                for (int i = count - 1; i >= 0; i--)
                {
                    RemoveAt(i);
                }
            }
            else
            {
                // Clearing each page's list routes removal through that page's RemoveItem.
                for (int i = 0; i < _form.Document.Pages.Count; i++)
                {
                    if (_form.Document.Pages[i].Fields != null)
                    {
                        _form.Document.Pages[i].Fields.Clear();
                    }
                }
            }

            base.ClearItems();
        }

        /// <summary>
        /// Removes the entry without RemoveItem's widget and page side effects. An unlisted field
        /// is ignored.
        /// </summary>
        internal void RemoveField(PdfField field)
        {
            int index = this.IndexOf(field);
            if (index != -1)
            {
                base.RemoveItem(index);
            }
        }

        /// <summary>
        /// Appends only if this exact field object is not already listed, again skipping
        /// InsertItem.
        /// </summary>
        internal void AddFieldFromPage(PdfField field)
        {
            if (this.IndexOf(field) == -1)
            {
                base.InsertItem(this.Count, field);
            }
        }

        internal void InsertNewFormField(int index, PdfField field)
        {
            if (this.IndexOf(field) == -1)
            {
                base.InsertItem(index, field);
            }
        }

        /// <summary>
        /// Scans every widget of every field and returns the first whose dictionary == dic, or
        /// null.
        /// </summary>
        internal PdfFieldWidget GetWidget(PdfCosDictionary dic)
        {
            for (int i = 0; i < this.Count; i++)
            {
                PdfFieldWidgetCollection widgets = this[i].Widgets;
                for (int t = 0; t < widgets.Count; t++)
                {
                    if (widgets[t].CosDictionary == dic)
                    {
                        return widgets[t];
                    }
                }
            }
            return null;
        }

        public PdfField this[string name]
        {
            get
            {
                // Returns the first field whose Name equals name under string ==, which is
                // case-sensitive, or null.
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }

        public void Remove(string name)
        {
            PdfField field = this[name];
            // An unknown name is ignored. A found field is removed through RemoveItem.
            if (field != null)
            {
                bool result = this.Remove(field);
            }
        }
    }
}
