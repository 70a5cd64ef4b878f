/*
 * Null-tolerant extension methods to read and rename a Revit view. Both swallow exceptions, so a
 * failed read gives an empty string and a failed rename is silently ignored.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class ViewExtensions
    {
        public static string GetViewName(this View v)
        {
            try
            {
                if (v!=null)
                {
                    return v.Name;
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        public static void SetViewName(this View v, string name)
        {
            try
            {
                if (v!=null)
                {
                    v.Name = name;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
