/*
 * Holds the join type found for each end of a split part; both ends start as WallJoinType.ALL.
 */
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts;

public class PartEndConnectionBySplitLineResults
{
    public WallJoinType StartJoinType = WallJoinType.ALL;
    public WallJoinType EndJoinType = WallJoinType.ALL;
}
