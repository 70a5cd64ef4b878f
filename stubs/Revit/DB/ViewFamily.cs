// Stands in for Revit's Autodesk.Revit.DB.ViewFamily.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid, ThreeDimensional, Walkthrough, ImageView, Schedule, CostReport, LoadsReport, PressureLossReport,
        PanelSchedule, GraphicalColumnSchedule, StructuralPlan, FloorPlan, CeilingPlan, AreaPlan, Elevation,
        Section, Detail, Drafting, Legend, Sheet, SystemsAnalysisReport
    }
}
