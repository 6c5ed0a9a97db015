using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Privenex.Common
{
    /// <summary>
    /// Base of the bindable models: raises PropertyChanged by property expression or by name, and
    /// can hold its events back while a batch of changes runs.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        private int _preventCount;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// Raises nothing while PreventPropertyChanged runs its action.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (_preventCount == 0 && handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Stores the value and raises the property only when the value really changes.
        /// </summary>
        protected void SetValueAndRaiseEvent<T>(ref T field, T value, Expression<Func<T>> property)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            RaisePropertyChanged(property);
        }

        /// <summary>
        /// Runs the action with this model's events dropped, so the caller can raise one event for
        /// the whole batch afterwards. Calls may nest.
        /// </summary>
        protected void PreventPropertyChanged(Action action)
        {
            _preventCount++;
            try
            {
                action();
            }
            finally
            {
                _preventCount--;
            }
        }
    }
}
