/*
 * Step of a staged builder that takes the direction and depth by which outlines are extruded
 * into solids.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetExtrusionData<out TNext>
    {
        TNext SetExtrusionData(XYZ extrusionDirection, double extrusionDepth);
    }
}
