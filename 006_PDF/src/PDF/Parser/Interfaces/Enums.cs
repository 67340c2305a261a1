namespace PDF.Parser.Interfaces
{
    public enum ParserSucess
    {
        /// <summary>
        /// None is 0, the value before any parser step.
        /// </summary>
        None,
        //Ein Dokument wurde geöffnet
        Open,
        //Die Daten werden in das PDF gesichert
        Progress,
        //Es wurde erstellt
        Created,
        //es ist ein Fehler passiert
        Error,
        //Der gesuchte Record existiert nicht
        NoRecord,
        //Das Originaldokument wird gesucht
        MovedBack
    }

    public enum ParserFileInfoType
    {
        /// <summary>
        /// PDF is 0 and therefore the default file info type.
        /// </summary>
        PDF,
        FORMULAR,
        SC
    }

    public enum FieldType
    {
        /// <summary>
        /// Undefined is 0, so an unset field type can be recognised.
        /// </summary>
        Undefined,
        Text,
        Image,
        Combobox,
        Listbox,
        Radiobutton,
        Checkbox,
        Config,
        Property,
        Tab,
        Group,
        Field,
        Template,
        Button
    }

    /// <summary>
    /// ONLOAD is 0, so an unset injection type reads as ONLOAD.
    /// </summary>
    public enum INJECTIONTYPE
    {
        //general parser stuff important PreLoadFormular is InitFormular
        ONLOAD,
        ONLEAVE,
        ONENTER,
        ONCHANGE,
        ONADD,
        ONEDIT,
        ONDELETE,
        ONACTION,
        ONINIT,
        //for radiobuttons or checkboxes not working on Load (avaiable here again as child field due to inheritance)
        ONRESULT,
        //from Location Control
        ONEXTERN,
        //Either the functionality can be left to the readonly attribute or script for better or configurable functionality
        ONVISIBLE,

        //Special addition for more complicated form checking (sc specific)
        ONCHECK,
        ONUNCHECK,
        ONCHECK2,
        ONUNCHECK2,
        ONCHECKMANDATORY
    }

}
