/*
 * Keeps an in-memory list of T records that tracks changes and writes them back through a
 * transaction. Records are filled from a transaction or the connection's quick fill. Each added
 * record is pointed back at the list and given the list's table. Deleted records move to a side
 * list so PendingUpdates still reports them. Post walks the pending records, sends each through
 * the PostChanges handler if one is attached or straight to the transaction, and raises AfterPost
 * with a running position. The remaining classes carry event data for posting, property changes
 * and the pre-load hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorleVel;

namespace MeldaVex.DBConnection
{
   [Serializable]
   public class RecordList<T> : EventList<T>, IRecordList
      where T : IRecBase
   {
      /// <summary>
      /// Records removed while they had a stored counterpart; they are kept here after leaving the
      /// list so Post can still write their deletion, and they are dropped after a successful Post
      /// or a Clear.
      /// </summary>
      private readonly List<T> pDeletedList = new List<T>();
      /// <summary>
      /// Set by every load attempt, including a failed one, so Items auto-loads at most once.
      /// </summary>
      private bool listLoaded;

      public RecordList()
      {
      }

      public RecordList(IDbConnectionModul dbcon, TableDescription table)
      {
         DbConn = dbcon;
         Table = table;
      }

      /// <summary>
      /// Loads at once through the given transaction; DbConn stays unset, so the parameterless Post
      /// returns false for a list built this way.
      /// </summary>
      public RecordList(IDataTransaction trans, TableDescription table)
      {
         Table = table;
         LoadItems(trans);
      }

      /// <summary>
      /// Lazy entry point: the first read loads from DbConn when the table is marked AutoLoad, and
      /// later reads return the list as it stands.
      /// </summary>
      public RecordList<T> Items
      {
         get
         {
            if (!listLoaded && Table != null && Table.AutoLoad)
            {
               LoadItems(null);
            }
            return this;
         }
      }

      /// <summary>
      /// Changed records still in the list plus the tracked deletions. The list copy is only made
      /// when deletions exist; otherwise the lazy query is returned as is.
      /// </summary>
      public IEnumerable<T> PendingUpdates
      {
         get
         {
            IEnumerable<T> chgs = from record in this where record.UpdateState != RecordBase.UpdateStates.None select record;
            if (pDeletedList.Count == 0)
            {
               return chgs;
            }
            List<T> chglist = chgs.ToList();
            chglist.AddRange(pDeletedList);
            return chglist;
         }
      }

      public TableDescription Table { get; set; }

      public IDbConnectionModul DbConn { get; set; }

      public IRecBase GetNewItem()
      {
         return Activator.CreateInstance(typeof(T)) as IRecBase;
      }

      /// <summary>
      /// Returns false without posting when events are disabled. With a PostChanges handler, the
      /// non-short-circuit &amp; calls the handler for every record and collects the failures. With
      /// ignoreErrors, the transaction gets every record in the same way.
      /// </summary>
      public bool Post(IDataTransaction transaction, bool ignoreErrors = false)
      {
         if (EventsEnabled)
         {
            bool result = true;
            // Snapshots the pending records first so handlers that change states or the list
            // during posting don't disturb the loop; Count in AfterPost is this snapshot's length.
            T[] neupend = (from record in PendingUpdates where record.UpdateState != RecordBase.UpdateStates.None select record).ToArray();
            int count = neupend.Length;
            int i = 0;
            foreach (T rec in neupend)
            {
               if (PostChanges != null)
               {
                  result = PostChanges(this, new PostEventArgs<IRecBase>(transaction, rec)) & result;
               }
               else if (ignoreErrors)
               {
                  result = transaction.PostUpdates(rec) & result;
               }
               else
               {
                  // The && short-circuits: after the first failed record, later records are not
                  // sent to the transaction, but AfterPost still fires for each of them.
                  result = result && transaction.PostUpdates(rec);
               }

               AfterPost?.Invoke(this, new AfterPostEventArgs<IRecBase>(transaction, rec, count, ++i));
            }
            // Deletions are only forgotten when every record succeeded, so a failed Post leaves
            // them pending for a retry.
            if (result)
            {
               pDeletedList.Clear();
            }
            return result;
         }
         return false;
      }

      /// <summary>
      /// Opens its own connection and transaction; on failure the transaction is rolled back before
      /// disposal. Returns false when no DbConn was set.
      /// </summary>
      public bool Post()
      {
         if (DbConn == null)
         {
            return false;
         }
         using (IDataConnection conn = DbConn.OpenDataConnection())
         {
            using (IDataTransaction trans = conn.GetDataTransaction(false))
            {
               if (Post(trans, false))
               {
                  return true;
               }
               trans.Rollback();
               return false;
            }
         }
      }

      public bool Load()
      {
         return LoadItems(null);
      }

      public void RemoveItem(IRecBase item)
      {
         Remove((T)item);
      }

      public void DeleteItem(IRecBase item)
      {
         Delete((T)item);
      }

      public IRecBase FindItem(IRecBase item)
      {
         return this.FirstOrDefault(p => p.Equals(item));
      }

      public IRecBase Locate(string propName, object propValue)
      {
         return this.FirstOrDefault(p => MhFunctions.IsEqual(propValue, p.GetValueIC(propName)));
      }

      public IRecBase Locate(List<string> props, object propValue)
      {
         return this.FirstOrDefault(p => MhFunctions.IsEqual(propValue, p.GetValue(props)));
      }

      public IRecBase LocateStr(string propName, string propValue)
      {
         return this.FirstOrDefault(p => MhFunctions.IsEqual(propValue, p.GetValueIC(propName)?.ToString()));
      }

      /// <summary>
      /// Each filter builds a new list that shares this list's Table and holds the same record
      /// instances, not copies.
      /// </summary>
      public IRecordList Filter(string propName, object propValue)
      {
         IEnumerable<T> sel = from p in this where MhFunctions.IsEqual(propValue, p.GetValueIC(propName)) select p;
         RecordList<T> res = new RecordList<T>
         {
            Table = Table
         };
         foreach (T item in sel)
         {
            res.Add(item);
         }
         return res;
      }

      public IRecordList Filter(string propName, string compOp, object propValue)
      {
         IEnumerable<T> sel = from p in this where MhFunctions.Compare(p.GetValueIC(propName), compOp, propValue) select p;
         RecordList<T> res = new RecordList<T>
         {
            Table = Table
         };
         foreach (T item in sel)
         {
            res.Add(item);
         }
         return res;
      }

      public IRecordList Filter(List<string> props, object propValue)
      {
         IEnumerable<T> sel = from p in this where MhFunctions.IsEqual(propValue, p.GetValue(props)) select p;
         RecordList<T> res = new RecordList<T>
         {
            Table = Table
         };
         foreach (T item in sel)
         {
            res.Add(item);
         }
         return res;
      }

      /// <summary>
      /// Reads through Items, so cloning may first trigger the auto-load; the clone gets no Table
      /// or DbConn.
      /// </summary>
      public IRecordList Clone()
      {
         RecordList<T> res = new RecordList<T>();
         foreach (T item in Items)
         {
            res.Add(item);
         }
         return res;
      }

      public event EventHandler<ChangedEventArgs<IRecBase>> OnRecordChanged;

      public void DoOnRecordChanged(IRecBase record, string propName, object propValue)
      {
         OnRecordChanged?.Invoke(this, new ChangedEventArgs<IRecBase>(record, propName, propValue));
      }

      public event EventHandler<ChangedEventArgs<IRecBase>> OnTriggeredPropertyChanged;

      public void DoOnTriggeredPropertyChanged(IRecBase recordBase, string propName, object propValue)
      {
         OnTriggeredPropertyChanged?.Invoke(this, new ChangedEventArgs<IRecBase>(recordBase, propName, propValue));
      }

      public event BeforeLoadEventHandler OnBeforeLoad;

      public void DoBeforeLoad(IRecordList recList, IDataTransaction trans)
      {
         OnBeforeLoad?.Invoke(this, new BeforeLoadMessageEventArgs(recList, trans));
      }

      public event PostChangesEventHandler PostChanges;

      public event EventHandler<AfterPostEventArgs<IRecBase>> AfterPost;

      /// <summary>
      /// Clears the list, lets OnBeforeLoad subscribers adjust the query, then fills through the
      /// transaction if one is given, otherwise through DbConn's quick fill. With neither, loaded
      /// is null and the method returns false.
      /// </summary>
      private bool LoadItems(IDataTransaction trans)
      {
         Clear();
         DoBeforeLoad(this, trans);
         bool? loaded = trans?.Fill(Table, this) ?? this.DbConn?.QuickFill(this);
         listLoaded = true;
         return loaded == true;
      }

      protected override void AfterItemInsert(T item)
      {
         item.LoadProperties();
      }

      /// <summary>
      /// A record still marked Inserted was never stored, so it is simply reset to None and
      /// forgotten. Any other record is marked Deleted and tracked for the next Post.
      /// </summary>
      protected override void DoBeforeDelete(T item)
      {
         item.RecordList = null;
         if (item.UpdateState == RecordBase.UpdateStates.Inserted)
         {
            item.UpdateState = RecordBase.UpdateStates.None;
         }
         else
         {
            item.UpdateState = RecordBase.UpdateStates.Deleted;
            pDeletedList.Add(item);
         }
         base.DoBeforeDelete(item);
      }

      /// <summary>
      /// Links the record to this list and hooks its external-object lookup. A record that already
      /// carries a table keeps it.
      /// </summary>
      protected override void OnItemAdded(object sender, GenericItemEventArgs<T> e)
      {
         e.Item.RecordList = this;
         e.Item.OnGetExternalObject += DoOnGetExternalObject;
         if (e.Item.Table == null)
         {
            e.Item.Table = Table;
         }
         base.OnItemAdded(sender, e);
      }

      protected override void OnItemsCleared(EventArgs e)
      {
         pDeletedList.Clear();
         base.OnItemsCleared(e);
      }

      public bool Load(IDataTransaction trans)
      {
         return LoadItems(trans);
      }
   }

   /// <summary>
   /// Pos is 1-based, so Pos equal to Count marks the last record of a Post.
   /// </summary>
   public class AfterPostEventArgs<T> : EventArgs
   {
      public AfterPostEventArgs(IDataTransaction transaction, T record, int count, int pos)
      {
         Transaction = transaction;
         Record = record;
         Count = count;
         Pos = pos;
      }

      public IDataTransaction Transaction { get; }

      public T Record { get; }

      public int Count { get; }

      public int Pos { get; }
   }

   public class ChangedEventArgs<T> : EventArgs
   {
      public ChangedEventArgs(T record, string propName, object propValue)
      {
         Record = record;
         PropName = propName;
         PropValue = propValue;
      }

      public T Record { get; }

      public string PropName { get; }

      public object PropValue { get; }
   }

   public class BeforeLoadMessageEventArgs : EventArgs
   {
      public BeforeLoadMessageEventArgs(IRecordList recList, IDataTransaction trans)
      {
         Transaction = trans;
         RecList = recList;
      }

      public IDataTransaction Transaction { get; }

      public IRecordList RecList { get; }
   }
}
