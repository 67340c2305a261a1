/*
 * Base record that keeps Id and IsNew both in private fields and in the holder's named properties
 * "Id" and "IsNew". Whichever side is empty is filled from the other whenever they are read or
 * written. The database-side constructor copies the template view properties and sets IsNew from
 * whether an id was given. Reading Id can allocate a fresh id from SketchDataObjekt.Dbrh.
 * AddProperty finds this record's position among records of the same type, then passes it to the
 * indexed overload.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace SketchChim.Records
{
    public abstract class SCBaseRecord : SCPropertyHolder, ISCBaseRecord
    {
        /// <summary>
        /// Cached id; the getter and setter mirror it into the "Id" property once properties are
        /// initialized, so either side may be filled first.
        /// </summary>
        protected int? id;
        /// <summary>
        /// Cached new-record flag, mirrored into the "IsNew" property the same way as id.
        /// </summary>
        private bool? isNew;
        private List<ViewProperty> viewProperties;

        [JsonConstructor]
        public SCBaseRecord() : base() { }

        /// <summary>
        /// Adds the given properties to Properties in list order; id and isNew stay null until
        /// first read.
        /// </summary>
        protected SCBaseRecord(List<SCProperty> initProps)
        {
            initProps.ForEach(x => { Properties.Add(x); });
        }

        /// <summary>
        /// Only records given an id count as existing: id 5 gives IsNew false, null gives IsNew
        /// true; both go through their setters, so an existing property receives the value too.
        /// </summary>
        protected SCBaseRecord(List<ViewProperty> dummyViewProperties, StaticPropInfo? table, int? id)
        {
            Id = id;
            if (id.HasValue)
                IsNew = false;
            else
                IsNew = true;

            Table = table;
            // A fresh list of new ViewProperty objects, each built from a template entry, so
            // adding or removing entries here leaves the template list unchanged.
            ViewProperties = new List<ViewProperty>();
            foreach (ViewProperty vp in dummyViewProperties)
            {
                ViewProperties.Add(new ViewProperty(vp));
            }

        }

        /// <summary>
        /// Resolution order: a non-null "Id" property value fills an empty cache; else a cached id
        /// is written into an empty "Id" property; else, when Dbrh exists, a new id is allocated,
        /// and IsNew becomes true only if an empty "Id" property received it. Otherwise null is
        /// returned, so reading Id can consume a database id.
        /// </summary>
        public virtual int? Id
        {
            get
            {
                if (PropertiesInitialized)
                {
                    if (GetProperty("Id")?.Value != null)
                    {
                        if (id == null)
                        {
                            id = (int)GetProperty("Id").Value;
                        }
                        return id;
                    }
                }
                if (id != null)
                {
                    if (PropertiesInitialized && GetProperty("Id") != null && GetProperty("Id").Value == null)
                    {
                        GetProperty("Id").Value = id;
                    }
                    return id;
                }
                if (SketchDataObjekt.Dbrh != null)
                {
                    id = SketchDataObjekt.Dbrh.GetNextDBId();
                    if (PropertiesInitialized && GetProperty("Id") != null && GetProperty("Id").Value == null)
                    {
                        GetProperty("Id").Value = id;
                        IsNew = true;
                    }
                    return id;
                }
                return id;
            }
            set
            {
                id = value;
                if (PropertiesInitialized && GetProperty("Id") != null)
                {
                    GetProperty("Id").Value = value;
                }
            }
        }
        /// <summary>
        /// Reads the "IsNew" property only while the cache is empty and pushes a cached value into
        /// an empty property; unlike Id nothing is computed, so null stays null.
        /// </summary>
        public bool? IsNew
        {
            get
            {
                if (isNew == null && PropertiesInitialized)
                {
                    if (GetProperty("IsNew")?.Value != null)
                    {
                        isNew = (bool?)GetProperty("IsNew").Value;
                        return isNew;
                    }
                }
                if (isNew != null)
                {
                    if (PropertiesInitialized && GetProperty("IsNew") != null && GetProperty("IsNew").Value == null)
                    {
                        GetProperty("IsNew").Value = isNew;
                        return isNew;
                    }
                    return isNew;
                }
                return isNew;
            }
            set
            {
                isNew = value;
                if (PropertiesInitialized && GetProperty("IsNew") != null)
                {
                    GetProperty("IsNew").Value = isNew;
                }
            }
        }

        /// <summary>
        /// Order -2 makes Json.NET write this list ahead of members with the default order.
        /// </summary>
        [JsonProperty(Order = -2)]
        public List<ViewProperty> ViewProperties
        {
            get { return viewProperties; }
            set
            {
                try
                {
                    viewProperties = value;
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                }
            }
        }

        /// <summary>
        /// Initialize runs before InitDrawnText; an exception from either is logged and swallowed,
        /// so callers never see it.
        /// </summary>
        public virtual void InitRecord()
        {
            try
            {
                Initialize();
                InitDrawnText(null);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Index is this record's position among records whose prop info type matches the
        /// descriptor's record reference: with same-type records A, this, B it is 1. Any exception
        /// is logged and false returned.
        /// </summary>
        public override bool AddProperty(SCPropertyDescriptor propertyDescriptor, bool replace = true)
        {
            try
            {
                int index = 0;
                StaticPropInfo? staticprop = propertyDescriptor.Record.Reference;
                ISCDrawRecord rec = SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x == this);
                index = SketchDataObjekt.GetRecordsAsList()
                    .Where(x => x.GetPropInfoType() == staticprop)
                    .IndexOf(x => x == rec);
                return AddProperty(propertyDescriptor, replace, index);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            return false;
        }

        /// <summary>
        /// Goes through the Id getter, so it can allocate a new id as a side effect.
        /// </summary>
        public int? GetId()
        {
            return Id;
        }
    }
}
