using System;
using System.Xml.Serialization;
using PDF.Parser.Interfaces;
using LorleVel;

namespace PDF.Parser.Frm.Formfields
{
    /// <summary>
    /// fügt zu einem loaden dokument feld die info hinzu
    /// </summary>
    [Serializable]
    public class FormField : IParserField
    {
        #region Implementation of IParserField

        /// <summary>
        /// Label falls back to FieldName when Name is empty. Visible, FieldWidth and FieldTag are
        /// not taken from the source.
        /// </summary>
        public FormField(IParserField copy)
        {
            Name = copy.Name;
            FieldName = copy.FieldName;
            Label = copy.Name;
            if (string.IsNullOrEmpty(Label))
            {
                Label = copy.FieldName;
            }
            Mandatory = copy.Mandatory;
            RowConfig = copy.RowConfig;
            ReadOnly = copy.ReadOnly;
        }

        public FormField()
        {
        }

        public string Label { get; set; }

        /// <summary>
        /// Null when FieldName is null; otherwise trimmed and upper-cased, so " abc" gives "ABC".
        /// </summary>
        public string MappingName
        {
            get { return FieldName?.ToUpper().Trim(); }
        }

        /// <summary>
        ///  Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// verwendet im Report zum ersetzen. Wert begint mit $ gefolgt von nem Array Index. Danach kommt ein : dann das Zeichen m für Mandatory...
        /// -$1:m:r =>> setzt das Mandatory auf Required =>> erseztzt dem wert im Array index 1 durch das true
        /// -$2: =>> ersetz den Wert im array 2 durch ""
        /// </summary>
        public string FieldName { get; set; }

        public object FieldTag { get; set; }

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
        public virtual FieldType FieldType
        {
            get
            {
                // Subclasses override this to report their own type.
                return FieldType.Undefined;
            }
        }

        public bool Visible { get; set; }


        /// <summary>
        /// Schreibt der Schreibschutz in die Documentenvorlage.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Breite des Feldes
        /// </summary>
        public int FieldWidth { get; set; }

        #endregion
    }


    /// <summary>
    /// Only Name is set; every other member keeps its default.
    /// </summary>
    public class FormFieldTemplate : FormField
    {
        public FormFieldTemplate(string name)
        {
            Name = name;
        }
    }
}
