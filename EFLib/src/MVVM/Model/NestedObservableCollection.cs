/*
 * Presents an ICollection, such as an entity's collection property, as an observable list and
 * forwards each insert and remove to it, so bindings and the wrapped collection stay in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;

namespace EFLib.MVVM.Model
{
    public class NestedObservableCollection<T> : ObservableCollection<T>
    {
        private ICollection<T> collection;

        /// <summary>
        /// The observable list starts as a copy of coll, and coll itself is kept to receive later
        /// changes.
        /// </summary>
        public NestedObservableCollection(ICollection<T> coll) : base(coll) { collection = coll; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            collection.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            collection.Remove(item);
        }
    }
}
