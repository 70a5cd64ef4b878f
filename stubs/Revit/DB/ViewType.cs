// Stands in for Revit's Autodesk.Revit.DB.ViewType.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Numbered in declaration order here, unlike Revit's values.
    /// </summary>
    public enum ViewType
    {
        Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, ProjectBrowser, Report,
        DraftingView, Legend, SystemBrowser, EngineeringPlan, AreaPlan, Section, Detail, CostReport, LoadsReport,
        PresureLossReport, ColumnSchedule, PanelSchedule, Walkthrough, Rendering, SystemsAnalysisReport, Internal
    }
}
