/*
 * Contract for writing virtual parameters onto a Revit element.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public interface IPersistVirtualParameter
    {
        /// <summary>
        /// Receives the target element and, being void, returns no result to the caller.
        /// </summary>
        void PersistVirtualParameters(Element element);
    }
}
