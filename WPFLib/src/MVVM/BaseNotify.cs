/*
 * Lets view models announce that a property is about to change or has changed, naming the property
 * with a lambda. The name comes from the expression tree instead of a string literal, and each
 * event is raised only when a handler is attached.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace WPFLib.MVVM
{
    /// <summary>
    /// Raises change notifications for a property named by a lambda, such as () => Items.
    /// </summary>
    public class BaseNotify : INotifyPropertyChanged, INotifyPropertyChanging
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName(property)));
        }

        protected void OnPropertyChanging<T>(Expression<Func<T>> property)
        {
            if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs(propertyName(property)));
        }

        private static string propertyName<T>(Expression<Func<T>> property)
        {
            // The body is cast to MemberExpression, so the lambda must be a plain member access
            // such as () => Items; any other body throws InvalidCastException.
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
