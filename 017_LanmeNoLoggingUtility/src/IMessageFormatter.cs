/*
 * Contract for building the text of one log entry from any mix of message, exception, generic type
 * or method, plus a params array of extra values.
 */
using System.Reflection;

namespace LanmeNo.LoggingUtility;

public interface IMessageFormatter
{
    string FormatMessage(string text, params object[] args);
    string FormatMessage(System.Exception ex, params object[] args);
    string FormatMessage(string text, System.Exception ex, params object[] args);
    string FormatMessage<T>(string text, System.Exception ex, params object[] args);
    string FormatMessage(MethodBase methodBase, System.Exception ex, params object[] args);
}
