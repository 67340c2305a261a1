/*
 * Edits one property descriptor against the shared configuration list at
 * SketchDataObjekt.Dbrh.scpc, which is read afresh on every access so it follows any replacement
 * of that object. A caller sets SelectedPropertyDescriptor, edits its appearances, and
 * SaveProperty adds it to the list when no entry has the same visible name. RecordsDescriptors and
 * RefRecordDescriptors are lazily created collections kept in step with the selection by
 * FilterRecords and FilterRefs. These add missing matches and drop stale ones instead of
 * rebuilding, so bound views see individual changes. Errors during filtering are logged, not
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraneRa;
using Xamarin.Forms;
using SketchChim.SCProperties;
using LorleVel;
using SketchChim.SCViewModel;
using Newtonsoft.Json;

namespace SketchChim.SCViewModel
{
    public class VMPropertySettings : INotifyPropertyChanged, ISCViewModel
    {
        #region Interface dependings

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion

        public SCPropertyDescriptor SelectedPropertyDescriptor { get; set; }

        /// <summary>
        /// Not cached: each read goes through SketchDataObjekt.Dbrh.scpc, so replacing that
        /// configuration (as VMSettings does) changes what this returns.
        /// </summary>
        public ObservableCollection<SketchChim.SCProperties.SCPropertyDescriptor> Configurations => SketchDataObjekt.Dbrh.scpc.Configurations;

        public VMPropertySettings()
        {
        }

        public void AddAppearance()
        {
            // Does nothing when no descriptor is selected or the selected one has no appearance
            // list.
            SelectedPropertyDescriptor?.Appearances?.Add(new SketchChim.SCProperties.Appearance());
        }

        public void RemoveAppearance(Appearance toRemove)
        {
            SelectedPropertyDescriptor?.Appearances?.Remove(toRemove);
        }

        public void SaveProperty()
        {
            // Uniqueness is by Name.VisibleName only, so a descriptor whose visible name already
            // exists is not added and nothing is merged. SelectedPropertyDescriptor and its Name
            // are dereferenced without a null check, so they have to be set before calling.
            if (!Configurations.Any(x => x.Name.VisibleName.Equals(SelectedPropertyDescriptor.Name.VisibleName)))
            {
                Configurations.Add(SelectedPropertyDescriptor);
            }
        }

        /// <summary>
        /// These lookup lists are kept out of JSON output.
        /// </summary>
        [JsonIgnore]
        public List<RecType> RecordTypes => StaticPropInfos.RECORDTYPES;
        [JsonIgnore]
        public List<MType> MTypes => StaticPropInfos.MTYPES;

        private ObservableCollection<string> recordsDescriptors { get; set; }
        public ObservableCollection<string> RecordsDescriptors
        {
            get
            {
                if (recordsDescriptors == null)
                {
                    recordsDescriptors = new ObservableCollection<string>();
                }
                // An empty collection counts as not yet filled, so every read runs FilterRecords
                // again while nothing matches.
                if (recordsDescriptors.Count == 0)
                {
                    FilterRecords();
                }

                return recordsDescriptors;
            }
        }

        public void FilterRecords()
        {
            try
            {
                if (recordsDescriptors == null)
                {
                    recordsDescriptors = new ObservableCollection<string>();
                }

                if (Configurations == null)
                {
                    return;
                }

                // Without a selected record text the collection is left as it is, not cleared.
                if (SelectedPropertyDescriptor?.Record?.Text == null)
                {
                    return;
                }

                var add = new List<SCPropertyDescriptor>();

                // Example: with selected record text "A", entries SCID1 on A, SCID2 on B and Foo
                // on A, and the collection holding SCID2, SCID1 is added and SCID2 removed. Foo is
                // never listed because its name lacks the SCID prefix.
                foreach (var item in Configurations.Where(x => x.Record?.Text != null) //has a Record
                    .Where(x => x.Record.Text.Equals(SelectedPropertyDescriptor.Record.Text)) // and is equal to the record selected
                    .Where(x => x.Name.ToString().StartsWith("SCID")) //and is a property
                    .Where(x => !recordsDescriptors.Any(c => c == x.Name.ToString())) // is not already added
                    )
                {
                    add.Add(item);
                }

                var remove = new List<SCPropertyDescriptor>();
                foreach (var item in Configurations.Where(x => x.Record?.Text == null || //doesnt has a Record or
                x.Record.Text.Equals(SelectedPropertyDescriptor.Record.Text) == false || //is not equal to the record selected or
                x.Name.ToString().StartsWith("SCID") == false) //is not a property
                .Where(x => recordsDescriptors.Any(c => c == x.Name.ToString())) //is added
                )
                {
                    remove.Add(item);
                }

                // Matches are gathered into lists first, so the queries that read
                // recordsDescriptors have finished enumerating before it is changed.
                add.ForEach(x => recordsDescriptors.Add(x.Name.ToString()));
                remove.ForEach(x => recordsDescriptors.Remove(x.Name.ToString()));

            }
            catch (Exception e)
            {
                // Failures are logged through the shared logger and swallowed, and the collection
                // keeps whatever state it had reached.
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        private ObservableCollection<SCPropertyDescriptor> refRecordDescriptors { get; set; }
        public ObservableCollection<SCPropertyDescriptor> RefRecordDescriptors
        {
            get
            {
                if (refRecordDescriptors == null)
                {
                    refRecordDescriptors = new ObservableCollection<SCPropertyDescriptor>();
                }
                // As with RecordsDescriptors, an empty collection triggers a new filter run on
                // each read.
                if (refRecordDescriptors.Count == 0)
                {
                    FilterRefs();
                }

                return refRecordDescriptors;
            }
        }

        public void FilterRefs()
        {
            try
            {
                if (refRecordDescriptors == null)
                {
                    refRecordDescriptors = new ObservableCollection<SCPropertyDescriptor>();
                }

                if (Configurations == null)
                {
                    return;
                }

                var add = new List<SCPropertyDescriptor>();

                // Here the selection's RefRec text, not its Record text, chooses which descriptors
                // are listed.
                if (SelectedPropertyDescriptor?.RefRec?.Text == null)
                {
                    return;
                }

                // Unlike FilterRecords, there is no SCID name check, and membership is tested with
                // Contains on the descriptor objects rather than by name string.
                foreach (var item in Configurations.Where(x => x.Record?.Text != null) //has a Record
                    .Where(x => x.Record.Text.Equals(SelectedPropertyDescriptor.RefRec.Text)) // and is equal to the record selected
                    .Where(x => !refRecordDescriptors.Contains(x)) // is not already added
                    )
                {
                    add.Add(item);
                }

                var remove = new List<SCPropertyDescriptor>();
                foreach (var item in Configurations.Where(x => x.Record?.Text == null || //doesnt has a Record or
                x.Record.Text.Equals(SelectedPropertyDescriptor.RefRec.Text) == false) //is not equal to the record selected
                    .Where(x => refRecordDescriptors.Contains(x)) //is added
                )
                {
                    remove.Add(item);
                }

                add.ForEach(x => refRecordDescriptors.Add(x));
                remove.ForEach(x => refRecordDescriptors.Remove(x));

            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        #region Interface ISCViewModel
        /// <summary>
        /// Nothing is done on reconnect or disconnect; both methods return an already completed
        /// task.
        /// </summary>
        public async Task OnReconnect()
        {
            await Task.CompletedTask;
        }

        public async Task OnDisconnect()
        {
            await Task.CompletedTask;
        }


        #endregion

    }
}
