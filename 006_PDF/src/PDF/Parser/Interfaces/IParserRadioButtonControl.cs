using PDF.Parser.Frm.Formfields;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PDF.Parser.Interfaces
{
    public interface IParserRadioButtonControl : IParserControl
    {
        /// <summary>
        /// An ObservableCollection raises change events, so changes to the disabled set can be
        /// watched.
        /// </summary>
        ObservableCollection<string> DisabledRbs { get; set;  }

        /// <summary>
        /// die eigentlichen Werte der RadioButtons
        /// Der Wert der RBs am Anfang muss auch in der Docspezifischen Liste in Form Informationen vorhanden sein
        /// </summary>
        /// <returns></returns>
        IList<string> GetItems();
    }
}
