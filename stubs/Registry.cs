/*
 * Stand-in for Windows' registry (Microsoft.Win32.Registry and RegistryKey), compiled into Core
 * only off Windows, where .NET has none. Keys and values live in memory for the life of the
 * process; the current user's root starts holding the Run key that Windows sets up for every user.
 * Key and value names are case-insensitive, as on Windows.
 */
using System.Collections.Concurrent;

namespace Microsoft.Win32
{
    /// <summary>
    /// 注册表的替身，只提供当前用户的根键。
    /// </summary>
    internal static class Registry
    {
        public static readonly RegistryKey CurrentUser = new(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
    }

    /// <summary>
    /// 内存中的注册表项。
    /// </summary>
    internal sealed class RegistryKey : IDisposable
    {
        private readonly ConcurrentDictionary<string, RegistryKey> _subKeys = new(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, object> _values = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 创建一个项，并在其下建立给定路径上的各级子项。
        /// </summary>
        internal RegistryKey(string path = "")
        {
            var key = this;
            foreach (var name in path.Split('\\', StringSplitOptions.RemoveEmptyEntries))
                key = key._subKeys.GetOrAdd(name, _ => new RegistryKey());
        }

        /// <summary>
        /// 打开子项，路径不存在时返回 null。
        /// </summary>
        public RegistryKey? OpenSubKey(string name, bool writable)
        {
            RegistryKey? key = this;
            foreach (var part in name.Split('\\', StringSplitOptions.RemoveEmptyEntries))
                key = key?._subKeys.GetValueOrDefault(part);
            return key;
        }

        public void SetValue(string? name, object value) => _values[name ?? string.Empty] = value;

        public object? GetValue(string? name) => _values.GetValueOrDefault(name ?? string.Empty);

        /// <summary>
        /// 删除值，值不存在时抛出 ArgumentException。
        /// </summary>
        public void DeleteValue(string name)
        {
            if (!_values.TryRemove(name, out _))
                throw new ArgumentException($"值 {name} 不存在。", nameof(name));
        }

        /// <summary>
        /// 项只在内存中，没有句柄需要关闭。
        /// </summary>
        public void Dispose()
        {
        }
    }
}
