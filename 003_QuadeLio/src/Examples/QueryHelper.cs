/*
 * Static helpers for the example programs: they read a query file into one string and turn tick
 * counts into a throughput figure or a compact time string. Tick values are first divided by
 * TICK_ADJUST to get milliseconds, and the other constants then apply to those milliseconds.
 */
using System;
using System.IO;
using System.Text;

namespace QuadeLio.Examples {

    public class QueryHelper {

        private QueryHelper() {
        }

        /// <summary>
        /// Lines are rejoined with "\n", so CRLF endings become LF, and a final newline is added
        /// even when the file has none.
        /// </summary>
        internal static String LoadQueryFromFile(String queryFile) {
            StreamReader r = new StreamReader(queryFile);
            StringBuilder buf = new StringBuilder();
            String line;
            while ((line = r.ReadLine()) != null) {
                buf.Append(line);
                buf.Append("\n");
            }
            r.Close();
            return buf.ToString();
        }

        /// <summary>
        /// elapsed is in ticks. For example, 20,000,000 ticks is 2000 ms, so 5,000,000 bytes gives
        /// 5,000,000 / 2000 * 1000 = 2,500,000 bytes per second.
        /// </summary>
        internal static long bytesPerSecond(long totalByteCount, long elapsed) {
            return (long)(totalByteCount / (elapsed / (double)TICK_ADJUST) * MILLIS);
        }

        internal static String formatInteger(long n) {
            return n.ToString("N0");
        }

        /// <summary>
        /// Hours and minutes appear only when nonzero, seconds always appear, and milliseconds are
        /// padded to three digits. For example, 3,723,045 ms gives 1h2m3.045s.
        /// </summary>
        internal static String formatTime(long ticks) {
            StringBuilder buf = new StringBuilder();
            long ms = ticks / TICK_ADJUST;
            long n = ms / HOURS;
            if (n != 0) {
                buf.Append(n).Append("h");
            }
            n = ms % HOURS / MINUTES;
            if (n != 0) {
                buf.Append(n).Append("m");
            }
            buf.Append(ms % MINUTES / SECONDS).Append(".");
            n = ms % MILLIS;
            if (n < 100) buf.Append("0");
            if (n < 10) buf.Append("0");
            buf.Append(n).Append("s");
            return buf.ToString();
        }

        private static readonly int TICK_ADJUST = 10000; // 10,000 ticks per ms
        private static readonly int MILLIS = 1000; // 1,000 ms per second

        private static readonly int SECONDS = MILLIS; // 1,000 ms/s
        private static readonly int MINUTES = 60 * SECONDS; // 60 s/min
        private static readonly int HOURS = 60 * MINUTES; // 60 min/hr
    }
}
