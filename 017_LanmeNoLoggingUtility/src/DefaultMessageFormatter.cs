/*
 * Builds the text of one log entry: each public overload passes its own arguments and null for the
 * rest to one private builder. That builder writes an opening banner with the local time, then a
 * labelled section for each supplied part in fixed order (class, message, exception, method,
 * arguments), then a closing banner. Argument objects are dumped by reading their properties two
 * levels deep. Failures there, or while reading method parameters, are swallowed.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace LanmeNo.LoggingUtility;

public class DefaultMessageFormatter : IMessageFormatter
{
    #region Constants/Readonly

    private const string _brLineStart = "<<<----------------------------------------START ZALTEZA DEBUG--------------------------------------------------------->>>";
    private const string _brLineEnd = "<<<----------------------------------------END ZALTEZA DEBUG--------------------------------------------------------->>>";
    private const string _brLine = "-----------------------------------------------------------------------------------------------------------";
    #endregion

    #region IMessageFormatter Members

    public string FormatMessage(string text, params object[] args)
    {
        return FormatMessage(type: null, text, ex: null, methodBase: null, args);
    }

    public string FormatMessage(Exception ex, params object[] args)
    {
        return FormatMessage(type: null, text: null, ex, methodBase: null, args);
    }

    public string FormatMessage(string text, Exception ex, params object[] args)
    {
        return FormatMessage(type: null, text, ex, methodBase: null, args);
    }

    public string FormatMessage<T>(string text, Exception ex, params object[] args)
    {
        Type type = typeof(T);
        return FormatMessage(type, text, ex, methodBase: null, args);
    }

    public string FormatMessage(MethodBase methodBase, Exception ex, params object[] args)
    {
        return FormatMessage(type: null, text: null, ex, methodBase, args);
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Omitting the params argument still passes an empty, non-null array, so the PARAMETERS header
    /// and its separator are written even when no values were given. An empty or null text drops
    /// the message section.
    /// </summary>
    private string FormatMessage(Type type, string text, Exception ex, MethodBase methodBase, params object[] args)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine(_brLine);
        sb.AppendLine(_brLineStart);
        sb.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        sb.AppendLine(_brLine);
        if (type != null)
        {
            sb.AppendLine("CLASS NAME:");
            sb.AppendLine(type.FullName);
            sb.AppendLine(_brLine);
        }
        if (!string.IsNullOrEmpty(text))
        {
            sb.AppendLine("MESSAGE:");
            sb.AppendLine(text);
            sb.AppendLine(_brLine);
        }
        if (ex != null)
        {
            sb.AppendLine("EXCEPTION SOURCE:");
            // A null Source or TargetSite just yields a blank line, since AppendLine(null) and an
            // interpolated null add only the line break.
            sb.AppendLine(ex.Source);
            sb.AppendLine(_brLine);

            sb.AppendLine("EXCEPTION TARGET SITE:");
            sb.AppendLine($"{ex.TargetSite?.DeclaringType}");
            sb.AppendLine(_brLine);
            sb.AppendLine("EXCEPTION:");
            sb.AppendLine($"{ex}");
            sb.AppendLine(_brLine);
        }
        if (methodBase != null)
        {
            // A failure while reading the method's details is ignored, and lines already appended
            // stay in the entry.
            try
            {
                sb.AppendLine(_brLine);
                sb.AppendLine("METHOD : " + methodBase.Name);
                var parameters = methodBase.GetParameters();
                if (parameters != null)
                {
                    sb.AppendLine(_brLine);
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        sb.AppendLine($"METHOD PARAM : {parameters[i]}");
                    }
                }
            }
            catch
            {
            }
        }
        if (args != null)
        {
            sb = AppendArgsInformation(args, sb);
        }
        sb.AppendLine(_brLineEnd);
        return sb.ToString();
    }

    /// <summary>
    /// For each argument, lists each property that TypeDescriptor reports, then, for a non-null
    /// value, that value's own properties indented once; nothing deeper is read. Example: an
    /// argument whose Id is 5 writes NAME:Id and VALUE:5, and the integer 5 adds no nested lines.
    /// The same builder is returned.
    /// </summary>
    private StringBuilder AppendArgsInformation(object[] args, StringBuilder sb)
    {
        try
        {
            sb.AppendLine(_brLine);
            sb.AppendLine("PARAMETERS:");
            for (int i = 0; i < args.Length; i++)
            {
                // Covers one whole argument: if a top-level property getter throws, that
                // argument's remaining properties are skipped, but later arguments are still
                // written.
                try
                {
                    foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(args[i]))
                    {
                        string propName = descriptor.Name;
                        object propValue = descriptor.GetValue(args[i]);

                        sb.AppendLine("NAME:" + propName);
                        sb.AppendLine($"   VALUE:{propValue}");

                        if (propValue != null)
                        {
                            var propDescriptors = TypeDescriptor.GetProperties(propValue);
                            if (propDescriptors != null)
                            {
                                foreach (PropertyDescriptor descriptor2 in propDescriptors)
                                {
                                    // Caught per nested property, so one failing getter drops only
                                    // that property.
                                    try
                                    {
                                        string paramPropName = descriptor2.Name;
                                        object paramPropValue = descriptor2.GetValue(propValue);

                                        sb.AppendLine("   NAME:" + paramPropName);
                                        sb.AppendLine($"      VALUE:{paramPropValue}");
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
                catch
                { }
            }
        }
        catch { }
        sb.AppendLine(_brLine);
        return sb;
    }
    #endregion
}
