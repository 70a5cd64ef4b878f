using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.MEP.Hangers
{
    /// <summary>
    /// What the insert rules ask of a placed hanger.
    /// </summary>
    public static class HangerExtensions
    {
        /// <summary>The hanger's family is an adaptive component (placed by its points, not turned or flipped).</summary>
        public static bool IsAdapativeHanger(this FamilyInstance familyInstance) =>
            familyInstance.Symbol?.Family?.FamilyPlacementType == FamilyPlacementType.Adaptive;
    }
}
