// Stand-in for the WPF view layer (WindowsViewDependency), which needs WPF windows: prints busy,
// toast and alert calls to the console and answers each alert with AnswerYes (yes unless set
// otherwise).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using SketchChim.Interfaces.IPlatformAdapters;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;

namespace SketchChim.Start
{
    public class ConsoleViewDependency : IViewDependency
    {
        private readonly HashSet<BUSYCIRCLEID> busy = new HashSet<BUSYCIRCLEID>();

        /// <summary>
        /// The answer to a yes/no alert: true answers yes, false answers no.
        /// </summary>
        public static bool AnswerYes { get; set; } = true;

        /// <summary>
        /// The file picked when the program asks for one; null cancels the picking.
        /// </summary>
        public static string PickedFile { get; set; }

        public bool IgnoreNotifications { get; set; }
        public string LocalFileIcon => "LocalFile.png";
        public bool Closed { get; private set; }

        public void StartBusyCircle(object caller, BUSYCIRCLEID id, string additionalText = null, int timeout = 40)
        {
            lock (busy)
            {
                if (!busy.Add(id))
                    return;
            }
            Console.WriteLine($"busy: {id} {additionalText}");
        }

        public void StopBusyCircle(BUSYCIRCLEID id = BUSYCIRCLEID.NONE, bool timeout = false)
        {
            lock (busy)
            {
                // NONE ends every busy state, as the WPF layer closes all its busy windows.
                if (id == BUSYCIRCLEID.NONE)
                    busy.Clear();
                else if (!busy.Remove(id))
                    return;
            }
            Console.WriteLine($"busy end: {id}");
        }

        public bool IsBusyCircleActive(BUSYCIRCLEID id = BUSYCIRCLEID.NONE)
        {
            lock (busy)
                return busy.Contains(id);
        }

        /// <summary>
        /// Waits until the program ends the busy state; false when it is still busy after the
        /// timeout.
        /// </summary>
        public async Task<bool> WaitWhileBusy(BUSYCIRCLEID id, TimeSpan timeout)
        {
            var end = DateTime.Now + timeout;
            while (IsBusyCircleActive(id))
            {
                if (DateTime.Now > end)
                    return false;
                await Task.Delay(100);
            }
            return true;
        }

        public void RenewTime(BUSYCIRCLEID id)
        {
        }

        public void PrintDialog(string path)
        {
            Console.WriteLine($"print: {path}");
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once, as the WPF host does.
        /// </summary>
        public void Dispatch(Action action)
        {
            if (ConsoleDispatcher.Current != null)
                ConsoleDispatcher.Current.Post(_ => action(), null);
            else
                action();
        }

        public void ToastMessage(object caller, string msg, ToastDuration duration = ToastDuration.Long)
        {
            if (IgnoreNotifications)
                return;
            Console.WriteLine($"toast: {msg}");
        }

        public bool IsBrowserInstalled()
        {
            return true;
        }

        /// <summary>
        /// Answers as the WPF layer maps its buttons: a yes/no alert gets AlertYes or AlertNo, any
        /// other alert AlertOk.
        /// </summary>
        public void Alert(string title, string text, bool yesno, ALERTID id, IAlertReceiver iar, object alertparams)
        {
            if (IgnoreNotifications)
                return;
            Console.WriteLine($"alert: {title}: {text}" + (yesno ? (AnswerYes ? " -> Ja" : " -> Nein") : " -> Ok"));
            if (!yesno)
                iar?.AlertOk(id, alertparams);
            else if (AnswerYes)
                iar?.AlertYes(id, alertparams);
            else
                iar?.AlertNo(id, alertparams);
        }

        public Task<object> OnUpload()
        {
            return Task.FromResult<object>(PickedFile);
        }

        public ISCClosableView GetView(string v)
        {
            return v == "PRINTVIEW" ? new ConsolePrintView() : null;
        }

        public ISCVisibleMenu GetPlatformDependentMenu(ISCActionMenu parent, string name)
        {
            return name == "SCFotoWallMenu" ? new SCFotoWallMenu(parent) : null;
        }

        public void ReturnToCaller()
        {
            CloseApp();
        }

        /// <summary>
        /// Ends the program, as the WPF layer shuts the application down.
        /// </summary>
        public void CloseApp()
        {
            Console.WriteLine("close");
            Closed = true;
            ConsoleDispatcher.Current?.Shutdown();
        }
    }
}
