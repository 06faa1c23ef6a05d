/*
 * Logs how long a step took since the stopwatch was last restarted, then restarts it so
 * consecutive calls time consecutive steps.
 */
using System.Diagnostics;
using NLog;

namespace Garsania.Extensions
{
    public static class StopwatchExtensions
    {
        public static void LogStep(this Stopwatch stopwatch, string description, ILogger logger)
        {
            logger.Trace($"\"{description}\" took {stopwatch.ElapsedMilliseconds}ms");
            stopwatch.Restart();
        }
    }
}
