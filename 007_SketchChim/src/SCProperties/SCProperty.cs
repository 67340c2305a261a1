/*
 * Holds one editable value of a property owner, kept as an object and converted in the Value
 * setter according to the type stored in typString. The constructors read an SCPropertyDescriptor
 * and, optionally, a database record. They take the name, type, initial value, appearance list and
 * reference data from it and, in two of them, build a PDF template field named after the table and
 * FieldName. The Value setter skips unchanged values unless Refresh is set, keeps the previous
 * value in oldVal and raises PropertyChanged. Raising PropertyChanged also flags unsaved changes
 * through VMMain. Through the parser interfaces only Value and FieldName-related members work;
 * most other members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using SketchChim.Annotations;
using SketchChim.SCDrawables;
using SketchChim.SCProperties.Color;
using SketchChim.SCViewData;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using SketchChim.Annotations;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewModel;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using BraneRa;
using SketchChim.SCProperties.Color;
using SketchChim.SCDrawables;

namespace SketchChim.SCProperties
{
    public class SCProperty : INotifyPropertyChanged, PDF.Parser.Interfaces.IParserControl, PDF.Parser.Interfaces.IParserField
    {
        protected object backgroundSource;
        protected object val;
        /// <summary>
        /// While true, the Value setter's equality checks do not short-circuit, so assigning the
        /// same value still stores it and notifies. The setter resets it only after a complete
        /// assignment; early returns leave it set.
        /// </summary>
        public bool Refresh = false; // Flag to supress checks

        [JsonProperty]
        private string typString;

        private SCColor background;
        protected bool unchangeable;
        [JsonProperty]
        protected ISCPropertyHolder owner;
        /// <summary>
        /// Value before the most recent assignment, captured just before each branch overwrites val
        /// and returned by GetOldValue.
        /// </summary>
        protected object oldVal;
        /// <summary>
        /// Zero-based; FieldName shows it as Index + 1.
        /// </summary>
        protected int Index;

        public int GetPdfOrder()
        {
            // Order of the first appearance marked ON_PDF, or -1 when there is none.
            var a = Appearances.FirstOrDefault(x => x.Type.appearance == AppearanceEnum.ON_PDF);
            if (a != null)
                return a.Order;
            return -1;
        }

        [JsonIgnore]
        public object BackgroundSource
        {
            get => backgroundSource;
            set
            {
                backgroundSource = value;
                OnPropertyChanged(nameof(BackgroundSource));
            }
        }

        public string PropTitle
        {
            get
            {
                try
                {
                    // Without appearances the bare name is returned, with no trailing colon.
                    if ((Appearances == null) || (Appearances.Count == 0))
                        return Name?.ToString();
                    // The general property view wins over the ground-plan view, which wins over
                    // the front view; a title "Width" on the chosen entry yields "Width:".
                    var a = Appearances.FirstOrDefault(x => x.Type.appearance.Equals(AppearanceEnum.ON_PROPERTYVIEW))
                            ?? Appearances.FirstOrDefault(x => x.Type.appearance.Equals(AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN))
                            ?? Appearances.FirstOrDefault(x => x.Type.appearance.Equals(AppearanceEnum.ON_PROPERTYVIEW_FRONTVIEW));
                    if (a != null && !String.IsNullOrEmpty(a.Title))
                        return a.Title + ":";
                }
                catch (Exception ex)
                {

                    // The exception is only logged, and control falls through to the name-based
                    // fallback below.
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                }




                if (Name == null)
                    return "";
                else
                    return Name.ToString() + ":";
            }
        }

        public SCName Name { get; set; }

        public virtual ObservableCollection<Appearance> Appearances { get; set; }

        public string RefSCId { get; set; }
        public StaticPropInfo? RefRec { get; set; }

        public PDF.Parser.Interfaces.FieldType Fieldtype
        {
            get
            {
                return PDF.Parser.Interfaces.FieldType.Text;
            }
        }

        public string RefName { get; set; }

        [JsonIgnore]
        public Type Typ
        {
            get
            {
                // A string with no matching entry gives FirstOrDefault the default pair, whose Key
                // is null, so Typ reads as null.
                return TypeNameSerializationBinder.RecordSerializerDictionary.Where(x => x.Value == typString).FirstOrDefault().Key;
            }
            set
            {
                TypeNameSerializationBinder.RecordSerializerDictionary.TryGetValue(value, out typString);
            }
        }



        [JsonIgnore]
        public SCColor Background
        {
            get => background;
            set
            {
                // Notifies only when the colour actually changes.
                if (value != background)
                {
                    background = value;
                    OnPropertyChanged(nameof(Background));
                }
            }
        }



        public bool IsOnPropertyView(ViewType vt)
        {
            // True when any appearance targets the general property view, or the ground-plan view
            // while vt is Grundriss, or the front view while vt is Aufriss.
            return Appearances.Any(x => (x.Type?.appearance == AppearanceEnum.ON_PROPERTYVIEW)
                             || ((x.Type?.appearance == AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN) && vt == ViewType.Grundriss)
                             || ((x.Type?.appearance == AppearanceEnum.ON_PROPERTYVIEW_FRONTVIEW) && vt == ViewType.Aufriss));

        }

        public bool IsInvisibleForCurrentView(ViewType vt)
        {
            // True when an appearance hides the property for the view passed in: front view for
            // Aufriss, ground plan for Grundriss.
            return
                Appearances.FirstOrDefault(a =>
                    a.Type?.appearance == AppearanceEnum.INVISIBLE_FOR_FRONTVIEW && vt == ViewType.Aufriss) != null ||
                Appearances.FirstOrDefault(a =>
                    a.Type?.appearance == AppearanceEnum.INVISIBLE_FOR_GROUNDPLAN && vt == ViewType.Grundriss) != null;
        }

        public void InitWithValue(object initVal)
        {
            // The value is assigned before the flag is set because the setter may clear
            // IsInitValue.
            Value = initVal;
            IsInitValue = true;
        }

        public bool IsInitValue { get; set; }
        [JsonProperty(Order = -2)]
        public bool Unchangeable
        {
            get
            {
                return unchangeable;
            }
            set
            {
                unchangeable = value;

                OnPropertyChanged("Unchangeable");
                // IsChangeable is derived from Unchangeable, so bindings to it need their own
                // notification.
                OnPropertyChanged("IsChangeable");
            }
        }

        [JsonIgnore]
        public bool IsChangeable { get { return !Unchangeable; } }
        /// <summary>
        /// Each branch below normalizes the incoming value to the storage type chosen by Typ,
        /// records oldVal, assigns val and then notifies. Any exception is logged, and val keeps
        /// whatever it held when the exception occurred.
        /// </summary>
        public virtual object Value
        {
            get => val;
            set
            {
                try
                {
                    // The constructors and CopyFrom clear Unchangeable first and apply the real
                    // flag last, so their own assignments get through here.
                    if ((owner != null) && owner.PropertiesInitialized && Unchangeable)
                        return;
                    // This compares the raw incoming value, so the string "2" against a stored 2f
                    // does not match and continues into conversion.
                    if (((value == val) || (value != null && value.Equals(val))) && !Refresh)
                        return;
                    if (Typ == typeof(float) || Typ == typeof(SCSlideable))
                    {
                        // A null assignment for SCSlideable is dropped without notifying, so val
                        // keeps its previous content.
                        if (Typ == typeof(SCSlideable) && value == null)
                        {
                            //SCSlideableList leer,  z.B. In Fenster kein Fensterflügel.
                            // wenn Value auf null gesetzt wird, wird IsChanged mit FileChanged = true belegt und die Window schließt ohne
                            // das nachgefragt wird, ob die Änderungen gespeichert werden sollen.
                            return;
                        }
                        // Null and DBNull become -1f, the empty marker for this branch.
                        if (value == null || value == DBNull.Value)
                            value = -1f;
                        if (value.Equals(val) && !Refresh)
                            return;
                        // Differences under 0.0001 count as equal: storing 2.5f and then assigning
                        // 2.50005f changes nothing.
                        if (value is float && val is float && Math.Abs((float)value - (float)val) < 0.0001 && !Refresh)
                            return;
                        // A double compared with a stored float uses the same tolerance.
                        if (value is double && val is float && Math.Abs((double)value - (float)val) < 0.0001 && !Refresh)
                            return;
                        oldVal = val;
                        if (value is string)
                        {
                            //Fix um mit negativen Zahlen klarzukommen

                            if (((string)value).Length > 1 && ((string)value)[1] == '-')
                                value = ((string)value).Substring(1);
                            // Parsing uses the current culture, so "2,5" is 2.5 under a
                            // comma-decimal culture. Unparsable text throws into the catch after
                            // oldVal has already been overwritten.
                            if ((string)value == "")
                                val = -1f;
                            else
                                val = Single.Parse((string)value, CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // Non-string inputs such as an int 3 or a double 3.0 are converted to
                            // 3f.
                            val = Convert.ToSingle(value);
                        }
                    }
                    else if (Typ == typeof(int)|| Typ ==typeof(SCNumericUpDown))
                    {
                        // A null value makes this call throw; the catch logs it and val stays as
                        // it was.
                        if (value.Equals(val) && !Refresh)
                            return;
                        oldVal = val;
                        val = Convert.ToInt32(value);
                    }
                    else if (Typ == typeof(int?) || Typ == typeof(SCRefIDForPicker))
                    {
                        // Nullable ints accept null; two nulls in a row are skipped unless Refresh
                        // is set.
                        if (value == null && val == null && !Refresh)
                            return;
                        if (val != null && value != null && val.Equals(value) && !Refresh)
                            return;

                        oldVal = val;
                        if (value == null)
                            val = null;
                        else
                            val = Convert.ToInt32(value);
                    }
                    else if (Typ == typeof(double))
                    {
                        // Null becomes -1.0, and values within 0.0000001 of the stored double are
                        // treated as unchanged.
                        if (value == null)
                            value = -1.0;
                        if (value.Equals(val) && !Refresh)
                            return;
                        if (value is double && val is double && Math.Abs((double)value - (double)val) < 0.0000001 && !Refresh)
                            return;
                        oldVal = val;
                        // Strings get the same leading-character trim and current-culture parse as
                        // the float branch.
                        if (value is string)
                        {
                            //Fix um mit negativen Zahlen klarzukommen
                            if (((string)value).Length > 1 && ((string)value)[1] == '-')
                                value = ((string)value).Substring(1);
                            if ((string)value == "")
                                val = -1.0;
                            else
                                val = Double.Parse((string)value, CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            val = Convert.ToDouble(value);
                        }
                    }
                    else if (Typ == typeof(DateTime))
                    {
                        // Null is replaced by the fixed default date built here before comparison
                        // and conversion.
                        if (value == null)
                            value = new DateTime(1900,1,1);
                        if (value.Equals(val) && !Refresh)
                            return;
                        oldVal = val;
                        val = Convert.ToDateTime(value);
                    }
                    else if (Typ == typeof(bool))
                    {
                        // Null counts as false.
                        if(value == null)
                            value = false;
                        if (value.Equals(val) && !Refresh)
                            return;
                        oldVal = val;
                        val = Convert.ToBoolean(value);
                    }
                    else if (Typ == typeof(bool?))
                    {
                        if (value == null)
                            value = null;
                        // Only non-null values are compared, so assigning null again still passes
                        // through and notifies.
                        if (value != null && value.Equals(val) && !Refresh)
                            return;
                        oldVal = val;
                        val = value == null ? (object)null : Convert.ToBoolean(value);
                    }
                    else if (Typ == typeof(SCBaseDrawable))
                    {
                        //set value from outside
                    }
                    else if (Typ == typeof(byte[]))
                    {
                        // Byte arrays are compared by content; the incoming array reference itself
                        // is then stored.
                        if (value != null && val != null && ((byte[])value).SequenceEqual((byte[])val) && !Refresh)
                            return;
                        oldVal = val;
                        val = value;
                    }
                    else //string with format
                    {
                        // Every other type is kept as text: null becomes "" and non-strings are
                        // stored via ToString.
                        if (value == null)
                            value = "";
                        if (value.Equals(val) && !Refresh)
                            return;
                        oldVal = val;
                        if (value is string)
                            val = value;
                        else
                            val = value.ToString();
                    }

                    // In the string branch value and val end up equal, so IsInitValue survives. In
                    // the float branch the string "3" stored as 3f differs from its input and
                    // clears it, while a float 3f does not clear it.
                    if (value == null || (!value.Equals(val) && !Refresh))
                        IsInitValue = false;
                    Refresh = false;
                  
                    
                    // The notification goes through OnPropertyChanged, which also flags unsaved
                    // changes.
                    OnPropertyChanged(nameof(Value));
                }
                catch (Exception ex)
                {

                    SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                }

            }
        }

        public bool InfluencesOtherRecords { get; set; }
        public bool IsUnique { get; set; }

        public object GetOldValue()
        {
            return oldVal;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string name)
        {
            try
            {
                // Every notification, including those raised by constructors and by Background or
                // Unchangeable, flags the model as having unsaved changes before listeners run.
                VMMain.SetUnsavedChanges();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception ex)
            {

                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }
        object PDF.Parser.Interfaces.IParserControl.Value
        {
            get
            {
                // The parser reads the owner's database interpretation of Value, or null when
                // there is no owner; writes go through the normal setter.
                return InterpretToDB(Value);
            }
            set
            {
                Value = value;
            }
        }

        protected virtual object InterpretToDB(object val)
        {
            return owner?.InterpretToDB(val, this);
        }

        private MeldaVex.DBConnection.IRecBase Record
        {
            get;
            set;
        }

        public ISCInitValue Initializer { get; set; }

        public PDF.Parser.Interfaces.TemplateField SavedTemplateField { get; set; }

        public string FieldName
        {
            get
            {
                // The name is the outgoing field name, "*" and Index + 1, so Index 0 gives
                // "...*1". With no Name the result is just "*1".
                return Name?.DBName.OutGoingFieldName + "*" + (Index + 1);
            }
        }

        public PDF.Parser.Interfaces.FieldType FieldType => PDF.Parser.Interfaces.FieldType.Text;

        public object FieldTag { get; set; }

        /// <summary>
        /// Builds a property from a record: the record's connected field supplies Value when it is
        /// non-null, otherwise the descriptor's default is loaded as an init value. SCPicker
        /// instances skip loading entirely.
        /// </summary>
        public SCProperty(MeldaVex.DBConnection.IRecId record, SCPropertyDescriptor pd, Type type, int index, ISCPropertyHolder owner)
        {
            this.owner = owner;
            Index = index;
            Unchangeable = false;
            Record = record;



            Name = pd.Name;
            if (type != null)
                Typ = type;
            if (!(this is SCPicker))
            {
                object obj = pd.Name.GetConnectedField(record);
                if (obj == null)
                    InitWithValue(pd.GetValue());
                else
                    Value = obj;
            }
            Appearances = pd.Appearances;

            // Without an explicit type, the type is taken from the value just loaded, which
            // therefore must not be null.
            if (type == null)
                Typ = Value.GetType();

            RefSCId = pd.RefSCId;
            RefName = pd.RefName;
            RefRec = pd.RefRec?.Reference;
            // The descriptor's Unchangeable flag is applied only after the value has been loaded.
            Unchangeable = pd.Unchangeable;
            Initializer = pd.GetInitializer();

            InfluencesOtherRecords = pd.InfluencesOtherRecords;
            IsUnique = pd.IsUnique;

            // With table "T" and FieldName "F*1" this gives "T.F*1" and the script "Reference =
            // '[T.F*1]';". With no record or table the name starts with ".".
            string tablename = record?.Table?.Tablename + "." + FieldName;
            SavedTemplateField = new PDF.Parser.Interfaces.TemplateField
            {
                TemplateName = tablename,
                Fieldtype = PDF.Parser.Interfaces.FieldType.Text,
                WritebackScript = "Reference = '[" + tablename + "]';"
            };
        }




        /// <summary>
        /// Same as the record constructor, but with no record to read; the descriptor's default is
        /// always loaded as an init value.
        /// </summary>
        public SCProperty(string tablename, SCPropertyDescriptor pd, Type type, int index, ISCPropertyHolder owner)
        {
            this.owner = owner;
            Unchangeable = false;
            Index = index;
            Record = null;


            Name = pd.Name;
            if (type != null)
                Typ = type;
            if (!(this is SCPicker))
                InitWithValue(pd.GetValue());
            Appearances = pd.Appearances;

            if (type == null)
                Typ = Value.GetType();

            RefSCId = pd.RefSCId;
            RefName = pd.RefName;
            RefRec = pd.RefRec?.Reference;
            Unchangeable = pd.Unchangeable;
            Initializer = pd.GetInitializer();

            InfluencesOtherRecords = pd.InfluencesOtherRecords;
            IsUnique = pd.IsUnique;

            string FullName = tablename + "." + FieldName;
            SavedTemplateField = new PDF.Parser.Interfaces.TemplateField
            {
                TemplateName = FullName,
                Fieldtype = PDF.Parser.Interfaces.FieldType.Text,
                WritebackScript = "Reference = '[" + FullName + "]';"
            };
        }

        /// <summary>
        /// Leaves Index at 0 and builds no template field; the caller must supply the type.
        /// </summary>
        public SCProperty(SCPropertyDescriptor pd, Type type, ISCPropertyHolder owner)
        {
            Unchangeable = false;
            this.owner = owner;
            Typ = type;
            Record = null;
            Name = pd.Name;
            InitWithValue(pd.GetValue());
            RefSCId = pd.RefSCId;
            RefName = pd.RefName;
            RefRec = pd.RefRec?.Reference;
            Appearances = pd.Appearances;
            Unchangeable = pd.Unchangeable;
            Initializer = pd.GetInitializer();
            InfluencesOtherRecords = pd.InfluencesOtherRecords;
            IsUnique = pd.IsUnique;
            // A string property whose initial value came out null is given "" instead.
            if (Value == null && type == typeof(string))
                Value = "";
        }

        public virtual void CopyFrom(SCProperty tocopy)
        {
            // Unchangeable is cleared so the copied Value is accepted, then restored from the
            // source at the end.
            Unchangeable = false;
            owner = tocopy.owner;
            Record = tocopy.Record;


            Name = tocopy.Name;
            // Value is copied before Typ, so the conversion uses this instance's previous Typ.
            // Appearances and Initializer end up shared with the source rather than duplicated.
            Value = tocopy.Value;
            Appearances = tocopy.Appearances;
            Typ = tocopy.Typ;

            RefSCId = tocopy.RefSCId;
            RefName = tocopy.RefName;
            RefRec = tocopy.RefRec;

            Unchangeable = tocopy.Unchangeable;
            Initializer = tocopy.Initializer;
            InfluencesOtherRecords = tocopy.InfluencesOtherRecords;
            IsUnique = tocopy.IsUnique;
        }

        [JsonConstructor]
        public SCProperty()
        {

        }

        public void DoOn(PDF.Parser.Interfaces.INJECTIONTYPE itype, ScriptEngine.ScriptExecuter se, ScriptEngine.IScriptData data, string function)
        {
            // Script injection is not supported for this type.
            throw new NotSupportedException();
        }

        #region IParserControl Implementation

        public void Init()
        {
            throw new NotSupportedException();
        }

        public void DoAfterInit()
        {
            throw new NotSupportedException();
        }

        public void HandleAction(IList<object> parameter)
        {
            throw new NotSupportedException();
        }

        #endregion IParserControl Implementation

        #region IParserField Implementation

        /// <summary>
        /// The only parser member here that does nothing instead of throwing.
        /// </summary>
        public void DetachEvents()
        {

        }

        /// <summary>
        /// These parser members all throw; JsonIgnore keeps the serializer from reading or writing
        /// them.
        /// </summary>
        [JsonIgnore]
        public bool ReadOnly { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public int FieldWidth { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public bool Visible { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public bool Mandatory { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public int RowConfig { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        string PDF.Parser.Interfaces.IParserField.Name { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public PDF.Parser.Interfaces.IParserMandatoryCollection MandatoryListener => throw new NotSupportedException();

        [JsonIgnore]
        public object Control => throw new NotSupportedException();

        [JsonIgnore]
        public string Description { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public object ValueAfterInit { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public string VisibleText => throw new NotSupportedException();

        [JsonIgnore]
        public bool Collapsed { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public bool RequiresValue => throw new NotSupportedException();

        [JsonIgnore]
        public Dictionary<PDF.Parser.Interfaces.INJECTIONTYPE, string> DocFunctions { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        [JsonIgnore]
        public bool Initialized => throw new NotSupportedException();
        #endregion IParserField Implementation
    }
}
