/*
 * Converts text with bold markers into WPF inline elements and looks up localized strings by key
 * with a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

public class LocalizationUtils
{
    /// <summary>
    /// Splits on both tags and alternates plain and bold, so "a&lt;b&gt;b&lt;/b&gt;c" gives Run a,
    /// Bold b, Run c; the toggle ignores which tag matched, and empty segments become empty runs.
    /// </summary>
    public static List<Inline> GetInlinesList(string formatedText)
    {
        var list = new List<Inline>();
        var isBold = false;
        foreach (var text in formatedText.Split(new string[] { "<b>", "</b>" }, StringSplitOptions.None))
        {
            if (isBold)
                list.Add(new Bold(new Run(text)));
            else
                list.Add(new Run(text));
            isBold = !isBold;
        }
        return list;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetValueFromFramingExtensions4dResources(string key, string defaultValue)
    {
        return Localization.GetString(key, defaultValue);
    }
}
