/*
 * Adapts the Microsoft.Extensions.Logging ILogger<T> interface onto NLog, so code that takes an
 * ILogger<T> writes to an NLog logger named after the simple type name of T.
 */
using System;
using Microsoft.Extensions.Logging;
using NLog;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Garsania
{
    /// <summary>
    /// Microsoft.Extensions.Logging to NLog bridge
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Logger<T> : ILogger<T>
    {
        /// <summary>
        /// Static per closed generic type, so every Logger&lt;T&gt; with the same T shares one NLog
        /// logger. Types with the same simple name in different namespaces share a logger name.
        /// </summary>
        private static readonly NLog.ILogger _logger = LogManager.GetLogger(typeof(T).Name);

        /// <summary>
        /// Critical is written as NLog Error, None writes nothing, and an undefined level value
        /// throws. The exception reaches NLog only through the formatter's text, not as a separate
        /// argument.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            switch (logLevel)
            {
                case LogLevel.Trace:
                    _logger.Trace(formatter(state, exception));
                    break;
                case LogLevel.Debug:
                    _logger.Debug(formatter(state, exception));
                    break;
                case LogLevel.Information:
                    _logger.Info(formatter(state, exception));
                    break;
                case LogLevel.Warning:
                    _logger.Warn(formatter(state, exception));
                    break;
                case LogLevel.Error:
                    _logger.Error(formatter(state, exception));
                    break;
                case LogLevel.Critical:
                    _logger.Error(formatter(state, exception));
                    break;
                case LogLevel.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, null);
            }
        }

        /// <summary>
        /// Every level reports as enabled, so any filtering happens on the NLog side.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        /// <summary>
        /// Scopes are not supported; callers receive null rather than a disposable.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }
    }
}
