/*
 * Step of the builder of a part's nailing sources: the direction from the frame to the sheathing.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetDirectionFromFrameToSheathing : ISetDirection<ISetPartProfileExtrusionData>
    {
    }
}
