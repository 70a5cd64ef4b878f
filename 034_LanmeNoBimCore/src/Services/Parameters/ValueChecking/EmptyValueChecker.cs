/*
 * Accepts every value.
 */
using LanmeNo.Common.ValueChecking;

namespace LanmeNo.BimCore.Services.Parameters.ValueChecking
{
    public class EmptyValueChecker : IValueCheckForObject
    {
        /// <summary>
        /// Left empty, as CheckValue below never rejects a value.
        /// </summary>
        public string CheckMessage { get; set; } = string.Empty;

        /// <summary>
        /// Null passes too; val is never read.
        /// </summary>
        public bool CheckValue(object val) => true;
    }
}
