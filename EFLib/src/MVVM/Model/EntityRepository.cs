/*
 * Wraps one DbContext and its set for T to add, remove, update, query and save entities of that
 * type, and to undo pending changes. Changes are only staged in the context's change tracker until
 * SaveChanges is called. RollBack works on every tracked entry, not only those of type T. Dispose
 * disposes the context passed to the constructor, so any other holder of that context can no
 * longer use it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;

namespace EFLib.MVVM.Model
{
    public class EntityRepository<T> : IRepository<T> where T : class
    {
        protected DbContext Context;
        protected DbSet<T> DbSet;

        public EntityRepository(DbContext context)
        {
            if (context == null) throw new ArgumentException("context");
            Context = context;
            DbSet = Context.Set<T>();
        }

        #region Methods
        /// <summary>
        /// Lets callers query a context's set without creating a repository.
        /// </summary>
        public static IQueryable<T> GetAll(DbContext context)
        {
            return context.Set<T>();
        }

        public void Add(T entity)
        {
            if (entity == null) throw new ArgumentException("Cannot add a null entity.");
            DbSet.Add(entity);
        }

        public void Remove(T entity)
        {
            if (entity == null) throw new ArgumentException("Cannot remove a null entity.");
            DbSet.Remove(entity);
        }

        /// <summary>
        /// An entity already tracked by Context is left alone, since change tracking already sees
        /// its edits. For a detached copy, Find returns an instance with the same id from the
        /// context or the database, and the copy's values are written onto it, so two instances
        /// with one key are never attached. Only when no such row exists is the copy attached as
        /// Modified.
        /// </summary>
        public void Update(T entity, int id)
        {
            if (entity == null) throw new ArgumentException("Cannot update a null entity.");

            var entry = Context.Entry<T>(entity);
            if (entry.State == EntityState.Detached)
            {
                var exist = DbSet.Find(id);
                if (exist != null)
                {
                    var temp = Context.Entry<T>(exist);
                    temp.CurrentValues.SetValues(entity);
                }
                else
                {
                    entry.State = EntityState.Modified;
                }
            }
        }

        public void AddOrUpdate(T entity, int id)
        {
            // An id of 0 is treated as an entity that has no key yet.
            if (id == 0) Add(entity);
            else Update(entity, id);
        }

        public void RollBack()
        {
            // The list is built first so the state changes in the loops below do not alter the
            // sequence being filtered; each loop filters by the entry's current state.
            var context = Context.ChangeTracker.Entries()
                .Where(x => x.State != EntityState.Unchanged).ToList();

            foreach (var entry in context.Where(x => x.State == EntityState.Modified))
            {
                entry.CurrentValues.SetValues(entry.OriginalValues);
                entry.State = EntityState.Unchanged;
            }

            foreach (var entry in context.Where(x => x.State == EntityState.Added))
            {
                // Detaching drops new entities so that SaveChanges will not insert them.
                entry.State = EntityState.Detached;
            }

            foreach (var entry in context.Where(x => x.State == EntityState.Deleted))
            {
                entry.State = EntityState.Unchanged;
            }
        }
        #endregion

        #region Querying
        public T GetById(object key)
        {
            return DbSet.Find(key);
        }

        public IQueryable<T> Query(Expression<Func<T, bool>> predicate)
        {
            return DbSet.Where<T>(predicate);
        }

        public IQueryable<T> DynamicQuery(Func<T, bool> predicate)
        {
            // Passing a Func selects the in-memory Where, so all rows of the set are loaded and
            // filtered locally; the result is only wrapped as an IQueryable.
            return DbSet.Where(predicate).AsQueryable();   
        }
        #endregion

        #region IRepository declaration
        public IQueryable<T> GetAll()
        {
            return DbSet;
        }

        public int SaveChanges()
        {
            return SaveChanges(true);
        }

        public int SaveChanges(bool validateEntities)
        {
            // The flag stays set on the context, so it also applies to later saves through it.
            Context.Configuration.ValidateOnSaveEnabled = validateEntities;
            return Context.SaveChanges();
        }
        #endregion

        public void Dispose()
        {
            if (Context != null)
            {
                Context.Dispose(); GC.SuppressFinalize(this);
            }
        }
    }
}
