namespace ScriptEngine
{
    /// <summary>
    /// Both properties are set-only, so the handler receives the document and field but callers
    /// cannot read them back.
    /// </summary>
    public interface IDocumentFunctionHandler: IScriptFunctionHandler
    {
        /// <summary>
        /// Das Objekt das das Dokument darstellt IDocument
        /// </summary>
        object Document { set; }

        /// <summary>
        /// wenn vorhanden das IC_Field das aktuelle (initiate oder changed)
        /// </summary>
        object Docfield { set; }
    }
}
