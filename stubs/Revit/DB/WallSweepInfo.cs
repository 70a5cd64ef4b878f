// Stands in for Revit's Autodesk.Revit.DB.WallSweepInfo.
namespace Autodesk.Revit.DB
{
    public class WallSweepInfo
    {
        public WallSweepInfo(WallSweepType wallSweepType, bool isVertical)
        {
            WallSweepType = wallSweepType;
            IsVertical = isVertical;
        }

        public WallSweepType WallSweepType { get; set; }

        public bool IsVertical { get; set; }

        public double Distance { get; set; }

        public ElementId ProfileId { get; set; } = ElementId.InvalidElementId;
    }
}
