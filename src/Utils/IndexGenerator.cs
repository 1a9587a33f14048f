/*
 * Builds string IDs from the local clock, a shared rolling sequence, random letters and digits, or
 * a GUID. The sequence counter and the Random instance are static and shared by all callers, and
 * each is guarded by a lock.
 */
using System;
using System.Text;

namespace Core.Utils
{
    /// <summary>
    /// 索引生成工具类，提供基于日期时间的索引生成方法
    /// </summary>
    public static class IndexGenerator
    {
        private static readonly Random _random = new Random();
        private static readonly object _lock = new object();
        private static int _sequence = 0;

        /// <summary>
        /// 按指定格式生成当前日期时间字符串
        /// </summary>
        /// <param name="formatter">日期时间格式字符串</param>
        /// <returns>格式化后的当前日期时间</returns>
        public static string GenerateDateTime(string formatter = "yyyyMMddHHmmss")
        {
            // Uses local time; the default format yields 14 digits, so two calls in the same
            // second give the same text.
            return DateTime.Now.ToString(formatter);
        }

        /// <summary>
        /// 生成带有自定义前缀的日期时间索引
        /// </summary>
        /// <param name="prefix">自定义的前缀字符串</param>
        /// <returns>返回带有前缀的唯一日期时间索引</returns>
        /// <exception cref="ArgumentException">如果前缀为空或为 null，则抛出异常</exception>
        public static string GeneratePrefixedDateTime(string prefix)
        {
            if (string.IsNullOrWhiteSpace(prefix))
            {
                throw new ArgumentException("前缀不能为空", nameof(prefix));
            }

            return prefix + DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// 生成包含日期时间和序列号的唯一索引
        /// </summary>
        /// <remarks>
        /// 每次生成索引时序列号递增，达到所设定长度的最大值后回到零。
        /// 方法内部加锁以保证线程安全，高并发场景下可能影响性能。
        /// </remarks>
        /// <param name="sequenceLength">序列号的长度，决定生成的唯一索引的容量</param>
        /// <returns>一个唯一的日期时间索引字符串</returns>
        public static string GenerateDateTimeWithSequence(int sequenceLength = 4)
        {
            lock (_lock)
            {
                // Wraps at 10 to the power of sequenceLength: with length 4 the first call gives
                // 0001, and after 9999 comes 0000. The counter is not reset each second, so IDs
                // can repeat only if it wraps within one second.
                _sequence = (_sequence + 1) % (int)Math.Pow(10, sequenceLength);
                // PadLeft keeps a fixed width, so 7 becomes 0007 and every ID has the same length.
                string sequencePart = _sequence.ToString().PadLeft(sequenceLength, '0');

                return DateTime.Now.ToString("yyyyMMddHHmmss") + sequencePart;
            }
        }

        /// <summary>
        /// 生成随机的大写字母和数字组合字符串
        /// </summary>
        /// <param name="length">生成字符串的长度</param>
        /// <returns>包含随机大写字母和数字的字符串</returns>
        /// <exception cref="ArgumentException">如果长度小于等于 0，则抛出异常</exception>
        public static string GenerateRandomAlphanumeric(int length)
        {
            if (length <= 0)
            {
                throw new ArgumentException("长度必须大于 0", nameof(length));
            }

            var result = new StringBuilder(length);
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

            // Random is not thread-safe, so the shared instance is locked for the whole loop.
            lock (_random) // 确保线程安全
            {
                for (int i = 0; i < length; i++)
                {
                    // Each of the 36 characters is equally likely at each position.
                    result.Append(chars[_random.Next(chars.Length)]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// 生成包含当前日期时间戳和随机的大写字母与数字的字符串
        /// </summary>
        /// <param name="randomLength">随机部分的长度</param>
        /// <returns>返回一个包含日期和随机字符的唯一索引</returns>
        public static string GenerateTimestampWithRandom(int randomLength = 4)
        {
            if (randomLength <= 0)
            {
                throw new ArgumentException("随机部分长度必须大于 0", nameof(randomLength));
            }

            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            string randomPart = GenerateRandomAlphanumeric(randomLength);

            return timestamp + randomPart;
        }

        /// <summary>
        /// 生成短 GUID
        /// </summary>
        /// <returns>短 GUID 字符串</returns>
        public static string GenerateShortGuid()
        {
            // Format N gives 32 hex digits with no hyphens; keeping only the first 8 makes
            // collisions far likelier than with a full GUID.
            return Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }
    }
}
