/*
 * Wraps a private List<T> behind both the generic and the non-generic list interfaces and raises
 * events around adds, removals, deletes and clears. Non-generic members check or cast the object
 * and forward to their generic counterparts, so the event behaviour sits in the generic methods.
 * EventsEnabled suppresses ItemAdded, BeforeRemoveItem, ItemDeleting and ItemsCleared, while
 * GetExternalObject is raised regardless. Subclasses hook in through AfterItemInsert,
 * DoBeforeDelete and the virtual On methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorleVel
{
	[Serializable]
	public class EventList<T> : System.Collections.Generic.IList<T>, IList
	{
		private readonly List<T> pItemList = new List<T>();
		private bool eventsEnabled = true;
		public Boolean EventsEnabled 
		{ 
			get { return eventsEnabled;}
			set { this.eventsEnabled = value; }
		}

		public event GetObjectEventHandler GetExternalObject;
		protected void DoOnGetExternalObject(object sender, GetObjectEventArgs e)
		{
			if (GetExternalObject != null)
			{
				GetExternalObject(sender, e);
			}
		}

		/// <summary>
		/// ItemAdded fires after the item is already in the list; BeforeRemoveItem fires before
		/// removal, even when the item is not present.
		/// </summary>
		public event EventHandler<GenericItemEventArgs<T>> ItemAdded;

		public event EventHandler<GenericItemEventArgs<T>> BeforeRemoveItem;

		public event EventHandler<GenericItemEventArgs<T>> ItemDeleting;

		public event EventHandler<EventArgs> ItemsCleared;
	
		#region IList Member

		public int Add(object value)
		{
			if (!IsCompatibleObject(value))
			{
				throw new ArgumentException(
					@"Wrong value type: """ + value.GetType() + @"""!");
			}
			else
			{
				Add((T)value);
				// Add(T) appends at the end, so the new item's index is Count - 1.
				return Count - 1;
			}
		}

		public bool Contains(object value)
		{
			if (!IsCompatibleObject(value))
				return false;
			else
				return this.pItemList.Contains((T)value);
		}

		void IList.Clear()
		{
			this.Clear();
		}

		public int IndexOf(object value)
		{
			// Unlike Contains, this casts without a type check, so a value that is not a T throws
			// InvalidCastException.
			return this.pItemList.IndexOf((T)value);
		}

		public void Insert(int index, object value)
		{
			if (!IsCompatibleObject(value))
			{
				throw new ArgumentException(
					@"Wrong value type: """ + value.GetType() + @"""!");
			}
			else
			{
				Insert(index, (T)value);
			}
		}

		public void Remove(object value)
		{
			if (!IsCompatibleObject(value))
			{
				throw new ArgumentException(
					@"Wrong value type: """ + value.GetType() + @"""!");
			}
			else
			{
				Remove((T)value);
			}
		}

		public void RemoveAt(int index)
		{
			// Reading this[index] for the event first means an out-of-range index throws before
			// any event fires.
			this.OnBeforeRemoveItem(this, new GenericItemEventArgs<T>(this[index]));
			this.pItemList.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				if (!IsCompatibleObject(value))
				{
					throw new ArgumentException(@"Wrong value type: """ 
						+ value.GetType() + @"""!");
				}
				else
				{
					this[index] = (T)value;
				}
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return this.IsReadOnly;
			}
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public void CopyTo(Array array, int index)
		{
			if (array.Rank != 1)
			{
				throw new ArgumentException(@"Multi dimensional arrays are not supported.");
			}
			try
			{
				// Copies through a snapshot array and turns a type mismatch into
				// ArgumentException.
				Array.Copy(this.pItemList.ToArray(), 0, array, index, this.Count);
			}
			catch (ArrayTypeMismatchException)
			{
				throw new ArgumentException(@"Incompatible array types");
			}
		}

		int ICollection.Count
		{
			get
			{
				return this.Count;
			}
		}

		public object SyncRoot
		{
			get { return null; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		#endregion

		#region IEnumerable/IEnumerable<T> Member

		public IEnumerator<T> GetEnumerator()
		{
			return this.pItemList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region ICollection Member

		public void Add(T item)
		{
			this.pItemList.Add(item);
			this.OnItemAdded(this, new GenericItemEventArgs<T>(item));
		}

		/// <summary>
		/// Despite its name this appends at the end like Add, then calls AfterItemInsert;
		/// Insert(int, T) does not call that hook.
		/// </summary>
		public void Insert(T item)
		{
			this.pItemList.Add(item);
			this.OnItemAdded(this, new GenericItemEventArgs<T>(item));
			this.AfterItemInsert(item);
		}

		protected virtual void AfterItemInsert(T item)
		{
		}

		void ICollection<T>.Clear()
		{
			this.Clear();
		}

		public bool Contains(T item)
		{
			return this.pItemList.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			this.pItemList.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item)
		{
			this.OnBeforeRemoveItem(this, new GenericItemEventArgs<T>(item));
			return this.pItemList.Remove(item);
		}

		int ICollection<T>.Count
		{
			get
			{
				return this.Count;
			}
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return this.IsReadOnly; }
		}

		#endregion

		#region IList Member

		public int IndexOf(T item)
		{
			return this.pItemList.IndexOf(item);
		}


		public void Insert(int index, T item)
		{
			this.pItemList.Insert(index, item);
			this.OnItemAdded(this, new GenericItemEventArgs<T>(item));
		}

		public T this[int index]
		{
			get
			{
				return this.pItemList[index];
			}
			// The setter replaces an item without raising any event.
			set
			{
				this.pItemList[index] = value;
			}
		}

		#endregion

		public int Count
		{
			get { return this.pItemList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// True for any T, or for null when T is a reference type: null passes for string but not
		/// for int.
		/// </summary>
		private static bool IsCompatibleObject(object value)
		{
			return ((value is T) || (value == null && !(typeof(T).IsValueType)));
		}

		/// <summary>
		/// ItemsCleared fires after the list is already empty, and no per-item removal events are
		/// raised.
		/// </summary>
		public void Clear()
		{
			this.pItemList.Clear();
			this.OnItemsCleared(new EventArgs());
		}

		public void Reverse()
		{
			this.pItemList.Reverse();
		}

		/// <summary>
		/// Uses the default comparer and throws InvalidOperationException if T is not comparable;
		/// neither Sort nor Reverse raises events.
		/// </summary>
		public void Sort()
		{
			this.pItemList.Sort();
		}

		public T Find(Predicate<T> match)
		{
			return this.pItemList.Find(match);
		}

		/// <summary>
		/// Runs ItemDeleting, then the DoBeforeDelete hook, then Remove, which raises
		/// BeforeRemoveItem.
		/// </summary>
		public void Delete(T item)
		{
            if ((this.ItemDeleting != null) && this.EventsEnabled)
                this.ItemDeleting(this, new GenericItemEventArgs<T>(item));
			this.DoBeforeDelete(item);
			this.Remove(item);
		}

		protected virtual void DoBeforeDelete(T item)
		{
		}

		protected virtual void OnItemAdded(object sender, GenericItemEventArgs<T> e) 
		{
			if ((this.ItemAdded != null) && (this.EventsEnabled))
				this.ItemAdded(sender, e);
		}
		protected virtual void OnBeforeRemoveItem(object sender, GenericItemEventArgs<T> e) 
		{
			if ((this.BeforeRemoveItem != null) && (this.EventsEnabled))
				this.BeforeRemoveItem(sender, e);
		}
		protected virtual void OnItemsCleared(EventArgs e)
		{
			if ((this.ItemsCleared != null) && (this.EventsEnabled))
				this.ItemsCleared(this, e);
		}
	}
}
