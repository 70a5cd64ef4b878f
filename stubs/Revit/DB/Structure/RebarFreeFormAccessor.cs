// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarFreeFormAccessor: the distribution path of a free-form bar, as set.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarFreeFormAccessor
    {
        /// <summary>Stand-in only: the curves returned by GetCustomDistributionPath.</summary>
        public IList<Curve> CustomDistributionPath { get; set; } = new List<Curve>();

        public IList<Curve> GetCustomDistributionPath() => CustomDistributionPath;
    }
}
