/*
 * Keeps shared objects in one static ConcurrentDictionary keyed by string, so any class can hand
 * values to another without holding references between them. Values are stored as object and cast
 * back on Get.
 */
using System;
using System.Collections.Concurrent;

namespace Core
{
    /// <summary>
    /// 提供一个线程安全的键-值存储功能，用于存储和检索各种类型的对象。
    /// </summary>
    public static class Store
    {
        static readonly ConcurrentDictionary<string, object> objects = new();

        /// <summary>
        /// 将指定的键和值存储到存储区中。
        /// </summary>
        /// <param name="key">用于标识值的键，不能为null。</param>
        /// <param name="value">要存储的值。</param>
        /// <typeparam name="T">值的类型。</typeparam>
        /// <returns>存储的值，即传递的值。</returns>
        /// <exception cref="ArgumentNullException">当key参数为null时抛出。</exception>
        public static T Set<T>(string key, T value)
        {
            ArgumentNullException.ThrowIfNull(key);
            // Indexer assignment adds or overwrites, so the last Set for a key wins; value types
            // are boxed, and null is stored as a null entry.
            objects[key] = value!;
            return value;
        }

        /// <summary>
        /// 根据指定的键获取存储区中的值。
        /// </summary>
        /// <param name="key">用于标识值的键，不能为null。</param>
        /// <typeparam name="T">要获取的值的类型。</typeparam>
        /// <returns>如果找到与指定键关联的值，则返回该值；否则，返回该类型的默认值。</returns>
        /// <exception cref="ArgumentNullException">当key参数为null时抛出。</exception>
        public static T? Get<T>(string key)
        {
            ArgumentNullException.ThrowIfNull(key);
            if (objects.TryGetValue(key, out var value))
                return (T)value;
            return default;
        }

        /// <summary>
        /// 判断指定的键是否存在于存储区中。
        /// </summary>
        /// <param name="key">用于标识值的键，不能为null。</param>
        /// <returns>如果存储区中包含指定的键，则返回true；否则返回false。</returns>
        /// <exception cref="ArgumentNullException">当key参数为null时抛出。</exception>
        public static bool IsExist(string key)
        {
            ArgumentNullException.ThrowIfNull(key);
            return objects.ContainsKey(key);
        }

        /// <summary>
        /// 从存储区中移除指定的键及其关联的值。
        /// </summary>
        /// <param name="key">要移除的键，不能为null。</param>
        /// <exception cref="ArgumentNullException">当key参数为null时抛出。</exception>
        public static void Remove(string key)
        {
            ArgumentNullException.ThrowIfNull(key);
            // Removing a key that is not present does nothing.
            objects.TryRemove(key, out _);
        }

        /// <summary>
        /// 清空存储区中的所有键-值对。
        /// </summary>
        public static void Clear() => objects.Clear();

    }
}
