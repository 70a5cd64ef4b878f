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

        /// <summary>
        /// True for an object id as the cloud service hands out for buckets: 24 hexadecimal digits.
        /// </summary>
        public static bool IsValidObjectId(string id) =>
            id != null && id.Length == 24 && System.Linq.Enumerable.All(id, Uri.IsHexDigit);
    }
}
