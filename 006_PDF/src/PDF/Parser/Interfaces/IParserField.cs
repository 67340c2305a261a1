using PDF.Parser.Frm.Formfields;
using ScriptEngine;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// Name identifies the field in the form, and FieldName identifies it in the database table.
    /// </summary>
    public interface IParserField 
    {
        string Name { get; set; }

        /// <summary>
        /// Feldname in der DB-Tabelle
        /// </summary>
        string FieldName { get; }

        bool Mandatory { get; set; }

        int RowConfig { get; set; }

        FieldType FieldType { get; }

        bool ReadOnly { get; set; }

        int FieldWidth { get; set; }

        bool Visible { get; set; }

        /// <summary>
        /// Zur Identifizierung im Code
        /// </summary>
        object FieldTag { get; set; }

    }
}
