/*
 * What lies at an edge of a part: nothing (a free edge), another part of the layer, a cut, the
 * bottom face; General and Has2x8 are the kinds the CNC export reads.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public enum PartEdgeType
    {
        FreeSideEdge,
        SideEdgeJoinsWithOtherPart,
        BottomFace,
        Cut,
        General,
        Has2x8
    }
}
