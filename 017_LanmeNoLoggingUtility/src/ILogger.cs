/*
 * Contract shared by the loggers: five WriteLine overloads matching the formatter's, each
 * returning a Task so an implementation may write synchronously or on another thread, plus
 * Dispose.
 */
using System.Reflection;
using System.Threading.Tasks;

namespace LanmeNo.LoggingUtility;

public interface ILogger : System.IDisposable
{
    Task WriteLine(string text, params object[] args);
    Task WriteLine(System.Exception ex, params object[] args);
    Task WriteLine(string text, System.Exception ex, params object[] args);
    Task WriteLine<T>(string text, System.Exception ex, params object[] args);
    Task WriteLine(MethodBase methodBase, System.Exception ex, params object[] args);
}
