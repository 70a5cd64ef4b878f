/*
 * The entries of the smart details report gathered while details are inserted.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public static class SmartDetailsErrorLoger
    {
        public static List<SmartDetailsErrorLogItem> LogItems = new List<SmartDetailsErrorLogItem>();
    }
}
