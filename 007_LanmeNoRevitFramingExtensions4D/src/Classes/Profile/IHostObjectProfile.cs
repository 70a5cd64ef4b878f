/*
 * The profile of a frame host: its outline, and its outline with the openings cut out.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public interface IHostObjectProfile
    {
        CurveArray Profile { get; }

        CurveArray ProfileWithOpenings { get; }
    }
}
