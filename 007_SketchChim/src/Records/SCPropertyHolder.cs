/*
 * Keeps a record's observable list of SCProperty objects, builds it from the configuration
 * descriptors in the shared SCViewModel.SketchDataObjekt.Dbrh whose record reference equals
 * GetPropInfoType, and forwards value changes of those properties to Dbrh and to the platform
 * repaint adapter. The expected order is construction (or JSON deserialization, which fills
 * ToSaveProps), then Initialize, which runs InitProperties once and lays the saved properties over
 * the configured ones. PrepareSave copies the live list back into ToSaveProps before saving.
 * BasePropertyChanged drops changes while Dbrh.LoadTypeStack holds any load. Failures inside the
 * try blocks are logged as critical and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using SharedChim;
using SketchChim.Annotations;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Text;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xamarin.Forms;
using MeldaVex.DBConnection;

namespace SketchChim.Records
{
    // Zujordnung Appearances zu SCProperties
    public abstract class SCPropertyHolder : ISCPropertyHolder, INotifyPropertyChanged
    {
        #region ABSTRACT METHODES

        /// <summary>
        /// Set to true by Notify; nothing in this class reads it.
        /// </summary>
        protected bool Redraw { get; set; }
        /// <summary>
        /// Decides which configuration descriptors InitProperties takes for this holder, and
        /// supplies the enum name that ToString returns.
        /// </summary>
        public abstract StaticPropInfo GetPropInfoType();
        /// <summary>
        /// The base version does nothing. InitDrawnText calls it once for each non-null appearance
        /// whose converted view type is not None.
        /// </summary>
        protected virtual void AddText(Appearance type, SCProperty text, SCPoint scp, Positioning pos, ISCTextDrawableData handler = null) {}
        /// <summary>
        /// The base version returns the value unchanged. The property argument lets an override
        /// convert the value differently for each property.
        /// </summary>
        public virtual object InterpretToDB(object val, SCProperty prop) { return val; }       // Methode kann überschrieben werden

        #endregion ABSTRACT METHODES

        #region Hook during interpretation

        /// <summary>
        /// When true, ForceRedraw returns without repainting. Nothing in this class sets it.
        /// </summary>
        protected bool isVisualization = false;

        #endregion Hook during interpretation

        #region Properties and Attributes

        /// <summary>
        /// Observable so that Properties_CollectionChanged can attach the change handler to added
        /// items and detach it from removed ones. Newtonsoft skips non-public fields by default, so
        /// ToSaveProps is the form that gets serialized.
        /// </summary>
        protected ObservableCollection<SCProperty> Properties;
        /// <summary>
        /// Set by InitProperties after its descriptors are added, or by SetInitialized. Once it is
        /// true, IsInitialized returns at once, and a second Initialize call fails and is logged.
        /// </summary>
        [JsonIgnore] public bool PropertiesInitialized { get; internal set; }
        /// <summary>
        /// True only while RefreshProperties walks the list. Each item has its own try, so one
        /// failing item does not leave the flag set.
        /// </summary>
        [JsonIgnore] public bool DuringRefresh = false;
        /// <summary>
        /// Nullable. When it is null, CreateExistingDBProperty returns no property.
        /// </summary>
        public StaticPropInfo? Table { get; set; }

        /// <summary>
        /// A negative order puts this list ahead of members without an explicit order in the JSON.
        /// It holds the snapshot taken by PrepareSave and is merged back into Properties by
        /// Initialize.
        /// </summary>
        [JsonProperty(Order = -2)]
        public List<SCProperty> ToSaveProps { get; set; }

        #endregion Properties and Attributes

        #region Constructor

        /// <summary>
        /// The owner argument is ignored; this only chains to the parameterless constructor.
        /// </summary>
        protected SCPropertyHolder(ISCDrawRecord owner) : this() { }

        /// <summary>
        /// Newtonsoft uses this constructor, so a deserialized holder starts with an empty,
        /// subscribed collection, and ToSaveProps is then filled from the JSON. The subscription
        /// made here is what lets items added later report their changes.
        /// </summary>
        [JsonConstructor]
        public SCPropertyHolder()
        {
            Properties = new ObservableCollection<SCProperty>();
            Properties.CollectionChanged += Properties_CollectionChanged;
            ToSaveProps = new List<SCProperty>();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns a new list of the same property instances, so callers can add or remove entries
        /// without changing the holder. Returns null only if Properties is null.
        /// </summary>
        public List<SCProperty> PropertyList()
        {
            var pList = Properties;
            if (pList == null) return null;
            return pList.ToList();
        }

        /// <summary>
        /// True only when the property exists and its Value is a boxed bool equal to true. A
        /// missing property, a null Value or a non-bool value such as the string "true" gives
        /// false.
        /// </summary>
        public bool IsPropertyTrue(string name)
        {
            SCProperty prop = GetProperty(name);
            if (!(prop?.Value is Boolean) || (bool) prop.Value == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches Name.ToString() case-insensitively without trimming, so "width" finds a property
        /// whose name renders as "Width". With duplicate names the first one in the list wins. A
        /// null name or a null list gives null.
        /// </summary>
        public SCProperty GetProperty(string name)
        {
            if (name == null) return null;
            var propertyList = Properties;
            if (propertyList == null) return null;
            return propertyList.FirstOrDefault(x => x.Name.ToString().ToUpper().Equals(name.ToUpper()));
        }

        /// <summary>
        /// Uses the same name match as GetProperty but only looks at SCPicker instances. A
        /// non-picker property with the same name is passed over.
        /// </summary>
        public SCPicker GetPicker(string name)
        {
            if (name == null) return null;
            var propertyList = Properties;
            if (propertyList == null) return null;
            return propertyList.OfType<SCPicker>().FirstOrDefault(x => x.Name.ToString().ToUpper().Equals(name.ToUpper()));
        }

        /// <summary>
        /// Raised by Properties_CollectionChanged with the name "Properties" whenever the list
        /// changes.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Skips the repaint during visualization or when the holder is not initialized. The strict
        /// IsInitialized check can block for about half a second and log before returning false.
        /// DependencyService.Get returns null when no adapter is registered, and then nothing is
        /// repainted.
        /// </summary>
        public void ForceRedraw()
        {
            if (isVisualization)
            {
                return;
            }
            if (!IsInitialized())
            {
                return;
            }
            DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
        }

        /// <summary>
        /// The base version only sets the Redraw flag; it ignores the notifier.
        /// </summary>
        public virtual void Notify(ISCNotifier notifier)
        {
            this.Redraw = true;
        }

        #endregion Public Methods

        #region Intialized Methodes

        /// <summary>
        /// In non-strict mode this just reports the flag. In strict mode with the flag false, the
        /// loop checks up to five times with 100 ms sleeps between checks. It only succeeds if
        /// another thread sets the flag during that time. Otherwise it throws, logs the error with
        /// this holder's ToString, and returns false after about 500 ms of blocking the calling
        /// thread.
        /// </summary>
        public bool IsInitialized(bool streng = true)
        {
            try
            {
            if (this.PropertiesInitialized) return true;
            if (streng)
            {
                for (int i = 0; i < 5 && !IsInitialized(false); i++)
                {
                    Thread.Sleep(100);
                    if (IsInitialized(false)) return true;
                }
                throw new Exception("Properties didn't get initialised. Occurence 3");
            }
            }
            catch (Exception e)
            {
                #pragma warning disable
                // The owner entry is the StaticPropInfo name from ToString, which identifies which
                // kind of holder failed.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL, new Dictionary<string, string>() {{ "Owner:",ToString() }});
                #pragma warning restore
            }

            return false;
        }

        /// <summary>
        /// Returns early without setting PropertiesInitialized when Dbrh, scpc or its
        /// Configurations are missing, so the holder stays uninitialized. Descriptors with a null
        /// Record never match, because the non-null GetPropInfoType result is compared with null.
        /// </summary>
        protected virtual void InitProperties()
        {
            if (Properties == null)
            {
                Properties = new ObservableCollection<SCProperty>();
            }

            if (SCViewModel.SketchDataObjekt.Dbrh?.scpc.Configurations == null) return;

            // ToList takes a snapshot of the filtered descriptors before AddProperty runs for each
            // one.
            foreach (var property in SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.Where(x => GetPropInfoType() == x.Record?.Reference).ToList())
            {
                // This resolves to the virtual two-argument overload. Its base version adds
                // nothing, so a subclass has to override it before any configured property
                // appears.
                AddProperty(property);
            }

            // The flag must be set before RefreshProperties, because RefreshProperties returns
            // immediately when IsInitialized fails.
            PropertiesInitialized = true;
            RefreshProperties();
        }

        public virtual bool AddProperty(SCPropertyDescriptor propertyDescriptor, bool replace = true) { return false; }

        /// <summary>
        /// Copies Value from each entry of toFill onto the existing property with the same name.
        /// Names are compared case-insensitively and after trimming, so " Width " fills "width".
        /// Names with no match are skipped. Each entry has its own try, so one bad entry does not
        /// stop the others. A null toFill fails in the outer try and is logged.
        /// </summary>
        public void FillProperties(List<SCProperty> toFill)
        {
            if (!IsInitialized()) return;
            try
            {
                if (SCViewModel.SketchDataObjekt.Dbrh != null && SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack.Count == 0 && !PropertiesInitialized)
                {
                    throw new Exception("Properties didn't get initialised. Occurence 1");
                }
                foreach (var prop in toFill)
                {
                    try
                    {
                        // PropertyList builds a fresh copy for every entry. Setting Value below
                        // can raise change notifications that run through OnPropertyChanged.
                        SCProperty existingProp = PropertyList().FirstOrDefault(x => x.Name.ToString().ToUpper().Trim().Equals(prop.Name.ToString().ToUpper().Trim()));
                        if (existingProp == null) continue;

                        existingProp.Value = prop.Value;

                    }
                    catch (Exception e)
                    {
                        BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
                    }
                }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
            }
        }

        /// <summary>
        /// Sets the flag without running InitProperties. A later Initialize call then throws and is
        /// logged, and the ToSaveProps merge does not take place.
        /// </summary>
        public void SetInitialized()
        {
            this.PropertiesInitialized = true;
        }

        /// <summary>
        /// Stores the same property instances, not clones. When Properties is null, the previous
        /// ToSaveProps stays as it was.
        /// </summary>
        public void PrepareSave()
        {
            if (this.Properties != null) this.ToSaveProps = this.Properties.ToList();
        }
        #endregion Intialized Methodes

        #region Loading Methodes
        /// <summary>
        /// Runs InitProperties only on the first call. Each saved property then replaces the
        /// configured property with the same VisibleName (exact, case-sensitive) and is appended at
        /// the end. For example, configured [A, B] with saved [B'] becomes [A, B']. The Remove and
        /// Add calls fire CollectionChanged, which moves the handler from B to B'. The merge also
        /// runs when InitProperties returned early. The saved entries come after RefreshProperties
        /// has run, so they are not refreshed here.
        /// </summary>
        protected virtual void Initialize()
        {
            try
            {
                if (!this.PropertiesInitialized)
                {
                    InitProperties();
                }
                else
                {
                    throw new Exception("PropertyHolder " + this + " was initialized before");
                }
                if (Properties != null)
                    foreach (var toLoadProp in ToSaveProps)
                    {
                        SCProperty property = Properties.FirstOrDefault(x => x.Name.VisibleName.Equals(toLoadProp.Name.VisibleName));

                        if (property != null)
                        {
                            Properties.Remove(property);
                        }

                        Properties.Add(toLoadProp);
                    }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
            }
        }
        #endregion Loading Methodes

        #region Save Methodes

        /// <summary>
        /// Requires Dbrh to be set whenever Properties is non-null, because its LoadTypeStack is
        /// read without a null check and outside any try.
        /// </summary>
        protected virtual void InitDrawnText(ISCTextDrawableData textHandler = null)
        {
             // && binds tighter than ||: skip when there are no properties, or when the innermost
             // load on LoadTypeStack is FROMFILE, whose texts come from the file.
             if (Properties == null ||
                 SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack.Count > 0 &&
                 SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack[SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack.Count - 1] == SCEngine.DataBaseRecordHolder.LoadingType.FROMFILE) return;

            foreach (SCProperty prop in this.Properties)
            {
                foreach (Appearance appearance in prop.Appearances)
                {
                    if (appearance == null) continue;
                    // A null conversion result is not equal to None, so it also leads to the
                    // AddText call.
                    ViewType? type = SCBaseDrawRecord.ConverseAppearance(appearance.Type);
                    if (type != ViewType.None)
                    {
                        this.AddText(appearance, prop, appearance.Scp, appearance.Positioning, textHandler);
                    }
                }
            }
        }
        #endregion Save Methodes

        #region Property Methodes

        /// <summary>
        /// Raises the change event for the whole list. It then hooks each added item and unhooks
        /// each removed one, so only current members forward their changes. A Replace action
        /// supplies both lists and is handled by both loops.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Properties"));

            if (e.NewItems != null)
            {
                foreach (SCProperty newItem in e.NewItems)
                {
                    // The method group resolves to the (object, PropertyChangedEventArgs)
                    // overload, which matches the handler's delegate signature.
                    newItem.PropertyChanged += OnPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (SCProperty oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= OnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Returns false when the holder is not initialized or while any load is on LoadTypeStack.
        /// Otherwise it returns true, including after a logged exception such as a missing Dbrh. It
        /// passes the change on to the typed overload only when the sender is an SCProperty.
        /// </summary>
        protected bool BasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsInitialized()) return false;
            try
            {
                if (SCViewModel.SketchDataObjekt.Dbrh == null)
                {
                    throw new Exception("Dbrh didn't get initialised.");
                }

                // Values written during loading are not treated as edits, so they reach neither
                // Dbrh.HandlePropertyChange nor a redraw.
                if (SCViewModel.SketchDataObjekt.Dbrh != null && SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack.Count > 0)
                {
                    return false;
                }
                else
                {
                    if (SCViewModel.SketchDataObjekt.Dbrh != null && SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack.Count == 0 && !this.PropertiesInitialized)
                    {
                        throw new Exception("Properties didn't get initialised. Occurence 2");
                    }
                }

                if (sender is SCProperty)
                {
                    OnPropertyChanged((SCProperty) sender, e.PropertyName);
                }
            }
            catch (Exception exception)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(exception, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
            }
            return true;
        }

        /// <summary>
        /// This is the handler attached to every item in the list. It ignores the result of
        /// BasePropertyChanged; an override can use that result to decide whether to go on.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.BasePropertyChanged(sender, e);
        }

        /// <summary>
        /// These two fields keep the state for the loop guard below. They are shared by all
        /// properties of this holder.
        /// </summary>
        private string lastChangedProp = "";
        private int ChangeCounter = 0;
        /// <summary>
        /// Pickers whose validation failed are ignored. Only changes named "Value" reach Dbrh.
        /// HandlePropertyChange runs whatever the load state is, while the redraw and repaint steps
        /// run only when LoadTypeStack is empty.
        /// </summary>
        protected virtual void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                var picker = prop as SCPicker;
                if (picker != null && picker.ValidationFailed) return;

                // Loop guard: nested notifications with the same property name (not the same
                // property) are counted across all non-slider properties. After 101 nested in a
                // row the change is logged and dropped. A slider, any other name, or a finished
                // notification resets the count to 0.
                if (!(prop is SCSlideable) && this.lastChangedProp == propname)
                {
                    ChangeCounter ++;
                    if (ChangeCounter > 100)
                    {
                        BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(new Exception("SCProperty Stackoverflow"), BraneRa.MhLogEntry.MessageStatus.CRITICAL);
                        return;
                    }
                }
                else
                {
                    ChangeCounter = 0;
                }
                this.lastChangedProp = propname;
                if (propname == "Value")
                {
                    SCViewModel.SketchDataObjekt.Dbrh.HandlePropertyChange(this, prop);
                    if (SCViewModel.SketchDataObjekt.Dbrh.LoadTypeStack.Count == 0)
                    {
                        SCViewModel.SketchDataObjekt.Dbrh.Redraw = true;
                        ForceRedraw();

                        // Collects each distinct PropertySkiaName, so two appearances that name
                        // the same target cause a single RepaintProperties call. Each step has its
                        // own try, so one failure does not skip the remaining names.
                        var toRepaint = new List<string>();
                        foreach (Appearance app in prop.Appearances.Where(x => x.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_TEXT || x.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGE || x.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT))
                        {
                            try
                            {
                                if (!toRepaint.Contains(app.PropertySkiaName)) toRepaint.Add(app.PropertySkiaName);
                            }
                            catch (Exception e)
                            {
                                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
                            }
                        }

                        foreach (var prp in toRepaint)
                        {
                            try
                            {
                                DependencyService.Get<ISCPlatformAdapter>()?.RepaintProperties(prp);
                            }
                            catch (Exception e)
                            {
                                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
                            }
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(exception, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
            }
            finally
            {
                // Runs on every exit, so the counter only keeps growing while notifications are
                // nested inside one another.
                ChangeCounter = 0;
            }
        }

        /// <summary>
        /// Matches on VisibleName, exact and case-sensitive. A new name is appended, which also
        /// subscribes it through CollectionChanged. An existing name is updated in place through
        /// CopyFrom when replace is true, so handlers and outside references stay valid. When
        /// replace is false, newProp is discarded. With duplicate names, only the first match is
        /// updated.
        /// </summary>
        private void AddProperty(SCProperty newProp, bool replace)
        {
                SCProperty existingProp = Properties.FirstOrDefault(x => x.Name.VisibleName.Equals(newProp.Name.VisibleName));
                if (existingProp == null)
                {
                    Properties.Add(newProp);
                }
                else if (replace)
                {
                    existingProp.CopyFrom(newProp);
                }
        }

    #endregion Property Methodes

        /// <summary>
        /// Returns null unless this is an SCBaseDBRecord with Table set, the descriptor is
        /// non-null, and construction succeeds. It finds this record in Dbrh's record list and
        /// passes both the record and its list position to the property constructor.
        /// </summary>
        private SCProperty CreateExistingDBProperty(SCPropertyDescriptor propDescriptor)
        {
            SCProperty loadedProperty = null;

            SCViewModel.SketchDataObjekt.Dbrh.GetDBRecordList(Table);

            if (this is SCBaseDBRecord && Table != null)
            {
                try
                {
                    var recordIndex = SCViewModel.SketchDataObjekt.Dbrh.GetDBRecordList(Table);

                    // Ids are compared as strings, so a boxed int 5 and the string "5" count as
                    // the same record.
                    IRecId rec = recordIndex?.FirstOrDefault(x => x.Id?.ToString() == ((SCBaseRecord) this).Id?.ToString());
                    int index = SCViewModel.SketchDataObjekt.Dbrh.GetDBRecordList(Table).IndexOf(rec);

                    if (propDescriptor != null)
                    {
                        // A missing system type falls back to string, which leads to a plain
                        // SCProperty. Type checks are exact, so a subclass of a listed type also
                        // ends up as a plain SCProperty.
                        var type = propDescriptor.Typ?.SytemType;
                        if (type == null) type = typeof(string);
                        if (type == typeof(SCSlideable)) loadedProperty = new SCSlideable(propDescriptor, rec, type, index, this);
                        else if (type == typeof(SCNumericUpDown)) loadedProperty = new SCNumericUpDown(propDescriptor, rec, type, index, this);
                        else if (type == typeof(SCSeperator)) loadedProperty = new SCSeperator(propDescriptor, rec, type, index, this);
                        else if (type == typeof(SCColorProperty)) loadedProperty = new SCColorProperty(propDescriptor, rec, type, index, this);
                        else if (type == typeof(SCNormalizeProperty)) loadedProperty = new SCNormalizeProperty(propDescriptor, rec, type, index, this);
                        else if (type == typeof(SCPicker))
                        {
                            loadedProperty = new SCPicker(rec, propDescriptor, type, ((SCBaseRecord) this).GetId(), index, this);
                        }
                        else if (type == typeof(SCRefIDForPicker))
                        {
                            loadedProperty = new SCRefIDForPicker(propDescriptor, rec, type, index, this);
                            var cp = loadedProperty as SCRefIDForPicker;
                            // Tells the linked picker about this dependent property, but only when
                            // the picker is already set.
                            if (cp?.Picker != null)
                                cp.Picker.SetInfluencedID(cp);
                        }
                        else if (propDescriptor.GetInitializer() is CountingInitValue)
                        {
                            ((CountingInitValue) propDescriptor.GetInitializer()).Prepare(this);
                            // Prepare(this) runs before the constructor, so the counting
                            // initializer already knows this holder when the property takes its
                            // initial value.
                            loadedProperty = new SCProperty(rec, propDescriptor, type, index, this);
                        }
                        else loadedProperty = new SCProperty(rec, propDescriptor, type, index, this);
                    }
                }
                catch (Exception e)
                {
                    BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
                }
            }

            return loadedProperty;
        }

        /// <summary>
        /// Uses the same type dispatch as CreateExistingDBProperty, but passes the table name from
        /// Dbrh and the caller's index instead of a located record. Returns null when the
        /// descriptor is null or something fails.
        /// </summary>
        private SCProperty CreateNewDBProperty(SCPropertyDescriptor propDescriptor, int index)
        {
            SCProperty newProperty = null;

            try
            {
                string tableName = SCViewModel.SketchDataObjekt.Dbrh.GetTableName(Table);

                if (propDescriptor != null)
                {
                    var type = propDescriptor.Typ?.SytemType;
                    if (type == null) type = typeof(string);

                    if (type == typeof(SCSlideable)) newProperty = new SCSlideable(propDescriptor, tableName, type, index, this);
                    else if (type == typeof(SCNumericUpDown)) newProperty = new SCNumericUpDown(propDescriptor, tableName, type, index, this);
                    else if (type == typeof(SCSeperator)) newProperty = new SCSeperator(propDescriptor, tableName, type, index, this);
                    else if (type == typeof(SCColorProperty)) newProperty = new SCColorProperty(propDescriptor, tableName, type, index, this);
                    else if (type == typeof(SCNormalizeProperty)) newProperty = new SCNormalizeProperty(propDescriptor, tableName, type, index, this);
                    else if (type == typeof(SCPicker))
                    {
                        newProperty = new SCPicker(tableName, propDescriptor, type, ((SCBaseRecord) this).GetId(), index, this);
                    }
                    else if (type == typeof(SCRefIDForPicker))
                    {
                        newProperty = new SCRefIDForPicker(propDescriptor, tableName, type, index, this);
                        var cp = newProperty as SCRefIDForPicker;
                        if (cp?.Picker != null)
                            cp.Picker.SetInfluencedID(cp);
                    }
                    else if (propDescriptor.GetInitializer() is CountingInitValue)
                    {
                        ((CountingInitValue) propDescriptor.GetInitializer()).Prepare(this);
                        newProperty = new SCProperty(tableName, propDescriptor, type, index, this);
                    }
                    else newProperty = new SCProperty(tableName, propDescriptor, type, index, this);
                }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
            }

            return newProperty;
        }

        /// <summary>
        /// Prepares the descriptor first. Shared and button types are built from the descriptor's
        /// dummy whatever the record state. Returns false when no property was built, for example
        /// with a null descriptor. Returns true otherwise, even when replace is false and an
        /// existing property with the same name was left unchanged.
        /// </summary>
        public bool AddProperty(SCPropertyDescriptor propDescriptor, bool replace, int index)
        {
            SCProperty newProperty = null;

            try
            {
                propDescriptor.Prepare(this);
                var type = propDescriptor.Typ?.SytemType;
                if (type == null) type = typeof(string);

                if (type == typeof(SCSharedProperty)) newProperty = new SCSharedProperty(propDescriptor, (SCSharedPropertyDummy) propDescriptor.GetDummy(), type, this);
                else if (type == typeof(SCButton)) newProperty = new SCButton(propDescriptor, (SCButtonDummy) propDescriptor.GetDummy(), type, this);
                else
                {
                    // Only a DB record with IsNew set takes the database path. IsNew false looks
                    // up the stored record, which computes its own index and ignores the index
                    // argument. IsNew true creates the property using that argument.
                    if (this is SCBaseDBRecord && !(propDescriptor.GetDummy() is SCButtonDummy) && ((SCBaseDBRecord) this).IsNew.HasValue)
                    {
                        if (((SCBaseDBRecord) this).IsNew == false)
                        {
                            newProperty = CreateExistingDBProperty(propDescriptor);
                        }
                        else
                        {
                            newProperty = CreateNewDBProperty(propDescriptor, index);
                        }
                    }
                    else
                    {
                        // In this in-memory branch, SCRefIDForPicker and other unlisted types
                        // become a plain SCProperty. A picker gets an empty table name.
                        if (type == typeof(SCSlideable)) newProperty = new SCSlideable(propDescriptor, type, this);
                        else if (type == typeof(SCNumericUpDown)) newProperty = new SCNumericUpDown(propDescriptor, type, this);
                        else if (type == typeof(SCColorProperty)) newProperty = new SCColorProperty(propDescriptor, type, this);
                        else if (type == typeof(SCNormalizeProperty)) newProperty = new SCNormalizeProperty(propDescriptor, type, this);
                        else if (type == typeof(SCSeperator)) newProperty = new SCSeperator(propDescriptor, type, this);
                        else if (type == typeof(SCPicker))
                        {
                            newProperty = new SCPicker("", propDescriptor, type, ((SCBaseRecord) this).GetId(), index, this);
                        }
                        else
                        {
                            if (propDescriptor.GetInitializer() is CountingInitValue)
                            {
                                ((CountingInitValue) propDescriptor.GetInitializer()).Prepare(this);
                            }
                            newProperty = new SCProperty(propDescriptor, type, this);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
            }

            if (newProperty == null) return false;

            // Merges the property into the list by VisibleName, following the replace rule of the
            // private overload.
            this.AddProperty(newProperty, replace);

            return true;
        }

        #region Tools

        public override string ToString()
        {
            // Enum.GetName returns null for a value that is not defined in StaticPropInfo, and
            // that case gives "INVALID_RECORD". The result also appears in log entries and in the
            // text of the Initialize exception.
            return Enum.GetName(typeof(StaticPropInfo), this.GetPropInfoType()) ?? "INVALID_RECORD";
        }

        /// <summary>
        /// Assigns each Value to itself with Refresh set, so the property's setter runs again on
        /// its current value. It skips a picker when an SCRefIDForPicker in the list points to it
        /// and has a non-null Value. Each item has its own try, and every item scans the whole list
        /// for such a reference.
        /// </summary>
        public void RefreshProperties()
        {
            if (!IsInitialized() || this.Properties == null) return;
            this.DuringRefresh = true;
            foreach (var prop in this.Properties)
            {
                try
                {
                    var toUpdate = Properties.FirstOrDefault(x => x is SCRefIDForPicker && ((SCRefIDForPicker)x).Picker == prop);
                    if (prop is SCPicker && toUpdate != null && toUpdate.Value != null)
                            continue;
                    prop.Refresh = true;
                    prop.Value = prop.Value;
                }
                catch (Exception e)
                {
                    BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.CRITICAL);
                }
            }
            this.DuringRefresh = false;
        }
        #endregion Tools
    }
}
