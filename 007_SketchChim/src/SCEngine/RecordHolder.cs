/*
 * Keeps the drawing records of one sketch document and mirrors them into each view's ShownRecords
 * list. Records, DeletedRecords and the view list all live on an SCFileContent, created on first
 * access from the folder and FileInfo given to the constructor. Each ShownRecords list holds dummy
 * records that act as anchors. A record is inserted just before the dummy whose ToString matches
 * its GetDummyName, and clearing a view keeps the dummies. Add, delete, replace and clear log
 * exceptions instead of throwing. Document-level members forward to the SCFileContent, while
 * field-style and parser-form members throw NotSupportedException.
 */
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Exception = System.Exception;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;
using PDF.Parser.Interfaces;
using BraneRa;
using QuaneNo.Records;
using MhEntityFramework;
using QuaneNo.Base;

namespace SketchChim.SCEngine
{
    public partial interface IRecordHolder : IDocument
    {
        MhEntityFramework.SimpleSCObjekt Objekt { get; }
        void SetObjekt(MhEntityFramework.SimpleSCObjekt sscobjekt);
        bool DeleteRecord(ISCDrawRecord rec);

        bool AddRecord(ISCDrawRecord rec);


        bool ReplaceFirstFoundRecord(ISCDrawRecord rec);


        void Clear();




        void LoadRecordsIntoViews();

        IDocView DocView { get; }

        IDocument Document { get; }


    }

    /// <summary>
    /// Subclasses choose the default view set by overriding ViewDatas and decide how an object is
    /// attached through SetObjekt.
    /// </summary>
    public abstract class RecordHolderBase : IRecordHolder
    {
        protected MhEntityFramework.SimpleSCObjekt objekt { get; set; }
        [JsonIgnore]
        public SimpleSCObjekt Objekt { get => objekt; }

        public int NextId;



        public virtual void SetObjekt(MhEntityFramework.SimpleSCObjekt sscobjekt)
        {
            objekt = sscobjekt;
        }

        public virtual List<ISCMainViewData> ViewDatas { get => views; set => views = value; }
        /// <summary>
        /// Document is created on first read, so views reads and writes SCFileContent.Views. The
        /// base ViewDatas adds no default views.
        /// </summary>
        protected List<ISCMainViewData> views
        {
            get => Document?.Views;
            set
            {
                if (Document != null) Document.Views = value;
            }
        }

        public SynchronizedCollection<ISCDrawRecord> Records
        {
            get => Document?.Records;
            set
            {
                if (Document != null)
                    Document.Records = value;
            }
        }

        /// <summary>
        /// Receives every record passed to DeleteRecord, including the one displaced by
        /// ReplaceFirstFoundRecord.
        /// </summary>
        public SynchronizedCollection<ISCDrawRecord> DeletedRecords
        {
            get => Document?.DeletedRecords;
            set
            {
                if (Document != null)
                    Document.DeletedRecords = value;
            }
        }

        [JsonIgnore]
        public IDocView DocView => Document;

        private string folder;
        private FileInfo fi;
        private SCFileContent document;
        [JsonIgnore]
        public SCFileContent Document
        {
            // Created on first read from the folder and fi captured by the constructor; either may
            // be null.
            get
            {
                if (document == null)
                {
                    document = new SCFileContent(fi, folder);

                }
                return document;
            }
        }



        /// <summary>
        /// These field-style IDocument members are not supported and throw. JsonIgnore keeps
        /// Newtonsoft.Json from reading them during serialization.
        /// </summary>
        [JsonIgnore]
        public string Name
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        [JsonIgnore]
        public string FieldName => throw new NotSupportedException();

        [JsonIgnore]
        public bool Mandatory
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        [JsonIgnore]
        public int RowConfig
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        [JsonIgnore]
        public FieldType FieldType => throw new NotSupportedException();
        [JsonIgnore]
        public bool ReadOnly
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        [JsonIgnore]
        public int FieldWidth
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        [JsonIgnore]
        public bool Visible
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        [JsonIgnore]
        public bool RequiresValue => throw new NotSupportedException();

        IDocument IRecordHolder.Document => Document;

        public RecordHolderBase(string folder, FileInfo fi)
        {
            // folder and fi must be set before Records is assigned, because that setter reads
            // Document, which is created at that moment from these two fields. The new empty
            // collection replaces the document's own.
            this.folder = folder;
            this.fi = fi;
            this.Records = new SynchronizedCollection<ISCDrawRecord>();
        }

        #region I.O.

        /// <summary>
        /// Clears all records
        /// </summary>
        public void Clear()
        {
            // Empties Records, then strips every non-dummy record from the views. An exception is
            // logged, and the rest of the clear is skipped.
            try
            {
                Records?.Clear();
                ClearViews();
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }

        }

        /// <summary>
        /// deletes a record from records container
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        public bool DeleteRecord(ISCDrawRecord rec)
        {
            // Adds rec to DeletedRecords even if it was not in Records, since the Remove result is
            // not checked. It then removes rec from every view under that list's SyncRoot lock.
            // Returns false only when an exception was logged, which can leave a partial delete.
            try
            {
                Records?.Remove(rec);
                DeletedRecords?.Add(rec);
                foreach (var t in ViewDatas)
                {
                    lock (t.ShownRecords.SyncRoot)
                    {
                        t.ShownRecords.Remove(rec);
                    }
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks each list from the end so RemoveAt does not shift entries still to be visited: [T,
        /// x, T] removes index 2, then index 0, and returns 2. Only removals from Records are
        /// counted, and removed records do not go to DeletedRecords. On an exception 0 is returned,
        /// even if some records were already removed.
        /// </summary>
        public int RemoveAll<T>()
        {
            int count = 0;
            try
            {
                for (int cnt = Records.Count() - 1; cnt >= 0; cnt--)
                {
                    if (Records[cnt] is T)
                    {
                        Records.RemoveAt(cnt);
                        count++;
                    }
                }

                foreach (var t in ViewDatas)
                {
                    if (t?.ShownRecords != null)
                    {
                        lock (t.ShownRecords.SyncRoot)
                        {
                            for (int cnt = t.ShownRecords.Count() - 1; cnt >= 0; cnt--)
                            {
                                if (t.ShownRecords[cnt] is T)
                                {
                                    t.ShownRecords.Remove(t.ShownRecords[cnt]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return 0;
            }


            return count;
        }

        /// <summary>
        /// first removes the first occurence of the type of the record and then adds the record.
        /// Assumption: The FirstFound SHOULD BE the only one...
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        public bool ReplaceFirstFoundRecord(ISCDrawRecord rec)
        {
            // Matches the first record whose runtime type equals rec's exactly, so a subclass or
            // base type does not match; that record goes through DeleteRecord into DeletedRecords.
            // A logged failure there does not stop AddRecord, so the result reflects only the add.
            try
            {
                DeleteRecord(Records.FirstOrDefault(x => x != null && x?.GetType() == rec?.GetType()));
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }

            return AddRecord(rec);
        }

        /// <summary>
        /// Adds a new record to records container
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        public bool AddRecord(ISCDrawRecord rec)
        {
            // Unlike InsertForViews, this puts the record into every view without checking
            // IsInvisible, iterating a snapshot of the view list. Returns false for a null rec or
            // a logged exception, possibly after Records was already changed.
            try
            {
                if (rec == null)
                    return false;
                Records?.Add(rec);
                foreach (var j in ViewDatas.ToList())
                {
                    InsertAtDummy(j.ShownRecords, rec.GetDummyName(), rec);
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ladet die records ins view
        /// </summary>
        public virtual void LoadRecordsIntoViews()
        {
            // ClearViews keeps the dummies, so each record is reinserted before its dummy in
            // Records order, skipping views where IsInvisible is true. Records.ToList() avoids
            // iterating the live collection.
            ClearViews();

            foreach (var item in Records.ToList())
            {
                InsertForViews(item.GetDummyName(), item);
            }
        }




        /// <summary>
        /// Enfügt an der Stelle des Dummys ein
        /// </summary>
        /// <param name="list"></param>
        /// <param name="typ"></param>
        /// <param name="rec"></param>
        public static void InsertAtDummy(SynchronizedCollection<ISCDrawRecord> list, string typ, ISCDrawRecord rec)
        {
            // Inserting at the dummy's index places rec right before it, so records of one typ
            // keep their insertion order ahead of their dummy. With [D1, D2], adding a and then b
            // for D2 gives [D1, a, D2] and then [D1, a, b, D2]. Nothing is inserted when no dummy
            // matches (index -1) or rec is already in the list. The lock makes the lookup and the
            // insert one step.
            lock (list.SyncRoot)
            {
                int td = IndexOfDummy(list, typ);
                if (td >= 0 && !list.Contains(rec))
                    list.Insert(td, rec);
            }

        }
        protected void InsertForViews(string typ, ISCDrawRecord rec)
        {
            foreach (var item in ViewDatas)
            {
                if (!rec.IsInvisible(item.ViewType))
                    InsertAtDummy(item.ShownRecords, typ, rec);
            }

        }

        /// <summary>
        /// Removes entries from the end backwards and keeps every ISCDummyRecord, so the anchor
        /// positions survive for later InsertAtDummy calls.
        /// </summary>
        protected void ClearViews()
        {
            foreach (var item in ViewDatas)
            {
                lock (item.ShownRecords.SyncRoot)
                {
                    for (int cnt = item.ShownRecords.Count - 1; cnt >= 0; cnt--)
                    {
                        if (!(item.ShownRecords[cnt] is ISCDummyRecord))
                            item.ShownRecords.Remove(item.ShownRecords[cnt]);
                    }
                }
            }

        }
        /// <summary>
        /// Gets the index of a Dummy in a list
        /// </summary>
        /// <param name="list">The list to check</param>
        /// <param name="typ">The type of the Dummy</param>
        /// <returns>Index</returns>
        public static int IndexOfDummy(IEnumerable<ISCDrawRecord> list, string typ)
        {
            // Matches the first ISCDummyRecord whose ToString equals typ. With no match,
            // FirstOrDefault gives null and IndexOf returns -1, or the index of a null entry if
            // the list holds one.
            return list.ToList().IndexOf(list.FirstOrDefault(x => x is ISCDummyRecord && x.ToString() == typ));
        }
        #endregion I.O.

        public void SaveTemplate(string file = null)
        {

        }


        #region IDocument methods
        // The document's properties, configuration and template come from the SCFileContent.
        [JsonIgnore]
        public LorleVel.PropertyList Properties => Document.Properties;
        [JsonIgnore]
        List<IParserPage> IDocument.Tabs => ((IDocument)Document).Tabs;
        [JsonIgnore]
        public FileInfo FileInfo => Document.FileInfo;
        [JsonIgnore]
        public string TemplateFilename => Document.TemplateFilename;
        [JsonIgnore]
        public IParserConfig MainConfig => Document.MainConfig;
        [JsonIgnore]
        public List<IParserConfig> Configs => Document.Configs;
        [JsonIgnore]
        public bool InConfigMode
        {
            get => Document.InConfigMode;
            set => Document.InConfigMode = value;
        }

        public void PresetTypes() => Document.PresetTypes();

        public void RefreshConfig() => Document.RefreshConfig();

        public LorleVel.PropertyItem GetProperty(string key) => Document.GetProperty(key);

        public List<string> GetSplittedStringProperty(string propertyname) => Document.GetSplittedStringProperty(propertyname);

        public void ChangeProperty(string propertyName, string propertyValue) => Document.ChangeProperty(propertyName, propertyValue);

        public void ChangeOrDeleteTemplateField(string oldname, string newname) => Document.ChangeOrDeleteTemplateField(oldname, newname);

        public void SaveConfig() => Document.SaveConfig();

        public TemplateField GetTemplateField(string name, int pos = 0) => Document.GetTemplateField(name, pos);

        /// <summary>
        /// Parser-form operations of IDocument are not supported by a record holder and throw.
        /// </summary>
        public IEnumerable<string> GetRequiredFiles()
        {
            throw new NotSupportedException();
        }

        public List<IParserField> GetAllFields()
        {
            throw new NotSupportedException();
        }

        public List<IParserField> GetNextLevelFields()
        {
            throw new NotSupportedException();
        }

        public object AddTab(PDF.Parser.Frm.Formfields.FormTab tabName)
        {
            throw new NotSupportedException();
        }

        public IParserControl AddControl(object father, PDF.Parser.Frm.Formfields.FormField field)
        {
            throw new NotSupportedException();
        }

        public void Show()
        {
            throw new NotSupportedException();
        }

        #endregion


    }

}
