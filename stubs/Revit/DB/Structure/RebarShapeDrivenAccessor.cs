// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarShapeDrivenAccessor: the normal and distribution path of a shape-driven bar, as set.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDrivenAccessor
    {
        public XYZ Normal { get; set; }

        /// <summary>Stand-in only: the path returned by GetDistributionPath.</summary>
        public Line DistributionPath { get; set; }

        public Line GetDistributionPath() => DistributionPath;

        /// <summary>Stand-in only: where each bar position lies (identity unless set).</summary>
        public System.Collections.Generic.IList<Transform> BarPositionTransforms { get; set; } = new System.Collections.Generic.List<Transform>();

        public Transform GetBarPositionTransform(int barPositionIndex) =>
            barPositionIndex < BarPositionTransforms.Count ? BarPositionTransforms[barPositionIndex] : Transform.Identity;
    }
}
