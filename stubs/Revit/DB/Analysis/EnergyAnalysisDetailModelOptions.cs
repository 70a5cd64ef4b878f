// Stands in for Revit's Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModelOptions: the switches of an energy model creation, kept as set.
namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisDetailModelOptions
    {
        public bool SimplifyCurtainSystems { get; set; }
        public bool IncludeShadingSurfaces { get; set; }
    }
}
