/*
 * Models one menu cell: its name, parent, enabled state, colors and two images loaded
 * asynchronously, an icon and a background, exposed through property-change notifications for
 * binding. Setting IsEnabled swaps the text and background colors and starts loading the
 * background picture that BackgroundType picks from resources. The image receivers are handed this
 * object and a property name, and NotifyFileArrival uses such a name to flag the matching image as
 * loaded and announce it. Change events and refreshes are routed through the registered
 * IViewDependency Dispatch, while the color setters first hop through the Forms main-thread
 * dispatcher. SetTemplatesView pushes the view data down through InnerMenus recursively.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CloudLibrary;
using Xamarin.Forms;
using BraneRa;
using SketchChim.Annotations;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables.Images;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Color;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
    /// <summary>
    /// basic class of templates menus
    /// </summary>
    public class SCBaseMenu : ISCVisibleMenu, ISCMenusHolder, INotifyPropertyChanged, IFileWatcher
    {
        #region members

        /// <summary>
        /// Nullable; both BackgroundType and the IsEnabled setter treat null like false. Starts as
        /// true.
        /// </summary>
        private bool? isEnabled = true;

        private bool deselectAfterSelect;
        private bool textEnabled;

        /// <summary>
        /// These defaults equal the pair the IsEnabled setter assigns for the enabled state.
        /// </summary>
        private SCColor textColor = new SCColor("#FF000000");
        private SCColor backgroundColor = new SCColor("#00000000");
        private Color myColor;

        /// <summary>
        /// Both receivers are only created by the parameterized constructor, so after the JSON
        /// constructor they stay null; IsEnabled, Image and BackgroundImage guard them with ?.
        /// </summary>
        private readonly ImageFileReceiver background;
        private readonly ImageFileReceiver image;

        /// <summary>
        /// menuView is stored by InitForView, while tv is set by SetTemplatesView and is the one
        /// Refresh uses.
        /// </summary>
        protected ISCMenuViewData menuView;
        protected SCMenuViewData tv { get; set; }


        protected object loadedFile;

        #endregion

        /// <summary>
        /// empty constructor for json
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public SCBaseMenu()
        {

        }

        /// <summary>
        /// TypeInfo is only filled when the parent is an ISCDummyRecord and stays null otherwise.
        /// The icon load starts here when File is not null, but the background is not loaded until
        /// the IsEnabled setter runs.
        /// </summary>
        public SCBaseMenu(ISCActionMenu parent, string Name, SCFileInfo File)
        {
            Parent = parent;
            this.Name = Name;
            ImageFileInfo = File;
            if (parent is ISCDummyRecord dum)
            {
                TypeInfo = dum.GetPropInfoType();
            }
            background = new ImageFileReceiver(null, null);
            image = new ImageFileReceiver(32,32);
            if (File != null)
            {
                SetImage(DependencyService.Get<ISCPlatformAdapter>().FileHelper);
            }
        }

        #region properties

        public event PropertyChangedEventHandler PropertyChanged;
        public string Name { get; set; }

        public bool BackgroundLoaded { get; set; }
        public bool ImageLoaded { get; set; }


        /// <summary>
        /// a bool indicating if the menu will be enabled
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool? IsEnabled
        {
            get => isEnabled;
            set
            {
                // Also runs when the value is unchanged but the background receiver reports Loaded
                // as false, so assigning true to a fresh menu whose isEnabled is already true
                // still starts the background load. With no receiver, null == false is false and
                // only a real change gets through.
                if (isEnabled != value || (background?.Loaded == false))
                {
                    isEnabled = value;
                    // Null and false both take the disabled branch.
                    if (value != null && (bool)value)
                    {
                        TextColor = new SCColor("#FF000000");
                        BackgroundColor = new SCColor("#00000000");
                    }
                    else
                    {
                        TextColor = new SCColor("#FF666666");
                        BackgroundColor = new SCColor("#77777777");
                    }

                    // The connected cloud is fetched anew on every pass and handed to the loader.
                    var cloud = SketchDataObjekt.GetConnectedCloud();

                    // BackgroundType is read after isEnabled was assigned, so it reflects the new
                    // value: setting false yields STANDARDUNAVAILABLE and so
                    // templateunavailablebackground.png from resources.
                    background?.StartLoadFileAsync(DependencyService.Get<ISCPlatformAdapter>().FileHelper, this,
                        nameof(BackgroundImage), new List<SCFileInfo> { ChangeBackgroundType(BackgroundType) }, cloud);

                    // Raised right after the load is started, not after it finishes;
                    // BackgroundImage is announced separately once the file arrives.
                    OnPropertyChanged(nameof(IsEnabled));
                }

            }
        }

        /// <summary>
        /// a boolean indicating if the text will be enabled in a menu. For touch-platforms it must be false, 
        /// else the tap-location will conflict with the menu-text.
        /// </summary> 
        public bool TextEnabled
        {
            get => textEnabled;
            set
            {
                if (textEnabled != value)
                {
                    textEnabled = value;
                    OnPropertyChanged(nameof(TextEnabled));
                }
            }
        }


        /// <summary>
        /// This bool indicates, that this menu
        /// will deselect the holding Subset-Menu upon
        /// selecting it.
        /// </summary>
        public bool DeselectAfterSelect
        {
            get => deselectAfterSelect;
            set
            {
                if (deselectAfterSelect != value)
                {
                    deselectAfterSelect = value;
                    OnPropertyChanged(nameof(DeselectAfterSelect));
                }
            }
        }

        /// <summary>
        /// Determines the background-file that will be loaded for this template cell
        /// </summary>
        public virtual BACKGROUNDTYPE BackgroundType
        {
            // Virtual so derived menus can return other types such as INFO; here only true gives
            // STANDARD, while false or null give STANDARDUNAVAILABLE.
            get
            {
                if (IsEnabled != null)
                {
                    if (IsEnabled.Value) return BACKGROUNDTYPE.STANDARD;
                }

                return BACKGROUNDTYPE.STANDARDUNAVAILABLE;
            }
        }


        public SCColor TextColor
        {
            get => textColor;
            set
            {
                try
                {
                    if (textColor != value)
                    {
                        // The comparison happens on the caller's thread but the assignment is
                        // deferred to the main thread, so the getter returns the old color until
                        // then and two quick sets both compare against that old value.
                        // OnPropertyChanged then dispatches once more through IViewDependency.
                        Application.Current.Dispatcher.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                textColor = value;
                                OnPropertyChanged(nameof(TextColor));
                            }
                            catch (Exception ex)
                            {
                                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                            }
                        });
                    }
                }
                catch (Exception exception)
                {
                    // Catches failures while scheduling, such as the dispatcher call itself
                    // throwing; errors inside the queued action are logged by the inner catch.
                    SingletonProvider<MhErrorLogger>.Instance.Add(exception, MhLogEntry.MessageStatus.Error);
                }


            }
        }

        /// <summary>
        /// Same deferred-assignment pattern as TextColor.
        /// </summary>
        public SCColor BackgroundColor
        {
            get => backgroundColor;
            set
            {
                try
                {
                    if (backgroundColor != value)
                    {
                        Application.Current.Dispatcher.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                backgroundColor = value;
                                OnPropertyChanged(nameof(BackgroundColor));
                            }
                            catch (Exception ex)
                            {
                                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                            }
                        });
                    }
                }
                catch (Exception exception)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(exception, MhLogEntry.MessageStatus.Error);
                }


            }
        }

        public SCFileInfo ImageFileInfo { get; set; }

        public virtual List<ISCVisibleMenu> InnerMenus { get; set; }

        public ISCActionMenu Parent { get; }

        /// <summary>
        /// Returns whatever the receiver currently holds, or null when there is no receiver.
        /// </summary>
        public object Image => image?.File;

        public StaticPropInfo? TypeInfo { get; }

        public Color MyColor
        {
            get => myColor;
            set
            {
                if (myColor != value)
                {
                    myColor = value;
                    OnPropertyChanged(nameof(MyColor));
                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public object BackgroundImage => background?.File;
        /// <summary>
        /// Background files always come from resources, never from the cloud or a local path.
        /// </summary>
        SCFileInfo ChangeBackgroundType(BACKGROUNDTYPE btype)
        {
            return new SCFileInfo(FILETYPE.FROMRESOURCES, GetFileToType(btype));
        }
        /// <summary>
        /// Any enum value without its own case falls through to the unavailable background.
        /// </summary>
        static string GetFileToType(BACKGROUNDTYPE btype)
        {
            switch (btype)
            {
                case BACKGROUNDTYPE.INFO:
                    return "infobox.png";
                case BACKGROUNDTYPE.STANDARD:
                    return "templatebackground.png";
                default:
                case BACKGROUNDTYPE.STANDARDUNAVAILABLE:
                    return "templateunavailablebackground.png";
            }
        }

        #endregion

        /// <summary>
        /// Exceptions thrown by subscribers are logged and swallowed, so one failing handler does
        /// not propagate into the dispatcher.
        /// </summary>
        void DispatchPropertyChanged(string name)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        /// <summary>
        /// Does nothing until SetTemplatesView has supplied a view.
        /// </summary>
        protected virtual void Refresh()
        {
            try
            {
                tv?.ReloadAndRepaint();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        #region methods

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged(string name)
        {
            try
            {
                // If no IViewDependency is registered, no event is raised at all and nothing is
                // logged.
                DependencyService.Get<IViewDependency>()?.Dispatch(() => { DispatchPropertyChanged(name); });
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        /// <summary>
        /// initializes the passed <see cref="ISCVisibleMenu"/> for the passed <see cref="ISCMenuViewData"/>
        /// </summary>
        public void InitForView(ISCMenuViewData tlv)
        {
            // Only stores the view data; unlike SetTemplatesView it does not pass it on to
            // InnerMenus.
            menuView = tlv;
        }
        /// <summary>
        /// sets the <see cref="SCBaseMenu.isEnabled"/> - variable to true
        /// </summary>
        /// <returns></returns>
        public virtual bool IsExecutable()
        {
            // Has the side effect of enabling the menu, which switches colors and may start a
            // background load through the setter.
            IsEnabled = true;
            return true;
        }
        /// <summary>
        /// Notifies the menu of a finished run of <see cref="IFileReceiver"/> for the lower drawable cell.
        /// This is needed if the drawable has inner drawables.
        /// </summary>
        /// <param name="name"></param>
        public void NotifyFileArrival(string name)
        {
            // The names are matched against nameof strings, so they must equal the names given to
            // StartLoadFileAsync; any other name only raises the change event.
            if (name == nameof(BackgroundImage))
            {
                BackgroundLoaded = true;
            }
            if (name == nameof(Image))
            {
                ImageLoaded = true;
            }
            OnPropertyChanged(name);
        }

        /// <summary>
        /// Gets the first <see cref="ISCMInfoText"/> of the inner menus
        /// </summary>
        /// <returns></returns>
        public ISCMInfoText GetInfo() => InnerMenus?.OfType<ISCMInfoText>()?.FirstOrDefault();

        /// <summary>
        /// sets the <see cref="SCMenuViewData"/> - property
        /// </summary>
        /// <param name="tv"></param>
        public virtual void SetTemplatesView(SCMenuViewData tv)
        {
            // The own view is set before the children, depth first through each inner menu's own
            // override.
            this.tv = tv;
            if (InnerMenus != null)
            {
                foreach (var im in InnerMenus)
                {
                    im.SetTemplatesView(tv);
                }
            }
        }

        public void DispatchRefresh()
        {
            try
            {
                // Refresh itself runs inside the dispatched action; only exceptions raised while
                // dispatching are caught here.
                DependencyService.Get<IViewDependency>()?.Dispatch(() => { Refresh(); });
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }

        public virtual void GotClicked()
        {

        }
        /// <summary>
        /// The flag passes straight to TextEnabled, whose setter raises a change only on a real
        /// difference.
        /// </summary>
        public void EnableText(bool templatesBig)
        {
            TextEnabled = templatesBig;
        }


        public void SetImage(ISCFileHelper helper)
        {
            // Uses the current ImageFileInfo, so it can be called again after that property
            // changes to reload the icon.
            image.StartLoadFileAsync(helper, this, nameof(Image), new List<SCFileInfo> { ImageFileInfo }, SketchDataObjekt.GetConnectedCloud());
        }
        #endregion
    }
}
