using System;
using System.Threading.Tasks;
using BraneRa;
using LorleVel;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;

namespace SketchChim.Start
{
    /// <summary>
    /// The first screen on the console, where the WPF host shows its object list window: when
    /// shown it opens a preselected object, loads the list and signs in to the cloud as that window
    /// does when loaded, and prints the objects the list holds.
    /// </summary>
    public class ObjektListConsoleView : IViewBase, ISCMainWindow
    {
        private readonly SketchDataObjekt data;

        public ObjektListConsoleView(SketchDataObjekt data)
        {
            this.data = data;
        }

        /// <summary>
        /// Completes when the list is loaded and printed.
        /// </summary>
        public Task Shown { get; private set; } = Task.CompletedTask;

        public void Show()
        {
            Shown = Load();
        }

        private async Task Load()
        {
            try
            {
                var vm = data.VMol;
                vm.StartPredefinedObjekt();
                await vm.RefreshObjekte(false);
                await vm.AutoLogin();
                Print();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// One line per object: number, name, address and whether a sketch of it is stored locally
        /// or in the cloud.
        /// </summary>
        public void Print()
        {
            Console.WriteLine("Objekte:");
            foreach (var objekt in data.VMol.Jahresobjekte)
                Console.WriteLine($"  {objekt.Nummer,-10} {objekt.Titelname,-30} {objekt.Adresse}, {objekt.Plz} {objekt.Ort}{(objekt.SCFileAvailable ? "  [Skizze]" : "")}");
        }

        public void ChangeSize(SCSize size)
        {
        }

        public void ChangeTitle(string title)
        {
            Console.WriteLine(title);
        }

        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
