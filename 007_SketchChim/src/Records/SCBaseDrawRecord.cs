using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.Interfaces.ISCDrawables;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCDrawables.Containers;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCDrawables.Text;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SketchChim.Records
{
	/// <summary>
	/// This Class represents the base type for all records to be drawn.
	/// It provides methods for confirming the interface methods.
	/// </summary>
	public abstract class SCBaseDrawRecord : SCBaseRecord, ISCDrawRecord
	{
		#region MethodsAbstract
		/// <summary>
		/// Gets a mennu describing the current record.
		/// </summary>
		/// <returns>the menu records type.</returns>
		public abstract StaticPropInfo GetMenuPropInfoType();

        /// <summary>
        /// Gets the dummy for this record. For more Information see the definition for ViewProperties.
        /// </summary>
        /// <returns></returns>
        public abstract StaticPropInfo GetDummyPropInfoType();

        /// <summary>
        /// Gets the meaningful name of this record.
        /// </summary>
        /// <returns></returns>
        public abstract string GetMeaningfulName();
        #endregion

        #region Constructor
        /// <summary>
        /// This Constructor is purely neccessasry for the json-serialization.
        /// </summary>
        [JsonConstructor]
        public SCBaseDrawRecord()
		{

		}

		/// <summary>
		/// This Constructor is used for the neccessary initialization of the record with properties.
		/// </summary>
		/// <param name="initProps">the properties the record should initilize itself with.</param>
		protected SCBaseDrawRecord(List<SCProperty> initProps)
		{
			// Properties are appended in list order; a null list throws.
			initProps.ForEach(x => Properties.Add(x));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SCBaseDrawRecord" /> class.
		/// </summary>
		/// <param name="dummyViewProperties">The view properties.</param>
		/// <param name="table">The table.</param>
		/// <param name="id">The identifier.</param>
		protected SCBaseDrawRecord(List<ViewProperty> dummyViewProperties, StaticPropInfo? table = null, int? id = null)
			: base(dummyViewProperties, table, id)
		{
		}
        #endregion

        #region Json Properties

        /// <summary>
        /// The view type this record is currently drawn in.
        /// </summary>
        protected ViewType CurrentViewType;

        /// <summary>
        /// The zoom last applied to this record.
        /// </summary>
        protected Zoom currentZoom;

        private bool doesntSwitchParents;

        /// <summary>
        /// Parents switch automatically, causing the view selected from the grundriss parent to not inherit the grundriss transformations.
        /// </summary>
        [JsonIgnore]
        public bool DoesntSwitchParents
        {
            get { return doesntSwitchParents; }
            set
            {
                // The event is raised only after initialization, the same as for the parent
                // setters.
                if (value != doesntSwitchParents)
                {
                    doesntSwitchParents = value;
                    if (Initialized)
                        OnPropertyChanged(this, new PropertyChangedEventArgs("DoesntSwitchParents"));
                }
            }
        }

        private bool gotRestored;
        /// <summary>
        /// Will be set true, if this record got restored. turns false with every db change.
        /// </summary>
        [JsonIgnore]
        public bool GotRestored
        {
            get { return gotRestored; }
            set
            {
                if (value != gotRestored)
                {
                    gotRestored = value;
                }
            }
        }

        /// <summary>
        /// Gets the ViewProperty currently used to draw this record.
        /// </summary>
        protected ViewProperty currentViewProperty => ViewProperties?.FirstOrDefault(x => x.VType == this.CurrentViewType);

        /// <summary>
        /// Gets the ViewProperty used to draw this record in the UEberBlick-Grundriss.
        /// </summary>
        public ViewProperty OverviewVP => ViewProperties?.FirstOrDefault(x => x.VType == ViewType.Überblick);

        /// <summary>
        /// Return the Container Drawable of this record, which is used for most of the work when drawing this record.
        /// </summary>
        protected ICBase BaseContainer => currentViewProperty?.GetContainer();

        private bool selected;

		/// <summary>
		/// Gets or sets a value whether this record is selected.
		/// </summary>
		public bool Selected
		{
			get => selected;
			set
			{
				// The flag is stored even without a container, but only the current view's
				// container is updated. Other views' containers keep their own state.
				selected = value;
				if (BaseContainer != null)
					BaseContainer.Selected = value;
			}
		}

		/// <summary>
		/// Gets or sets a value whether this record is elligible for drawing.
		/// </summary>
		[JsonIgnore]
		public bool Drawn
		{
            get { return drawn; }
			set
			{
				if (value != drawn)
				{
					drawn = value;
				}
			}
		}

        private bool drawn;
        

        private bool getsDragged;
        /// <summary>
        /// basis of all sorts of drag and drop features.
        /// </summary>
        [JsonIgnore]
        public bool GetsDragged
        {
            get { return getsDragged; }
            set 
            { 
                if(value != getsDragged)
                {
                    getsDragged = value;
                }
            }
        }

        /// <summary>
        /// True, if this record is currently in edition.
        /// </summary>
        [JsonIgnore]
        public bool InBearbeitung
        {
            get; set;
        } = false;

        private ISCDrawRecord oldParentAufriss;
        private ISCDrawRecord parentAufriss;
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        public ISCDrawRecord ParentAufriss
        {
            get
            {
                return parentAufriss;
            }
            set
            {
                // The previous parent is kept so the change handler can remove its contribution. A
                // second change before the handler runs replaces it.
                if (parentAufriss != value)
                {
                    this.oldParentAufriss = parentAufriss;
                    this.parentAufriss = value;
                    // No event fires before initialization, so parents assigned while loading do
                    // not shift transformations.
                    if (Initialized)
                        OnPropertyChanged(this, new PropertyChangedEventArgs("ParentAufriss"));
                }
            }
        }

        private ISCDrawRecord oldParentGrundriss;
        private ISCDrawRecord parentGrundriss;
        /// <summary>
        /// Gets the parent.
        /// </summary>
        public ISCDrawRecord ParentGrundriss
        {
            get
            {
                return parentGrundriss;
            }
            set
            {
                if (parentGrundriss != value)
                {
                    this.oldParentGrundriss = parentGrundriss;
                    this.parentGrundriss = value;
                    if (Initialized)
                        OnPropertyChanged(this, new PropertyChangedEventArgs("ParentGrundriss"));
                }
            }
        }

        /// <summary>
        /// Gets a value whether this record is initialized.
        /// </summary>
        [JsonIgnore]
		public bool Initialized { get => PropertiesInitialized; }
        #endregion

        #region Json Fields

        /// <summary>
        /// Gets or sets the bounding box of this record.
        /// </summary>
        public Rectangle BoundingBox { get; set; }
		#endregion

		#region Properties
		/// <summary>
		/// Gets the ViewProperty used to draw this record in the aufriss.
		/// </summary>
		public ViewProperty AufrissVP => ViewProperties?.FirstOrDefault(x => x.VType == ViewType.Aufriss);

        /// <summary>
        /// Gets the ViewProperty used to draw this record in the grundriss.
        /// </summary>
        public ViewProperty GrundrissVP => ViewProperties?.FirstOrDefault(x => x.VType == ViewType.Grundriss);

		/// <summary>
		/// Gets or sets the clicked point.
		/// </summary>
		/// <value>
		/// The clicked point.
		/// </value>
		public SCPoint ClickedPoint
        {
            get { return BaseContainer?.ClickedPoint; }
            set { if (BaseContainer != null) BaseContainer.ClickedPoint = value; }
        }
		#endregion

		#region Methods
		/// <summary>
		/// Will lead to an doNotDeleteRecord returning false.
		/// </summary>
		public void SetNotNew()
        {
            this.IsNew = false;
        }

        /// <summary>
        /// This method gets called upon deselection of this record.
        /// </summary>
        public virtual void OnDeselect()
        {
            this.Selected = false;
            this.CurrentViewProperty()?.GetMenu()?.JumpOutOfMenu();
        }

        /// <summary>
        /// This method returns true, if the vt's viewProperties have the draganddrop-variable set to true.
        /// </summary>
        /// <param name="vt"></param>
        /// <returns></returns>
        public virtual bool GetDragAndDrop(ViewType? vt = null)
        {
            // Without a view property for the view, drag and drop reports false.
            var store  = vt == null ? currentViewProperty : ViewProperties?.FirstOrDefault(x => x.VType == vt);
            return store != null && store.DragAndDrop;
        }

        /// <summary>
        /// Gets the DBRecord holding this task rec.
        /// </summary>
        /// <returns></returns>
        public virtual SCBaseRecord GetDBOwner()
        {
            return null;
        }

        /// <summary>
        /// This method gets EventArg detailing the clicked point and whether the mouse-K
        /// button was down or not. In the latter case, the method should return but perform
        /// no futher actions.
        /// </summary>
        /// <param name="iar"> the desired instance of an <see cref="IAlertReceiver"/> </param>
        /// <returns></returns>
        public virtual object GotClicked(IAlertReceiver iar)
        {
            if(CurrentViewProperty() != null)
            {
                // The returned menu is cast directly, so anything other than an ISCActionMenu or
                // null throws. The previous selection must be read before SelectedMenu is
                // overwritten.
                var action = VMMain.TemplView.SwitchToMenu(MENUSWITCHER.SHOW_SUBMENUS, CurrentViewProperty().GetMenu());
                var eventArgs = new SCMenuEventParams()
                {
                    PreviousSelected = VMViewBase.Selection.SelectedMenu
                };
                VMViewBase.Selection.SelectedMenu = action;
                action?.DoOnSelect(iar, eventArgs);
            }

            // The container click runs even when no view property exists, and its result is
            // returned.
            return BaseContainer?.GotClicked(iar);
        }

        /// <summary>
        /// Gets the inverse point for all the view types, unless a specific view type is given.
        /// </summary>
        /// <param name="pin"></param>
        /// <param name="vt"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public SCPoint GetInversePoint(SCPoint pin, ViewType? vt = null, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            // This returns null until initialization. With vt given, ViewProperties must not be
            // null.
            if (!IsInitialized(true))
                return null;

            var vp = vt == null ? currentViewProperty : ViewProperties.FirstOrDefault(x => x.VType == vt);
            return vp?.GetInversePoint(pin, type);
        }

        /// <summary>
        /// Use this instead of ViewProperties.Current in order to ensure
        /// that ViewProperties aren't null.
        /// <returns> As explained.</returns>
        /// </summary>
        public ViewProperty CurrentViewProperty()
        {
            return currentViewProperty;
        }

        /// <summary>
        /// Tells all references to refresh.
        /// </summary>
        public void RefreshReferenceProperties()
        {
            // ToList takes a snapshot, so refreshing may change Properties without breaking the
            // loop.
            foreach(var prop in Properties.ToList().Where(x => x.Name.ToString().StartsWith("SCID")))
            {
                prop.Refresh = true;
            }

            // Reference properties that are not SCID ones are also assigned their own value, which
            // passes it through the Value setter again while Refresh is set.
            foreach (var prop in Properties.ToList().Where(x => !x.Name.ToString().StartsWith("SCID") && x.RefSCId != null))
            {
                prop.Refresh = true;
                prop.Value = prop.Value;
            }
        }

        /// <summary>
        /// Checks if this element gets clicked and gives back clicked drawable.
        /// </summary>
        /// <param name="point">the point to check.</param>
        /// <param name="clickedDrawable">The drawable clicked.</param>
        /// <param name="sel">How intense is your selection</param>
        /// <returns>true, if getsClicked, false if not.</returns>
        public bool GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            clickedDrawable = null;
            if (BaseContainer == null)
                return false;

            // The container must implement ISCBaseDrawRec, otherwise the cast throws.
            return BaseContainer.GetsClicked(point, out clickedDrawable, sel);
        }

        /// <summary>
        /// Checks if this element gets clicked.
        /// </summary>
        /// <param name="point">the point to check.</param>
        /// <returns>true, if getsClicked, false if not.</returns>
        public virtual bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            return GetsClicked(point, out ISCDrawable bla, sel);
        }

        /// <summary>
        /// Called before this record is loaded from a file.
        /// </summary>
        public virtual void LoadBeforeDraw()
        {
            foreach (var vp in ViewProperties)
            {
                vp?.GetContainer()?.LoadBeforeDraw();
            }
        }

		/// <summary>
		/// This method gets called each time the Zoom changes.
		/// While the default implementation automatically resizes its texts,
		/// specify its functionality to specify it to your needs.
		/// </summary>
		/// <param name="zoom">the current zoom of the view.</param>
		/// <param name="force">should the redraw be forced.</param>
		public virtual void OnZoom(Zoom zoom, bool force = false)
        {
            // An uninitialized record or a null zoom does nothing. Without force, nothing happens
            // unless the zoom reports that it needs a refresh.
            if (!IsInitialized())
                return;
            if (zoom == null)
                return;
            if (!force && !zoom.ShouldRefresh())
                return;

            ChangeSizesOnZoom(zoom, force);
            // The zoom is stored only after resizing, so ResizeTextsOnChange uses the last zoom
            // actually applied.
            if (currentZoom == null || currentZoom != zoom)
                this.currentZoom = zoom;
		}

        /// <summary>
        /// To be overriden. Checks whether the given picker value is permitted.
        /// </summary>
        /// <param name="myPicker"></param>
        /// <param name="newChosen"></param>
        public virtual bool ValidatePickerValue(SCPicker myPicker, SCValueDescriptor newChosen)
        {
            return true;
        }

        /// <summary>
        /// Prepares a newly created record to be drawn, by setting its dummyName, position and properties.
        /// </summary>
        /// <param name="scp"> the point for calculations and its position.</param>
        /// <param name="reference">  the record clicked.</param>
        /// <param name="pvd"></param>
        /// <param name="templateProps"></param>
        public virtual void CreateFromTemplate(SCPoint scp, ISCDrawRecord reference, ISCPaintedViewData pvd, List<SCProperty> templateProps)
        {
            // The view has to be switched first, so that CurrentViewType and the zoom match the
            // view the point is transformed in. SetPosition and Assigner both depend on
            // CurrentViewType.
            ViewChanged(pvd.ViewType, pvd.Zoom);
            var transformed = pvd.GetTransformedPoint(scp);
            if (transformed != null)
            {
                SetPosition(this, transformed, reference);
            }

            // Template properties are filled after positioning and before sizing. The forced
            // resize then sees the final text values.
            if (templateProps != null)
                FillProperties(templateProps);
            // The zoom is taken from the holder's view of the current type. If that view is
            // missing, ChangeSizesOnZoom receives null.
            ISCPaintedViewData spvd = (ISCPaintedViewData)SketchDataObjekt.Dbrh?.Views?.FirstOrDefault(x => x.ViewType == CurrentViewType);
            Assigner.Assign(this, scp, CurrentViewType);
            ChangeSizesOnZoom(spvd?.Zoom, true);
            SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
        }

        /// <summary>
        /// The view Changed event occurs, whenever a view becames visible and active.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="zoom"></param>
        public virtual void ViewChanged(ViewType type, Zoom zoom)
        {
            try
            {
                // Without view properties the view type stays as it is, but the zoom is still
                // forced. Exceptions are logged, not rethrown.
                if (ViewProperties != null)
                    this.CurrentViewType = type;

                OnZoom(zoom, true);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Adds the given point to the lokal translation of this record.
        /// </summary>
        /// <param name="lokalTranslation"></param>
        /// <param name="vt"></param>
        public void AddToLokalTranslation(SCPoint lokalTranslation, ViewType? vt = null)
        {
            // A null vt never matches, and neither does a view type without a view property. Both
            // fall back to the current view. ViewProperties must not be null.
            var useVP = ViewProperties.FirstOrDefault(x => x.VType == vt) ?? currentViewProperty;
            if (useVP?.GetContainer() != null)
            {
                // The translation is stored under this record's own dummy type, so repeated calls
                // replace that entry.
                useVP.SetLokalTransformation(new SCTransRotScale(new SCTranslation(lokalTranslation.X, lokalTranslation.Y, true, TRANSFORMATIONORDER.STANDARD))
                                            , GetDummyPropInfoType());
            }
        }

        /// <summary>
        /// Returns the final transformation for the viewtype given via parameter.
        /// </summary>
        /// <param name="vt"></param>
        /// <returns></returns>
        public ISCTransformation GetTransformation(ViewType? vt = null)
        {
            if (vt == null)
                vt = CurrentViewType;

            return ViewProperties?.FirstOrDefault(x => x.VType == vt)?.GetTransformation();
        }

        /// <summary>
        /// Returns the final Drawables for the viewtype given via parameter.
        /// </summary>
        /// <param name="vt"></param>
        /// <returns></returns>
        public List<T> GetDrawables<T>(ViewType? vt = null)
        {
            if (vt == null)
                vt = CurrentViewType;

            return ViewProperties?.FirstOrDefault(x => x.VType == vt)?.GetDrawables<T>();
        }

        /// <summary>
        /// Returns the final real parents Drawables for the viewtype given via parameter.
        /// </summary>
        /// <param name="vt"></param>
        /// <returns></returns>
        public List<T> FindDrawables<T>(ViewType? vt = null)
        {
            if (vt == null)
                vt = CurrentViewType;

            return ViewProperties?.FirstOrDefault(x => x.VType == vt)?.FindDrawables<T>();
        }

        /// <summary>
        /// Add the given drawable to the drawables belonging to the vp given via param.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="vt"></param>
        public void AddDrawable(ISCDrawable d, ViewType vt)
        {
            ViewProperties?.FirstOrDefault(x => x.VType == vt)?.AddToDrawables(d);
        }

        /// <summary>
        /// Draws the record.
        /// </summary>
        /// <param name="canvas"> the canvas this record is to be drawn on. </param>
        public virtual void Draw(SKCanvas canvas)
        {
            // When the parent has already been drawn in this pass, the canvas matrix is replaced,
            // not combined, with the parent's final matrix. Any view transform already on the
            // canvas is dropped, so the child is drawn in the parent's space. A parent that is not
            // yet drawn leaves the child in the plain canvas space, so parents must be drawn
            // before their children.
            if(GetParent(ViewType.None) != null && GetParent(ViewType.None).Drawn)
            {
                canvas.Save();
                
                var matrix = SKMatrix.CreateIdentity();
                // PreConcat onto the identity yields the parent's matrix unchanged.
                SKMatrix.PreConcat(ref matrix, GetParent(ViewType.None).GetFinalMatrix());                
                canvas.ResetMatrix();
                canvas.Concat(ref matrix);
            }

            var rotProp = GetProperty("Rotation");
            if(rotProp != null)
            {
                // Rotation is applied on every draw, but only when the property belongs to or is
                // hidden in the current view. Only a boxed float is accepted; a double or an int
                // value is ignored.
                if(rotProp.IsOnPropertyView(CurrentViewType) || rotProp.IsInvisibleForCurrentView(CurrentViewType))
                {
                    if(rotProp.Value is float)
                        BaseContainer?.SetRotation((float)rotProp.Value,GetDummyPropInfoType());
                }
            }

            // Children are looked up again on every draw from the current view's shown records.
            BaseContainer?.SetChildren(GetChildren().ToList());
            BaseContainer?.Draw(canvas);
            // Drawn is reset in RefreshBeforeDraw and set here. Children test it to decide whether
            // to draw inside this record's matrix.
            Drawn = true;

            // This check must give the same result as the one before Save, or the canvas save
            // stack gets unbalanced. GetFinalMatrix throws when the parent has no container for
            // its current view.
            if(GetParent(ViewType.None) != null  && GetParent(ViewType.None).Drawn)
                canvas.Restore();
        }

        /// <summary>
        /// Needed for all records holding picked records.
        /// Gives back the multiple of the meaningful name of the representing artefakt ("der", "die", "das")
        /// </summary>
        /// <returns></returns>
        public virtual string GetMeaningfulArtikel()
        {
            return "den";
        }

        /// <summary>
        /// Gets the children of this record.
        /// </summary>
        /// <returns></returns>
        public List<ISCDrawRecord> GetChildren()
        {
            // This returns null when the holder has no view of the current type. Children are the
            // shown records whose parent in their own current view is this record.
            return SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == CurrentViewType)?.GetShownRecords()?.Where(x => x.GetParent() == this).ToList();
        }

        /// <summary>
        /// Gets the real parent of this record given the current viewType, if a vt is given, it returns the real parent for that viewtype.
        /// </summary>
        /// <returns></returns>
        public virtual ISCDrawRecord GetParent(ViewType vt = ViewType.None)
        {
            // Only Grundriss and Aufriss have parents, so the overview and every other view return
            // null.
            if (vt == ViewType.None)
                vt = CurrentViewType;

            if (vt == ViewType.Grundriss)
                return ParentGrundriss;
            else if (vt == ViewType.Aufriss)
                return ParentAufriss;

            return null;
        }

        /// <summary>
        /// This method gets EventArg detailing the actual position of the mouse pointer. Further calls
        /// handle the actions induced by the event.
        /// While the default implementation always returns false, specify its
		/// functionality to specify it to your needs.
        /// </summary>
        /// <param name="movedPoint">Mouse Point Position.</param>
        public virtual bool Move(SCPoint movedPoint)
        {
            return false;
        }

        /// <summary>
        /// Handles a mouse move while a menu is active.
        /// While the default implementation always returns false, specify its
        /// functionality to specify it to your needs.
        /// </summary>
        /// <param name="movedPoint">Mouse Point Position.</param>
        public virtual bool MouseMoveWithActiveMenu(SCPoint movedPoint)
        {
            return false;
        }

        /// <summary>
        /// Prepares this recordch each draw process for the procedures needed.
        /// </summary>
        /// <param name="selectedMenu"></param>
        public void RefreshBeforeDraw(ISCVisibleMenu selectedMenu)
        {
            try
            {
                // Thrown exceptions are only logged. Drawn is not reset and no reconstruction
                // runs.
                if (SketchDataObjekt.Dbrh == null)
                    throw new Exception("Record " + this.ToString() + "  does not have DatabaseRecordholder. Occurence 1");


                this.Drawn = false;

                // The initialization check is skipped while anything is on the load stack. Records
                // may still be uninitialized during loading.
                if (SketchDataObjekt.Dbrh != null && SketchDataObjekt.Dbrh.LoadTypeStack.Count == 0 && !PropertiesInitialized)
                    throw new Exception("Properties didn't get initialised. Type: " + GetPropInfoType().ToString() + " " + this.Id.ToString());

                // Reconstruction runs only on a global redraw or while this record is being
                // edited. The overview is never reconstructed.
                if (SketchDataObjekt.Dbrh.Redraw || InBearbeitung)
                {
                    if (CurrentViewType == ViewType.Aufriss)
                    {
                        ReconstructAufriss(selectedMenu);
                    }
                    else if (CurrentViewType == ViewType.Grundriss)
                    {
                        ReconstructGrundriss(selectedMenu);
                    }
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Checks if a given point lies within this drawrecords boundaries.
        /// </summary>
        /// <param name="point">point to check.</param>
        /// <returns>true = belongs, false otherwise.</returns>
        public bool BelongsTo(SCPoint point)
        {
            return BaseContainer != null && BaseContainer.BelongsTo(point);
        }

		/// <summary>
		/// Checks if a given point lies inside this drawrecord.
		/// </summary>
		/// <param name="point">point to check.</param>
		/// <param name="clickedDrawable"></param>
		/// <returns>true, if the point lies inside.</returns>
		public bool Inside(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            return BaseContainer != null && BaseContainer.Inside(point, out clickedDrawable);
        }

		/// <summary>
		/// Checks if a given point lies on this drawrecords boundaries.
		/// </summary>
		/// <param name="point">point to check.</param>
		/// <param name="clickedDrawable"></param>
		/// <returns>true, if the point lies on the border.</returns>
		public bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            return BaseContainer != null && BaseContainer.OnBorder(point, out clickedDrawable);
        }

		/// <summary>
		/// Checks if a given point lies on this drawrecords texts.
		/// </summary>
		/// <param name="point">point to check.</param>
		/// <param name="clickedDrawable"></param>
		/// <returns>true, if the point lies on a text.</returns>
		public bool OnText(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            return BaseContainer != null && BaseContainer.OnText(point, out clickedDrawable);
        }

        /// <summary>
        /// Returns the Size of the Container in the given viewtype.
        /// </summary>
        /// <param name="vt"></param>
        /// <returns></returns>
        public SCSize GetSize(ViewType vt)
        {
            // A missing view property or container gives null.
            var container = ViewProperties.FirstOrDefault(x => x.VType == vt);
            if (container?.GetContainer() == null)
                return null;
            else
                return container?.GetContainer()?.GetSize();
        }

		/// <summary>
		/// Sets this record invisible or visible in the given view.
		/// </summary>
		public virtual void SetInView(ViewType vt, bool invisible, bool withSubRecords = true)
        {
            try
            {
                // Making a record invisible removes it from the given view. Making it visible
                // inserts it into the given view's shown records at its dummy's position.
                var vp = ViewProperties.FirstOrDefault(x => x.VType == vt);
                if (invisible)
                {
                    SketchDataObjekt.Dbrh.RemoveFromView(vt, this);
                }
                else
                {
                    var aufriss = SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == vt);
                    // Without a view of the given type the method returns before the Invisible
                    // flag is updated.
                    if (aufriss == null)
                        return;
                    SketchDataObjekt.Dbrh.InsertIntoViewAtDummy(aufriss.ShownRecords, GetDummyName(), this);
                }

                if (vp != null)
                {
                    vp.Invisible = invisible;
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }           
        }

        /// <summary>
        /// Returns false if this record is visible in the given ViewType-section.
        /// </summary>
        /// <param name="vp"></param>
        /// <returns></returns>
        public bool IsInvisible(ViewType vp)
        {
            // A view without a view property counts as invisible.
            var store = ViewProperties?.FirstOrDefault(x => x.VType == vp);
            if (store == null)
                return true;

            return ViewProperties.FirstOrDefault(x => x.VType == vp).Invisible;
        }

		/// <summary>
		/// Gets the path to this record.
		/// </summary>
		/// <returns>the path as list of SCPoints.</returns>
		public List<SCPoint> GetPath(ViewType vp, out ISCPathTraceable drawable)
        {
            var usedVT = vp;
            if (vp == ViewType.Current)
                usedVT = CurrentViewType;

            drawable = null;
            var store = ViewProperties?.FirstOrDefault(x => x.VType == usedVT);
            if (store?.GetContainer() != null)
            {
                // The first path drawable whose selection is shown is used, and its GetPath may
                // replace the out value.
                drawable = this.GetDrawables<ISCPathTraceable>(usedVT)?.FirstOrDefault(x => !x.HideSelection);
                return drawable?.GetPath(out drawable);
            }
            return null;
        }

        /// <summary>
		/// Gets the path to this record.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="vp"></param>
		/// <param name="ipath"></param>
		/// <returns></returns>
		public List<SCPoint> GetPath<T>(ViewType vp, out T ipath) where T : ISCPathTraceable
        {
            ipath = default(T);
            // The view type is used as given; ViewType.Current is not resolved here.
            var store = ViewProperties?.FirstOrDefault(x => x.VType == vp);
            if (store?.GetContainer() != null)
            {
                var drawable = this.GetDrawables<T>(vp)?.OfType<ISCPathTraceable>().FirstOrDefault(x => !x.GetInvisible(vp));
                if (drawable == null)
                    return null;
                // ToList returns a new list, not the drawable's own.
                return drawable.GetPath(out ipath)?.ToList();
            }
            return null;
        }

        /// <summary>
        /// Gives back false, if not properly initialised.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        public virtual bool ButtonFunction(SCProperty dataContext)
        {
            return true;
        }

        /// <summary>
        /// Says wether this and the other record overlap in their container shape.
        /// </summary>
        /// <returns></returns>
        public bool Overlap(ISCDrawRecord otherrec)
        {
            // Both records need a container in their current view, otherwise this throws.
            return this.currentViewProperty.GetContainer().Overlap(otherrec.CurrentViewProperty().GetContainer());
        }

        /// <summary>
        /// This method gets called each time before the removal form a database
        /// Whilst the default implementation was left empty, one may specify
        /// it to the needs of the recordtype.
        /// </summary>
        public virtual void OnDeletion()
        {
            // SCID is set to -1 when the record is deleted.
            if (GetProperty("SCID") != null)
                GetProperty("SCID").Value = -1;
        }

        /// <summary>
        /// Whilst the default implementation was left empty, one may specify
        /// it to the needs of the recordtype.
        /// </summary>
        public virtual void AfterDeletion()
        {
            
        }

        /// <summary>
        /// Gives back the name of the records dummy depending on the record type.
        /// </summary>
        /// <returns>dummyname</returns>
        public string GetDummyName()
        {
            // Dummy types that have no enum name get this fallback.
            return Enum.GetName(typeof(StaticPropInfo), GetDummyPropInfoType()) ?? "INVALID_DUMMY";
        }

        /// <summary>
        /// Creates a clickmarker-SCCClickmarker, adds it as drawable to the given viewtype and gives it back.
        /// </summary>
        /// <param name="vt"></param>
        /// <returns></returns>
        public virtual SCCClickmarker AddClickMarkerContainer(ViewType vt)
        {
            var circleData = new SCCircleDrawableData(vt, PAINT.CLICKMARKER_BORDER_GRUNDRISS, CLICKTYPE.All, PAINT.CLICKMARKER_BORDER_GRUNDRISS);
            var containerToClick = new SCCClickmarker(vt, circleData, false)
            {
                ClickMarkerContainer = true
            };
            AddDrawable(containerToClick, vt);

            return containerToClick;
        }

        /// <summary>
        /// Takes over all specific actions one needs upon dropping this element on a point.
        /// </summary>
        /// <param name="point"></param>
        public virtual void OnDrop(SCPoint point)
        {
            
        }

        /// <summary>
        /// Returns true if this records parent meets the condition drawn, or this record has no parent.
        /// </summary>
        public bool IsParentDrawn()
        {
            return GetParent(ViewType.None) == null || GetParent(ViewType.None).Drawn;
        }

        /// <summary>
        /// Gets the final matrix of this record.
        /// </summary>
        /// <returns></returns>
        public SKMatrix GetFinalMatrix()
        {
            // This throws when the current view has no container.
            return this.BaseContainer.FinalMatrix;
        }

        /// <summary>
        /// Gets the property order needed to migrate gp to other recordtypes.
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetParentOrderGrundriss()
        {
            // An empty order means pickers never set the Grundriss parent.
            return new List<string>();
        }

        /// <summary>
        /// Gets the property order needed to migrate ap to other recordtypes.
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetParentOrderAufriss()
        {
            // An empty order means pickers never set the Aufriss parent.
            return new List<string>();
        }
        #endregion

        #region Events

        /// <summary>
        /// Returns a new instance of the type given (one of the dummy classes) for the viewtype in the current view.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static ISCDrawRecord GetNewRecord(Type t, ViewType vt)
        {
            // Each dummy type maps to the record it stands for. Only Foto and Notiz records take
            // the view type. Any other type gives null.
            if (t == typeof(SCDummyFeuerstaetteRecord))
                return new SCFeuerstaetteRecord(null);
            else if (t == typeof(SCDummyRauchfangRecord))
                return new SCRauchfangRecord(null);
            else if (t == typeof(SCDummyStockwerkRecord))
                return new SCStockwerkRecord(null);
            else if (t == typeof(SCDummyStiegeRecord))
                return new SCStiegeRecord(false);
            else if (t == typeof(SCDummyDachlukeRecord))
                return new SCDachlukeRecord(false);
            else if (t == typeof(SCDummyFotoRecord))
                return new SCFotoRecord(vt);
            else if (t == typeof(SCDummyNotizRecord))
                return new SCNotizRecord(vt);
            else if (t == typeof(SCDummyRauchfangGruppeRecord))
                return new SCRauchfangGruppeRecord(null);
            else if (t == typeof(SCDummyTuerRecord))
                return new SCTuerRecord(false);
            else if (t == typeof(SCDummyOVViewRecord))
                return new SCOVViewRecord();
            else
                return null;
        }

        /// <summary>
        /// Changes the drag and drop property of the viewtype given to the value given.
        /// </summary>
        /// <param name="vt"></param>
        /// <param name="draganddrop"></param>
        public void SetDragAndDrop(ViewType vt, bool draganddrop)
        {
            var vp = ViewProperties.FirstOrDefault(x => x.VType == vt);
            if (vp != null)
            {
                vp.DragAndDrop = draganddrop;
            }
        }

        /// <summary>
        /// Called when a Property of this record is changed.
        /// Since the property has changed,  its correspondent appearances the record
        /// need to be changed.
        /// </summary>
        /// <param name="prop">  A changed Property.</param>
        /// <param name="propname">  The name of the Property.</param>
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                // Picker changes are routed through SetParent first. Any exception there is
                // logged, so the base handler always runs.
                if (prop is SCPicker)
                {
                    var rec = ((SCPicker)prop).GetChosenRec(true);
                    var oldrec = ((SCPicker)prop).GetOldChosenRec();
                    this.SetParent(prop.Name.ToString(), oldrec, rec);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            base.OnPropertyChanged(prop, propname);
        }

        /// <summary>
        /// This method gets called when a property of a SCBaseRec changes
        /// Depending on the property and value of the sender the event is handled differently.
        /// </summary>
        /// <param name="sender"> the sender of the event </param>
        /// <param name="e"> the property name that changed.  </param>
		protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender == this && e.PropertyName == "ParentGrundriss")
                {
                    try
                    {
                        // During a refresh the parent is replaced without carrying transformations
                        // over.
                        if (!this.DuringRefresh)
                        {
                            this.ChangeParentDependency(this.parentGrundriss, this.oldParentGrundriss, ViewType.Grundriss, GrundrissVP);

                            if (SketchDataObjekt.Dbrh != null)
                                SketchDataObjekt.Dbrh.Redraw = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }
                }
                else if (sender == this && e.PropertyName == "ParentAufriss")
                {
                    try
                    {
                        if (!this.DuringRefresh)
                        {
                            this.ChangeParentDependency(this.parentAufriss, this.oldParentAufriss, ViewType.Aufriss, AufrissVP);
                            
                            if (SketchDataObjekt.Dbrh != null)
                                SketchDataObjekt.Dbrh.Redraw = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }                   
                }
                else if (sender is SCProperty)
                {
                    var prop = sender as SCProperty;
                    // Only string-typed properties resize texts, and only after a zoom has been
                    // applied once. Before the first OnZoom, currentZoom is null and text changes
                    // are not resized.
                    if (prop.Typ == typeof(string) && this.currentZoom != null)
                    {
                        this.ResizeTextsOnChange(prop);
                    }
                }
                
            }
            catch(Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            base.OnPropertyChanged(sender, e);
        }

        /// <summary>
        /// Resizes the texts that have appearances the given prop has.
        /// </summary>
        /// <param name="prop"></param>
        protected void ResizeTextsOnChange(SCProperty prop)
        {
            foreach (var vc in ViewProperties)
            {
                foreach (var apc in prop.Appearances)
                {
                    try
                    {
                        // Only the container of the current view is resized, and only if the
                        // property has an appearance in that view.
                        if (ConverseAppearance(apc.Type) == vc.VType && vc.VType == CurrentViewType)
                        {
                            // Every text in that container is refreshed, not only the ones showing
                            // this property.
                            vc?.GetContainer()?.FindDrawables<SCCText>()?.ForEach(x => x.RefreshSize(null, currentZoom));
                        }
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }

                }
            }
        }

        /// <summary>
        /// Sets the parentReference to the newrecord/-picker given if parentGrundriss is set accordingly.
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="oldr"></param>
        /// <param name="newr"></param>
        protected void SetParent(string propName, ISCDrawRecord oldr, ISCDrawRecord newr)
        {
            // The parent order lists picker names by priority, with index 0 the highest. A change
            // on one picker only moves the parent if no picker earlier in the list has a chosen
            // record. For example, with order A, B, C, where B holds X as parent and C holds Z, a
            // change on C is ignored. Clearing B falls back to Z.
            if (this.GetParentOrderGrundriss().Contains(propName))
            {
                var index = this.GetParentOrderGrundriss().IndexOf(propName);
                bool isPreviousSet = false;

                for (int i = 0; i < index; i++)
                {
                    if (this.GetPicker(GetParentOrderGrundriss()[i])?.GetChosenRec(true) != null)
                    {
                        isPreviousSet = true;
                        break;
                    }
                }
                if (!isPreviousSet)
                {
                    // The old parent is only replaced when this picker had supplied it. Otherwise
                    // a newly chosen record takes over, and clearing a picker that was not the
                    // parent changes nothing.
                    if (oldr != null && ParentGrundriss == oldr)
                    {
                        if (newr == null)
                        {
                            var found = false;
                            // The search starts at the changed picker's own index, so that picker
                            // is checked again before the lower-ranked ones. The first chosen
                            // record found becomes the parent. If none is found, the parent is
                            // null.
                            for (int i =index; i < this.GetParentOrderGrundriss().Count; i++)
                            {
                                var recrec = GetPicker(GetParentOrderGrundriss()[i])?.GetChosenRec(true);
                                if (recrec != null)
                                {
                                    found = true;
                                    this.ParentGrundriss = recrec;
                                    break;
                                }
                            }

                            if (!found)
                                this.ParentGrundriss = null;
                        }
                        else
                            this.ParentGrundriss = newr;
                    }
                    else if (newr != null)
                    {
                        this.ParentGrundriss = newr;
                    }
                }
            }

            // This is the same priority rule as for the Grundriss parent, applied independently
            // with its own list. One picker name may appear in both lists and then moves both
            // parents.
            if (this.GetParentOrderAufriss().Contains(propName))
            {
                var index = this.GetParentOrderAufriss().IndexOf(propName);
                bool isPreviousSet = false;

                for (int i = 0; i < index; i++)
                {
                    if (this.GetPicker(GetParentOrderAufriss()[i])?.GetChosenRec(true) != null)
                    {
                        isPreviousSet = true;
                        break;
                    }
                }
                if (!isPreviousSet)
                {
                    if (oldr != null && ParentAufriss == oldr)
                    {
                        if (newr == null)
                        {
                            var found = false;
                            for (int i = index; i < this.GetParentOrderAufriss().Count; i++)
                            {
                                var recrec = GetPicker(GetParentOrderAufriss()[i])?.GetChosenRec(true);
                                if (recrec != null)
                                {
                                    found = true;
                                    this.ParentAufriss = recrec;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                this.ParentAufriss = null;
                                return;
                            }
                        } 
                        else
                            this.ParentAufriss = newr;
                    }
                    else if (newr != null)
                    {
                        this.ParentAufriss = newr;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a new transformation into the view property specific transformation and the
        /// old one outwards.
        /// </summary>
        /// <param name="dependentOn"></param>
        /// <param name="oldDependency"></param>
        /// <param name="vt"></param>
        /// <param name="vp"></param>
        protected void ChangeParentDependency(ISCDrawRecord dependentOn, ISCDrawRecord oldDependency, ViewType vt, ViewProperty vp)
        {
            // When set, a parent change leaves this record's transformation dictionary untouched.
            // The setters have still stored the new parent, and the caller still sets Redraw.
            if (DoesntSwitchParents)
                return;

            // Transformations are kept in one dictionary per view property, keyed by the dummy
            // type of the record that contributed them. Each parent therefore owns its own entry,
            // which is overwritten when it changes.
            ISCTransformationDictionary tr = null;
            // This only happens when old and new parent are the same record. Its entry is
            // rewritten from its current transformation, cloned in reverse order.
            if (oldDependency != null && dependentOn == oldDependency)
            {
                tr = (ISCTransformationDictionary)vp.GetTransformation();
                // A view property without a transformation dictionary ends the method early,
                // before Redraw is set. A null vp throws instead.
                if (tr == null)
                    return;

                var m = oldDependency.GetTransformation(vt).GetClone(TRANSFORMATIONORDER.REVERSE).GetTransformationMatrix();
                tr.SetLokalTransformation(new SCTransRotScale(new SCTranslation(m.TransX, m.TransY, false, TRANSFORMATIONORDER.STANDARD), new SCRotation(m.SkewX, false)),
                                          oldDependency.GetDummyPropInfoType());
            }

            if (dependentOn != oldDependency)
            {
                tr = (ISCTransformationDictionary)vp.GetTransformation();
                if (tr == null)
                    return;

                // The old parent's entry is written first, from its transformation in standard
                // order. The new parent's reversed transformation follows under its own key.
                // Reversing the two steps would be harmless only if both parents share a dummy
                // type, because they would then write the same key.
                if (oldDependency != null)
                {
                    var m = oldDependency.GetTransformation(vt).GetClone(TRANSFORMATIONORDER.STANDARD).GetTransformationMatrix();
                    tr.SetLokalTransformation(new SCTransRotScale(new SCTranslation(m.TransX, m.TransY, true, TRANSFORMATIONORDER.STANDARD), new SCRotation(m.SkewX, true)),
                                              oldDependency.GetDummyPropInfoType());
                }

                if (dependentOn != null)
                {
                    // A new parent with no transformation for this view adds no entry. The old
                    // parent's entry has already been rewritten at this point.
                    var clone = dependentOn.GetTransformation(vt)?.GetClone(TRANSFORMATIONORDER.REVERSE);
                    if (clone != null)
                    {
                        var m = clone.GetTransformationMatrix();
                        tr.SetLokalTransformation(new SCTransRotScale(new SCTranslation(m.TransX, m.TransY, true, TRANSFORMATIONORDER.STANDARD), new SCRotation(m.SkewX, true)),
                                                  dependentOn.GetDummyPropInfoType());
                    }
                }
            }

            try
            {
                if (SketchDataObjekt.Dbrh != null)
                    SketchDataObjekt.Dbrh.Redraw = true;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Initializes all additional files by first loading the savefile and then returning OnProperty Changed.
        /// </summary>
        protected override void Initialize()
        {
            // When the innermost load type is FROMFILE, the record only restores its Aufriss and
            // Grundriss containers from file. In every other case it is added to the record
            // holder. Dbrh must not be null here.
            if (SketchDataObjekt.Dbrh.LoadTypeStack.Count > 0 && SketchDataObjekt.Dbrh.LoadTypeStack[SketchDataObjekt.Dbrh.LoadTypeStack.Count - 1] == DataBaseRecordHolder.LoadingType.FROMFILE)
            {
                this.AufrissVP?.GetContainer()?.LoadAfterFile();
                this.GrundrissVP?.GetContainer()?.LoadAfterFile();
            } else {
                SketchDataObjekt.Dbrh.AddRecord(this);
            }

          
            // The base initialization runs last, so the containers are restored before it.
            base.Initialize();
        }

        /// <summary>
        /// Gets called by OnZoom triggered by a change in dpi or zoom point.
        /// All additional objects gotta dp here, if they are to depict the zoom.
        /// </summary>
        /// <param name="zoom"></param>
        protected virtual void ChangeSizesOnZoom(Zoom zoom, bool force = false)
        {
            // The container reacts to the zoom before the text drawables refresh.
            var np = currentViewProperty;
            ((ISCBaseDrawRec)np?.GetContainer())?.OnZoom(zoom, force);
            // A null result means this view has no view property. Returning here keeps the loop
            // below off a null list.
            if(this.GetDrawables<ISCDrawable>(CurrentViewType) == null)
            {
                return;
            }
            foreach (var drawable in this.GetDrawables<SCCText>(CurrentViewType))
            {
                drawable.RefreshSize(null, zoom);
            }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Converts the given appearance into its view enum.
        /// </summary>
        /// <param name="at"></param>
        /// <returns></returns>
        public static ViewType? ConverseAppearance(AppearanceType at)
        {
            // The return is never null. Unmatched appearances give ViewType.None.
            if (at.appearance == AppearanceEnum.ON_GROUNDPLAN)
                return ViewType.Grundriss;
            if (at.appearance == AppearanceEnum.ON_FRONTVIEW)
                return ViewType.Aufriss;
            if (at.appearance == AppearanceEnum.ON_OVERVIEW)
                return ViewType.Überblick;
            else
                return ViewType.None;
        }

        /// <summary>
        /// This is the method for creating and placing a text corresponding to an appearance
        /// of the prop. 
        /// </summary>
        /// <param name="app">  the appearance itself </param>
        /// <param name="text">  The represented Property. </param>
        /// <param name="scp"> the point where this text should be placed. </param>
        /// <param name="pos"></param>
        /// <param name="handler"></param>
        protected override void AddText(Appearance app, SCProperty text, SCPoint scp, Positioning pos, ISCTextDrawableData handler = null)
        {
            try
            {
                // Only Grundriss and Aufriss appearances create texts. Overview and unknown
                // appearances find no view property and return.
                if (app == null)
                    return;

                ViewProperty vp = null;
                var vt = ConverseAppearance(app.Type);
                if (vt == ViewType.Grundriss)
                    vp = this.GrundrissVP;
                if (vt == ViewType.Aufriss)
                    vp = this.AufrissVP;

                // A text needs a container with a known size, because the size is handed to the
                // text and used to centre it.
                if (vp?.GetContainer() == null || vp.GetContainer().GetSize() == null)
                    return;


                // The default handler uses the given positioning. scp is still written as its
                // standard position.
                if (handler == null)
                    handler = new SCTextDrawableData(0, 1, (ViewType)vt, PAINT.FILL_TEXT, PAINT.TEXT, true, pos);

                handler.SetStandardX(scp.X);
                handler.SetStandardY(scp.Y);

                vt = ConverseAppearance(app.Type);
                var sct = new SCCText(vt.Value, app.Multiline, handler, text, GetDummyPropInfoType(), vp.GetContainer().GetSize());
                AddDrawable(sct, vt.Value);

                // Sets the translation to the center of the container.
                sct.SetTransformation(new SCTransRotScale(new SCTranslation(vp.GetContainer().GetSize().Width / 2, vp.GetContainer().GetSize().Height / 2, false, TRANSFORMATIONORDER.STANDARD))
                                                        , GetDummyPropInfoType());
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }            
        }

        /// <summary>
        /// Draws this record only if it is of the given Grundriss or Aufriss-value depending on Fixed.
        /// </summary>
        /// <param name="Fixed"></param>
        /// <param name="canvas"></param>
        public void Draw(bool Fixed, SKCanvas canvas)
        {
            // Records are drawn in two passes: one for view properties that belong to the UI, and
            // one for those that do not.
            if (currentViewProperty != null && Fixed == currentViewProperty.BelongsToUI)
            {
                this.Draw(canvas);
            }
        }

		/// <summary>
		/// Sets the position.
		/// </summary>
		/// <param name="rec">The record.</param>
		/// <param name="point">The point.</param>
		/// <param name="refrec">The reference rectangle.</param>
		protected void SetPosition(ISCDrawRecord rec, SCPoint point, ISCDrawRecord refrec)
        {
            // The translation is applied in this record's current view, even when rec is a
            // different record.
            rec.AddToLokalTranslation(point, CurrentViewType);
        }

        /// <summary>
        /// Sets the rotation of this record to rotation.
        /// </summary>
        /// <param name="rotation">  the amount of rotation. </param>
        /// <param name="add">  whether the rotation should be added to the current rotation </param>
        public void SetRotation(float rotation, bool add = false, ViewType? vt = null)
        {
            // The view property is resolved with the same fallback as AddToLokalTranslation.
            var useVP = ViewProperties.FirstOrDefault(x => x.VType == vt) ?? currentViewProperty;
            if (useVP?.GetContainer() != null)
            {
                useVP?.GetContainer().SetRotation(rotation, GetDummyPropInfoType(), add);
            }
        }

        /// <summary>
        /// This Method gets called each time the main statechanges to detail behavior required to show up changes
        /// whilst las switching between Aufriss an Grundriss (f.e. transforming the container)
        /// Please override the method if needed.
        /// </summary>
        /// <returns></returns>
        protected virtual void ReconstructGrundriss(ISCVisibleMenu selectedMenu)
        {

        }
        /// <summary>
        /// This Method gets called each time the main statechanges to detail behavior required to show up changes
        /// whilst las switching between Aufriss an Grundriss (f.e. transforming the container)
        /// Please override the method if needed.
        /// </summary>
        /// <returns></returns>
        protected virtual void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {

        }

        /// <summary>
        /// Transforms a drawRecord and all its given from Events stated drawables  with a matrix. 
        /// </summary>
        /// <param name="matrix"></param>
        public void Transform(SKMatrix matrix)
        {
            BaseContainer?.Transform(matrix);
        }

        /// <summary>
        /// Static method ask if the given kind is from tocheck kind or extends tocheck.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="tocheck"></param>
        /// <returns></returns>
        public static bool IsOfType(Type input, Type tocheck)
        {
            // IsSubclassOf is false for the type itself, and always false when tocheck is an
            // interface. Equality therefore has to be tested separately.
            if (input == tocheck)
                return true;

            return input.IsSubclassOf(tocheck);
        }
        #endregion

        #region main/old

        /// <summary>
        /// Will set visibility depending on the in and output.
        /// </summary>
        /// <param name="vt"></param>
        /// <param name="invisible"></param>
        public virtual void SetInvisibility(ViewType vt, bool invisible)
        {
            try
            {
                var vp = ViewProperties.FirstOrDefault(x => x.VType == vt);
                if (vp != null)
                {
                    vp.Invisible = invisible;
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        ///  Initializes record and its view properties. 
        /// </summary>
        public override void InitRecord()
        {
            // Base initialization runs before the menus, because InitMenu receives this record.
            base.InitRecord();
            foreach (var vp in ViewProperties)
            {
                vp.InitMenu(GetMenuPropInfoType(), this);
            }
        }

        /// <summary>
        /// For debugging purposes.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Enum.GetName(typeof(StaticPropInfo), GetPropInfoType()) ?? "INVALID_RECORD";
        }

        /// <summary>
        /// Gets called by the given event if an iskiaimage got dragged onto the image being loaded.
        /// </summary>
        /// <param name="skiaimage"></param>
        public virtual void OnImageArrival(ISCSkiaImage skiaimage)
        {
        }

        /// <summary>
        /// Returns true, if this record is drawn on the view given via parameter. If no parameter is given,
        /// returns whether this record is drawn in the current view.
        /// </summary>
        /// <returns></returns>
        public bool IsOnUI(ViewType? vt = null)
        {
            if (vt == null)
                vt = CurrentViewType;

            // A missing view property counts as not on the UI.
            return ViewProperties?.FirstOrDefault(x => x.VType == vt)?.BelongsToUI == true;
        }
        #endregion
    }
}
