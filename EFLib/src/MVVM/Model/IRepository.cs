/*
 * Contract for a per-type data store over Entity Framework, implemented by EntityRepository.
 * Update and AddOrUpdate identify the entity by an int id, and AddOrUpdate treats 0 as not yet
 * saved.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace EFLib.MVVM.Model
{
    public interface IRepository<T> : IDisposable where T: class
    {
        void Add(T entity);
        void Update(T entity, int id);
        void Remove(T entity);
        void AddOrUpdate(T entity, int id);
        void RollBack();
        T GetById(object key);
        IQueryable<T> Query(Expression<Func<T, bool>> predicate);
        IQueryable<T> GetAll();
        int SaveChanges();
        int SaveChanges(bool validateEntities);
    }
}
