using System.Collections.Generic;
using System.ComponentModel;

namespace CloudLibrary
{
    /// <summary>
    /// A dictionary that tells its listeners when an entry is added or set. Callers that hold it
    /// as a plain Dictionary set entries without a notification.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public new TValue this[TKey key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                OnPropertyChanged();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            OnPropertyChanged();
        }

        protected void OnPropertyChanged()
        {
            // "Item[]" is the name bindings use for an indexer.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
