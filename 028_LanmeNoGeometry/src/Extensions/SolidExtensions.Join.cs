/*
 * Several solids united into one, as an extension of the solid list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    public static partial class SolidExtensions
    {
        /// <summary>The union of the solids, the first taken as the base; null when they can't be united.</summary>
        public static Solid Join(this List<Solid> solids)
        {
            return SolidUtilities.JoinSolids(solids);
        }
    }
}
