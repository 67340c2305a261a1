using System;
using System.Windows.Input;
using LorleVel;
using SketchChim.Interfaces.IPlatformAdapters;
using SketchChim.SCViewModel;

namespace SketchChim.Start
{
    /// <summary>
    /// The print dialog on the console, where the WPF host shows its print window: it shows the
    /// print settings and answers with ConsoleViewDependency.AnswerYes (print unless set otherwise)
    /// through the dialog's print or close command.
    /// </summary>
    public class ConsolePrintView : ISCClosableView
    {
        private VMPrintWindow vm;

        public bool DialogResult { get; private set; }

        public void Init(ISCViewModel vm)
        {
            this.vm = (VMPrintWindow)vm;
        }

        public void ShowDialog()
        {
            Console.WriteLine($"Drucken: Grundriss {vm.ShowGrundriss}, Aufriss {vm.ShowAufriss}, Tabelle {vm.ShowTabelle}" + (ConsoleViewDependency.AnswerYes ? " -> Drucken" : " -> Abbrechen"));
            ICommand command = ConsoleViewDependency.AnswerYes ? vm.PrintCommand : vm.CloseCommand;
            command.Execute(null);
        }

        public void CloseWithResult(bool result)
        {
            DialogResult = result;
        }
    }
}
