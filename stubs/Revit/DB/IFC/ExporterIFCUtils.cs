// Stands in for Revit's Autodesk.Revit.DB.IFC.ExporterIFCUtils.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.IFC
{
    public static class ExporterIFCUtils
    {
        /// <summary>The area of the largest loop less the others (the holes), for flat loops.</summary>
        public static double ComputeAreaOfCurveLoops(IList<CurveLoop> curveLoops)
        {
            List<double> areas = curveLoops.Select(l => l.Area()).OrderByDescending(a => a).ToList();
            return areas.Count == 0 ? 0 : areas[0] - areas.Skip(1).Sum();
        }
    }
}
