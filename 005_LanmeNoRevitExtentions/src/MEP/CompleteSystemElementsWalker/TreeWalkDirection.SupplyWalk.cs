/*
 * Exposes Direction.Supply under the name SupplyWalk on TreeWalkDirection.
 */
namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class TreeWalkDirection
    {
        public const Direction SupplyWalk = Direction.Supply;
    }
}
