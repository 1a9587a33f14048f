/*
 * Gives derived classes a shared way to raise PropertyChanged. SetProperty writes a backing field
 * and notifies only when the value really differs. SetProperties and RaisePropertyChanged send
 * notifications without touching any field. Every path ends in OnPropertyChanged, which drops null
 * names.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Core
{
    /// <summary>
    /// 实现 INotifyPropertyChanged 接口，用于支持属性更改通知。
    /// </summary>
    public class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// 当属性值更改时触发的事件。
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// 设置属性值并触发属性更改通知。
        /// </summary>
        /// <typeparam name="T">属性类型。</typeparam>
        /// <param name="storage">存储属性值的字段。</param>
        /// <param name="value">新的属性值。</param>
        /// <param name="propertyName">属性名称，默认由编译器自动提供。</param>
        /// <returns>如果属性值更改并触发通知则返回 true，否则返回 false。</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
        {
            // CallerMemberName fills the name from the calling property, so null arrives only when
            // passed explicitly; the field is then left unwritten and false is returned.
            if (propertyName == null) return false;
            // Uses the default comparer for T, so equal values, such as two strings with the same
            // content, skip both the write and the event.
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// 同时更新多个属性值并触发相应的属性更改通知。
        /// </summary>
        /// <param name="propertyNames">属性名称列表。</param>
        protected void SetProperties(params string[] propertyNames)
        {
            // Only raises notifications: callers update their fields first, then name every
            // property whose shown value depends on them. Null or empty names are skipped one by
            // one.
            if (propertyNames == null || propertyNames.Length == 0) return;

            foreach (var name in propertyNames)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    OnPropertyChanged(name);
                }
            }
        }

        /// <summary>
        /// 触发属性更改事件。
        /// </summary>
        /// <param name="propertyName">属性名称。</param>
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            if (propertyName == null) return;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 主动触发属性更改通知。
        /// </summary>
        /// <param name="propertyName">属性名称。</param>
        protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
