/*
 * Where an edge of a part lies in its layer's profile: on the profile's outer side, on its ends,
 * around an opening (inner loop) or inside the profile.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public enum PartEdgePosition
    {
        NONE,
        SideEdge,
        EndLoopEdge,
        InnerLoopEdge,
        Inner
    }
}
