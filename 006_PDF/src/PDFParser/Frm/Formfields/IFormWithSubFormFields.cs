/*
 * Form field container supporting item removal, positional insertion, index lookup and listing all
 * contained FormField entries.
 */
using PDF.Parser.Frm.Formfields;
using System.Collections.Generic;

namespace PDFParser.Frm.Formfields
{
    public interface IFormWithSubFormFields
    {
        bool DeleteItem(object item);

        void AddItem(object item, int pos = -1);

        int IndexOf(object item);

        List<FormField> GetAllFields();
    }
}
