using System.Collections.Generic;

namespace ScriptEngine
{
    /// <summary>
    /// Script data fed from an input file through AddEntry, which reports success as a bool.
    /// </summary>
    public interface IEingabeScriptData : IScriptData
    {
        /// <summary>
        /// fügt eine Struktur an ein After/Before
        /// tab.»(field)«/tabrec.»(field)« können auch verwendet werden
        /// oder ein Reference-String bestehend aus Feld:Inhalt, Feld:Inhalt
        /// entsprechend diesem Muster kann eine weitere Referenz bei einem
        /// Empfang gefunden werden.
        /// Vor den Klammern muss der Name des IScriptData Moduls
        /// that«)
        /// </summary>
        /// <param name="orgField">Erkennugsmerkmal im Parserfile (Mapping)</param>
        /// <param name="reference">Erkennungsmerkmal im Inputfile</param>
        /// <param name="entry">Inhalt aus dem Inputfile</param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        bool AddEntry(string table, string reference, string entry, List<object> parameter);
    }
}
