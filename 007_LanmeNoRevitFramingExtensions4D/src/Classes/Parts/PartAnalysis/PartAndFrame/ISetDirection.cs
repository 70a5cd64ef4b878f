/*
 * Step of a staged builder that takes a direction (for nailing, from the frame towards the
 * sheathing).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetDirection<out TNext>
    {
        TNext SetDirection(XYZ direction);
    }
}
