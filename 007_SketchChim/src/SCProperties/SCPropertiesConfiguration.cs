/*
 * Supplies the parser table layout for this data and keeps the editable list of property
 * descriptors, the registered property views and a list of saved search files. Configs builds a
 * single BaseParserConfig on first read: a MASTER table fetched by @ID, plus child tables whose
 * parameters take MASTER's NUMMER column, each with default categories holding writeback scripts.
 * Configurations is an ObservableCollection; each change raises PropertyChanged and attaches or
 * detaches OnConfigurationChanged on the descriptors added or removed. The parameterless
 * constructor binds fileList into the first descriptor, so a later RefreshFileList call updates
 * what that picker offers.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PDF.Parser.Configs;
using PDF.Parser.Interfaces;
using SketchChim.Annotations;
using SketchChim.Records;
using SketchChim.SCViewData;

namespace SketchChim.SCProperties
{
    
  
    /// <summary>
    /// Both constructors pass null and a one-item list holding "SketchChim" to the ConfigHandler
    /// base.
    /// </summary>
    public class SCPropertiesConfiguration : ConfigHandler, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Configs; it stays null until the first read of Configs.
        /// </summary>
        private List<IParserConfig> configs;
        public override List<IParserConfig> Configs
        {
            get
            {
                // The list is rebuilt only when missing or empty, so after the first read the same
                // list instance is returned on every call.
                if (configs == null || configs.Count <= 0)
                {
                    configs = new List<IParserConfig>()
                    {
                        new BaseParserConfig()
                        {

                            // MASTER runs its own SQL with @ID; every other table has an empty
                            // query string and binds MASTER's NUMMER value to @OBJEKT or
                            // @OBJEKTNR, except OBJEKT, which has no parameters.
                            ParserTables = new List<ParserTable>()
                                {
                                new ParserTable("MASTER", "OBJEKT", "Select * from Objekt O where (O.ID = @ID )", new List<ParserParameter>()
                                {
                                    new ParserParameter("@ID")
                                }) 
                                {  DefaultCategories = new List<DefaultCategory>()
                                {
                                } },
                                new ParserTable("OBJEKT", new List<ParserParameter>(), "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                } },
                                new ParserTable("PARTEI", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKT")
                                }, "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                } },
                                new ParserTable("RAUCHFANG", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKT")
                                }, ""){DefaultCategories = new List<DefaultCategory>()
                                {
                                    new DefaultCategory("ONREMOVE")
                                    {
                                        // The ONREMOVE category sets the UpdateState field through
                                        // the script Value = "Deleted"; the same entry repeats on
                                        // each table from here to SKETCH.
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("UpdateState") {WritebackScript = "Value = \"Deleted\""}
                                        }
                                    }
                                } },
                                new ParserTable("FEUERSTAETTE", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKT")
                                }, "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                    new DefaultCategory("ONREMOVE")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("UpdateState") {WritebackScript = "Value = \"Deleted\""}
                                        }
                                    }
                                } },
                                new ParserTable("GEBAEUDE", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKTNR")
                                }, "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                    new DefaultCategory("ONREMOVE")
                                    {
                                        // Besides ONREMOVE, GEBAEUDE has a BEFORECOPY category
                                        // whose script copies MASTER's Nummer into OBJEKTNR.
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("UpdateState") {WritebackScript = "Value = \"Deleted\""}
                                        }
                                    },
                                    new DefaultCategory("BEFORECOPY")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("OBJEKTNR", FieldType.Text) {WritebackScript = "Value = [MASTER.Nummer];"}
                                        }
                                    }
                                } },
                                new ParserTable("RAUCHFANGGRUPPE", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKTNR")
                                }, "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                    new DefaultCategory("ONREMOVE")
                                    {
                                        // The BEFOREPOST category fills GEBAEUDEID through the
                                        // GETRECORDID script call; STOCKWERK below repeats this
                                        // entry.
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("UpdateState") {WritebackScript = "Value = \"Deleted\""}
                                        }
                                    },
                                    new DefaultCategory("BEFOREPOST")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("GEBAEUDEID", FieldType.Text) {WritebackScript = "Value = GETRECORDID('GEBAEUDE','GEBAEUDE', 'BEZEICHNUNG = ');"}
                                        }
                                    }
                                } },
                                new ParserTable("STOCKWERK", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKTNR")
                                }, "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                    new DefaultCategory("ONREMOVE")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("UpdateState") {WritebackScript = "Value = \"Deleted\""}
                                        }
                                    },
                                    new DefaultCategory("BEFOREPOST")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("GEBAEUDEID", FieldType.Text) {WritebackScript = "Value = GETRECORDID('GEBAEUDE','GEBAEUDE', 'BEZEICHNUNG = ');"}
                                        }
                                    }
                                } },
                                 new ParserTable("SKETCH", new List<ParserParameter>()
                                {
                                    new ParserParameter("MASTER", "NUMMER", "@OBJEKTNR")
                                }, "") {  DefaultCategories = new List<DefaultCategory>()
                                {
                                    new DefaultCategory("ONREMOVE")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("UpdateState") {WritebackScript = "Value = \"Deleted\""}
                                        }
                                    },
                                    new DefaultCategory("BEFORECOPY")
                                    {
                                        Defaults = new List<TemplateField>()
                                        {
                                            new TemplateField("OBJEKTNR", FieldType.Text) {WritebackScript = "Value = [MASTER.Nummer];"}
                                        }
                                    }
                                } },
                                }
                        }
                    };
                }

                // Only the first read allocates; later reads return the cached list.
                return configs;
            }
        }

        
        
        /// <summary>
        /// Newtonsoft calls this constructor when deserializing and matches the Configurations JSON
        /// property to the parameter by name.
        /// </summary>
        [JsonConstructor()]
        public SCPropertiesConfiguration(ObservableCollection<SCPropertyDescriptor> Configurations) : base(null, new List<string> {"SketchChim"})
        {
            this.Configurations = Configurations;
            // Configurations must not be null here, since the handler is attached to it;
            // descriptors it already holds are not passed through the handler, so they get no
            // OnConfigurationChanged subscription.
            Configurations.CollectionChanged += Configurations_CollectionChanged;
        }
        /// <summary>
        /// Registered views; RefreshView and GetPropertyView look views up by PropViewID.
        /// </summary>
        private List<ISCPropertyViewData> scpvs = new List<ISCPropertyViewData>();
        public void AddView(ISCPropertyViewData view)
        {
            // Contains stops the same view from being added twice, so Refresh runs once per view.
            if (!scpvs.Contains(view))
                scpvs.Add(view);
        }

        public ISCPropertyViewData GetPropertyView(PropViewId pvi)
        {
            // Returns null when no registered view has that id; with several matches the earliest
            // added wins.
            return scpvs.FirstOrDefault(x => x.PropViewID == pvi);
        }
        public void RefreshView(PropViewId? pvi = null)
        {
            // With no views registered there is nothing to refresh.
            if (scpvs == null || scpvs.Count == 0) return;
            // A given id refreshes only the first matching view; a null id refreshes every
            // registered view.
            if (pvi != null)
            {
                scpvs.FirstOrDefault(x => x.PropViewID == pvi)?.Refresh();
            }
            else
            {
                scpvs.ForEach(x => x.Refresh());
            }
        }

        public void RemoveDescriptor(SCPropertyDescriptor propdesc)
        {
            // Descriptors are matched by Name and Record together, not by reference, and only the
            // first match is removed; if none matches, nothing changes.
            var exd = Configurations.FirstOrDefault(x => x.Name == propdesc.Name && x.Record == propdesc.Record);
            if (exd != null)
            {
                Configurations.Remove(exd);
            }
        }

        /// <summary>
        /// The default pos of -1 appends, and replace defaults to true so an existing descriptor
        /// with the same Name and Record is swapped out.
        /// </summary>
        public void AddDescriptor(SCPropertyDescriptor propdesc, int pos = -1, bool replace = true)
        {
            var exd = Configurations.FirstOrDefault(x => x.Name == propdesc.Name && x.Record == propdesc.Record);
            // With replace false the existing entry stays, so the collection then holds two
            // descriptors with the same Name and Record.
            if (exd != null && replace)
            {
                Configurations.Remove(exd);
            }

            // Removal happens before the insert, so pos counts against the shortened collection:
            // with 5 items and a match at index 2, pos 4 becomes the end of the remaining 4. A pos
            // above Count throws ArgumentOutOfRangeException.
            Configurations.Insert((pos >= 0) ? pos : Configurations.Count, propdesc);
        }
        #region Datakeeper Section
        /// <summary>
        /// A public field, so Newtonsoft serializes it with the object; assigning it directly does
        /// not attach the collection handler.
        /// </summary>
        public ObservableCollection<SCPropertyDescriptor> Configurations;
        #endregion Datakeeper Section
        
        /// <summary>
        /// The picker descriptor holds this same instance, so RefreshFileList clears and refills it
        /// rather than replacing it.
        /// </summary>
        ObservableCollection<SCValueDescriptor> fileList = new ObservableCollection<SCValueDescriptor>();
        public void RefreshFileList(SCVBaseView scvbv)
        {
            // A null view leaves the list unchanged, which is why the constructor's call leaves it
            // empty.
            if (scvbv == null)
                return;

            var localFolder = "\\SketchChim\\";
            // SCVSymbolMap views read from SavedSMSearches; every other view type reads from
            // SavedHMSearches.
            localFolder += ((scvbv is SCVSymbolMap) ? "SavedSMSearches\\" : "SavedHMSearches\\");

            // CreateDirectory creates the folder under My Documents when it is missing and returns
            // the existing one otherwise.
            DirectoryInfo d = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) +
                                                        localFolder);

            fileList.Clear();
            // On Windows, a three-letter extension pattern also matches longer extensions such as
            // .scsx, so the EndsWith filter keeps only files whose names end in .scs exactly.
            var items = Directory.GetFiles(d.FullName, $"*.scs").Where(item => item.EndsWith(".scs")).Select(x =>
                new SCValueDescriptor(Path.GetFileNameWithoutExtension(x), Path.GetFileName(x))).ToList();
            // A blank entry is placed first, ahead of the found files.
            items.Insert(0, new SCValueDescriptor(""));
            // Items are added one by one into the existing collection, so bound views receive an
            // add notification for each entry.
            items.ForEach(x => fileList.Add(x));
        }
        /// <summary>
        /// Builds the default descriptor set instead of reading it from JSON.
        /// </summary>
        public SCPropertiesConfiguration() : base(null, new List<string> {"SketchChim"})
        {
            try
            {
                fileList = new ObservableCollection<SCValueDescriptor>();
                RefreshFileList(null);

                // The first descriptor is the search picker, fed from the shared fileList.
                Configurations = new ObservableCollection<SCPropertyDescriptor>
                {
                    new SCPropertyDescriptor(null, StaticPropInfo.SCV_OVERVIEW, "Suche auswählen", new ObservableCollection<Appearance>() {new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }, typeof(SCPicker), new SCPickerDummy(){ChosenFromGlobally = fileList, GlobalChosenFrom = true})
                };
                // Each dummy's descriptors are linked back to this configuration and appended
                // after the picker, in the order Dummies yields them.
                foreach (var o in TypeNameSerializationBinder.Dummies)
                {
                    foreach (var x in o.PropertyDescriptors)
                    {
                        x.SetPropertyConfigurtation(this);
                        Configurations.Add(x);
                    }
                }

                // The handler is attached only after the initial fill, so descriptors added above
                // get no OnConfigurationChanged subscription.
                Configurations.CollectionChanged += Configurations_CollectionChanged;
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown; if this runs, Configurations may be null or
                // partly filled and the handler may not be attached.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
            }

        }


        /// <summary>
        /// Raised with the name Configurations whenever that collection changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void Configurations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Fires for every kind of change, including moves and resets that carry no item lists.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Configurations)));
            // NewItems is null for removals and resets, hence the check.
            if (e.NewItems != null)
            {
                foreach (SCPropertyDescriptor item in e.NewItems)
                    //Added items
                    item.PropertyChanged += OnConfigurationChanged;
            }

            // On a reset OldItems is null, so the cleared descriptors keep their subscription.
            if (e.OldItems != null)
            {
                foreach (SCPropertyDescriptor item in e.OldItems)
                    //Removed items
                    item.PropertyChanged -= OnConfigurationChanged;
            }
        }

        /// <summary>
        /// Does nothing here; derived classes override it to react when any subscribed descriptor
        /// changes a property.
        /// </summary>
        protected virtual void OnConfigurationChanged(object? sender, PropertyChangedEventArgs e)
        {
        }
    }
}
