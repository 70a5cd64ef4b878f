/*
 * Writes an exception to the log, as ex.WriteLine().
 */
using System;

namespace LanmeNo.LoggingUtility
{
    public static class ExceptionExtensions
    {
        public static void WriteLine(this Exception ex) => Logger.WriteLine(ex);
    }
}
