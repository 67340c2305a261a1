/*
 * Describes one configurable property of a record type: its record type, name, value type,
 * appearances, an optional link to a property of another record, and a dummy that yields its
 * initial value and initializer. SCProperty constructors copy these settings into each live
 * property. Every parameterized constructor chains to the core one. The core constructor resolves
 * the record type against StaticPropInfos.RECORDTYPES, starts with a single default Appearance and
 * sets the type to string; outer constructors then overwrite appearances and type. The alias
 * members below map onto the same storage, so setting either form changes the same data.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using PDF.Parser.Interfaces;
using SketchChim.Annotations;
using SketchChim.Records;
using SketchChim.SCProperties.InitValues;
using BraneRa;
using Newtonsoft.Json;
using PDF.Parser.Interfaces;

namespace SketchChim.SCProperties
{
    public class SCPropertyDescriptor : TemplateField, INotifyPropertyChanged,ISCInitValue
    {
        /// <summary>
        /// Resolved record type; RefProperty matches candidate descriptors against RefRec through
        /// this field.
        /// </summary>
        private RecType record;
        private SCName name;
        private MType typ;
        private bool isUnique;
        private RecType refrec;
        private string refSCId;
        /// <summary>
        /// Cache for RefProperty; a successful search is kept until the setter replaces it.
        /// </summary>
        private SCPropertyDescriptor refProperty;

        /// <summary>
        /// Configuration searched by RefProperty; the parameterless constructor leaves it null
        /// until SetPropertyConfigurtation is called.
        /// </summary>
        private SCPropertiesConfiguration scpc;

        public bool InfluencesOtherRecords { get; set; }

        public int? VisualizeOrderValue { get; set; }

        public RecType Record
        {
            get => record;
            set
            {
                record = value;
                OnPropertyChanged(nameof(Record)); 
            }
        }


        public SCName Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name)); 
            }
        }


        public bool IsUnique
        {
            get => isUnique;
            set
            {
                isUnique = value;
                OnPropertyChanged("IsUnique");
            }
        }
        public RecType RefRec
        {
            get => refrec;
            set
            {
                refrec = value; 
                OnPropertyChanged(nameof(RefRec));
            }
        }
        public string RefSCId
        {
            get => refSCId;
            set
            {
                refSCId = value; 
                OnPropertyChanged(nameof(RefSCId));
            }
        }

        public string GetRefName()
        {
            return RefName;
        }

        public string RefName { get; set; }
        public SCPropertyDescriptor RefProperty
        {
            get
            {
                // The search runs only when nothing is cached, so a failed search repeats on every
                // read.
                if (refProperty == null)
                {
                        // Picks the first descriptor in the configuration whose visible name
                        // equals RefName and whose record type is RefRec.
                        if (scpc?.Configurations != null && RefRec != null && RefName!=null)
                            refProperty = scpc.Configurations.FirstOrDefault(x => x.Name.VisibleName.Equals(RefName) && x.Record == RefRec );
                }
                return refProperty;
            }
            set { refProperty = value; }
        }
        public ObservableCollection<Appearance> Appearances { get; set; }

        // The same settings under the names the record templates that fill a descriptor member by
        // member use.
        [JsonIgnore]
        public StaticPropInfo OwningSPI
        {
            // The default StaticPropInfo is returned when no record type is set.
            get => Record?.Reference ?? default;
            // An unknown value gets a new RecType whose text is the value's ToString.
            set => Record = StaticPropInfos.RECORDTYPES.FirstOrDefault(x => x.Reference.Equals(value)) ?? new RecType(value, value.ToString());
        }
        [JsonIgnore]
        public string PropertyName { get => Name?.VisibleName; set => Name = new SCName(value); }
        [JsonIgnore]
        public ObservableCollection<Appearance> AppearanceList { get => Appearances; set => Appearances = value; }
        /// <summary>
        /// A type missing from StaticPropInfos.MTYPES leaves typ null, and the getter then returns
        /// null.
        /// </summary>
        [JsonIgnore]
        public Type PropType { get => typ?.SytemType; set => typ = StaticPropInfos.MTYPES.FirstOrDefault(x => x.SytemType.Equals(value)); }
        [JsonIgnore]
        public ISCPropertyDummy PropDummy { get => InitValue; set => InitValue = value; }
        public int? PreferredWidth { get; set; }
        public MType Typ { get => typ; set => typ = value; }


        [JsonProperty]
        protected ISCPropertyDummy InitValue { get;  set; }

        public ISCPropertyDummy GetDummy() { return InitValue; }

        public object GetValue()
        {
            
            // Null when no dummy is set.
            return InitValue?.GetValue();

        }

        public SCPropertyDescriptor()
        {
        }

        public SCPropertyDescriptor(SCPropertiesConfiguration scpc, StaticPropInfo? record, string name, ObservableCollection<Appearance> appearance, Type type = null, ISCPropertyDummy InitValue= null, int? visualizeOrder=null)
            :this(scpc,record, new SCName(name), visualizeOrder)
        {
            Appearances = appearance;
            // With the default null type the lookup finds nothing, so typ becomes null and
            // replaces the string type the core constructor set.
            typ = StaticPropInfos.MTYPES.FirstOrDefault(x => x.SytemType.Equals(type));
            this.InitValue = InitValue;
        }

        public SCPropertyDescriptor(SCPropertiesConfiguration scpc, StaticPropInfo? record, SCName name, ObservableCollection<Appearance> appearance, Type type = null, ISCPropertyDummy InitValue = null, int? visualizeOrder = null)
            :this(scpc, record, name, visualizeOrder)
        {
            Appearances = appearance;
            typ = StaticPropInfos.MTYPES.FirstOrDefault(x => x.SytemType.Equals(type));
            this.InitValue = InitValue;
        }

        public SCPropertyDescriptor(SCPropertiesConfiguration scpc,StaticPropInfo? record, string name, string reference, StaticPropInfo refrec, string referenceName, ObservableCollection<Appearance> appearance, Type type=null, ISCPropertyDummy InitValue = null,int? visualizeOrder=null)
            : this(scpc, record, name, appearance, type, InitValue, visualizeOrder)
        {
            RefName = referenceName;
            RefSCId = reference;
            // When refrec is not among the known record types, RefRec is built from this
            // descriptor's own record, not from refrec.
            RefRec = StaticPropInfos.RECORDTYPES.FirstOrDefault(x => x.Reference.Equals(refrec)) ?? (record.HasValue ? new RecType(record.Value, record.ToString()) : null);
        }

        public SCPropertyDescriptor(SCPropertiesConfiguration scpc, StaticPropInfo? record, string name, Type type = null, ISCPropertyDummy InitValue = null, int? visualizeOrder=null)
            :this(scpc,record,new SCName(name), visualizeOrder)
        {
            
            typ = StaticPropInfos.MTYPES.FirstOrDefault(x => x.SytemType.Equals(type));
            this.InitValue = InitValue;
        }

        public SCPropertyDescriptor(SCPropertiesConfiguration scpc,StaticPropInfo? record, SCName name, Type type = null, ISCPropertyDummy InitValue = null, int? visualizeOrder=null)
            :this(scpc,record,name, visualizeOrder)
        {
           
            typ = StaticPropInfos.MTYPES.FirstOrDefault(x => x.SytemType.Equals(type));
            this.InitValue = InitValue;
        }

        /// <summary>
        /// A new, still unnamed entry of the record type, for the settings page to fill in.
        /// </summary>
        public SCPropertyDescriptor(SCPropertiesConfiguration scpc, StaticPropInfo? record)
            : this(scpc, record, new SCName(string.Empty), (int?)null)
        {
        }

        public SCPropertyDescriptor(SCPropertiesConfiguration scpc, StaticPropInfo? record, SCName name, int ? visualizeOrder=null )
        {

            // The core constructor that every other parameterized constructor chains to.
            VisualizeOrderValue = visualizeOrder;
            this.scpc = scpc;
            // A null record that matches no known type leaves Record null.
            Record = StaticPropInfos.RECORDTYPES.FirstOrDefault(x => x.Reference.Equals(record)) ?? (record.HasValue ? new RecType(record.Value, record.ToString()) : null);
            Name = name;
            // Starts with one default Appearance, which the appearance-taking constructors
            // replace.
            Appearances = new ObservableCollection<Appearance>() { new Appearance() };
            typ = StaticPropInfos.MTYPES.FirstOrDefault(x => x.SytemType.Equals(typeof(string)));
            // Subscribes the descriptor's own handler, which is empty.
            PropertyChanged += OnPropertyChanged;
        }





        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged(string name)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception ex)
            {

                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        public void SetPropertyConfigurtation(SCPropertiesConfiguration scpc)
        {
            this.scpc = scpc;
        }

        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public bool IsOnPropertyView(SCViewData.ViewType vt,PropViewId pvi)
        {
            // PROPERTIES_GENERAL checks the general view entries and PROPERTIES_PERMANENT the
            // permanent ones, each with its ground-plan and front-view variants; any other id
            // gives false.
            if (pvi == PropViewId.PROPERTIES_GENERAL)
            {
                return this.Appearances.Any(x => (x.Type?.appearance == AppearanceEnum.ON_PROPERTYVIEW)
                                                 || ((x.Type?.appearance == AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN) &&
                                                     vt == SCViewData.ViewType.Grundriss)
                                                 || ((x.Type?.appearance == AppearanceEnum.ON_PROPERTYVIEW_FRONTVIEW) &&
                                                     vt == SCViewData.ViewType.Aufriss));
            }
            else if(pvi == PropViewId.PROPERTIES_PERMANENT)
                return this.Appearances.Any(x => (x.Type?.appearance == AppearanceEnum.ON_PERMPROPERTYVIEW)
                                                 || ((x.Type?.appearance == AppearanceEnum.ON_PERMPROPERTYVIEW_GROUNDPLAN) &&
                                                     vt == SCViewData.ViewType.Grundriss)
                                                 || ((x.Type?.appearance == AppearanceEnum.ON_PERMPROPERTYVIEW_FRONTVIEW) &&
                                                     vt == SCViewData.ViewType.Aufriss));

            return false;
        }

        public override string ToString()
        {
            // Formats as "record text : visible name"; both Record and Name must be set.
            return Record.Text + " : " + Name.VisibleName;
        }

        public ISCInitValue GetInitializer()
        {
            // Null when no dummy is set; Prepare then does nothing.
            return GetDummy()?.GetInitializer();
        }

        public void Prepare(ISCPropertyHolder iph)
        {
            GetInitializer()?.Prepare(iph);
        }

        

    }
}
