/*
 * Tests the extension classes: StringExtensions' basics, converters and validators by family,
 * TaskExtensions' timeout, safe await and retry, and TypeExtensions' classification.
 */
using System.Globalization;
using Core.Extensions;
using TaskExtensions = Core.Extensions.TaskExtensions;

namespace Core.Tests;

public class ExtensionsTests
{
    [Fact]
    public void StringBasics_WrapStringAndRegex()
    {
        // Empty entries between adjacent separators are kept.
        Assert.Equal(new[] { "a", "", "b" }, StringExtensions.Split("a,,b", ","));
        // Only the space is removed and the tab stays.
        Assert.Equal("ab\tc", StringExtensions.TrimWhiteSpace("a b\tc"));
        Assert.Equal("cba", StringExtensions.Reverse("abc"));
        Assert.True(StringExtensions.Contains("Hello", "ell"));
        // Without a comparison, Contains is case-sensitive; passing OrdinalIgnoreCase makes "ELL"
        // match.
        Assert.False(StringExtensions.Contains("Hello", "ELL"));
        Assert.True(StringExtensions.Contains("Hello", "ELL", StringComparison.OrdinalIgnoreCase));
        Assert.Equal("123", StringExtensions.GetFirstMatch("ab123cd456", @"\d+"));
        // When nothing matches, the result is an empty string, not null.
        Assert.Equal("", StringExtensions.GetFirstMatch("abc", @"\d+"));
        Assert.True(StringExtensions.StartsWith("Hello", "He"));
        Assert.False(StringExtensions.StartsWith("Hello", "he"));
        Assert.True(StringExtensions.EndsWith("Hello", "LO", StringComparison.OrdinalIgnoreCase));
        // A string of only whitespace counts as empty.
        Assert.True(StringExtensions.IsEmpty(" \t"));
        Assert.False(StringExtensions.IsEmpty("a"));
    }

    [Fact]
    public void StringConverters_FallBackOnBadInput()
    {
        // The invariant culture makes the dots in "1.5", "-2.25" and "12.34" parse as decimal
        // points.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var guid = Guid.NewGuid();

        // Surrounding spaces and upper case are accepted as true, but "1" is not read as true.
        Assert.True(" TRUE ".ToBool());
        Assert.False("1".ToBool());
        Assert.Equal(42, "42".ToInt());
        // 3000000000 is above int.MaxValue (2147483647), so ToInt falls back to 0 while ToLong
        // reads it.
        Assert.Equal(0, "3000000000".ToInt());
        Assert.Equal(3000000000L, "3000000000".ToLong());
        Assert.Equal(0L, "x".ToLong());
        Assert.Equal(1.5f, "1.5".ToFloat());
        Assert.Equal(0f, "x".ToFloat());
        Assert.Equal(-2.25, "-2.25".ToDouble());
        Assert.Equal(0d, "x".ToDouble());
        Assert.Equal(12.34m, "12.34".ToDecimal());
        Assert.Equal(0m, "x".ToDecimal());
        // A date without a time gives midnight of that day.
        Assert.Equal(new DateTime(2024, 1, 2), "2024-01-02".ToDateTime());
        Assert.Equal(DateTime.MinValue, "x".ToDateTime());
        Assert.Equal(guid, guid.ToString().ToGuid());
        Assert.Equal(Guid.Empty, "x".ToGuid());
        // Two Chinese characters become 6 bytes, which matches UTF-8's three bytes each, and
        // FromBytes turns them back into the same text.
        Assert.Equal(6, "中文".ToBytes().Length);
        Assert.Equal("中文", "中文".ToBytes().FromBytes());
    }

    /// <summary>
    /// Every validator must accept pass and reject fail, and must also reject null and
    /// whitespace-only input; passing the input as the message names it when an assertion fails.
    /// </summary>
    private static void Check(Func<string, bool> rule, string pass, string fail)
    {
        Assert.True(rule(pass), pass);
        Assert.False(rule(fail), fail);
        Assert.False(rule(null!));
        Assert.False(rule(" "));
    }

    [Fact]
    public void NumberValidators_AcceptOnlyTheirForm()
    {
        Check(StringExtensions.IsNumber, "123", "12a");
        Check(s => s.IsNDigitNumber(3), "123", "1234");
        Check(s => s.IsAtLeastNDigitNumber(2), "12345", "1");
        Check(s => s.IsMToNDigitNumber(2, 4), "123", "12345");
        // Zero digits, or a minimum above the maximum, is expected to reject any input.
        Assert.False("1".IsNDigitNumber(0));
        Assert.False("123".IsMToNDigitNumber(4, 2));
        // "70" passes but "007" fails because of its leading zeros.
        Check(StringExtensions.IsZeroOrNonZeroStartingNumber, "70", "007");
        Check(StringExtensions.IsNonZeroStartingNumberWithAtMost2DecimalPlaces, "12.5", "0.5");
        // Forty digits followed by an x must be rejected within five seconds. Running the check in
        // a task and waiting with a limit makes a very slow check fail the test instead of hanging
        // it.
        var longRun = Task.Run(() => (new string('1', 40) + "x").IsNonZeroStartingNumberWithAtMost2DecimalPlaces());
        Assert.True(longRun.Wait(TimeSpan.FromSeconds(5)) && !longRun.Result);
        // An explicit plus sign is rejected here, while the next validator accepts "+3.5" and
        // rejects "3." for having no digit after the point.
        Check(StringExtensions.IsSignedNumberWithAtMost2DecimalPlaces, "-3.14", "+3");
        Check(StringExtensions.IsSignedNumberWithDecimal, "+3.5", "3.");
        // "5.00" has exactly two decimals and passes, but "5.0" has only one and fails; "1.2345"
        // has four decimals, one too many for the next validator.
        Check(StringExtensions.IsPositiveNumberWithExactly2DecimalPlaces, "5.00", "5.0");
        Check(StringExtensions.IsPositiveNumberWithAtMost3DecimalPlaces, "1.234", "1.2345");
        Check(StringExtensions.IsNonZeroPositiveInteger, "10", "01");
        // "-0" is rejected as a non-zero negative and also as a non-positive integer, while "007"
        // is accepted as non-negative.
        Check(StringExtensions.IsNonZeroNegativeInteger, "-5", "-0");
        Check(StringExtensions.IsNonNegativeInteger, "007", "-1");
        Check(StringExtensions.IsNonPositiveInteger, "-12", "-0");
        // ".5" fails because it has no digit before the point.
        Check(StringExtensions.IsNonNegativeFloat, "3.5", ".5");
        Check(StringExtensions.IsNonPositiveFloat, "-1.5", "0.5");
        // "0.0" and "-0" are not counted as positive or negative.
        Check(StringExtensions.IsPositiveFloat, "0.05", "0.0");
        Check(StringExtensions.IsNegativeFloat, "-0.5", "-0");
        Check(StringExtensions.IsFloat, "-1.5", "+1");
    }

    [Fact]
    public void CharacterValidators_AcceptOnlyTheirCharacters()
    {
        // One Latin letter among Chinese characters fails the whole string.
        Check(StringExtensions.IsChineseCharacter, "中文", "中a");
        Check(StringExtensions.IsAlphanumeric, "abc123", "abc_1");
        // "ab" is one character short of the lower bound of 3.
        Check(StringExtensions.HasLength3to20, "abc", "ab");
        Check(StringExtensions.IsEnglishLetters, "abc", "ab1");
        Check(StringExtensions.IsUppercaseEnglishLetters, "ABC", "ABc");
        Check(StringExtensions.IsLowercaseEnglishLetters, "abc", "aBc");
        Check(StringExtensions.IsAlphanumericString, "a1", "a 1");
        Check(StringExtensions.IsAlphanumericWithUnderscore, "a_1", "a-1");
        // An underscore is allowed here but a space is not, and the next validator refuses the
        // underscore.
        Check(StringExtensions.IsChineseEnglishNumeric, "中文_abc1", "中文 abc");
        Check(StringExtensions.IsChineseEnglishNumericWithoutUnderscore, "中文abc", "中文_abc");
        // "%" and "&" are among the characters this validator refuses.
        Check(StringExtensions.IsSpecialCharactersAllowed, "abc", "a%&");
    }

    [Fact]
    public void CommonValidators_RecogniseAddressesAndNumbers()
    {
        // An address whose part after @ has no dot is rejected.
        Check(StringExtensions.IsEmail, "a.b@example.com", "a@b");
        // A name without a dot such as "localhost" is rejected, and a domain inside other text
        // does not count either.
        Check(StringExtensions.IsDomain, "example.com", "localhost");
        Assert.False("see example.com!".IsDomain());
        // Only the http schemes are expected to pass, so ftp fails.
        Check(StringExtensions.IsUrl, "https://example.com/a?b=1", "ftp://example.com");
        // A number of the same length with a different second digit is rejected.
        Check(StringExtensions.IsMobileNumber, "13812345678", "12812345678");
    }

    [Fact]
    public async Task TimeoutAfter_ReturnsInTimeAndThrowsLate()
    {
        // Tasks that have already completed pass through, with a result and without one.
        Assert.Equal(1, await Task.FromResult(1).TimeoutAfter(1000));
        await Task.CompletedTask.TimeoutAfter(1000);
        // A 5 s task with a 50 ms limit throws TimeoutException from both the plain and the
        // generic overload.
        await Assert.ThrowsAsync<TimeoutException>(() => Task.Delay(5000).TimeoutAfter(50));
        await Assert.ThrowsAsync<TimeoutException>(() => Task.Delay(5000).ContinueWith(_ => 1).TimeoutAfter(50));
    }

    [Fact]
    public async Task SafeAwait_ReturnsDefaultAndReportsException()
    {
        Exception? seen = null;
        // On success the task's own result is returned; on a fault the default of 7 is returned
        // and the exception is handed to the callback.
        Assert.Equal(3, await Task.FromResult(3).SafeAwait(7));
        Assert.Equal(7, await Task.FromException<int>(new InvalidOperationException()).SafeAwait(7, ex => seen = ex));
        Assert.IsType<InvalidOperationException>(seen);
    }

    [Fact]
    public async Task RetryAsync_RetriesUntilSuccessOrLimit()
    {
        var calls = 0;
        // Calls 1 and 2 throw and call 3 returns 3, so the result is 3.
        Assert.Equal(3, await TaskExtensions.RetryAsync(_ => ++calls < 3 ? throw new IOException() : Task.FromResult(calls), 3, 1));

        calls = 0;
        // A limit of 2 means two retries after the first try, so three calls are made before the
        // exception is rethrown.
        await Assert.ThrowsAsync<IOException>(() => TaskExtensions.RetryAsync<int>(_ => { calls++; throw new IOException(); }, 2, 1));
        Assert.Equal(3, calls);

        calls = 0;
        // When the predicate returns false for the exception, no retry follows and the first
        // exception is rethrown.
        await Assert.ThrowsAsync<IOException>(() => TaskExtensions.RetryAsync<int>(_ => { calls++; throw new IOException(); }, 2, 1, _ => false));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void TypeExtensions_ClassifyUnwrappingNullable()
    {
        // Nullable types are unwrapped to their underlying type, and char is not treated as
        // numeric.
        Assert.True(typeof(int?).IsNumericType());
        Assert.False(typeof(char).IsNumericType());
        Assert.True(typeof(ulong).IsIntegerType());
        Assert.False(typeof(double).IsIntegerType());
        Assert.True(typeof(decimal?).IsFloatingPointType());
        Assert.False(typeof(int).IsFloatingPointType());
        // DateTime? and string count as primitive here, but object does not.
        Assert.True(typeof(DateTime?).IsPrimitiveType());
        Assert.True(typeof(string).IsPrimitiveType());
        Assert.False(typeof(object).IsPrimitiveType());
        Assert.True(typeof(List<int>).IsCollectionType());
        // string is not counted as a collection even though it enumerates chars.
        Assert.False(typeof(string).IsCollectionType());
        // A null type gives false instead of throwing.
        Assert.False(((Type)null!).IsNumericType());
        Assert.Equal(0, typeof(int).GetDefaultValue());
        Assert.Null(typeof(string).GetDefaultValue());
        // The default value of int? is null, not 0.
        Assert.Null(typeof(int?).GetDefaultValue());
    }
}
