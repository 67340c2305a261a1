/*
 * Keeps the list of property entries that one property view shows for the selected drawing record,
 * and raises change notifications for its bindings. RefreshConfiguration must supply the
 * configuration first. ShowSelected then rebuilds Properties from the descriptors that match the
 * selection and this view's id, and creates any missing properties on the record as it goes.
 * DispatchShowSelected and Refresh run the same rebuild through the view dispatcher, and every
 * property-change notification is dispatched the same way. For the general view, the rebuild also
 * points the permanent property view at the record's secondary selection, or clears it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BraneRa;
using SketchChim.Annotations;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim.SCViewData
{
    public class SCPropertiesViewData : ISCPropertyViewData, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by RefreshConfiguration. ShowSelected reads its Configurations for a non-null
        /// record, so while this is null that call throws and the catch logs the exception.
        /// </summary>
        private SCPropertiesConfiguration? scpc;
        public ObservableCollection<SCProperty>? Properties;
        private ISCDrawRecord? selectedRec;
        private PropViewId pvi;
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        public ISCDrawRecord? SelectedRec
        {
            get => selectedRec;
            // RecIsSelected and SelectedRecType are derived from this value, so their bindings are
            // notified along with it.
            set
            {
                selectedRec = value;
                OnPropertyChanged(nameof(SelectedRec));
                OnPropertyChanged(nameof(SelectedRecType));
                OnPropertyChanged(nameof(RecIsSelected));
            }
        }

        public bool RecIsSelected => SelectedRec != null;
        public string? SelectedRecType => SelectedRec?.GetMeaningfulName();
        /// <summary>
        /// ShowSelected holds this lock for the whole clear-and-refill of Properties. Anything else
        /// that locks it therefore sees the list only before or after a rebuild.
        /// </summary>
        public object PropertiesLock = new object();
        public SCPropertiesViewData(PropViewId pvi)
        {
            this.pvi = pvi;
            Properties = new ObservableCollection<SCProperty>();
        }
        public void RefreshConfiguration(SCPropertiesConfiguration scpc)
        {
            this.scpc = scpc;
            scpc.AddView(this);
        }

        public void ShowSelected(ISCDrawRecord? selectedRecord = null)
        {
            try
            {
                    lock (PropertiesLock)
                    {
                        Properties?.Clear();

                        if (selectedRecord == null)
                        {
                            SelectedRec = selectedRecord;
                            // With no selection, the list gets one default SCProperty entry rather
                            // than staying empty.
                            Properties?.Add(new SCProperty());

                            return;
                        }

                        SelectedRec = selectedRecord;

                        // Keeps descriptors whose record reference equals the selection's
                        // property-info type and that belong on this view for the record's current
                        // view type. OrderBy on HasValue puts descriptors without a
                        // VisualizeOrderValue first, because false sorts before true. ThenBy then
                        // orders the rest ascending, e.g. null, 1, 3.
                        foreach (SCPropertyDescriptor? i in scpc.Configurations
                                     .Where(i =>
                                         i.Record != null && i.Record.Reference != null &&
                                         i.Appearances != null && selectedRecord.GetPropInfoType() == i.Record.Reference && 
                                         i.IsOnPropertyView(selectedRecord.CurrentViewProperty().VType, pvi))
                                     .OrderBy(x => x.VisualizeOrderValue.HasValue)
                                     .ThenBy(x => x.VisualizeOrderValue).ToList())
                        {
                            SCProperty? SCp = selectedRecord.GetProperty(i.Name.ToString());
                            
                            // The record may not hold this property yet. AddProperty creates it
                            // from the descriptor and it is looked up again by name, so the list
                            // holds the record's own instance.
                            if (SCp == null)
                            {
                                selectedRecord.AddProperty(i, false);
                                SCp = selectedRecord.GetProperty(i.Name.ToString());
                            }

                            Properties.Add(SCp);

                        }

                        if (pvi == PropViewId.PROPERTIES_GENERAL)
                        {
                            // Only the first picker marked as setting a secondary record is used.
                            SCPicker? whichRec =
                                selectedRecord.PropertyList()
                                        .FirstOrDefault(x => x is SCPicker picker && picker.SetsSecondaryRecord) as SCPicker ;

                            var vmdata = ((SketchDataObjekt) Application.Current.Resources["vm"]).VMmain;

                            if(whichRec != null)
                            {
                                whichRec.ShowSelectedSecondaryRec();
                            }
                            else
                            {
                                // Without such a picker, the permanent property view is reset to
                                // its no-selection state.
                                vmdata.PermPropView.ShowSelected(null);
                            }
                        }
                        
                    }
                
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        public void DispatchShowSelected(ISCDrawRecord? selectedRecord = null)
        {
            try
            {
                // Runs the rebuild through the registered IViewDependency; if none is registered,
                // nothing happens. Errors inside the callback are logged by the inner try, because
                // the callback runs when Dispatch invokes it rather than inside this method's try.
                DependencyService.Get<IViewDependency>()?.Dispatch(() =>
                {
                    try
                    {
                        ShowSelected(selectedRecord);
                    }
                    catch (Exception e)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(e);
                    }
                });
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged(string name)
        {
            try
            {
                // Notifications also go through Dispatch. When no IViewDependency is registered,
                // the event is not raised at all.
                DependencyService.Get<IViewDependency>()?.Dispatch(() =>
                {
                    DispatchPropertyChanged(name);
                });
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        private void DispatchPropertyChanged(string name)
        {
            try
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        public PropViewId? PropViewID => pvi;
        public void Refresh()
        {
            // Without a selection there is nothing to rebuild, and the view is left as it is.
            if (SelectedRec == null)
                return;

            DispatchShowSelected(SelectedRec);
        }
    }
}
