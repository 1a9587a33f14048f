/*
 * Classifies runtime Type objects into numeric, integer, floating-point, simple and collection
 * kinds, and produces a type's default value. Each check first unwraps Nullable<T>, so int? is
 * classified like int, and a null Type always gives false.
 */
using System.Collections;

namespace Core.Extensions;

public static class TypeExtensions
{
    /// <summary>
    ///     检查类型是否为数值类型
    /// </summary>
    /// <param name="type">要检查的类型</param>
    /// <returns>如果是数值类型返回true，否则返回false</returns>
    public static bool IsNumericType(this Type type)
    {
        if (type == null)
            return false;

        // typeof(int?) becomes int here, and non-nullable types pass through unchanged; char, bool
        // and the native-sized integers are not listed, so they report false.
        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
        return underlyingType == typeof(int) ||
               underlyingType == typeof(double) ||
               underlyingType == typeof(float) ||
               underlyingType == typeof(decimal) ||
               underlyingType == typeof(long) ||
               underlyingType == typeof(short) ||
               underlyingType == typeof(byte) ||
               underlyingType == typeof(sbyte) ||
               underlyingType == typeof(uint) ||
               underlyingType == typeof(ulong) ||
               underlyingType == typeof(ushort);
    }

    /// <summary>
    ///     检查类型是否为整数类型
    /// </summary>
    /// <param name="type">要检查的类型</param>
    /// <returns>如果是整数类型返回true，否则返回false</returns>
    public static bool IsIntegerType(this Type type)
    {
        if (type == null)
            return false;

        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
        // Same list as IsNumericType minus float, double and decimal.
        return underlyingType == typeof(int) ||
               underlyingType == typeof(long) ||
               underlyingType == typeof(short) ||
               underlyingType == typeof(byte) ||
               underlyingType == typeof(sbyte) ||
               underlyingType == typeof(uint) ||
               underlyingType == typeof(ulong) ||
               underlyingType == typeof(ushort);
    }

    /// <summary>
    ///     检查类型是否为浮点数类型
    /// </summary>
    /// <param name="type">要检查的类型</param>
    /// <returns>如果是浮点数类型返回true，否则返回false</returns>
    public static bool IsFloatingPointType(this Type type)
    {
        if (type == null)
            return false;

        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
        // decimal counts as floating-point here alongside float and double.
        return underlyingType == typeof(float) ||
               underlyingType == typeof(double) ||
               underlyingType == typeof(decimal);
    }

    /// <summary>
    ///     检查类型是否为基元类型
    /// </summary>
    /// <param name="type">要检查的类型</param>
    /// <returns>如果是基元类型返回true，否则返回false</returns>
    public static bool IsPrimitiveType(this Type type)
    {
        if (type == null)
            return false;

        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
        // IsPrimitive already covers bool, char and the built-in numeric types except decimal;
        // string, decimal, DateTime and TimeSpan are added explicitly.
        return underlyingType.IsPrimitive ||
               underlyingType == typeof(string) ||
               underlyingType == typeof(decimal) ||
               underlyingType == typeof(DateTime) ||
               underlyingType == typeof(TimeSpan);
    }

    /// <summary>
    ///     检查类型是否为集合类型
    /// </summary>
    /// <param name="type">要检查的类型</param>
    /// <returns>如果是集合类型返回true，否则返回false</returns>
    public static bool IsCollectionType(this Type type)
    {
        if (type == null)
            return false;

        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
        // string implements IEnumerable over its chars, so it is excluded; arrays, lists and
        // dictionaries return true.
        return typeof(IEnumerable).IsAssignableFrom(underlyingType) && underlyingType != typeof(string);
    }

    /// <summary>
    ///     获取类型的默认值
    /// </summary>
    /// <param name="type">要获取默认值的类型</param>
    /// <returns>类型的默认值</returns>
    public static object GetDefaultValue(this Type type)
    {
        if (type == null)
            return null;

        // Reference types, interfaces included, default to null.
        if (!type.IsValueType)
            return null;

        // Creates a zero-filled boxed value, e.g. 0 for int; for a Nullable<T> type the boxed
        // empty value is null.
        return Activator.CreateInstance(type);
    }
}
