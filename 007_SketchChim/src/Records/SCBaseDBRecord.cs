using BraneRa;
using Newtonsoft.Json;
using PDF.Parser.Interfaces;
using ScriptEngine;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using LorleVel;
using MeldaVex.DBConnection;
using static BraneRa.MhLogEntry;

namespace SketchChim.Records
{
    /// <summary>
    /// Base class from a record from database table type
    /// </summary>
    public abstract class SCBaseDBRecord : SCBaseDrawRecord, ISCDBRecord
    {

        /// <summary>
        /// Return a value indicating if this record is initialized
        /// </summary>
        [JsonIgnore]
        public bool Initialized
        {
            get
            {
                // Readiness depends only on the property list being initialized.
                return PropertiesInitialized;
            }
        }

        #region ISCDBRecord Properties (IParserControl,IParserField,IParserContainerControl)
        public TemplateField SavedTemplateField { get; set; }

        /// <summary>
        /// The name of the record
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Indicates if this record is mandatory to the activity.
        /// </summary>
        public bool Mandatory { get; set; }

        /// <summary>
        /// The row configuration of this record in some forms
        /// </summary>
        public int RowConfig { get; set; }

        /// <summary>
        /// The FieldType of this record
        /// </summary>
        public FieldType FieldType => FieldType.Text;
        #endregion

        /// <summary>
        /// Indicates if the control will be freezed
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Contains the with of the column
        /// </summary>
        public int FieldWidth { get; set; }

        /// <summary>
        /// Indicates if this record is visible
        /// </summary>
        public bool Visible { get; set; }

        public object FieldTag { get; set; }

        /// <summary>
        /// Gets the fieldname
        /// </summary>
        public string FieldName
        {
            get
            {
                // Name and Id are concatenated without a separator, so Name "Wall" with Id 7 gives
                // "Wall7". A null Name gives just the Id.
                return Name + Id;
            }
        }

        #region from IParserControl
        /// <summary>
        /// Controlwrapper (not used in this project!)
        /// </summary>
        [JsonIgnore]
        public object Control => throw new NotImplementedException();

        /// <summary>
        /// Description from the ListRecord (not used in this project!)
        /// </summary>
        [JsonIgnore]
        public string Description { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// The value from Value property (not used in this project!)
        /// </summary>
        [JsonIgnore]
        public object Value { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// The initial valie
        /// </summary>
        [JsonIgnore]
        public object ValueAfterInit { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// a visible text instead of a value
        /// </summary>
        [JsonIgnore]
        public string VisibleText => throw new NotImplementedException();

        /// <summary>
        /// Value in Control collapsed (not used i this project!)
        /// </summary>
        [JsonIgnore]
        public bool Collapsed { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// Indicates if a value is required (not used in this project)!
        /// </summary>
        [JsonIgnore]
        public bool RequiresValue => throw new NotImplementedException();

        /// <summary>
        /// Functions for the FormFieldEvents (not used in this project!)
        /// </summary>
        [JsonIgnore]
        public Dictionary<INJECTIONTYPE, string> DocFunctions { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// Entry for communicating with mandatory collection (not used in this project)!
        /// </summary>
        [JsonIgnore]
        public IParserMandatoryCollection MandatoryListener => throw new NotImplementedException();
        #endregion

        protected SCBaseDBRecord(List<SCProperty> initProps) : base(initProps)
        {
        }
        protected SCBaseDBRecord(List<SCViewData.ViewProperty> dummyViewProperties, StaticPropInfo? table = null, int? id = null) : base(dummyViewProperties, table, id)
        {
        }

        public List<IParserField> GetAllFields()
        {
            // Cast is lazy and ToList forces it, so a property not implementing IParserField
            // throws InvalidCastException here.
            return Properties.Cast<IParserField>().ToList();
        }

        public List<IParserField> GetNextLevelFields()
        {
            // Returns the same flat list as GetAllFields, because properties have no deeper
            // levels.
            return Properties.Cast<IParserField>().ToList();
        }

        public virtual List<IParserControl> GetAllControls()
        {
            return Properties.Cast<IParserControl>().ToList();
        }

        public List<IParserControl> GetAllTemplateFieldCompatibles()
        {
            throw new NotImplementedException();
        }

        public void RemoveField(string fieldname)
        {

        }

        public void DetachEvents()
        {

        }

        public void DoOn(INJECTIONTYPE itype, ScriptExecuter se, IScriptData data, string function)
        {

        }

        public void Init()
        {

        }

        public void DoAfterInit()
        {

        }

        public void HandleAction(IList<object> parameter)
        {

        }

        public void RefreshMandatory(bool childIsMandatory)
        {

        }

        /// <summary>
        /// Gets a List from subordninate controls
        /// </summary>
        [JsonIgnore]
        public List<IParserControl> SubControls => Properties.Cast<IParserControl>().ToList();

        /// <summary>
        /// Returns a value indicating if this control is invisible
        /// </summary>
        public bool Invisible => false;


        /// <summary>
        /// Marks this as the constructor Newtonsoft.Json uses, so the protected overloads with
        /// parameters are not chosen during deserialization.
        /// </summary>
        [JsonConstructor]
        public SCBaseDBRecord()
        {
            // needed for json deserialization (which have no own constructor call)
        }


        /// <summary>
        /// Help method to add a property to the property list from amother object
        /// </summary>
        /// <param name="propertyDescriptor"></param>
        /// <returns></returns>
        public override bool AddProperty(SCPropertyDescriptor propertyDescriptor, bool replace = true)
        {
            try
            {
                int objpos = -1;
                StaticPropInfo? sp = propertyDescriptor.Record.Reference;

                var trec = SketchDataObjekt.Dbrh.GetDBRecordList(sp)
                    ?.FirstOrDefault(X => X.Id == Id);
                // The position is this record's index among the rows of the referenced table,
                // matched by Id. A null list gives -1. If no row matches, trec is null and gives
                // no position unless the list holds null entries.
                objpos = SketchDataObjekt.Dbrh.GetDBRecordList(propertyDescriptor.Record.Reference)?.IndexOf(trec) ?? -1;

                if (objpos >= 0)
                {
                    // The row index decides where the property is placed, so placement follows
                    // table order; the third row in the table gives objpos 2.
                    return AddProperty(propertyDescriptor, replace, objpos);
                }
                else
                {
                    // Records with no row in the referenced table fall back to the base placement.
                    return base.AddProperty(propertyDescriptor, replace); // replacement for missing TableId
                }
            }
            catch (Exception e)
            {
                // Any failure, including a lookup throwing, is logged and reported as false
                // instead of being rethrown.
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MessageStatus.FAILED);
            }
            return false;
        }

        /// <summary>
        /// Refreshes all Values (only necessary, if the proplist is complete)
        /// </summary>
        public virtual void RefreshDBProperties()
        {
            try
            {
                // The cast throws if the returned object is not an IRecBase; the outer catch logs
                // it and no property changes. A null row also leaves every value unchanged.
                var rec = (MeldaVex.DBConnection.IRecBase)SketchDataObjekt.Dbrh.GetRecWithID(GetPropInfoType(), GetId());
                if (rec != null)
                {
                    foreach (var prop in Properties)
                    {
                        // Each property has its own try, so one failing field is logged and the
                        // remaining fields still refresh.
                        try
                        {
                            // Only fields whose name matches a public property of the row's
                            // runtime type are copied. Type.GetProperty matches the name
                            // case-sensitively. Other properties keep their current value.
                            if (prop.Name.OutGoingFieldName != null && rec.GetType().GetProperty(prop.Name.OutGoingFieldName) != null)
                            {
                                prop.Value = ((IRec)rec).GetValueIC(prop.Name.OutGoingFieldName);
                            }
                        }
                        catch (Exception e)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.FAILED);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.FAILED);
            }
        }


    }
}
