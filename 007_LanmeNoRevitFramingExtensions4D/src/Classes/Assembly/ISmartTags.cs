/*
 * Places tags in a host's views according to a view configuration, inside a transaction the caller
 * supplies.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly
{
    public interface ISmartTags
    {
        /// <summary>
        /// The trailing arguments default to null, so callers may omit the application and element
        /// lists.
        /// </summary>
        void AddSmartTagsFromViewConfig(List<View> allViewsOfHost, IViewConfig viewConfig, Transaction tr,
            UIApplication uiApp = null, List<Element> elsToTag = null, List<Element> elsForParts = null);
    }
}
