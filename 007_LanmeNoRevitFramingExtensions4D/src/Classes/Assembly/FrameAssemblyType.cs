/*
 * Classifies an assembly as a frame, a framed part or a non-framed part.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly
{
    public enum FrameAssemblyType
    {
        Frame,
        FramedPart,
        NonFramedPart,
        Old
    }
}
