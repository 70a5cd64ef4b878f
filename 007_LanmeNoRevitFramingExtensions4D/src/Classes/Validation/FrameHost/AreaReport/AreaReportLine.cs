/*
 * One line of the frame hosts' area report: the host (function, id, mark), its gross area, its area
 * without the openings, the openings' area and their share of the gross area in percent. Areas in
 * internal units.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport
{
    public class AreaReportLine
    {
        public string HostFunction { get; set; }

        public ElementId ElementId { get; set; }

        public string ElementName { get; set; }

        public double GrossArea { get; set; }

        public double AreaWithOpenings { get; set; }

        public double OpeningsArea { get; set; }

        public double Percentage { get; set; }
    }
}
