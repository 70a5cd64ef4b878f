/*
 * Pipe and duct helpers as extension methods.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.MepUtils
{
    public static class MepCurveExtensions
    {
        /// <summary>
        /// The id of the run's system type (duct, piping or cable tray system type parameter), or
        /// the invalid id when it has none.
        /// </summary>
        public static ElementId GetSystemTypeId(this MEPCurve mepCurve)
        {
            return MepSystemUtils.GetSystemType((Element)mepCurve)?.Id ?? ElementId.InvalidElementId;
        }
    }
}
