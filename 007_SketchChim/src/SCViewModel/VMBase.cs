/*
 * Abstract base for the view models: it holds the shared selection, the popup and fullscreen image
 * state and the current diagram view, and it leaves pointer input, record-holder setup, saving and
 * loading to subclasses. The selection properties read and write the inherited Selection object.
 * Property-change events go through the IViewDependency dispatcher; a change of ViewName first
 * switches CurrentView to the view matching currentViewType, then notifies. Records are prepared
 * in two passes around Dbrh.PopLoadType: first every record is initialised, then every record
 * refreshes its reference properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using System.Linq;
using MDPlattformAdapter;
using System.Windows.Input;
using SketchChim.SCProperties;
using LorleVel;
using SketchChim.PlatformAdapter;
using Plugin.FilePicker;
using SketchChim.Menus;
using SketchChim.Records;
using BraneRa;

namespace SketchChim.SCViewModel
{
    public abstract class VMBase:VMViewBase, INotifyPropertyChanged,IFileWatcher,IAlertReceiver
    {
        /// <summary>
        /// Protected for subclasses; it is not assigned here.
        /// </summary>
        protected JsonRecordSaver jrs;

        private ISCMainViewData currentView;
        private object imageFullscreen;

        public abstract string ViewName { get; set; }
        object popupImage;

        /// <summary>
        /// Static, so one value is shared by all view models.
        /// </summary>
        public static bool PageDisappearingAllowed { get; set; }
        bool showPopup;
        protected ControllerSketchChim Ctrl;
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract override void MouseUp(SCPoint point, ISCDrawRecord cR = null, bool leave = false);

        /// <summary>
        /// Reads give null when Selection is null; writes go directly to Selection.
        /// </summary>
        protected ISCDrawRecord clickedRecord
        {
            get
            {
                return Selection?.ClickedRecord;
            }
            set
            {
                Selection.ClickedRecord = value;
            }
        }

        /// <summary>
        /// Setting it first moves the old selection into Selection.PreviouslySelectedRecord, so the
        /// record it replaces is still available.
        /// </summary>
        protected ISCDrawRecord selectedRecord
        {
            get
            {
                return Selection?.SelectedRecord;
            }
            set
            {
                Selection.PreviouslySelectedRecord = Selection.SelectedRecord;
                Selection.SelectedRecord = value;
            }
        }

        private ISCActionMenu selectedMenu
        {
            get
            {
                return Selection?.SelectedMenu;
            }
            set
            {
                Selection.SelectedMenu = value;
            }
        }

        /// <summary>
        /// Raises a change only when the new menu differs from the current one under the !=
        /// operator.
        /// </summary>
        public ISCActionMenu SelectedMenu
        {
            get => selectedMenu;
            set
            {
                if (value != selectedMenu)
                {
                    selectedMenu = value;
                    OnPropertyChanged(nameof(SelectedMenu));
                }
            }
        }
        /// <summary>
        /// Yields the selected menu, or null when none is selected.
        /// </summary>
        protected ISCActionMenu menu
        {
            get
            {
                if (selectedMenu != null && selectedMenu is ISCActionMenu)
                {
                    return selectedMenu;
                }
                return null;
            }
        }
        public ICommand AsImageCommand { get; protected set; }
        public ICommand PrintWindowCommand { get; protected set; }
        public ICommand ShowInfoCommand { get; protected set; }
        public ICommand EnterKeyCommand { get; protected set; }
        public ICommand DeleteCommand { get; protected set; }


        /// <summary>
        /// JsonIgnore keeps it out of JSON serialisation. On a read while unset, it takes the first
        /// view of Dbrh through the setter, so that read also raises a change event.
        /// </summary>
        [JsonIgnore()]
        public ISCMainViewData CurrentView
        {
            get
            {
                if (currentView == null && SketchDataObjekt.Dbrh != null && SketchDataObjekt.Dbrh.Views != null)
                {
                    if (SketchDataObjekt.Dbrh.Views.Count > 0)
                    {
                        CurrentView = SketchDataObjekt.Dbrh.Views[0];
                    }
                }
                return currentView;
            }
            set
            {
                currentView = value;
                OnPropertyChanged(nameof(CurrentView));
            }
        }

        public virtual List<SCFileInfo> FileInfos => null;
        public ObservableCollection<string> ViewModes { get; set; }

        protected ViewType currentViewType { get; set; }

        public object ImageFullscreen
        {
            get => imageFullscreen;
            set
            {
                imageFullscreen = value;
                OnPropertyChanged(nameof(ImageFullscreen));
            }
        }

        public object PopupImage
        {
            get => popupImage;
            set
            {
                popupImage = value;
                OnPropertyChanged(nameof(PopupImage));
            }
        }

        /// <summary>
        /// Also raises "PopupStaysOpen" so that bindings using that name are updated together with
        /// ShowPopup.
        /// </summary>
        public bool ShowPopup
        {
            get => showPopup;
            set
            {
                showPopup = value;
                OnPropertyChanged(nameof(ShowPopup));
                OnPropertyChanged("PopupStaysOpen");
            }
        }

        /// <summary>
        /// Shows alertparams as the popup image and opens the popup.
        /// </summary>
        public void ImageWall(ALERTID id, object alertparams)
        {
            PopupImage = alertparams;
            ShowPopup = true;
        }

        public void ImageDialog(ALERTID id, object alertparams)
        {
            ImageFullscreen = alertparams;
        }

        /// <summary>
        /// Always returns false; no stream is read.
        /// </summary>
        public bool FillFileContainer(Stream file, FILETYPE from = FILETYPE.FROMURL)
        {
            return false;
        }
        public bool GetAssemblyFileStream(string file)
        {
            return false;
        }

        public void NotifyFileArrival(string name)
        {
        }

        /// <summary>
        /// Returns early when there are no subscribers. If no IViewDependency service is
        /// registered, the event is never raised. Exceptions inside the dispatched action are
        /// logged on the dispatcher's side.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            try
            {
                if (PropertyChanged == null)
                {
                    return;
                }

                if (name == nameof(ViewName))
                {
                    DependencyService.Get<IViewDependency>()?.Dispatch(
                        new Action(() =>
                        {
                            try
                            {
                                ChangeViewD(name);
                            }
                            catch (Exception ex)
                            {
                                MhErrorLogger.Instance.Add(ex);
                            }
                        }));
                }
                else
                {
                    DependencyService.Get<IViewDependency>()?.Dispatch(
                    new Action(() =>
                    {
                        try
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs(name));
                        }
                        catch (Exception ex)
                        {
                            MhErrorLogger.Instance.Add(ex);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                MhErrorLogger.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Runs inside the dispatched action: it switches CurrentView to the view of
        /// currentViewType, then raises the event for name.
        /// </summary>
        public void ChangeViewD(string name)
        {
            ChangeView(currentViewType);
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public virtual void Init(ControllerBase cont)
        {
            Ctrl = (ControllerSketchChim)cont;
        }
        /// <summary>
        /// Returns the chosen file's path; it returns null when the picker yields no file or
        /// throws, and a thrown error is logged.
        /// </summary>
        protected async Task<string> OnUpload()
        {
            try
            {
                var upload = await CrossFilePicker.Current.PickFile();
                return upload?.FilePath;
            }
            catch (Exception ex)
            {
                MhErrorLogger.Instance.Add(ex);
            }
            return null;
        }

        public void SetTemplatesList(ITemplatesListView listview)
        {
            VMMain.TemplView?.SetTemplatesListView(listview);
        }

        /// <summary>
        /// Every record runs InitRecord before PopLoadType is called and before any reference
        /// properties are refreshed, so the references are resolved only among records that are
        /// already initialised. A record that fails is logged and skipped, and the rest carry on.
        /// </summary>
        protected virtual void InitAllProperties()
        {
            try
            {
                List<ISCDrawRecord> records = SketchDataObjekt.GetRecordsAsList();
                foreach (ISCDrawRecord b in records)
                {
                    try
                    {
                        b.InitRecord();
                    }
                    catch (Exception ex)
                    {
                        MhErrorLogger.Instance.Add(ex);
                    }
                }
                SketchDataObjekt.Dbrh.PopLoadType();
                // The list is fetched again here rather than reusing records.
                foreach (ISCDrawRecord b in SketchDataObjekt.GetRecordsAsList())
                {
                    try
                    {
                        b.RefreshReferenceProperties();
                    }
                    catch (Exception ex)
                    {
                        MhErrorLogger.Instance.Add(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                MhErrorLogger.Instance.Add(ex);
            }
        }
        public virtual void AlertYes(ALERTID id, object alertparams) { }
        public virtual void AlertNo(ALERTID id, object alertparams) { }
        public virtual void AlertOk(ALERTID id, object alertparams) { }
        public virtual async Task ReceiveFileThread(string file, bool clear = true, FILETYPE from = FILETYPE.FROMURL)
        {
            await Task.CompletedTask;
        }
        public abstract void MouseDown(SCPoint point);
        public abstract void GeneralMouseMove(SCPoint point);
        public abstract void MouseWheel(float delta);
        public abstract void Pinch(float newZoom);
        public virtual async Task AsyncButtonFunction(SCProperty dataContext)
        {
            await Task.CompletedTask;
        }
        /// <summary>
        /// Clears the prepared object and all records, then points CurrentView back at the first
        /// view if any views exist.
        /// </summary>
        public virtual void Reset()
        {
            SketchDataObjekt.Dbrh.SetPreparedObjekt(null);
            SketchDataObjekt.Dbrh.ClearRecords();
            if (SketchDataObjekt.Dbrh?.Views?.Count > 0)
            {
                CurrentView = SketchDataObjekt.Dbrh.Views[0];
            }
        }
        /// <summary>
        /// Does nothing when Dbrh is unset; otherwise it detaches the record holder and clears
        /// ViewName.
        /// </summary>
        public virtual void OnClose()
        {
            if (SketchDataObjekt.Dbrh == null)
            {
                return;
            }
            SketchDataObjekt.Dbrh.RecordHolder = null;
            ViewName = null;
        }
        public abstract void SetRecordHolder();
        /// <summary>
        /// Picks the first view whose ViewType equals vt, or null if none matches, and hands it the
        /// main templates view.
        /// </summary>
        public virtual void ChangeView(ViewType vt)
        {
            CurrentView = SketchDataObjekt.Dbrh.Views?.FirstOrDefault(x => x.ViewType.Equals(vt));
            CurrentView?.SetTemplatesView(VMMain.TemplView);
        }
        public abstract void SaveToFile();
        public abstract void LoadFromFile(string file = null);
    }
}
