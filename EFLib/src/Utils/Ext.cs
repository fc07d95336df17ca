/*
 * Extension and reflection helpers for dotted property paths such as "Customer.Name". OrderByField
 * builds a sorting call on an IQueryable from such a path, and IncludeMultiple applies several
 * eager-load paths. The other methods walk a path on an object, a type or an expression one
 * segment at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Data.Entity;

namespace EFLib.Utils
{
    public static class Ext
    {
        /// <summary>
        /// Builds p =&gt; p.Customer.Name and calls the matching Queryable method by name. For
        /// example, first false and ascending false give ThenByDescending with the type arguments T
        /// and the type of Name. The Then methods need a query that is already ordered, so the
        /// first sort key must use first set to true.
        /// </summary>
        public static IQueryable<T> OrderByField<T>(this IQueryable<T> q,
                                                    string column, bool first, bool ascending)
        {
            var p = Expression.Parameter(typeof(T), "p");
            var property = NestedExpressionProperty(p, column);
            var lambda = Expression.Lambda(property, p);
            string cmd = first ? "Order" : "Then";
            cmd += ascending ? "By" : "ByDescending";
            Type[] types = new Type[] { q.ElementType, lambda.Body.Type };
            var mce = Expression.Call(typeof(Queryable), cmd, types, q.Expression, lambda);
            return q.Provider.CreateQuery<T>(mce);
        }

        public static IQueryable<T> IncludeMultiple<T>(this IQueryable<T> query, params Expression<Func<T, object>>[] includes)
                                                       where T : class
        {
            // Each include wraps the query built so far; a null or empty array returns the query
            // unchanged.
            if (includes != null) query = includes.Aggregate(query, (current, include) => current.Include(include));
            return query;
        }

        /// <summary>
        /// Returns the PropertyInfo of the last segment and sets Value to that property's value on
        /// the object reached. For example, "Address.City" reads Address from t and recurses on
        /// that value with "City". When a segment is not found, the result is null and Value keeps
        /// its initial empty string.
        /// </summary>
        public static PropertyInfo GetNestedProperty(object t, string PropertName, out object Value)
        {
            Value = "";

            if (t.GetType().GetProperties().Count(p => p.Name == PropertName.Split('.')[0]) == 0)
                return null;
            if (PropertName.Split('.').Length == 1)
            {
                Value = t.GetType().GetProperty(PropertName).GetValue(t, null);
                return t.GetType().GetProperty(PropertName);
            }
            else
            {
                object ValTemp = t.GetType().GetProperty(PropertName.Split('.')[0]).GetValue(t, null);
                // The arguments select everything after the first dot.
                return GetNestedProperty(ValTemp, PropertName.Substring(PropertName.IndexOf('.') + 1,
                    PropertName.Length - PropertName.IndexOf('.') - 1), out Value);
            }
        }

        /// <summary>
        /// Recurses on the prefix before the last dot, so "A.B.C" becomes
        /// Property(Property(Property(expression, A), B), C).
        /// </summary>
        public static MemberExpression NestedExpressionProperty(Expression expression, string propertyName)
        {
            var properties = propertyName.Split('.');
            int len = properties.Length;
            if (len <= 1) return Expression.Property(expression, propertyName);
            var prefix = properties.Take(len - 1).Aggregate((a, i) => a + "." + i);
            return Expression.Property(NestedExpressionProperty(expression, prefix),
                                       properties[len - 1]);
        }

        /// <summary>
        /// Same walk as GetNestedProperty but over property types, so no instance is needed; it
        /// returns null if a segment is missing.
        /// </summary>
        public static PropertyInfo GetNestedPropertyInfo(Type t, string PropertName)
        {
            if (t.GetProperties().Count(p => p.Name == PropertName.Split('.')[0]) == 0)
                return null;
            if (PropertName.Split('.').Length == 1)
            {
                return t.GetProperty(PropertName);
            }
            else
            {
                string curr = PropertName.Split('.')[0];
                PropertyInfo ValTemp = t.GetProperty(curr);
                return GetNestedPropertyInfo(ValTemp.PropertyType, PropertName.Substring(PropertName.IndexOf('.') + 1,
                    PropertName.Length - PropertName.IndexOf('.') - 1));
            }
        }
    }
}
