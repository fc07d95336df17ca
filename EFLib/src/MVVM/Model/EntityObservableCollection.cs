/*
 * Keeps an observable list of entities in step with a DbContext. Inserting an item adds it to the
 * context's set, and removing or clearing marks items as deleted, so a later SaveChanges on
 * Context writes what the list shows.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using EFLib.MVVM.ViewModel;
using System.Collections;

namespace EFLib.MVVM.Model
{
    public class EntityObservableCollection<T> : ObservableCollection<T> where T : class
    {
        public DbContext Context { get; set; }

        /// <summary>
        /// The base constructor copies coll without going through InsertItem, so the starting items
        /// are not added to the set again.
        /// </summary>
        public EntityObservableCollection(IEnumerable<T> coll, DbContext context) : base(coll) { Context = context; }

        protected override void InsertItem(int index, T item)
        {
            // The context is updated before the list, so if Add throws, the list is left
            // unchanged.
            Context.Set<T>().Add(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            Context.Set<T>().Remove(item);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this) Context.Set<T>().Remove(item);
            base.ClearItems();
        }
    }
}
