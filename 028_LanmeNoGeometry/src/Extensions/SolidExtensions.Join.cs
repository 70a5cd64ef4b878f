/*
 * Several solids united into one, in the order given (callers order them biggest first).
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.Extensions
{
    public static partial class SolidExtensions
    {
        /// <summary>The union of the solids; null when there are none or the union fails.</summary>
        public static Solid Join(this List<Solid> solids) => SolidUtilities.JoinSolids(solids);
    }
}
