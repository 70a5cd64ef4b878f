/*
 * Reads the smart details host record of an element: as a SmartDetailHost (the element, its
 * record and its document) or the record alone.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public static class IHInfoExtensions
    {
        public static SmartDetailHost GetPersisteDetailHost(this Element element)
        {
            return IHInfo.GetPersisteDetailHost(element);
        }

        public static IHInfo GetPersisted(this Element element)
        {
            return IHInfo.GetPersisted(element);
        }
    }
}
