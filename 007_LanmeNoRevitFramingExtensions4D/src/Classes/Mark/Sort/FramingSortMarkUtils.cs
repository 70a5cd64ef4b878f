/*
 * Sort marks of framing elements: the mark of the host an element was made from, written to its
 * "FM HostMemberSortMark", so that it sorts with that host's members. Written from its caller
 * (PartsSorter).
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Global;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public static class FramingSortMarkUtils
    {
        /// <summary>Writes the host's mark to the element's "FM HostMemberSortMark".</summary>
        public static void SetFMHostMemberSortMark(string hostMark, Element element)
        {
            element?.SetParameterValue(GlobalConstants.ParameterName_FM_HostMemberSortMark, hostMark);
        }
    }
}
