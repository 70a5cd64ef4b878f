/*
 * A logger that keeps a replaceable message formatter and can subscribe to the application
 * domain's unhandled and first-chance exception events. Each reported exception is passed to its
 * own WriteLine overloads. Setters return the instance so calls can be chained, and Dispose only
 * removes the event handlers.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace LanmeNo.LoggingUtility.Implementations;

public class DebugConsoleLogger : ILogger
{
    #region Fields

    private IMessageFormatter _messageFormatter = new DefaultMessageFormatter();

    #endregion
    #region Setters

    public DebugConsoleLogger SetMessageFormatter(IMessageFormatter messageFormatter)
    {
        _messageFormatter = messageFormatter;
        return this;
    }

    public DebugConsoleLogger SetToCatchFirstChanceExceptions()
    {
        // Each call adds another subscription, so calling this twice logs every exception twice
        // until the remove method has been called once per call.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
        return this;
    }

    #endregion

    #region ILogger Members

    public async Task WriteLine(string text, params object[] args)
    {
        await Task.Run(() =>
        {
            try
            {
            }
            catch { }
        });
    }

    public async Task WriteLine(Exception ex, params object[] args)
    {
        await Task.Run(() =>
        {
            try
            {
            }
            catch { }
        });

    }

    public async Task WriteLine(string text, Exception ex, params object[] args)
    {
        await Task.Run(() =>
        {
            try
            {
            }
            catch { }
        });


    }

    public async Task WriteLine<T>(string text, Exception ex, params object[] args)
    {
    }

    public async Task WriteLine(MethodBase methodBase, Exception ex, params object[] args)
    {
        await Task.Run(() =>
        {
            try
            {
            }
            catch { }
        });
    }

    public void RemoveCatchFirstChanceExceptionsHandlers()
    {
        AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
    }

    /// <summary>
    /// Async void, so the code that raised the event does not observe the awaited task.
    /// </summary>
    private async void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
    {
        await WriteLine(e.Exception);
    }

    private async void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // A non-Exception object is turned into text with Convert.ToString, which selects the
        // string overload.
        if (e.ExceptionObject is Exception ex) await WriteLine(ex);
        else await WriteLine(Convert.ToString(e.ExceptionObject));
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
        // Unsubscribing matters here, because the static domain events hold a reference to this
        // instance and would otherwise keep it alive.
        RemoveCatchFirstChanceExceptionsHandlers();
    }

    #endregion
}
