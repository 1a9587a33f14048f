/*
 * Gathers string helpers in three groups: thin wrappers over string, Regex and Encoding calls,
 * lenient converters that return a fixed fallback value instead of throwing, and a long set of
 * format validators. Except for HasLength3to20, every validator first rejects null, empty and
 * whitespace-only input through IsEmpty and only then runs a regular expression, so a null string
 * yields false rather than an exception. Most patterns are compiled once into static readonly
 * Regex fields and shared by every call. A few validators build or pass their pattern on each call
 * instead. Patterns anchored with ^ and $ must match the whole input.
 */
#region Using

using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace Core.Extensions;

public static class StringExtensions
{
    #region 基础字符串操作

    /// <summary>
    ///     按指定分隔符分割字符串
    /// </summary>
    /// <param name="str">字符串</param>
    /// <param name="separator">分隔符</param>
    public static string[] Split(this string str, string separator = "")
    {
        // Calls the instance String.Split(string[], StringSplitOptions), which C# prefers over
        // this extension, so there is no recursion; StringSplitOptions.None keeps empty entries,
        // e.g. "a,,b" split on "," gives three parts with an empty middle one.
        return str.Split(new[] { separator }, StringSplitOptions.None);
    }

    /// <summary>
    ///     去除字符串中的所有空格字符。
    /// </summary>
    /// <param name="str">输入的字符串。</param>
    /// <returns>去除空格后的字符串。</returns>
    public static string TrimWhiteSpace(this string str)
    {
        // Removes only the space character U+0020; tabs, line breaks and other whitespace stay,
        // e.g. "a b\tc" becomes "ab\tc".
        return str.Replace(" ", string.Empty);
    }

    /// <summary>
    ///     反转字符串。
    /// </summary>
    /// <param name="str">输入的字符串。</param>
    /// <returns>反转后的字符串。</returns>
    public static string Reverse(this string str)
    {
        // Reverses the UTF-16 code units one by one on a copied array, e.g. "abc" becomes "cba".
        var chars = str.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    /// <summary>
    ///     判断字符串中是否包含指定子字符串。
    /// </summary>
    /// <param name="str">输入的字符串。</param>
    /// <param name="substring">指定的子字符串。</param>
    /// <param name="comparisonType">比较方式。</param>
    /// <returns>如果包含指定子字符串，则返回 true；否则返回 false。</returns>
    public static bool Contains(this string str, string substring,
        StringComparison comparisonType = StringComparison.Ordinal)
    {
        // Any index of 0 or more counts as found; an empty substring is found at index 0, so it
        // returns true.
        return str.IndexOf(substring, comparisonType) >= 0;
    }

    /// <summary>
    ///     返回此字符串中第一个匹配正则表达式的子字符串。
    /// </summary>
    /// <param name="str">字符串</param>
    /// <param name="regex">正则</param>
    /// <returns>第一个匹配的字字符串，如果没有匹配返回空字符串</returns>
    public static string GetFirstMatch(this string str, string regex)
    {
        // Scans for matches and keeps only the first; when nothing matches the result is
        // string.Empty, never null.
        var matches = Regex.Matches(str, regex);
        if (matches.Count > 0)
            return matches[0].Value;
        return string.Empty;
    }

    /// <summary>
    ///     判断字符串是否以指定的字符串开头。
    /// </summary>
    /// <param name="str">要判断的字符串。</param>
    /// <param name="startsWith">要匹配的子字符串。</param>
    /// <param name="comparisonType">比较方式。</param>
    /// <returns>如果以指定的字符串开头，返回 true；否则返回 false。</returns>
    public static bool StartsWith(this string str, string startsWith,
        StringComparison comparisonType = StringComparison.Ordinal)
    {
        // Forwards to the instance String overload with the given comparison, which C# picks over
        // this extension.
        return str.StartsWith(startsWith, comparisonType);
    }

    /// <summary>
    ///     判断字符串是否以指定的字符串结尾。
    /// </summary>
    /// <param name="str">要判断的字符串。</param>
    /// <param name="endsWith">要匹配的子字符串。</param>
    /// <param name="comparisonType">比较方式。</param>
    /// <returns>如果以指定的字符串结尾，返回 true；否则返回 false。</returns>
    public static bool EndsWith(this string str, string endsWith,
        StringComparison comparisonType = StringComparison.Ordinal)
    {
        return str.EndsWith(endsWith, comparisonType);
    }

    /// <summary>
    ///     判断字符串是否为 null、空或仅包含空白字符。
    /// </summary>
    /// <param name="str">要判断的字符串。</param>
    public static bool IsEmpty(this string str)
    {
        // Null, "" and whitespace-only strings all count as empty; the validators below rely on
        // this to return false for null instead of throwing.
        return string.IsNullOrWhiteSpace(str);
    }

    #endregion

    #region 类型转换

    /// <summary>
    ///     将字符串转换为布尔值。
    /// </summary>
    /// <param name="str">要转换的字符串。</param>
    /// <returns>转换后的布尔值，如果解析失败则返回 false。</returns>
    public static bool ToBool(this string str)
    {
        // bool.TryParse accepts "true" or "false" in any letter case with surrounding whitespace;
        // anything else, including "1" and null, gives false.
        return bool.TryParse(str, out var boolValue) && boolValue;
    }

    /// <summary>
    ///     将字符串转换为 float 类型。
    /// </summary>
    public static float ToFloat(this string str)
    {
        // Parses with the current culture's number format; failure or null yields 0, which looks
        // the same as a real "0".
        return !float.TryParse(str, out var floatValue) ? 0 : floatValue;
    }

    /// <summary>
    ///     将字符串转换为 <see langword="double" /> 类型。
    /// </summary>
    public static double ToDouble(this string str)
    {
        return !double.TryParse(str, out var doubleValue) ? 0 : doubleValue;
    }

    /// <summary>
    ///     将字符串转换为 long 类型。
    /// </summary>
    public static long ToLong(this string str)
    {
        return !long.TryParse(str, out var longValue) ? 0 : longValue;
    }

    /// <summary>
    ///     将字符串转换为 decimal 类型。
    /// </summary>
    public static decimal ToDecimal(this string str)
    {
        return !decimal.TryParse(str, out var decimalValue) ? 0 : decimalValue;
    }

    /// <summary>
    ///     将字符串转换为 DateTime 类型。
    /// </summary>
    public static DateTime ToDateTime(this string str)
    {
        // Failure yields DateTime.MinValue as the fallback.
        return !DateTime.TryParse(str, out var dateTimeValue) ? DateTime.MinValue : dateTimeValue;
    }

    /// <summary>
    ///     将字符串转换为 <see cref="Guid" /> 类型
    /// </summary>
    public static Guid ToGuid(this string str)
    {
        // Failure yields Guid.Empty as the fallback.
        return !Guid.TryParse(str, out var guidValue) ? Guid.Empty : guidValue;
    }

    /// <summary>
    ///     将字符串转换为 int 类型。
    /// </summary>
    public static int ToInt(this string str)
    {
        // Values outside int's range, e.g. "3000000000", fail to parse and give 0.
        return !int.TryParse(str, out var intValue) ? 0 : intValue;
    }

    /// <summary>
    ///     将字符串转换为 UTF-8 编码的字节数组。
    /// </summary>
    /// <param name="str">要转换的字符串。</param>
    /// <returns>包含字符串 UTF-8编码数据的字节数组。</returns>
    public static byte[] ToBytes(this string str)
    {
        // Uses UTF-8, the same encoding FromBytes decodes with, so the two form a round trip for
        // ordinary text.
        return Encoding.UTF8.GetBytes(str);
    }

    /// <summary>
    ///     将字节数组转换为字符串
    /// </summary>
    /// <param name="bytes">字节数组</param>
    public static string FromBytes(this byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    #endregion

    #region 数字验证

    /// <summary>
    /// Allows an empty match, so IsNumber needs the IsEmpty guard to reject ""; in .NET \d also
    /// matches non-ASCII decimal digits.
    /// </summary>
    private static readonly Regex NumberRegex = new(@"^\d*$", RegexOptions.Compiled);

    /// <summary>
    ///     检查字符串是否为数字。
    /// </summary>
    /// <param name="str">要检查的字符串。</param>
    /// <returns>如果是数字，返回 true；否则返回 false。</returns>
    public static bool IsNumber(this string str)
    {
        return !str.IsEmpty() && NumberRegex.IsMatch(str);
    }

    /// <summary>
    ///     验证只能输入n位的数字。
    /// </summary>
    public static bool IsNDigitNumber(this string str, int n)
    {
        // A zero or negative length cannot form a usable quantifier, so it returns false before
        // the pattern is built.
        if (str.IsEmpty() || n <= 0)
            return false;
        // The doubled braces emit literal braces around n, so n = 3 gives ^\d{3}$, which accepts
        // "123" but not "12" or "1234".
        var pattern = $@"^\d{{{n}}}$";
        return Regex.IsMatch(str, pattern);
    }

    /// <summary>
    ///     验证只能输入至少n位的数字。
    /// </summary>
    public static bool IsAtLeastNDigitNumber(this string str, int n)
    {
        if (str.IsEmpty() || n <= 0)
            return false;
        // n = 2 yields ^\d{2,}$: "12" and "12345" pass, "1" fails.
        var pattern = $@"^\d{{{n},}}$";
        return Regex.IsMatch(str, pattern);
    }

    /// <summary>
    ///     验证n-m位的数字。
    /// </summary>
    public static bool IsMToNDigitNumber(this string str, int m, int n)
    {
        // Requires 0 < m <= n; m = 2 and n = 4 give ^\d{2,4}$, so "12" and "1234" pass and "12345"
        // fails.
        if (str.IsEmpty() || m <= 0 || n <= 0 || m > n)
            return false;
        var pattern = $@"^\d{{{m},{n}}}$";
        return Regex.IsMatch(str, pattern);
    }

    /// <summary>
    /// Zero alone, or digits without a leading zero: "0" and "70" pass, "007" fails.
    /// </summary>
    private static readonly Regex ZeroOrNonZeroStartingNumberRegex =
        new(@"^(0|[1-9][0-9]*)$", RegexOptions.Compiled);

    /// <summary>
    ///     验证正整数和自然数（0，正整数格式：0 &#124; [1-9][0-9]*）
    /// </summary>
    public static bool IsZeroOrNonZeroStartingNumber(this string str)
    {
        return !str.IsEmpty() && ZeroOrNonZeroStartingNumberRegex.IsMatch(str);
    }


    /// <summary>
    /// Integer part must start with 1-9 and any fraction has one or two digits: "12" and "12.5"
    /// pass, "0.5" and "12.345" fail.
    /// </summary>
    private static readonly Regex NonZeroStartingNumberWithAtMost2DecimalPlacesRegex =
        new(@"^[1-9][0-9]*(\.[0-9]{1,2})?$", RegexOptions.Compiled);

    /// <summary>
    ///     验证正整数和自然数（非0开头，小数点后两位）
    /// </summary>
    public static bool IsNonZeroStartingNumberWithAtMost2DecimalPlaces(this string str)
    {
        return !str.IsEmpty() && NonZeroStartingNumberWithAtMost2DecimalPlacesRegex.IsMatch(str);
    }

    /// <summary>
    /// Only a minus sign is allowed: "-3.14" and "3" pass, "+3" and "3.141" fail.
    /// </summary>
    private static readonly Regex SignedNumberWithAtMost2DecimalPlacesRegex =
        new(@"^(\-)?\d+(\.\d{1,2})?$", RegexOptions.Compiled);

    /// <summary>
    ///     验证金额（整数或小数点后两位，可以为负小数）
    /// </summary>
    public static bool IsSignedNumberWithAtMost2DecimalPlaces(this string str)
    {
        return !str.IsEmpty() && SignedNumberWithAtMost2DecimalPlacesRegex.IsMatch(str);
    }

    /// <summary>
    /// Either sign and any number of decimals, but a dot needs digits after it: "+3.5" passes, "3."
    /// fails.
    /// </summary>
    private static readonly Regex SignedNumberWithDecimalRegex =
        new(@"^(\-|\+)?\d+(\.\d+)?$", RegexOptions.Compiled);

    /// <summary>
    ///     验证带小数点的数字带负号数字或加号
    /// </summary>
    public static bool IsSignedNumberWithDecimal(this string str)
    {
        return !str.IsEmpty() && SignedNumberWithDecimalRegex.IsMatch(str);
    }

    /// <summary>
    /// A fraction, when present, must have exactly two digits: "5" and "5.00" pass, "5.0" fails;
    /// "0" also passes.
    /// </summary>
    private static readonly Regex PositiveNumberWithExactly2DecimalPlacesRegex =
        new(@"^\d+(\.\d{2})?$", RegexOptions.Compiled);

    /// <summary>
    ///     校验正数（正数格式：^\d+(\.\d{2})?$）精确到小数点后两位
    /// </summary>
    public static bool IsPositiveNumberWithExactly2DecimalPlaces(this string str)
    {
        return !str.IsEmpty() && PositiveNumberWithExactly2DecimalPlacesRegex.IsMatch(str);
    }

    /// <summary>
    /// Up to three decimals: "1.234" passes, "1.2345" fails.
    /// </summary>
    private static readonly Regex PositiveNumberWithAtMost3DecimalPlacesRegex =
        new(@"^\d+(\.\d{1,3})?$", RegexOptions.Compiled);

    /// <summary>
    ///     校验正数（正数格式：^\d+(\.\d{1,3})?$）小数点后最多3位
    /// </summary>
    public static bool IsPositiveNumberWithAtMost3DecimalPlaces(this string str)
    {
        return !str.IsEmpty() && PositiveNumberWithAtMost3DecimalPlacesRegex.IsMatch(str);
    }

    /// <summary>
    /// No sign and no leading zero: "10" passes, "0" and "01" fail.
    /// </summary>
    private static readonly Regex NonZeroPositiveIntegerRegex =
        new(@"^[1-9]\d*$", RegexOptions.Compiled);

    /// <summary>
    ///     验证非零的正整数
    /// </summary>
    public static bool IsNonZeroPositiveInteger(this string str)
    {
        return !str.IsEmpty() && NonZeroPositiveIntegerRegex.IsMatch(str);
    }

    /// <summary>
    /// "-5" passes, "-0" and "-05" fail.
    /// </summary>
    private static readonly Regex NonZeroNegativeIntegerRegex =
        new(@"^-[1-9]\d*$", RegexOptions.Compiled);

    /// <summary>
    ///     校验非零的负整数
    /// </summary>
    public static bool IsNonZeroNegativeInteger(this string str)
    {
        return !str.IsEmpty() && NonZeroNegativeIntegerRegex.IsMatch(str);
    }

    /// <summary>
    /// Leading zeros are allowed, so "007" passes; any sign fails.
    /// </summary>
    private static readonly Regex NonNegativeIntegerRegex =
        new(@"^\d+$", RegexOptions.Compiled);

    /// <summary>
    ///     检查是否为非负整数。
    /// </summary>
    /// <param name="str">要检查的字符串。</param>
    /// <returns>如果是非负整数，返回 true；否则返回 false。</returns>
    public static bool IsNonNegativeInteger(this string str)
    {
        return !str.IsEmpty() && NonNegativeIntegerRegex.IsMatch(str);
    }

    /// <summary>
    /// Zero, or a negative integer without leading zeros: "0" and "-12" pass, "-0" fails.
    /// </summary>
    private static readonly Regex NonPositiveIntegerRegex =
        new(@"^(-[1-9]\d*|0)$", RegexOptions.Compiled);

    /// <summary>
    ///     校验非正整数
    /// </summary>
    public static bool IsNonPositiveInteger(this string str)
    {
        return !str.IsEmpty() && NonPositiveIntegerRegex.IsMatch(str);
    }

    /// <summary>
    ///     检查是否为非负浮点数。
    /// </summary>
    public static bool IsNonNegativeFloat(this string str)
    {
        // The pattern is passed on each call; "3" and "3.5" pass, ".5" and "-1" fail.
        return !str.IsEmpty() && Regex.IsMatch(str, @"^\d+(\.\d+)?$");
    }

    /// <summary>
    ///     校验非正浮点数
    /// </summary>
    public static bool IsNonPositiveFloat(this string str)
    {
        // Any negative number, or zero with optional zero decimals: "-1.5" and "0.00" pass, "0.5"
        // fails.
        return !str.IsEmpty() && Regex.IsMatch(str, @"^(-\d+(\.\d+)?|0(\.0*)?)$");
    }

    /// <summary>
    ///     校验正浮点数
    /// </summary>
    public static bool IsPositiveFloat(this string str)
    {
        // Either an integer part containing a nonzero digit, or zeros before the point and a
        // nonzero fractional digit: "007" and "0.05" pass, "0" and "0.0" fail.
        return !str.IsEmpty() && Regex.IsMatch(str, @"^(0*[1-9]\d*(\.\d+)?|0+\.\d*[1-9]\d*)$");
    }

    /// <summary>
    ///     校验负浮点数
    /// </summary>
    public static bool IsNegativeFloat(this string str)
    {
        // Same shape as IsPositiveFloat behind a required minus: "-0.5" passes, "-0" fails.
        return !str.IsEmpty() && Regex.IsMatch(str, @"^-(0*[1-9]\d*(\.\d+)?|0+\.\d*[1-9]\d*)$");
    }

    /// <summary>
    /// Optional minus and a required integer part: "-1.5" and "0" pass, "+1" and ".5" fail.
    /// </summary>
    private static readonly Regex FloatRegex =
        new(@"^(-?\d+)(\.\d+)?$", RegexOptions.Compiled);

    /// <summary>
    ///     验证浮点数（正浮点数 + 0 + 负浮点数）
    /// </summary>
    public static bool IsFloat(this string str)
    {
        return !str.IsEmpty() && FloatRegex.IsMatch(str);
    }

    #endregion

    #region 字符验证

    /// <summary>
    /// The range 4E00–9FA5 covers the common CJK ideographs, so Latin letters and full-width
    /// punctuation fail; {0,} admits "", so the IsEmpty guard supplies the non-empty rule.
    /// </summary>
    private static readonly Regex ChineseCharacterRegex =
        new(@"^[\u4e00-\u9fa5]{0,}$", RegexOptions.Compiled);

    /// <summary>
    ///     验证只能输入汉字
    /// </summary>
    public static bool IsChineseCharacter(this string str)
    {
        return !str.IsEmpty() && ChineseCharacterRegex.IsMatch(str);
    }

    /// <summary>
    /// ASCII letters and digits only; IsAlphanumeric and IsAlphanumericString both use this one
    /// instance.
    /// </summary>
    private static readonly Regex AlphanumericRegex =
        new(@"^[A-Za-z0-9]+$", RegexOptions.Compiled);

    /// <summary>
    ///     验证字母和数字
    /// </summary>
    public static bool IsAlphanumeric(this string str)
    {
        return !str.IsEmpty() && AlphanumericRegex.IsMatch(str);
    }

    private static readonly Regex Length3to20Regex =
        new(@"^.{3,20}$", RegexOptions.Compiled);

    /// <summary>
    ///     验证长度为3-20的所有字符
    /// </summary>
    public static bool HasLength3to20(this string str)
    {
        // Counts UTF-16 chars and '.' excludes \n; this checks only for null, so "   " (three
        // spaces) passes.
        return str != null && Length3to20Regex.IsMatch(str);
    }

    /// <summary>
    ///     验证输入英文字母
    /// </summary>
    public static bool IsEnglishLetters(this string str)
    {
        return !str.IsEmpty() && EnglishLettersRegex.IsMatch(str);
    }

    /// <summary>
    /// Declared below its first use, which works because static field initializers run before any
    /// of these fields is read.
    /// </summary>
    private static readonly Regex EnglishLettersRegex =
        new(@"^[A-Za-z]+$", RegexOptions.Compiled);

    /// <summary>
    ///     验证输入大写英文字母
    /// </summary>
    public static bool IsUppercaseEnglishLetters(this string str)
    {
        return !str.IsEmpty() && UppercaseEnglishLettersRegex.IsMatch(str);
    }

    private static readonly Regex UppercaseEnglishLettersRegex =
        new(@"^[A-Z]+$", RegexOptions.Compiled);

    /// <summary>
    ///     验证输入小写英文字母
    /// </summary>
    public static bool IsLowercaseEnglishLetters(this string str)
    {
        return !str.IsEmpty() && LowercaseEnglishLettersRegex.IsMatch(str);
    }

    private static readonly Regex LowercaseEnglishLettersRegex =
        new(@"^[a-z]+$", RegexOptions.Compiled);

    #endregion

    #region 字符检查

    /// <summary>
    /// In .NET \w covers Unicode letters and digits plus connector punctuation such as the
    /// underscore, so CJK text passes as well as ASCII.
    /// </summary>
    private static readonly Regex AlphanumericWithUnderscoreRegex =
        new(@"^\w+$", RegexOptions.Compiled);

    /// <summary>
    ///     检查字符串是否为字母或数字。
    /// </summary>
    public static bool IsAlphanumericString(this string str)
    {
        // Shares AlphanumericRegex with IsAlphanumeric, so the two always give the same answer.
        return !str.IsEmpty() && AlphanumericRegex.IsMatch(str);
    }

    /// <summary>
    ///     检查只能输入由数字、26个英文字母或下划线组成的字符串
    /// </summary>
    public static bool IsAlphanumericWithUnderscore(this string str)
    {
        return !str.IsEmpty() && AlphanumericWithUnderscoreRegex.IsMatch(str);
    }

    /// <summary>
    /// CJK range plus ASCII letters, digits and underscore: "中文_abc1" passes, "中文 abc" fails on the
    /// space.
    /// </summary>
    private static readonly Regex ChineseEnglishNumericRegex =
        new(@"^[\u4E00-\u9FA5A-Za-z0-9_]+$", RegexOptions.Compiled);

    /// <summary>
    ///     检查只能输入中文、英文、数字包括下划线
    /// </summary>
    public static bool IsChineseEnglishNumeric(this string str)
    {
        return !str.IsEmpty() && ChineseEnglishNumericRegex.IsMatch(str);
    }

    /// <summary>
    /// Same set without the underscore: "中文abc" passes, "中文_abc" fails.
    /// </summary>
    private static readonly Regex ChineseEnglishNumericWithoutUnderscoreRegex =
        new(@"^[\u4E00-\u9FA5A-Za-z0-9]+$", RegexOptions.Compiled);

    /// <summary>
    ///     检查只能输入中文、英文、数字但不包括下划线等符号
    /// </summary>
    public static bool IsChineseEnglishNumericWithoutUnderscore(this string str)
    {
        return !str.IsEmpty() && ChineseEnglishNumericWithoutUnderscoreRegex.IsMatch(str);
    }

    private static readonly Regex SpecialCharactersAllowedRegex =
        new(@"^[^%&',;=?$\x22]+$", RegexOptions.Compiled);

    /// <summary>
    ///     检查只能输入除特殊字符以外的所有字符
    /// </summary>
    public static bool IsSpecialCharactersAllowed(this string str)
    {
        return !str.IsEmpty() && SpecialCharactersAllowedRegex.IsMatch(str);
    }

    #endregion

    #region 常用检查

    private static readonly Regex EmailRegex =
        new(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$", RegexOptions.Compiled);

    /// <summary>
    ///     检查是否为有效的电子邮件地址。
    /// </summary>
    public static bool IsEmail(this string str)
    {
        return !str.IsEmpty() && EmailRegex.IsMatch(str);
    }

    private static readonly Regex DomainRegex =
        new(@"^[a-zA-Z0-9][-a-zA-Z0-9]{0,62}(\.[a-zA-Z0-9][-a-zA-Z0-9]{0,62})+\.?$", RegexOptions.Compiled);

    /// <summary>
    ///     校验域名
    /// </summary>
    public static bool IsDomain(this string str)
    {
        return !str.IsEmpty() && DomainRegex.IsMatch(str);
    }

    private static readonly Regex UrlRegex =
        new(@"^https?://[\w-]+(\.[\w-]+)+([\w.,@?^=%&:/~+#-]*[\w@?^=%&/~+#-])?$", RegexOptions.Compiled);

    /// <summary>
    ///     校验Url
    /// </summary>
    public static bool IsUrl(this string str)
    {
        return !str.IsEmpty() && UrlRegex.IsMatch(str);
    }

    /// <summary>
    /// Eleven digits in all: a three-digit prefix from the listed ranges followed by eight digits,
    /// e.g. "13812345678".
    /// </summary>
    private static readonly Regex MobileNumberRegex =
        new(@"^(13[0-9]|14[57]|15[0-9]|16[0-9]|17[0-9]|18[0-9]|19[0-9])\d{8}$",
            RegexOptions.Compiled);

    /// <summary>
    ///     校验手机号码格式
    /// </summary>
    public static bool IsMobileNumber(this string str)
    {
        return !str.IsEmpty() && MobileNumberRegex.IsMatch(str);
    }

    #endregion
}
