/*
 * Declares a bool-returning store-form delegate and a form view contract that adds tabs and
 * controls, shows itself, and raises store and cancel events.
 */
using PDF.Parser.Frm.Formfields;

namespace PDF.Parser.Interfaces
{
    public delegate bool StoreFormEventHandler(object sender, StoreFormEventArgs e);

    public interface IFormView : IDocView, IParserMandatoryCollection
    {
        bool RequiresValue { get; }

        object AddTab(FormTab tabName);

        IParserControl AddControl(object father, FormField field);

        void Show();

        event StoreFormEventHandler OnStoreForm;

        event StoreFormEventHandler OnCancelForm;
    }
}
