/*
 * Step of a staged builder that takes the normal along which parts are analysed.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public interface IAnalysePartsByNormal<out TNext>
    {
        TNext SetAnalysisNormal(XYZ normal);
    }
}
