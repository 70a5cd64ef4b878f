/*
 * Step of a staged builder that takes the frame's vectors (normal, left to right, bottom to top).
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface ISetFrameVectors<out TNext>
    {
        TNext SetFrameVectors(FrameVectorBase frameVectors);
    }
}
