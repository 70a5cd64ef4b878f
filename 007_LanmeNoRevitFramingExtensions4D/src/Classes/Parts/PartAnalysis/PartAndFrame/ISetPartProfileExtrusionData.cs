/*
 * Step of the builder of a part's nailing sources: how the part's outline is extruded into a solid.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetPartProfileExtrusionData : ISetExtrusionData<ISetAnalyzedFrameVectors>
    {
    }
}
