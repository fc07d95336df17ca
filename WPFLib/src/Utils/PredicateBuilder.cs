using System;
using System.Linq.Expressions;

namespace WPFLib.Utils
{
    /// <summary>
    /// Builds a predicate step by step: start from True and narrow it with And.
    /// </summary>
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return f => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            var invoked = Expression.Invoke(second, first.Parameters);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(first.Body, invoked), first.Parameters);
        }
    }
}
