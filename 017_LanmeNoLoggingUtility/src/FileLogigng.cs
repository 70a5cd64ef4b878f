/*
 * A static logger that formats entries itself and hands each finished string to a shared FileLog.
 * It creates that FileLog on first use from the current path if InitLogger has not been called.
 * Each WriteLine overload builds the entry according to the log type, optionally prefixing the
 * calling method chain read by ReadCallStack, and skips writing when the result is blank. Every
 * overload catches all exceptions, so logging errors are not passed back to the caller.
 */
using LanmeNo.LoggingUtility.Enums;
using LanmeNo.Utilities;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Ac.Logging;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.LoggingUtility
{
    /// <summary>
    /// Represents a log (file).
    /// </summary>
    public class FileLogigng
    {
        private const string Brline = "------------------------------------------------------------------------------------------------------------------------";
        private const string EmtyChars = "\t\t\t";
        /// <summary>
        /// Computed once at type initialization from a timestamp with spaces removed; InitLogger
        /// replaces it.
        /// </summary>
        private static string FilePath = ApplicationData.GetFileName($"Log.{StringUtils.GetTimeStamp().Replace(" ", "")}.txt");
        /// <summary>
        /// Public and settable; a null value is recreated from FilePath on the next WriteLine call.
        /// </summary>
        public static FileLog Logging { get; set; }

        /// <summary>
        /// Init the logger.
        /// </summary>
        public static void InitLogger(string filePath)
        {
            FilePath = filePath;
            Logging = new FileLog(filePath);
        }

        public static void WriteLine<T>(LoggingType logType, string text = "", Exception ex = null, int stackTraceCount = 1)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }
                Type type = typeof(T);
                // Empty yields an empty string, which the blank check below drops. Debug omits the
                // exception, and the three error types share one layout. Any other numeric value
                // falls back to the raw text. The label is the upper-cased member name, so
                // SoftError prints SOFTERROR, not the Description text.
                string fullMessage =
                    logType == LoggingType.Empty ? string.Empty
                    : logType == LoggingType.Debug ? $@"{logType.ToString().ToUpper()}: {type.FullName}, {ReadCallStack(stackTraceCount)}.{Environment.NewLine}{EmtyChars}MESSAGE: {text}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : logType == LoggingType.Error ? $@"{logType.ToString().ToUpper()}: {type.FullName}, {ReadCallStack(stackTraceCount)}.{Environment.NewLine}{EmtyChars}MESSAGE: {text}{Environment.NewLine}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : logType == LoggingType.SoftError ? $@"{logType.ToString().ToUpper()}: {type.FullName}, {ReadCallStack(stackTraceCount)}.{Environment.NewLine}{EmtyChars}MESSAGE: {text}{Environment.NewLine}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : logType == LoggingType.HardError ? $@"{logType.ToString().ToUpper()}: {type.FullName}, {ReadCallStack(stackTraceCount)}.{Environment.NewLine}{EmtyChars}MESSAGE: {text}{Environment.NewLine}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : text;

                if (!string.IsNullOrWhiteSpace(fullMessage))
                    Logging.WriteLine(fullMessage);
            }
            catch
            { }
        }

        public static void WriteLine(LoggingType logType, string text, Exception ex, int stackTraceCount = 1)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }
                // Same layout choice as the generic overload but without a type name; Debug here
                // also leaves out the call stack.
                string fullMessage =
                    logType == LoggingType.Empty ? string.Empty
                    : logType == LoggingType.Debug ? $"{logType.ToString().ToUpper()}: {text}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}"
                    : logType == LoggingType.Error ? $"{logType.ToString().ToUpper()}: {ReadCallStack(stackTraceCount)} {text}{Environment.NewLine}{EmtyChars}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : logType == LoggingType.SoftError ? $"{logType.ToString().ToUpper()}: {ReadCallStack(stackTraceCount)} {text}{Environment.NewLine}{EmtyChars}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : logType == LoggingType.HardError ? $"{logType.ToString().ToUpper()}: {ReadCallStack(stackTraceCount)} {text}{Environment.NewLine}{EmtyChars}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}  "
                    : text;

                if (!string.IsNullOrWhiteSpace(fullMessage))
                    Logging.WriteLine(fullMessage);
            }
            catch
            { }
        }

        public static void WriteLine(string text, Exception ex, int stackTraceCount = 1)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }
                // This string always contains the separator, so the blank check never skips it,
                // and an entry is written even for empty text and a null exception.
                string fullMessage = $"{text}{Environment.NewLine} : {ReadCallStack(stackTraceCount)} {EmtyChars}{EmtyChars}EXCEPTION: {ex}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}";

                if (!string.IsNullOrWhiteSpace(fullMessage))
                    Logging.WriteLine(fullMessage);
            }
            catch
            { }
        }

        public static void WriteLine(string text)
        {
            try
            {
                if (Logging == null)
                {
                    Logging = new FileLog(FilePath);
                }
                // Blank text becomes empty, but the separator keeps the entry non-blank, so
                // whitespace alone writes a bare separator.
                text = string.IsNullOrWhiteSpace(text) ? string.Empty : text + Environment.NewLine;
                string fullMessage = $"{text}{Environment.NewLine}{Brline}{Environment.NewLine}{Environment.NewLine}";

                if (!string.IsNullOrWhiteSpace(fullMessage))
                    Logging.WriteLine(fullMessage);
            }
            catch
            { }
        }


        /// <summary>
        /// This method allows to Read CallStack to print method call hierarchy.
        /// StackTrace functions don't work in a release build on some .NET Framework Versions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReadCallStack(int no = 1)
        {
            // Frame 0 is this method and frame 1 the WriteLine overload, so after adding one, the
            // loop names frames no+1 down to 2, outermost first. Example: no = 1 reads only frame
            // 2, giving Foo(); no = 2 gives Bar() --> Foo() when Bar called Foo. A negative no
            // skips the loop and returns an empty string.
            string finalMessage = string.Empty;

            try
            {
                //Parameter passed 0. Avoid calling CallStack.
                if (no == 0) { return finalMessage; }
                StackTrace stackTrace = new System.Diagnostics.StackTrace();
                no = no + 1;
                for (int i = no; i > 1; i--)
                {
                    // GetFrame returns null beyond the top of the stack, so asking for more frames
                    // than exist throws and returns the failure text.
                    var trace = stackTrace.GetFrame(i);
                    finalMessage = finalMessage + (i == no ? $"{trace.GetMethod().Name}()" : $" --> {trace.GetMethod().Name}()");
                }
                return finalMessage;
            }
            catch
            {
                return "Failed to read Stack Trace";
            }

        }
    }
}
