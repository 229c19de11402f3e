using System;

namespace Default.Utils
{
    public static class SynchronizedTime
    {
        /// <summary>
        /// The current time in UTC, which case timers are kept in.
        /// </summary>
        public static DateTime Time => DateTime.UtcNow;
    }
}
