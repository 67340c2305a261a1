/*
 * Holds the widgets of one field and keeps the underlying dictionaries in step with the list.
 * Insertion rejects widgets that already belong to a field or whose widget type does not fit the
 * field type. It then adds the widget's dictionary to the field's /Kids, sets its /Parent and
 * assigns the widget's Field. Removal reverses these links and also takes the widget off its
 * page's annotations. SetItem and ClearItems go through InsertItem and RemoveItem, so the same
 * bookkeeping always runs.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms;

public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
{
    private PdfField field;

    internal PdfFieldWidgetCollection(PdfField ownerField)
    {
        this.field = ownerField;
    }

    protected override void InsertItem(int index, PdfFieldWidget newItem)
    {
        // A widget with any owner is rejected, with a separate message when the owner is this same
        // field.
        if (newItem.Field != null)
        {
            if (newItem.Field == field)
            {
                throw new ArgumentException("The field widget cannot be added twice to the same field");
            }
            throw new ArgumentException("The field widget already belongs to another field. First remove the widget from the first field and then add it to this field.");
        }
        // Each typed widget must match its field type. Base PdfFieldWidget instances pass all of
        // these checks.
        if (field.Type != PdfFieldType.Signature && newItem is PdfSignatureWidget)
        {
            throw new ArgumentException("A PdfSignatureWidget can be added only to a PdfSignatureField.");
        }
        if (field.Type != PdfFieldType.TextBox && newItem is PdfTextBoxWidget)
        {
            throw new ArgumentException("A PdfTextBoxWidget can be added only to a PdfTextBoxField.");
        }
        if (field.Type != PdfFieldType.PushButton && newItem is PdfPushButtonWidget)
        {
            throw new ArgumentException("A PdfPushButtonWidget can be added only to a PdfPushButtonField.");
        }
        if (field.Type != PdfFieldType.ComboBox && newItem is PdfComboBoxWidget)
        {
            throw new ArgumentException("A PdfDropDownListWidget can be added only to a PdfDropDownListField.");
        }
        if (field.Type != PdfFieldType.CheckBox && newItem is PdfCheckBoxWidget)
        {
            throw new ArgumentException("A PdfCheckBoxWidget can be added only to a PdfCheckBoxField.");
        }
        if (newItem is PdfRadioButtonWidget)
        {
            if (field.Type != PdfFieldType.RadioButton)
            {
                throw new ArgumentException("A PdfRadioButtonItem can be added only to a PdfRadioButtonListField.");
            }
            // A radio widget is linked into an existing /Kids at once, before the duplicate and
            // split steps below.
            if (field.FieldDictionary[PdfNames.Kids] is PdfCosArray pdfCosArray && pdfCosArray.IndexOf(newItem.AnnotationDictionary) == -1)
            {
                pdfCosArray.Add(newItem.AnnotationDictionary);
                newItem.AnnotationDictionary[PdfNames.Parent] = field.FieldDictionary;
            }
        }
        if (IndexOf(newItem) != -1)
        {
            return;
        }
        // A widget whose dictionary is the field dictionary itself is not put into /Kids. In all
        // other cases SplitWidgetDictionary runs first, and /Kids is then cast as an array.
        if (newItem.AnnotationDictionary != field.FieldDictionary)
        {
            field.SplitWidgetDictionary();
            if (((PdfCosArray)field.FieldDictionary[PdfNames.Kids]).IndexOf(newItem.AnnotationDictionary) == -1)
            {
                ((PdfCosArray)field.FieldDictionary[PdfNames.Kids]).Add(newItem.AnnotationDictionary);
                newItem.AnnotationDictionary[PdfNames.Parent] = field.FieldDictionary;
            }
        }
        base.InsertItem(index, newItem);
        // Field is assigned only after the base insert succeeds.
        newItem.Field = field;
        // The getter is read only for its effect; the value is discarded.
        _ = newItem.NormalAppearance;
    }

    protected override void SetItem(int index, PdfFieldWidget newItem)
    {
        // The new widget is added with the usual checks and links, then the replaced widget is
        // removed from the field, its Kids entry and its Parent link.
        if (Items[index] == newItem)
        {
            // Replacing a widget with itself changes nothing.
            return;
        }
        // Inserting at index + 1 and then removing index leaves the new widget at index.
        InsertItem(index + 1, newItem);
        RemoveItem(index);
    }

    protected override void RemoveItem(int index)
    {
        PdfFieldWidget pdfFieldWidget = Items[index];
        // The dictionary is split before the widget is unlinked from /Kids and /Parent.
        pdfFieldWidget.Field.SplitWidgetDictionary();
        pdfFieldWidget.Field = null;
        ((PdfCosArray)field.FieldDictionary[PdfNames.Kids]).Remove(pdfFieldWidget.AnnotationDictionary);
        pdfFieldWidget.AnnotationDictionary[PdfNames.Parent] = null;
        if (pdfFieldWidget.Page != null)
        {
            // A removed widget also disappears from its page's annotations.
            bool flag = pdfFieldWidget.Page.Annotations.Remove(pdfFieldWidget);
        }
        base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
        // Removing from the end keeps the remaining indices valid.
        for (int i = Count - 1; i >= 0; i--)
        {
            RemoveItem(i);
        }
        base.ClearItems();
    }
}
