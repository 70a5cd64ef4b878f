/*
 * The sort mark, mark and CNC part number of an element as extension methods; each hands on to the
 * CNCElementCollection method of the same name.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public static class CncElementMarkExtensions
    {
        /// <summary>The "FM SortMark" (a host's mark); with withPrefix an empty mark reads as the element id.</summary>
        public static string GetFM_SortMark(this Element host, bool withPrefix = true) => CNCElementCollection.GetFM_SortMark(host, withPrefix);

        /// <summary>A view's name, else the sort mark (the id when empty); "" for no element.</summary>
        public static string Get_FMSortMark(this Element parentElement) => CNCElementCollection.Get_FMSortMark(parentElement);

        public static string GetMarkOrId(this Element host) => CNCElementCollection.GetMarkOrId(host);

        public static string GetCNCPartNumber(this Element elem) => CNCElementCollection.GetCNCPartNumber(elem);
    }
}
