/*
 * Drives the main sketch page: it ties the XAML template list, the property lists, the Skia canvas
 * and the toolbar buttons to the view model, and sends every user action on to that model. Touch
 * events are turned into pixel points and passed to the model one at a time, under a shared lock,
 * mostly on thread-pool tasks. Menu choices from the template list and from canvas clicks both go
 * through SCMenuEventParams, whose goTo value picks the next menu and may end the current paint
 * operation. The constructor starts a loop that asks for a canvas redraw about every 100 ms until
 * Close cancels it. Each handler logs its exceptions instead of letting them reach the UI.
 */
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Color;
using SketchChim.SCViewData;
using LorleVel;
using SketchChim.Records;
using SketchChim.SCViewModel;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using TouchTracking;
using SketchChim.Pages;
using SketchChim.Pages.XAMLResources;
using SketchChim.SCProperties.Appearances;
using System.Threading.Tasks;
using Color = Xamarin.Forms.Color;
using BraneRa;

namespace SketchChim
{
    public partial class MainPage : ContentPage, ISCViewPaintedPropBase, IDataTemplatePage
    {
        /// <summary>
        /// Looked up again on each access from the BindingContext, so every use needs
        /// BindingContext to be a SketchDataObjekt; with no BindingContext it yields null.
        /// </summary>
        private VMMain vm => ((SketchDataObjekt)BindingContext)?.VMmain;
        private readonly ControllerSketchChim csc;
        /// <summary>
        /// Fallback value for SelectedTemplate, used when the list has no record selection.
        /// </summary>
        private ISCRecordTemplate selectedTemplate = null;
        public ISCRecordTemplate SelectedTemplate 
        { 
            // The list selection wins when it is a record template; when nothing is selected, or
            // the selection is a menu entry, the stored field is returned instead.
            get 
            { 
                try
                {
                    if(templates?.SelectedItem == null || templates?.SelectedItem is ISCVisibleMenu)
                    {
                        return selectedTemplate;
                    }
                    return (ISCRecordTemplate)templates?.SelectedItem;
                }
                catch (Exception e)
                {
                    // An exception here is logged and the getter reports no template.
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR); 
                    return null; 
                }
            }
            set
            {
                // Writes both the field and the list selection so the two agree; assigning null
                // also clears the highlight in the list.
                selectedTemplate = value;
                if(templates != null)
                {
                    templates.SelectedItem = value;
                }
            }
        }
        
        /// <summary>
        /// Set on Pressed and cleared on Released, so a release only reaches the view model after a
        /// press on the canvas; read and written only inside mouselock.
        /// </summary>
        bool skiaMouseDown;
        /// <summary>
        /// Touch handlers run on thread-pool tasks; this lock makes sure press, move, release,
        /// pinch and rotate reach the view model one at a time.
        /// </summary>
        object mouselock = new object();
        /// <summary>
        /// Records which of the two widths the template column currently has; only
        /// SwitchTemplateSize flips it.
        /// </summary>
        private bool TemplatesBig = false;
        /// <summary>
        /// Stops the constructor's redraw loop; Close cancels it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Like the other warning and save buttons, this only forwards to the view model and logs
        /// any failure.
        /// </summary>
        void NoInternetWarning_Clicked(object sender, EventArgs e)
        {
            try
            {
                vm?.ShowNoInternetWarning();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        void NotLoggedInWarning_Clicked(object sender, EventArgs e)
        {
            try
            {
                vm.ShowNotLoggedInWarning();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        void SaveLocal_Clicked(object sender, EventArgs e)
        {
            try
            {
                vm.SaveLocal();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
        /// <summary>
        /// The await is inside the try, so a failure in the asynchronous connect is logged here and
        /// does not escape the async void handler.
        /// </summary>
        async void ConnectDropbox(object sender, EventArgs e)
        {
            try
            {
                await vm?.ConnectDropbox();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// Runs when the template list selection changes, including when it is set to null; a null
        /// selection skips everything except the finally block.
        /// </summary>
        private async void Templates_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                ListView parent = (ListView) sender;
                ISCVisibleMenu menu = (ISCVisibleMenu) e.SelectedItem;
                if (menu?.IsEnabled == true)
                {
                    // The current menu is captured before switching so the view model can see what
                    // was selected before.
                    SCMenuEventParams scmep = new SCMenuEventParams()
                    {
                        PreviousSelected = vm.SelectedMenu,
                    };
                    // Only action menus become the selected menu and run SelectMenu, which fills
                    // scmep.goTo.
                    if (menu is ISCActionMenu selected_menu)
                    {
                        vm.SelectedMenu = selected_menu; 
                        await vm.SelectMenu(scmep);
                    }

                    // DO_NOTHING keeps the current menu and the list selection unchanged.
                    if(scmep.goTo != SCViewData.MENUSWITCHER.DO_NOTHING)
                    { 
                        // Going to the top menu or to the first menu of the view ends the running
                        // paint operation before the menu changes.
                        if (scmep.goTo == SCViewData.MENUSWITCHER.UPMOST || scmep.goTo == SCViewData.MENUSWITCHER.FIRST_FROM_VIEW)
                        {
                            FinishPaint();
                        }
                        vm.SelectNextMenu(scmep.goTo);
                        // Clearing the selection lets the same entry be tapped again, because
                        // ItemSelected only fires when the selection changes.
                        if (menu.DeselectAfterSelect)
                        {
                            parent.SelectedItem = null;
                        }
                    }
                }
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
            finally
            {
                // Runs however the selection ended: IsExecutable is checked again for each inner
                // menu of the current menu, and a redraw is flagged.
                try
                {
                    vm?.SelectedMenu?.InnerMenus?.ForEach(x => x.IsExecutable());
                    SketchDataObjekt.Dbrh.Redraw = true;
                }
                catch(Exception x)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                }
            }
        }

        /// <summary>
        /// Can be called from touch handlers on thread-pool threads, so the list refresh and
        /// StopPaint are posted to the main thread. EndRefresh and clearing SelectedTemplate happen
        /// only when StopPaint returns true. Every call in this page uses the default UPMOST.
        /// </summary>
        private void FinishPaint(SCViewData.MENUSWITCHER switcher = SCViewData.MENUSWITCHER.UPMOST)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        templates.BeginRefresh();
                        if (vm.StopPaint(switcher))
                        {
                            SelectedTemplate = null;
                            templates.EndRefresh();
                        }
                    }
                    catch (Exception e)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
                    }
                });
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// Toggles the template column (column 1) between a fixed 40 units and Auto width; column 3
        /// is set to one star either way. For example, the first call with TemplatesBig false sets
        /// column 1 to Auto and TemplatesBig to true, and the next call sets it back to 40.
        /// </summary>
        private void SwitchTemplateSize()
        {
            try
            {
                if (TemplatesBig)
                {
                    GView.ColumnDefinitions[1].Width = new GridLength(40, GridUnitType.Absolute);
                    GView.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    TemplatesBig = false;
                }
                else
                {
                    GView.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    GView.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                    TemplatesBig = true;
                }
                // The view model gets the new state before the page is measured again and the list
                // is repainted.
                vm.SetTemplatesBig(TemplatesBig);
                InvalidateMeasure();
                templates.Repaint();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// The order of steps matters: InitializeComponent creates the named controls used below.
        /// If it fails, the error is logged and construction goes on. If anything later throws,
        /// including the controller cast, the outer catch logs it and skips the rest of the setup.
        /// </summary>
        public MainPage(ControllerBase controller)
        {
            try
            {
                try
                {
                    InitializeComponent();
                }
                catch(Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
                }
                VMSkiaBase.InLoad = true;
                csc = (ControllerSketchChim) controller;
                // The platform adapter prepares the Skia canvas before the view model receives
                // this view.
                DependencyService.Get<ISCPlatformAdapter>().InitSkia(skia);
                // The view, the record holder and the template list are handed to the view model
                // before LoadFromFile runs.
                vm.SetView(this);
                vm.SetRecordHolder();
                vm.SetTemplatesList(templates);
                data.ItemSelected += (s, e) => //Use Entry as Keyboardtrigger
                {
                    // Finds the cell whose BindingContext is the selected property and looks
                    // inside it for the child named "Focusable"; when there is no such cell or
                    // child, nothing is focused.
                    object obj = (data.TemplatedItems.FirstOrDefault(x => x.BindingContext == data.SelectedItem) as ViewCell)?.FindByName("Focusable");
                    if (obj is Entry entry)
                    {
                        entry.Focus();
                    }

                    if (obj is Picker picker)
                    {
                        picker.Focus();
                    }
                };
                btnCenter.Clicked += (s, e) =>
                {
                    try
                    {
                        // Center is called with null, and the redraw flag is set because the view
                        // has to be drawn again.
                        vm.Center(null);
                        SketchDataObjekt.Dbrh.Redraw = true;
                    }
                    catch(Exception x)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                    }
                };


                btnSave.Clicked += (s, e) =>
                {
                    try
                    {
                        vm.SaveToFile();
                    }
                    catch(Exception x)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                    }
                };

                // Both sizer buttons flip the same state, so either one toggles the template
                // width.
                btnLeftSizer.Clicked += (s, e) =>
                {
                    SwitchTemplateSize();
                };

                btnRightSizer.Clicked += (s, e) =>
                {
                    SwitchTemplateSize();
                };

                vm.LoadFromFile();
                // The template list shows the static TemplView collection; the two property lists
                // bind to this view model's PropView and PermPropView.
                templates.ItemsSource = VMMain.TemplView.Templates;
                data.ItemsSource = vm.PropView.Properties;
                BindableLayout.SetItemsSource(secondary, vm.PermPropView.Properties);

                cancellationTokenSource = new CancellationTokenSource();
                // Runs about every 100 ms on the thread pool. While BoundingBoxCounter is below
                // MaxTries it flags a redraw and recalculates bounding boxes. Every pass asks for
                // a canvas invalidation through the dispatcher. Errors are logged and the loop
                // keeps going. Cancellation is checked only at the top, so the loop ends within
                // about one delay after Close.
                Task.Run(async () =>
                {
                    while(!cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        try
                        {
                            if (SCBasePaintedViewData.BoundingBoxCounter < SCBasePaintedViewData.MaxTries)
                            {
                                SketchDataObjekt.Dbrh.Redraw = true;
                                VMMain.CalcBoundingBoxes(vm.paintedView);
                            }
                            DependencyService.Get<IViewDependency>().Dispatch(() =>
                            {
                                skia?.InvalidateSurface();
                            });
                            // Writes a timestamp with milliseconds on every pass.
                            Console.WriteLine($"{DateTime.Now.ToString()} {DateTime.Now.Millisecond.ToString()}");
                        }
                        catch(Exception x)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                        }
                        await Task.Delay(100);
                    }
                });
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// The first paint only records the canvas height as Startsize and draws nothing. Later
        /// paints set SizeFactor to width divided by Startsize, then divided by dpi: with Startsize
        /// 1000, width 2000 and dpi 2, the factor is 1.0.
        /// </summary>
        void OnPaintMainView(object sender, SKPaintSurfaceEventArgs e)
        {
            try
            {
                SKSurface surface = e.Surface;
                var ps = DependencyService.Get<ISCPlatformAdapter>();

                if (ps.Startsize == null)
                {
                    ps.Startsize = e.Info.Height;
                    return;
                }

                var dpi = DependencyService.Get<ISCPlatformAdapter>().GetDpi();
                if (ps.Startsize != null)
                {
                    ps.SizeFactor = (e.Info.Width / (float)(ps.Startsize)) / dpi;
                }
                // The canvas rectangle is stored statically before the view model paints.
                VMSkiaBase.CanvasSize = e.Info.Rect;

                vm.OnSkiaPaint(surface, e.Info.Width, e.Info.Height);
                
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
        /// <summary>
        /// The button's BindingContext must be an SCProperty. Color properties open a picker that
        /// starts at the current color, and the picked color is stored back as a new hex SCColor.
        /// All other properties go to the view model's ButtonFunction.
        /// </summary>
        public async void Button_Click(object sender, EventArgs e)
        {
            try
            {
                SCProperty calling_prop = (SCProperty)((Button)sender).BindingContext;
            
                if(calling_prop is SCColorProperty)
                {
                    Color result = await Amporis.Xamarin.Forms.ColorPicker.ColorPickerDialog.Show(this.GView, "Farbauswahl", Color.FromHex(((SCColor)(calling_prop.Value)).GetColor()));
                    calling_prop.Value = new SCColor(result.ToHex());
                }
                else if(!(calling_prop is SCColorProperty))
                {
                    await vm.ButtonFunction(calling_prop);
                }
            
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// A selection change only repaints the main canvas.
        /// </summary>
        private void View_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                skia?.InvalidateSurface();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
        void OnTouching(object sender,  SKTouchEventArgs e)
        {
            try
            {
                e.Handled = false; //Needed to handle GestureRecognition
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// Sizes the canvas from the first ISCAPropertyCanvas appearance of the bound property; a
        /// property without one throws, and the error is logged. The canvas is also stored under
        /// the property name in the adapter's PropertySurfaces, replacing any earlier entry on each
        /// paint.
        /// </summary>
        public void OnPaintPropView(object sender, SKPaintSurfaceEventArgs e)
        {
            try
            {
                ((SKCanvasView)sender).WidthRequest = ((SCProperty)((SKCanvasView)sender).BindingContext).Appearances.OfType<ISCAPropertyCanvas>().First().GetSize().Width;
                ((SKCanvasView)sender).HeightRequest = ((SCProperty)((SKCanvasView)sender).BindingContext).Appearances.OfType<ISCAPropertyCanvas>().First().GetSize().Height;
                ((XamarinSkiaHelper)(DependencyService.Get<ISCPlatformAdapter>())).PropertySurfaces[((SCProperty)((SKCanvasView)sender).BindingContext).Name.ToString()] = (SKCanvasView)sender;
            
            
                SKSurface surface = e.Surface;
                var dpi = DependencyService.Get<ISCPlatformAdapter>().GetDpi();
                // Scaling by dpi lets the view model draw in device-independent units; dpi is also
                // passed on for its own calculations.
                e.Surface.Canvas.Scale(dpi);
                vm.OnPropertySkiaPaint((SCProperty)((SKCanvasView)sender).BindingContext, surface, e.Info.Width, e.Info.Height, dpi);
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// Multiplies both coordinates by the platform dpi: the point (10, 20) with dpi 2.5 becomes
        /// (25, 50). Returns null if getting the dpi fails.
        /// </summary>
        public static SCPoint ConvertToPixel(Point pt)
        {
            try
            {
                var dpi = DependencyService.Get<ISCPlatformAdapter>().GetDpi();
                return new SCPoint((float)(dpi * pt.X), (float)(dpi * pt.Y));
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                return null;
            }
        }
        /// <summary>
        /// Converts the touch location to pixels and handles it by touch type. Pressed, Moved,
        /// Released, Scaled and Rotated run on a thread-pool task under mouselock and are awaited;
        /// Cancelled takes the lock on the calling thread. Any other type does nothing except clear
        /// the template selection at the end.
        /// </summary>
        async void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            try
            {
                Console.WriteLine("TouchEffect1");
                Point pt = new Point(args.Location.X, args.Location.Y);
                SCPoint skp = ConvertToPixel(pt);
                switch (args.Type)
                {
                    case TouchActionType.Pressed:

                        try
                        {
                            await Task.Run(() =>
                            {
                                Console.WriteLine("MouseDownStart");
                                lock (mouselock)
                                {
                                    try
                                    {
                                        Console.WriteLine("TouchEffect2");
                                        // Any popup is hidden and the press is recorded before the
                                        // view model sees the click.
                                        vm.ShowPopup = false;
                                        skiaMouseDown = true;
                                        SCMenuEventParams scmep = new SCMenuEventParams();
                                        // With an active menu the click goes to the menu first,
                                        // and the goTo it sets can switch to another menu.
                                        if (vm.SelectedMenu != null)
                                        {
                                            // The previous menu is read from VMViewBase.Selection,
                                            // not from vm.SelectedMenu.
                                            scmep.PreviousSelected = VMViewBase.Selection.SelectedMenu;
                                            vm.ClickWithActiveMenu(skp, scmep);
                                            if(scmep.goTo != SCViewData.MENUSWITCHER.DO_NOTHING)
                                            {
                                                vm.SelectNextMenu(scmep.goTo); //SwitchToNextMenu() from ClickWithActiveMenu with Parameter
                                                Console.WriteLine("TouchEffect5");
                                            }
                                        }
                                        // SelectedMenu is read again after any menu switch; a
                                        // plain MouseDown follows when no menu is active or when
                                        // the menu left the click unhandled.
                                        if (vm.SelectedMenu == null || !scmep.Handled)
                                        {
                                            vm?.MouseDown(skp);
                                        }
                                    }
                                    catch (Exception x)
                                    {
                                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                                    }
                                }
                                Console.WriteLine("MouseDownEnd");
                            });
                        }
                        catch (Exception x)
                        {
                            // Errors inside the task are logged within the lock; anything that
                            // reaches here also ends the paint operation.
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                            Console.WriteLine("TouchEffect3");
                            FinishPaint();
                        }

                        break;

                    case TouchActionType.Moved:
                        try
                        {
                            await Task.Run(() =>
                            {
                                lock (mouselock)
                                {
                                    try
                                    {
                                        // A true result from MouseMove ends the paint operation.
                                        if (vm.MouseMove(skp))
                                        {
                                            FinishPaint();
                                        }
                                    }
                                    catch (Exception x)
                                    {
                                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                                    }
                                }
                            });
                        }
                        catch (Exception x)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                        }
                        break;

                    case TouchActionType.Released:
                        try
                        {
                            await Task.Run(() =>
                            {
                                Console.WriteLine("MouseUpStart");
                                lock (mouselock)
                                {
                                    try
                                    {
                                        // Releases with no recorded press do nothing except reset
                                        // the flag.
                                        if (skiaMouseDown)
                                        {
                                            // Only a menu with a parent receives the release;
                                            // otherwise the view model gets a plain MouseUp.
                                            if (vm.SelectedMenu != null && vm.SelectedMenu.Parent != null)
                                            {
                                                SCMenuEventParams scmep = new SCMenuEventParams();
                                                vm.MouseUpWithActiveMenu(skp, scmep);
                                                Console.WriteLine("TouchEffect13");
                                                if(scmep.goTo != SCViewData.MENUSWITCHER.DO_NOTHING)
                                                {
                                                    FinishPaint();
                                                }
                                                else
                                                {
                                                    // Leaves the task before skiaMouseDown is reset, so
                                                    // the press stays recorded.
                                                    return;
                                                }
                                            } 
                                            else
                                            {
                                                vm.MouseUp(skp);
                                            }
                                        }
                                        skiaMouseDown = false;
                                    }
                                    catch (Exception x)
                                    {
                                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                                    }
                                }
                                Console.WriteLine("MouseUpEnd");
                            });
                        }
                        catch (Exception x)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                        }
                        break;

                    case TouchActionType.Cancelled:
                        try
                        {
                            lock (mouselock)
                            {
                                if (skiaMouseDown)
                                {
                                    // The cancelled touch becomes a MouseUp with null and true;
                                    // this runs on the event thread, not on a task.
                                    vm.MouseUp(skp, null, true);
                                }
                            }
                        }
                        catch (Exception x)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                        }
                        break;

                    case TouchActionType.Scaled:
                        try
                        {
                            await Task.Run(() =>
                            {
                                lock (mouselock)
                                {
                                    try
                                    {
                                        // The pinch value from the gesture goes straight to the
                                        // view model.
                                        vm.Pinch(args.Value);
                                    }
                                    catch (Exception x)
                                    {
                                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                                    }
                                }
                            });
                        }
                        catch (Exception x)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                        }
                        break;
                    case TouchActionType.Rotated:
                        try
                        {
                            await Task.Run(() =>
                            {
                                lock (mouselock)
                                {
                                    try
                                    {
                                        // Rotation is skipped while it is fixed; otherwise the
                                        // gesture angle is passed with its sign reversed.
                                        if (!vm.RotationFixated())
                                        {
                                            vm.GlobalRotation(-args.Value, false);
                                        }
                                    }
                                    catch (Exception x)
                                    {
                                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                                    }
                                }
                            });
                        }
                        catch (Exception x)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                        }
                        break;
                }
                // Clearing the list selection after each touch raises ItemSelected with null,
                // which re-checks the menus and flags a redraw.
                templates.SelectedItem = null;
            }
            catch (Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                if(skia != null)
                {
                    // The canvas's own touch events are turned off; touches reach this page
                    // through OnTouchEffectAction.
                    skia.EnableTouchEvents = false;
                }
                base.OnDisappearing();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if(skia != null)
                {
                    skia.EnableTouchEvents = false;
                }
                // The page must not disappear while shown; StartFullscreen and StopFullscreen
                // allow it again before they navigate away.
                VMBase.PageDisappearingAllowed = false;
                // The redraw flag is posted to the main thread and is skipped while Dbrh is null.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (SketchDataObjekt.Dbrh != null)
                        {
                            SketchDataObjekt.Dbrh.Redraw = true;
                        }
                    }
                    catch(Exception x)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
                    }
                });
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
        
        /// <summary>
        /// Reports a fixed 800 by 600, whatever the page's real size.
        /// </summary>
        public SCSize Size { get { return new SCSize(800, 600); } }

        /// <summary>
        /// Maps the interface's Title to the page's own Title.
        /// </summary>
        string ISCViewBase.Title { get { return Title; } }

        public void StartFullscreen()
        {
            try
            {
                VMBase.PageDisappearingAllowed = true;
                // The controller is asked to handle the TESTER view type; nothing happens when the
                // controller is null.
                csc?.HandleAction(ConstSCViewType.TESTER, null);
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public void StopFullscreen()
        {
            try
            {
                VMBase.PageDisappearingAllowed = true;
                // PopAsync is not awaited, so this returns before the navigation finishes.
                Navigation.PopAsync();
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
        /// <summary>
        /// This and the following interface members have no effect on this page; ShowDlg always
        /// reports true.
        /// </summary>
        public void SetCanvas(SCProperty scp)
        {
        }

        public void Show()
        {
        }

        public bool ShowDlg()
        {
            return true;
        }

        public void ShowForResult(Object context, int request)
        {
        }

        public void Dispose()
        {
        }

        public void Close()
        {
            try
            {
                // The redraw loop is cancelled before the controller removes the SKETCH page.
                cancellationTokenSource?.Cancel();
                csc?.PopPage(ConstSCViewType.SKETCH);
            }
            catch(Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
        public void VisualElement_OnFocused(object viewcell, FocusEventArgs e)
        {
            try
            {
                // Finds the templated cell of the property list that is the focused cell; when no
                // cell matches, scp is null and nothing happens.
                SCProperty scp = (SCProperty)((ViewCell)data.TemplatedItems.FirstOrDefault(x => x.Equals(viewcell)))?.BindingContext;
                if (scp is SCPicker)
                {
                    vm.ChangePickerChosenFrom((SCPicker)scp);
                }
            }
            catch (Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public void VisualElement_OnUnfocused(object viewcell, FocusEventArgs e)
        {
            try
            {
                // The same lookup as on focus; a picker is updated again when it loses focus, and
                // its background turns green once it has a chosen value.
                SCPicker scp = (SCProperty)((ViewCell)data.TemplatedItems.FirstOrDefault(x => x.Equals(viewcell)))?.BindingContext as SCPicker;
                if (scp != null)
                {
                    vm.ChangePickerChosenFrom(scp);
                    if (scp.Chosen != null)
                    {
                        scp.Background = SCColor.SCGreen;
                    }
                }
            }
            catch (Exception x)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(x, MhLogEntry.MessageStatus.ERROR);
            }
        }
    }
}
