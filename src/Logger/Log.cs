/*
 * The project's own logging, as far as the library calls it: Debug writes one line to standard
 * output with the local time and the level in front of the message.
 */
using System;

namespace Logger
{
    /// <summary>
    /// 日志工具类，将日志写入标准输出。
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// 输出一条调试级别的日志。
        /// </summary>
        /// <param name="message">日志内容</param>
        public static void Debug(string message)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [DEBUG] {message}");
        }
    }
}
