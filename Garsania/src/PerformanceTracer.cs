/*
 * Records timestamped messages in order and formats them as a report in which each line shows the
 * time, the message and the milliseconds until the next entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Garsania
{
    /// <summary>
    /// Use this class to trace the performance. On creation it starts itself.
    /// </summary>
    public class PerformanceTracer
    {
        public class Entry
        {
            public Entry(string message)
            {
                Time = DateTime.Now;
                Message = message;
            }

            public DateTime Time { get; set; }
            public string Message { get; set; }
        }

        readonly IList<Entry> _entries;

        /// <summary>
        /// A first entry is recorded at construction, so the gap before the first Trace call is
        /// measured from creation.
        /// </summary>
        public PerformanceTracer()
        {
            _entries = new List<Entry>
            {
                new Entry("Starting performance tracer ...")
            };
        }

        public void Trace(string message)
        {
            _entries.Add(new Entry(message));
        }

        /// <summary>
        /// The last entry has no duration. For example, entries at 10:00:00.000 and 10:00:00.250
        /// give the first line a " (250ms)" suffix. Times come from the local clock.
        /// </summary>
        public override string ToString()
        {
            var s = new StringBuilder();
            s.AppendLine("Performance tracing details:");

            for (int i = 0; i < _entries.Count; i++)
            {
                var entry = _entries[i];
                s.Append($"\t{entry.Time:HH:mm:ss.fff} {entry.Message} ");
                if (_entries.Count > i+1)
                {
                    s.AppendLine($" ({(_entries[i + 1].Time - entry.Time).TotalMilliseconds:N0}ms)");
                }
                else
                {
                    s.AppendLine("");
                }
            }

            return s.ToString();
        }
    }
}
