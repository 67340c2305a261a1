/*
 * Declares a delegate for external calls and the general parser control contract: a wrapped UI
 * control with values before and after init, visible text, script functions per injection type, a
 * mandatory listener and a saved template field. Lifecycle calls cover Init, DoAfterInit, script
 * dispatch through DoOn, action handling and event detaching.
 */
using PDF.Parser.Configs;
using PDF.Parser.Frm;
using PDF.Parser.Frm.Formfields;
using ScriptEngine;
using System.Collections.Generic;

namespace PDF.Parser.Interfaces
{
    public delegate void ExternCallEventHandler(IList<object> parameter);

    public interface IParserControl : IParserField
    {
        object Control { get; }

        string Description { get; set; }

        object Value { get; set; }

        object ValueAfterInit { get; set; }

        string VisibleText { get; }

        bool Collapsed { get; set; }

        bool RequiresValue { get; }

        Dictionary<INJECTIONTYPE, string> DocFunctions { get; set; }

        bool Initialized { get; }

        IParserMandatoryCollection MandatoryListener { get; }

        TemplateField SavedTemplateField { get;set; }


        void DoOn(INJECTIONTYPE itype, ScriptExecuter se, IScriptData data, string function);

        void Init();

        void DoAfterInit();

        void HandleAction(IList<object> parameter);

        void DetachEvents();
    }
}
