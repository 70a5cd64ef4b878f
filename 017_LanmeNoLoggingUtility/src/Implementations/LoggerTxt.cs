/*
 * Writes each formatted entry synchronously by appending it to a text file, and returns an already
 * completed task to fit the asynchronous ILogger contract. Every overload passes its arguments to
 * the configured formatter, then to WriteToFile. WriteToFile opens, appends and closes the file
 * under a lock shared by all instances. Optional handlers log the domain's first-chance and
 * unhandled exceptions; Dispose removes them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.LoggingUtility.Implementations;

public class LoggerTxt : ILogger
{
    #region Fields
    
    private IMessageFormatter _messageFormatter = new DefaultMessageFormatter();
    /// <summary>
    /// The default file name is built per instance from a timestamp with spaces removed; SetPath
    /// overrides it and returns the instance for chaining.
    /// </summary>
    private string _path = ApplicationData.GetFileName($"Log.{StringUtils.GetTimeStamp().Replace(" ", "")}.txt");
    /// <summary>
    /// Static, so writes from all instances are serialized, even when they go to different files.
    /// </summary>
    private static readonly object _fileLock = new object();
    /// <summary>
    /// Per-thread guard that stops the first-chance handler from logging exceptions raised by its
    /// own logging on the same thread.
    /// </summary>
    [ThreadStatic] private static bool _inFirstChance;
    #endregion
    #region Setters

    public LoggerTxt SetPath(string fullLogFilePath)
    {
        _path = fullLogFilePath;
        return this;
    }

    public LoggerTxt SetMessageFormatter(IMessageFormatter messageFormatter)
    {
        _messageFormatter = messageFormatter;
        return this;
    }

    #endregion

    #region ILogger Members

    /// <summary>
    /// Match the method to the ILogger Interface.
    /// </summary>
    public Task WriteLine(string text, params object[] args)
    {
        try
        {
            // Any failure in formatting or file access, including a null formatter, is swallowed
            // and the entry is lost.
            WriteToFile(_messageFormatter.FormatMessage(text, args));
        }
        catch { }
        return Task.CompletedTask;
    }

    public Task WriteLine(Exception ex, params object[] args)
    {
        try
        {
            WriteToFile(_messageFormatter.FormatMessage(ex, args));
        }
        catch { }
        return Task.CompletedTask;
    }

    public Task WriteLine(string text, Exception ex, params object[] args)
    {
        try
        {
            WriteToFile(_messageFormatter.FormatMessage(text, ex, args));
        }
        catch { }
        return Task.CompletedTask;
    }

    public Task WriteLine<T>(string text, Exception ex, params object[] args)
    {
        try
        {
            WriteToFile(_messageFormatter.FormatMessage<T>(text, ex, args));

        }
        catch { }
        return Task.CompletedTask;
    }

    public Task WriteLine(MethodBase methodBase, Exception ex, params object[] args)
    {
        try
        {
            WriteToFile(_messageFormatter.FormatMessage(methodBase, ex, args));

        }
        catch { }
        return Task.CompletedTask;
    }

    private void WriteToFile(string text)
    {
        lock (_fileLock)
        {
            // The file is opened for append once per entry, so no handle stays open between writes
            // and Dispose has nothing to close.
            using (TextWriter tw = TextWriter.Synchronized(File.AppendText(_path)))
            {
                tw.Write("\t\n"); //Add new line.
                tw.WriteLine(text);
                tw.Close();
            }
        }
    }

    public LoggerTxt SetToCatchFirstChanceExceptions()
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

    private void CurrentDomain_FirstChanceException(object sender, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
    {
        // Without this check, an exception thrown inside WriteLine, such as a file access error,
        // would raise another first-chance event on this thread and recurse without end.
        if (_inFirstChance) return;
        _inFirstChance = true;
        try
        {
            WriteLine(e.Exception);
        }
        finally
        {
            _inFirstChance = false;
        }
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        if (e.ExceptionObject is Exception ex) WriteLine(ex);
        else WriteLine(Convert.ToString(e.ExceptionObject) ?? string.Empty);
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
        RemoveCatchFirstChanceExceptionsHandlers();
    }

    #endregion
}
