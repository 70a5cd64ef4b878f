/*
 * A static facade that forwards every call to one shared ILogger, which is an EmptyLogger until
 * SetLogger replaces it.
 */
using LanmeNo.LoggingUtility.Implementations;
using System;
using System.Reflection;

namespace LanmeNo.LoggingUtility;

public class Logger
{
    private static ILogger _instance;

    static Logger()
    {
        _instance = new EmptyLogger();
    }

    public static bool IsEmpty()
    {
        return _instance is EmptyLogger;
    }

    public static void SetLogger(ILogger logger)
    {
        _instance = logger;
    }

    public static void WriteLine(string text, params object[] args)
    {
        // The returned task is not awaited, so with LoggerTxtAsync this returns before the entry
        // is written; after SetLogger(null), calls are silently skipped.
        _instance?.WriteLine(text, args);
    }

    public static void WriteLine(Exception ex, params object[] args)
    {
        _instance?.WriteLine(ex, args);
    }

    public static void WriteLine(string text, Exception ex, params object[] args)
    {
        _instance?.WriteLine(text, ex, args);
    }

    public static void WriteLine<T>(string text, Exception ex, params object[] args)
    {
        _instance?.WriteLine<T>(text, ex, args);
    }

    public static void WriteLine(MethodBase methodBase, Exception ex, params object[] args)
    {
        _instance?.WriteLine(methodBase, ex, args);
    }

    public static void Dispose()
    {
        // Disposes the current logger but keeps it set, so later calls still reach it.
        _instance?.Dispose();
    }
}
