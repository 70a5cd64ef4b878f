/*
 * String helpers shared by the parts.
 */
using System;

namespace LanmeNo.Utilities
{
    public static class StringUtils
    {
        /// <summary>
        /// The day as "yyyy-MM-dd", used to name one log file a day.
        /// </summary>
        public static string GetTimeStamp() => DateTime.Now.ToString("yyyy-MM-dd");
    }
}
