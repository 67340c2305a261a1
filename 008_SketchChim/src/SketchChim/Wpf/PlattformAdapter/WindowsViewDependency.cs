/*
 * Provides the view services that shared code calls on the desktop: busy windows, toasts, alerts,
 * shutdown, file picking, printing, and menu and view lookup. The UI methods run their work on the
 * WPF dispatcher, synchronously through Invoke or queued through InvokeAsync, and catch their own
 * exceptions. Busy windows are tracked per BUSYCIRCLEID, so StartBusyCircle and StopBusyCircle
 * pair up by id. Only the latest toast window is referenced, and an earlier one is closed before a
 * new one opens. IgnoreNotifications suppresses busy circles, toasts and alerts, but not
 * StopBusyCircle.
 */
using CloudLibrary;
using BraneRa;
using Microsoft.Win32;
using MHPlattformAdapter;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using SketchChim.Wpf.BussinessCases.Qrscans;
using System.Net.Http;
using DropboxLibrary.Windows;
using System.Diagnostics;
using MDPlattformAdapter;
using SketchChim.Interfaces.IPlatformAdapters;
using LorleVel;
using SketchChim.Wpf.Windows;
using SketchChim.SCModel.Prints;
using Spire.Pdf;

namespace SketchChim.Wpf.PlattformAdapter
{
    public class WindowsViewDependency : IViewDependency
    {
        /// <summary>
        /// An id stays registered from StartBusyCircle until StopBusyCircle removes it. This holds
        /// even when its window was never shown because it had no owner.
        /// </summary>
        private Dictionary<BUSYCIRCLEID,BusyWindow> dialogs = new Dictionary<BUSYCIRCLEID,BusyWindow>();
        private ToastWindow tw;
        public bool IgnoreNotifications { get;set; }
        public string LocalFileIcon => "LocalFile.png";
        /// <summary>
        /// A start with an id that is still registered does nothing, so the first call's text and
        /// timeout remain. A non-null caller is cast directly to Window, and a failed cast is
        /// caught and logged. Without a caller, the main window becomes the owner. With no owner at
        /// all, the window is stored but not shown.
        /// </summary>
        public void StartBusyCircle(object caller,BUSYCIRCLEID id,string additionalText=null,int timeout=40)
        {
            if (this.IgnoreNotifications)
                return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (dialogs.ContainsKey(id))
                        return;
                    var dlg = new BusyWindow(id,timeout); 
                    dlg.BusyText = additionalText;
                    if (caller !=null)
                        dlg.Owner = (Window)caller;
                    else
                      if (Application.Current.MainWindow != dlg)
                        dlg.Owner = Application.Current.MainWindow;

                    dialogs.Add(id,dlg);
                    if (dlg.Owner != null)
                        dlg.Show();
                }
                catch (Exception ex)
                {
                    ex.Log();
                }
            });
        }
        /// <summary>
        /// Only the scheduling call is inside this try. The action itself runs later on the
        /// dispatcher, after this method has returned.
        /// </summary>
        public void Dispatch(Action action)
        {
            try
            {
                Application.Current.Dispatcher.InvokeAsync(action);
            }
            catch (Exception e)
            {
                e.Log();
            }
        }
        public void ToastMessage(object caller,string msg,ToastDuration td= ToastDuration.Long)
        {
            if (this.IgnoreNotifications)
                return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (tw != null)
                        tw.Close();
                    // ToastDuration.Short passes 2000 to the ToastWindow, and any other duration
                    // passes 3500.
                    tw = new ToastWindow(td == ToastDuration.Short ? 2000 : 3500);
                    tw.ToastText = msg;
                    if (caller != null)
                        tw.Owner = (Window)caller;
                    else
                      if (Application.Current.MainWindow != tw)
                        tw.Owner = Application.Current.MainWindow;

                    if (tw.Owner != null)
                    {
                        tw.Show();
                        // For a maximized owner, WPF reports Left and Top of the restored
                        // position, so the toast is placed from 0,0 using the owner's actual size
                        // instead.
                        if (tw.Owner.WindowState == WindowState.Maximized)
                            tw.Relocate(0,0,tw.Owner.ActualWidth, tw.Owner.ActualHeight);
                        else
                            tw.Relocate(tw.Owner.Left, tw.Owner.Top,tw.Owner.ActualWidth,tw.Owner.ActualHeight);

                    }
                }
                catch (Exception ex)
                {
                    ex.Log();
                }
            });
        }
        public void ReturnToCaller()
        {
            // On this platform, returning to the caller means shutting down the whole application.
            this.CloseApp();
        }
        public void CloseApp()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    Application.Current.Shutdown();
                }
                catch (Exception ex)
                {
                    ex.Log();
                }
            });
        }
        /// <summary>
        /// Reads the dictionary directly. An id counts as active while it is registered, even if
        /// its window is hidden. The default UNDEFINED only finds a circle started under UNDEFINED,
        /// unlike StopBusyCircle, where UNDEFINED means all.
        /// </summary>
        public bool IsBusyCircleActive(BUSYCIRCLEID id= BUSYCIRCLEID.UNDEFINED)
        {
            if (dialogs.ContainsKey(id))
                return true;

            return false;
        }
        public void StopBusyCircle(BUSYCIRCLEID id = BUSYCIRCLEID.UNDEFINED, bool timeout = false)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // UNDEFINED closes every busy window and always empties the dictionary through
                    // finally, even when closing a window throws.
                    if (id == BUSYCIRCLEID.UNDEFINED)
                    {
                        try
                        {
                            // Walks the entries by position from the end. Nothing is removed
                            // inside the loop; the Clear in finally removes them all at once.
                            for (int i = dialogs.Count - 1; i >= 0; i--)
                            {
                                var w = dialogs.ElementAt(i).Value;
                                // A missing or hidden window is skipped and is only dropped from
                                // the dictionary, while the remaining windows are still closed.
                                if (w == null || !w.IsVisible)
                                    continue;

                                // A running stopwatch keeps the window up until 500 ms have
                                // elapsed. For example, a window started 120 ms ago makes this
                                // thread spin for about 380 ms more before closing it.
                                var s = w.Stopwatch;
                                if (s != null && s.IsRunning)
                                {
                                    do
                                    {

                                    } while (s.ElapsedMilliseconds < 500);
                                }
                                w.Close();
                                w = null;
                            }
                        }
                        finally
                        {
                            this.dialogs.Clear();
                        }

                    }
                    else
                    {
                        // An unregistered id is ignored. A registered id is removed in finally
                        // even when its window is missing, hidden, or fails to close.
                        if (dialogs.ContainsKey(id))
                        {
                            try
                            {
                                var w = dialogs[id];
                                if (w == null || !w.IsVisible)
                                    return;

                                var s = w.Stopwatch;
                                if (s != null && s.IsRunning)
                                {
                                    do
                                    {

                                    } while (s.ElapsedMilliseconds < 500);
                                }
                                w.Close();
                                w = null;

                                // The timeout toast only follows a window that was visible and
                                // then closed; a hidden window returns before this point.
                                if (timeout)
                                {
                                    this.ToastMessage(null, "Timeout - Vorgang konnte nicht erfolgreich abgeschlossen werden.", ToastDuration.Long);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Log();
                            }
                            finally
                            {
                                dialogs?.Remove(id);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    ex.Log();
                }
            });
        }
        /// <summary>
        /// Declared async void, so callers cannot await the user's choice. The answer arrives later
        /// through the AlertNo, AlertYes or AlertOk callbacks of iar.
        /// </summary>
        public async void Alert(string title,string text, bool yesno,ALERTID id, IAlertReceiver iar,object alertparams)
        {
            if (this.IgnoreNotifications)
                return;
            await Application.Current.Dispatcher.InvokeAsync(async() =>
            {
                try
                { 
                    string[] commands;
                    if (yesno)
                    {
                        commands = new string[] { "Nein", "Ja" };
                    }
                    else
                    {
                        commands = new string[] { "Ok" };
                    }
                    // The id-specific buttons replace the default set, but answers are still
                    // mapped by yesno. For example, NstNichtVolstaendig with yesno false maps Ok
                    // at 0 to AlertOk and Überspringen at 1 to AlertYes. With yesno true, the same
                    // buttons map to AlertNo and AlertYes.
                    if (id == ALERTID.NstNichtVolstaendig)
                    {
                        commands = new string[] { "Ok", "Überspringen" };
                    }
                    else if (id == ALERTID.AppConnectToDerDatenbank)
                    {
                        commands = new string[] { "Beibehalten", "Löschen" };
                    }


                    // The result is compared against positions in commands; in the default yes/no
                    // set, Nein is 0 and Ja is 1. Any index other than 0 or 1 triggers no
                    // callback.
                    int index = await TCD.Controls.CustomMessageBox.ShowAsync(title, text, MessageBoxImage.None,0,commands);
                    switch (yesno)
                    {
                        case true:
                            {
                                if (index == 0)
                                {
                                    iar.AlertNo(id, alertparams);
                                }
                                else if (index == 1)
                                {
                                    iar.AlertYes(id, alertparams);
                                }

                                break;
                            }
                        case false:
                            {
                                if (index == 0)
                                {
                                    iar.AlertOk(id, alertparams);
                                }
                                else if (index == 1)
                                {
                                    iar.AlertYes(id, alertparams);
                                }

                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    ex.Log();
                }
            });

        }
        /// <summary>
        /// Only SCFotoWallMenu has a desktop menu here. SCTakeFotoMenu and any unknown name yield
        /// null.
        /// </summary>
        public ISCVisibleMenu GetPlatformDependentMenu(ISCActionMenu parent,string name)
        {
            switch (name)
            {
                case "SCFotoWallMenu":
                    return new SCFotoWallMenu(parent);
                case "SCTakeFotoMenu":
                    return null;
            }
            return null;
        }
        /// <summary>
        /// Returns the chosen file's path as an object. It returns null when picking is cancelled
        /// or throws; the exception is logged.
        /// </summary>
        public async Task<object> OnUpload()
        {
            try
            {
                var fileData = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
                if (fileData == null)
                    return null; // user canceled file picking
                return fileData.FilePath;
            }
            catch (Exception ex)
            {
                ex.Log();
            }
            return null;
        }
        public void RenewTime(BUSYCIRCLEID id)
        {
        }
        
        public bool IsBrowserInstalled()
        {
            return true;
        }
        /// <summary>
        /// Only PRINTVIEW is recognized and yields a new PrintWindow on each call. Any other name
        /// yields null.
        /// </summary>
        public Interfaces.IPlatformAdapters.ISCClosableView GetView(string v)
        {
            if (v == "PRINTVIEW")
            {
                return new PrintWindow();
            }
            return null;
        }

        /// <summary>
        /// Loading and printing are queued on the dispatcher through Dispatch, so this method
        /// returns before the PDF is opened. Load or print errors are only written to the console.
        /// </summary>
        public void PrintDialog(string path)
        {
            this.Dispatch(new Action(() => 
            {
                try
                {
                    PdfDocument pd = new PdfDocument();
                    pd.PrintSettings.DocumentName = "Sketch";
                    pd.LoadFromFile(path);
                    pd.Print();

                }
                catch (Exception e) 
                {
                    Console.WriteLine(e.Message);
                }
            }));
            return;
        }
    }
}
