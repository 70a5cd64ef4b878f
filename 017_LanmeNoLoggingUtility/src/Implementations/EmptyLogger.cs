/*
 * A no-op logger: every overload returns an already completed task without formatting or writing
 * anything, and Dispose does nothing. Logger uses it as its default, so calls made before a real
 * logger is set are dropped.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace LanmeNo.LoggingUtility.Implementations;

public class EmptyLogger : ILogger
{
    #region ILogger Members

    public Task WriteLine(string text, params object[] args)
    {
        return Task.FromResult(true);
    }

    public Task WriteLine(Exception ex, params object[] args)
    {
        return Task.FromResult(true);
    }

    public Task WriteLine(string text, Exception ex, params object[] args)
    {
        return Task.FromResult(true);
    }

    public Task WriteLine<T>(string text, Exception ex, params object[] args)
    {
        return Task.FromResult(true);
    }

    public Task WriteLine(MethodBase methodbase, Exception ex, params object[] args)
    {
        return Task.FromResult(true);
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
    }

    #endregion
}
