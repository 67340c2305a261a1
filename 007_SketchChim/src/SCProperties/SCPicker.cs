/*
 * A dropdown-style property that holds one chosen SCValueDescriptor from a list of options. When
 * GlobalChosenFrom is set, the options come from a shared ChosenFromGlobally collection. Otherwise
 * they come from a per-instance ChosenFrom list, which RefreshPicker rebuilds from the records
 * that FuturePickedFrom supplies, using each record's name and value properties. Setting Value or
 * Text refreshes the options, looks up the matching descriptor and assigns it through Chosen,
 * which runs the owner's validation and raises change notifications. OnPropertyChanged then writes
 * the chosen record's id to a linked SCRefIDForPicker or shows the secondary record, and
 * Background colours mark whether a selection exists. Setters log exceptions instead of throwing.
 */
using BraneRa;
using Newtonsoft.Json;
using PDF.Parser.Interfaces;

using SketchChim.Records;
using SketchChim.SCEngine;
using SketchChim.SCProperties.Color;
using SketchChim.SCProperties.Comparer;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using LorleVel;
using MeldaVex;
using MeldaVex.DBConnection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.SCProperties
{
    public class SCPicker : SCProperty, INotifyPropertyChanged, IParserComboBoxControl
    {
        public bool SetsSecondaryRecord { get; set; } = false;
        public bool AllowEmpty { get; set; }
		
		/// <summary>
		/// Serialises the Value and Text setters, each of which rebuilds the options and reassigns
		/// Chosen; it is kept out of JSON.
		/// </summary>
		[JsonIgnore] public object locker = new object();
        public bool GlobalChosenFrom { get; set; } = false;
        public int? RecScid { get; set; }
        private ChosenFrom chosenFrom;
        public ChosenFrom ChosenFrom
        {
            // When the options are global, this getter returns a fresh empty ChosenFrom on every
            // read, so loops over ChosenFrom see no items and changes made to the returned list
            // are not kept.
            get { return (GlobalChosenFrom) ? new ChosenFrom() : chosenFrom; }
            set 
            {
                try
                {
                    if (chosenFrom != value)
                    {
                        chosenFrom = value;
                        OnPropertyChanged(nameof(ChosenFrom));
                    }
                }
                catch(Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                }
            }
        }

        public ObservableCollection<SCValueDescriptor> ChosenFromGlobally { get; set; }
        
        public FutureChosenFrom FuturePickedFrom { get; set; }

        SCValueDescriptor chosen;
        
        [JsonIgnore] public bool ValidationFailed { get; set; }
        public SCValueDescriptor Chosen 
        {
            get
            {
                return chosen;
            }
            set
            {
                // A null assignment is ignored, so Chosen cannot be set back to null here; an
                // empty selection is instead the "" descriptor that RefreshPicker adds when
                // AllowEmpty is set.
                if (value == null)
                    return;

                try
                {
                    // On rejection the notifications still fire with ValidationFailed true, so
                    // listeners can redraw the unchanged selection; the flag is reset straight
                    // after, so it is true only during those callbacks.
                    if (!Validation(value))
                    {
                        ValidationFailed = true;
                        OnPropertyChanged(nameof(Chosen));
                        OnPropertyChanged(nameof(Value));
                        ValidationFailed = false;
                        return;
                    }

                    // An equal underlying value counts as no change unless RefreshPick set
                    // Refresh, which forces the notifications to run again; Refresh is cleared
                    // once an assignment goes through.
                    if (chosen != null && object.Equals(chosen.Value, value.Value) && !Refresh)
                    {
                        return;
                    }

                    // Captured before the swap so the previous value stays available after Chosen
                    // changes; GetOldChosenRec matches records against GetOldValue.
                    oldVal = Value;
                    chosen = value;
                    Refresh = false;
                    OnPropertyChanged(nameof(Chosen));
                    OnPropertyChanged(nameof(Value));
                }
                catch (Exception e){SingletonProvider<MhErrorLogger>.Instance.Add(e);}

            }
        }
        ICommand refreshPickCommand;
        /// <summary>
        /// Lazily creates one Command that can always execute and calls RefreshPick.
        /// </summary>
        [JsonIgnore] public ICommand RefreshPickCommand
        {
            get => refreshPickCommand ??
                    (refreshPickCommand = new Command(execute: () =>
                    {
                        RefreshPick();
                    },
                      canExecute: () =>
                      {
                          return true;
                      }));
        }
        public void RefreshPick()
        {
            // Setting Refresh lets the self-assignment below pass the equality shortcut in the
            // Chosen setter, so validation and PropertyChanged run again for the current
            // selection. If Chosen is null, the setter returns before clearing Refresh, so it
            // stays true.
            Refresh = true;
            Chosen = Chosen;
            if (Chosen != null)
                Background = SCColor.SCGreen;
        }
        /// <summary>
        /// Reads go through Chosen. Writes look the value up in the current options, so a value
        /// absent from the list becomes a null assignment, which the Chosen setter ignores, leaving
        /// the old selection.
        /// </summary>
        public override object Value
        { 
            get
            {
                return Chosen?.Value;
            }
            set
            {
                try
                {
                    lock (locker)
                    {

                        if (value == null)
                            return;

                        // Skips the rebuild and lookup when the value is unchanged and no refresh
                        // was requested.
                        if (Chosen != null && object.Equals(Chosen.Value, value) && !Refresh)
                        {
                            return;
                        }

                        // The options are rebuilt first, so the lookup below sees records added
                        // since the last refresh.
                        RefreshPicker();

                        // Matching uses object.Equals, so the types must agree: a boxed int 5 does
                        // not equal a long 5 or the string "5".
                        var newvalue = (GlobalChosenFrom) ?
                            (ChosenFromGlobally?.FirstOrDefault(x => object.Equals(x.Value, value)))
                            :
                            ChosenFrom?.FirstOrDefault(x => object.Equals(x.Value, value));

                        Chosen = newvalue;

                    }
                }
                catch (Exception e){SingletonProvider<MhErrorLogger>.Instance.Add(e);}

            }
        }

        public bool Validation(SCValueDescriptor newChosen)
        {
            // Accepts anything while a load is in progress, when there is no owner, or before the
            // owner's properties are initialised. Otherwise the owner decides, and it must be an
            // ISCDrawRecord or the cast throws.
            if (VMSkiaBase.InLoad || owner == null || !owner.PropertiesInitialized)
                return true;
            return ((ISCDrawRecord)owner).ValidatePickerValue(this, newChosen);
        }
        /// <summary>
        /// Works like Value but matches options by display text, using ordinal, case-sensitive
        /// string equality.
        /// </summary>
        public string Text
        {
            get
            {
                return Chosen?.Text;
            }

            set
            {
                try
                {
                    lock (locker)
                    {
                        if (value == null)
                            return;


                        try
                        {
                            if (Chosen != null)
                            {
                                if (Chosen?.Text == value && !Refresh)
                                {
                                    return;
                                }
                            }
                        }
                        catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                        RefreshPicker();

                        var newchosen = (GlobalChosenFrom) ?
                            ChosenFromGlobally?.FirstOrDefault(x => (x.Text == value))
                            :
                            ChosenFrom?.FirstOrDefault(x => (x.Text == value));

                        Chosen = newchosen;

                    }
                }
                catch (Exception e){SingletonProvider<MhErrorLogger>.Instance.Add(e);}

            }
        }

        /// <summary>
        /// SelectedItem mirrors Chosen; SelectedRecord has no setter and is never assigned here, so
        /// it stays null.
        /// </summary>
        [JsonIgnore] public object SelectedItem => Chosen;
        /// <summary>
        /// The combo-box members that have no meaning for this picker (SelectedIndex, Items,
        /// Editable, AddItem, ClearItems) throw NotSupportedException.
        /// </summary>
        [JsonIgnore]public int SelectedIndex { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        [JsonIgnore]public IRec SelectedRecord { get; }

        [JsonIgnore] public IList Items { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        [JsonIgnore] public bool Editable { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// Records from the last RefreshPicker that reached FuturePickedFrom.GetChosenFrom; null
        /// before the first such refresh.
        /// </summary>
        protected IEnumerable<SketchChim.Records.ISCDrawRecord> chosenRecs;
        public IEnumerable<SketchChim.Records.ISCDrawRecord> GetAvailableRecs()
        {
            RefreshPicker();
            return chosenRecs;
        }
        /// <summary>
        /// Returns the record whose NameChooser property matches this picker under
        /// SCPE.StrComparePicker. Pass refresh false to reuse the records from the last refresh.
        /// FuturePickedFrom must be non-null whenever records are present.
        /// </summary>
        public ISCDrawRecord GetChosenRec(bool refresh = true)
        {
            if (refresh)
                RefreshPicker();

            return chosenRecs?.FirstOrDefault(x => SCPE.StrComparePicker(x.GetProperty(FuturePickedFrom.NameChooser), this));
        }

        public ISCDrawRecord GetOldChosenRec()
        {
            try
            {
                // Matches on the ValueChooser property against the previous value without
                // refreshing, so it sees the records as of the last RefreshPicker.
                return chosenRecs?.FirstOrDefault(x => object.Equals(x.GetProperty(FuturePickedFrom?.ValueChooser)?.Value, GetOldValue()));
            }
            catch(Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return null;
            }
        }

        public void SetChosenRec(ISCDrawRecord rec, string identifier)
        {
            try
            {
                // The record's property value goes through the Value setter's lookup. RefreshPick
                // then raises the notifications again and turns the background green if a
                // selection exists.
                Value = rec?.GetProperty(identifier)?.Value;
                RefreshPick();
            }
            catch(Exception e)
                {SingletonProvider<MhErrorLogger>.Instance.Add(e);}
        }
        public void RefreshPicker()
        {
            try
            {
                // No rebuild happens while the record holder has types loading, or when the
                // options are global, whose list is left as it is.
                if (SketchDataObjekt.Dbrh?.LoadTypeStack.Count > 0 || GlobalChosenFrom)
                    return;

                ChosenFrom newChosenFrom = new ChosenFrom();

                if (FuturePickedFrom == null)
                    return;

                // The empty option goes first, so with AllowEmpty the list reads "" followed by
                // the records' entries.
                if(AllowEmpty)
                    newChosenFrom.Add(new SCValueDescriptor(""));

                chosenRecs = FuturePickedFrom.GetChosenFrom(RecScid);

                // Each record becomes a descriptor whose text and value are SCSharedProperty
                // wrappers around that record's NameChooser and ValueChooser properties.
                IEnumerable<SCValueDescriptor> newchosenvals = chosenRecs?.Select(y => new SCValueDescriptor(
                        new SCSharedProperty(y.GetProperty(FuturePickedFrom.NameChooser), y),
                        new SCSharedProperty(y.GetProperty(FuturePickedFrom.ValueChooser), y)));

                // Where a new entry's text equals an existing option's text, the existing
                // descriptor instance is reused, so a current selection that refers to it stays a
                // member of the list. Entries with null text are dropped.
                ChosenFrom intersection = new ChosenFrom();
                foreach (var scnewchosen in newchosenvals)
                {
                    if (scnewchosen?.Text != null)
                    {
                        bool assigned = false;
                        foreach(var scchosen in ChosenFrom)
                        {
                            if (scchosen?.Text != null)
                            {
                                if (scnewchosen.Text.Equals(scchosen.Text))
                                {
                                    intersection.Add(scchosen);
                                    assigned = true;
                                    break;
                                }
                            }
                        }
                        if (!assigned)
                        {
                            intersection.Add(scnewchosen);
                        }
                    }
                }

                intersection.ForEach(z => newChosenFrom.Add(z));

                // Lists whose texts match position by position count as unchanged, and no
                // assignment or PropertyChanged happens. For example, old [A,B] against new [A,B]
                // returns here, but new [B,A] replaces the list.
                if (ChosenFrom.Count == newChosenFrom.Count)
                {
                    bool equal = true;
                    for(var i = 0; i < ChosenFrom.Count; i++)
                    {
                        if (ChosenFrom[i].Text != newChosenFrom[i].Text)
                            equal = false;
                    }
                    if (equal)
                        return;
                }
                // Replacing the list does not touch chosen, so the selection carries over.
                // Reassigning it when it is still present goes through the Chosen setter, which
                // returns early for an equal value unless Refresh is set.
                var lastSelected = Chosen;
                this.ChosenFrom = newChosenFrom;

                if (newChosenFrom.Contains(lastSelected))
                    Chosen = lastSelected;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        public SCPicker() { }
        public SCPicker(string tablename, SCPropertyDescriptor pd, Type type, int? scid, int index, ISCPropertyHolder owner) 
            : base(tablename, pd, type, index, owner)
        {
            try
            {
                // The dummy supplies the option definitions. ChosenFrom receives a new instance
                // built from the dummy's list rather than the dummy's own object.
                var dummy = (SCPickerDummy)pd.GetDummy();
                GlobalChosenFrom = dummy.GlobalChosenFrom;
                SetsSecondaryRecord = dummy.SetsSecondaryRecord;
                ChosenFromGlobally = (GlobalChosenFrom) ? dummy.ChosenFromGlobally : null;
                RecScid = scid;
                ChosenFrom = (!GlobalChosenFrom) ? new ChosenFrom(dummy.ChosenFrom) : null;
                FuturePickedFrom = dummy.FuturePickedFrom;
                // Value is set after the options and FuturePickedFrom, so its setter's rebuild and
                // lookup can find the dummy's initial value.
                Value = dummy.GetValue();
                Background = (AllowEmpty) ? SCColor.SCYellow : SCColor.SCOrange;
            }
            catch(Exception e){SingletonProvider<MhErrorLogger>.Instance.Add(e);}

        }
        public SCPicker(IRecId record, SCPropertyDescriptor pd, Type type, int? scid, int index, ISCPropertyHolder owner)
            : base(record, pd, type, index, owner)
        {
            try
            {
                var dummy = (SCPickerDummy)pd.GetDummy();
                GlobalChosenFrom = dummy.GlobalChosenFrom;
                SetsSecondaryRecord = dummy.SetsSecondaryRecord;
                AllowEmpty = dummy.AllowEmpty;
                ChosenFromGlobally = (GlobalChosenFrom) ? dummy.ChosenFromGlobally : null;
                RecScid = scid;
                ChosenFrom = (!GlobalChosenFrom) ? new ChosenFrom(dummy.ChosenFrom) : null;
                FuturePickedFrom = dummy.FuturePickedFrom;
                // The stored field is turned into display text by DataBaseRecordHolder.Interpret;
                // an empty result means there is no saved choice.
                object stored = pd.Name.GetConnectedField(record);
                string valset = DataBaseRecordHolder.Interpret(pd.Record, pd.Name.OutGoingFieldName, stored?.ToString());
                if (string.IsNullOrEmpty(valset))
                {
                    // Without a saved choice the dummy's default is applied. The colour then shows
                    // whether a required picker ended up with text: red when it has none, yellow
                    // when it does. Pickers that allow empty are always yellow.
                    Value = dummy.GetValue();
                    if (FuturePickedFrom != null && !AllowEmpty)
                    {
                        if (string.IsNullOrEmpty(Chosen?.Text))
                            Background = SCColor.SCRed;
                        else
                            Background = SCColor.SCYellow;
                    }
                    else if (ChosenFrom != null && !AllowEmpty)
                    {
                        if (string.IsNullOrEmpty(Chosen?.Text))
                            Background = SCColor.SCRed;
                        else
                            Background = SCColor.SCYellow;
                    }
                    else
                        Background = SCColor.SCYellow;
                }
                else
                { 
                    // Built straight from the stored text without a list lookup, so it can be a
                    // value that is absent from ChosenFrom. A stored value that is no text (an id)
                    // keeps its type, so the options' values find it.
                    Chosen = new SCValueDescriptor(valset, stored is string ? valset : stored);
                    Background = SCColor.SCGreen;
                }
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }
        /// <summary>
        /// Built without a record or table name; AllowEmpty keeps its default of false here.
        /// </summary>
        public SCPicker(SCPropertyDescriptor pd, Type type, int? scid, ISCPropertyHolder owner) 
            : base(pd, type, owner)
        {
            try
            {
                SCPickerDummy dummy = (SCPickerDummy)pd.GetDummy();
                GlobalChosenFrom = dummy.GlobalChosenFrom;
                SetsSecondaryRecord = dummy.SetsSecondaryRecord;
                ChosenFromGlobally = (GlobalChosenFrom) ? dummy.ChosenFromGlobally : null;
                RecScid = scid;
                ChosenFrom = (!GlobalChosenFrom) ? new ChosenFrom(dummy.ChosenFrom) : null;
                FuturePickedFrom = dummy.FuturePickedFrom;
                Value = dummy.GetValue();
            }
            catch(Exception e){SingletonProvider<MhErrorLogger>.Instance.Add(e);}
        }
        /// <summary>
        /// Returns the value of the option whose text equals Value cast to string, or null if no
        /// text matches. With no options it returns Value itself. The cast throws when Value is not
        /// a string.
        /// </summary>
        public object GetChosen()
        { 
            if (ChosenFrom != null && ChosenFrom.Count > 0)
                return ChosenFrom.FirstOrDefault(x => (x.Text == (string)Value))?.Value;
            return Value;
        }

        /// <summary>
        /// The source must be an SCPicker or the cast throws. Options are copied into this picker's
        /// existing list only when the source has some, and the value is then matched by casting
        /// both values to string.
        /// </summary>
        public override void CopyFrom(SCProperty tocopy)
        {
            base.CopyFrom(tocopy);
            var tocopypicker = (SCPicker)tocopy;
            GlobalChosenFrom = tocopypicker.GlobalChosenFrom;
            ChosenFromGlobally = tocopypicker.ChosenFromGlobally;
            SetsSecondaryRecord = tocopypicker.SetsSecondaryRecord;
            if (tocopypicker?.FuturePickedFrom != null)
                FuturePickedFrom = tocopypicker.FuturePickedFrom;
            if(tocopypicker?.ChosenFrom != null)
            {
                if(tocopypicker?.ChosenFrom?.Count > 0)
                {
                    this.ChosenFrom.Clear();
                    tocopypicker.ChosenFrom.ToList().ForEach(x => this.ChosenFrom.Add(x));
                    this.Value = (GlobalChosenFrom) ? ChosenFromGlobally?.FirstOrDefault(x => (string)x.Value == (string)tocopypicker.Value)?.Value :
                        ChosenFrom?.FirstOrDefault(x => (string)x.Value == (string)tocopypicker.Value)?.Value;
                }
            }
        }

        public void AddItem(DataItem item)
        {
            throw new NotSupportedException();
        }

        public void ClearItems()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// While set, every Value change writes the chosen record's id into this linked property.
        /// </summary>
        SCRefIDForPicker idProp;
        public void SetInfluencedID(SCRefIDForPicker prop)
        {
            idProp = prop;
        }

        [SketchChim.Annotations.NotifyPropertyChangedInvocator]
        protected override void OnPropertyChanged([CallerMemberName] string name = null)
        {
            base.OnPropertyChanged(name);
            try
            {
                // The branches are exclusive: a linked id property takes precedence over
                // SetsSecondaryRecord, and the colour rule runs only for Chosen notifications.
                if (name == nameof(Value) && idProp != null)
                {
                    idProp.Value = GetChosenRec()?.GetId();
                }
                else if (name == nameof(Value) && SetsSecondaryRecord)
                {
                    ShowSelectedSecondaryRec();
                }
                else if(name == nameof(Chosen))
                {
                    // An empty-text selection turns a red warning into yellow; other colours are
                    // left alone.
                    if (string.IsNullOrEmpty(Chosen?.Text))
                    {
                        if (Background == SCColor.SCRed)
                            Background = SCColor.SCYellow;
                    }
                }
            }
            catch (Exception e){SingletonProvider<MhErrorLogger>.Instance.Add(e);}

        }

        public void ShowSelectedSecondaryRec()
        {
            ISCDrawRecord secondaryRec = GetChosenRec();
            // The view model comes from the application's "vm" resource. The display change is
            // dispatched through the platform view dependency, and nothing happens if that
            // dependency is not registered.
            VMMain vm = ((SketchDataObjekt)Xamarin.Forms.Application.Current.Resources["vm"]).VMmain;
            // The permanent-properties panel shows the chosen record only when that record's
            // current view property is on it; otherwise the panel is cleared with null.
            if (secondaryRec != null && secondaryRec.CurrentViewProperty() != null &&
                secondaryRec.CurrentViewProperty().IsOnPermProperties)
            {
                DependencyService.Get<PlatformAdapter.IViewDependency>()?.Dispatch(() =>
                {
                    try
                    {
                        vm.PermPropView.ShowSelected(secondaryRec);
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }
                });
                     
            }
            else
            {
                DependencyService.Get<PlatformAdapter.IViewDependency>()?.Dispatch(() =>
                {
                    try
                    {
                        vm.PermPropView.ShowSelected(null);
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Template read by the SCPicker constructors; Json.NET uses the parameterless constructor.
    /// </summary>
    public class SCPickerDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCPickerDummy():base()
        { }

        public SCPickerDummy(ISCInitValue value) : base(value)
        { }

        public SketchChim.SCViewData.ViewType TransformationDependent { get; set; }

        public bool AllowEmpty { get; set; }

        public ChosenFrom ChosenFrom { get; set; }

        public ObservableCollection<SCValueDescriptor> ChosenFromGlobally { get; set; }
        public bool SetsSecondaryRecord { get; set; } = false;
        public FutureChosenFrom FuturePickedFrom { get; set; }
        public bool GlobalChosenFrom { get; set; }
    }
}
