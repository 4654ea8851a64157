using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Torrolor.LANVATRA.Frame.Utility.WPF
{
    /// <summary>
    /// ViewModel基类：属性值存在基类中，SetValue 值改变时发出 PropertyChanged
    /// </summary>
    public abstract class VELNEVIOViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 取属性值，未设置过时为类型默认值
        /// </summary>
        protected T GetValue<T>(Expression<Func<T>> property)
        {
            lock (values)
            {
                // Values are stored boxed under the property name. The cast throws if the same
                // name was stored with another type.
                return values.TryGetValue(GetName(property), out var value) ? (T)value : default(T);
            }
        }

        /// <summary>
        /// 设置属性值，值改变时通知
        /// </summary>
        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            var name = GetName(property);
            lock (values)
            {
                // A first set always stores and notifies, even when the value equals the type
                // default.
                if (values.TryGetValue(name, out var old) && Equals(old, value))
                {
                    return;
                }
                values[name] = value;
            }
            // Raised outside the lock, so handlers that read values do not run while it is held.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private static string GetName<T>(Expression<Func<T>> property)
        {
            // Only a member access body gives a name, e.g. () => Name gives "Name".
            if (property.Body is MemberExpression member)
            {
                return member.Member.Name;
            }
            throw new ArgumentException("需要属性表达式，如 () => Name", nameof(property));
        }
    }
}
