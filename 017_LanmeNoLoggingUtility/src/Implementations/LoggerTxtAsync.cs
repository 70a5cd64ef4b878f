/*
 * The same file logger as LoggerTxt, but each WriteLine moves formatting and the file append onto
 * the thread pool with Task.Run, and its task completes when that work ends. Writes from all
 * instances are serialized by a static lock. Errors are swallowed inside the queued work, so
 * awaited tasks do not fault. Optional domain-wide handlers log first-chance and unhandled
 * exceptions; Dispose removes them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.LoggingUtility.Implementations;

public class LoggerTxtAsync : ILogger
{
    #region Fields

    private IMessageFormatter _messageFormatter = new DefaultMessageFormatter();
    private string _path = ApplicationData.GetFileName($"Log.{StringUtils.GetTimeStamp().Replace(" ", "")}.txt");
    /// <summary>
    /// Static, so all instances share it; queued writes run one at a time, but not necessarily in
    /// call order.
    /// </summary>
    private static readonly object _writeLock = new object();
    /// <summary>
    /// Thread-static and set only while a thread is inside WriteToFile, so it marks exceptions
    /// raised by the file write on the pool thread doing it.
    /// </summary>
    [ThreadStatic] private static bool _isWriting;
    #endregion
    #region Setters

    public LoggerTxtAsync SetPath(string fullLogFilePath)
    {
        _path = fullLogFilePath;
        return this;
    }

    public LoggerTxtAsync SetMessageFormatter(IMessageFormatter messageFormatter)
    {
        _messageFormatter = messageFormatter;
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
                // Formatting also runs on the pool thread, so argument properties are read after
                // the call returns; an object changed in between is logged with its later values.
                WriteToFile(_messageFormatter.FormatMessage(text, args));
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
                WriteToFile(_messageFormatter.FormatMessage(ex, args));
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
                WriteToFile(_messageFormatter.FormatMessage(text, ex, args));
            }
            catch { }
        });


    }

    public async Task WriteLine<T>(string text, Exception ex, params object[] args)
    {
        await Task.Run(() =>
        {
            try
            {
                WriteToFile(_messageFormatter.FormatMessage<T>(text, ex, args));

            }
            catch { }
        });


    }

    public async Task WriteLine(MethodBase methodBase, Exception ex, params object[] args)
    {
        await Task.Run(() =>
        {
            try
            {
                WriteToFile(_messageFormatter.FormatMessage(methodBase, ex, args));

            }
            catch { }
        });
    }

    private void WriteToFile(string text)
    {
        lock (_writeLock)
        {
            _isWriting = true;
            try
            {
                using (TextWriter tw = TextWriter.Synchronized(File.AppendText(_path)))
                {
                    tw.Write("\t\n"); //Add new line.
                    tw.WriteLine(text);
                    tw.Close();
                }
            }
            finally
            {
                // Reset in finally so that a failed write does not leave the flag set and silence
                // first-chance logging for later work on that pooled thread.
                _isWriting = false;
            }
        }
    }

    public LoggerTxtAsync SetToCatchFirstChanceExceptions()
    {
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
        return this;
    }

    public void RemoveCatchFirstChanceExceptionsHandlers()
    {
        AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
    }

    private async void CurrentDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
    {
        // Only exceptions raised on a thread currently inside WriteToFile are skipped. The check
        // runs synchronously on the thread that threw, before any new work is queued.
        if (_isWriting) return;
        await WriteLine(e.Exception);
    }

    private async void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        if (e.ExceptionObject is Exception ex) await WriteLine(ex);
        else await WriteLine(e.ExceptionObject?.ToString());
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
        RemoveCatchFirstChanceExceptionsHandlers();
    }

    #endregion
}
