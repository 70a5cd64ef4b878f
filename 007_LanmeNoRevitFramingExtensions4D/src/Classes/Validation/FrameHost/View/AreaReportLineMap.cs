/*
 * Defines how AreaReportLine rows are written as CSV columns with CsvHelper, with columns in the
 * order mapped. The three area columns are turned into display strings by MyUnit using the Revit
 * document given to the constructor, and the other columns keep their raw values.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.UnitUtilities;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using Document = Autodesk.Revit.DB.Document;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public sealed class AreaReportLineMap : ClassMap<AreaReportLine>
    {
        private Document Doc;
        public AreaReportLineMap(Document doc)
        {
            // Doc must be set before mapping, since the area converters read it for every row.
            Doc = doc;
            MapProperties();
        }
        public void MapProperties()
        {
            Map(m => m.HostFunction).Name("Function");         
            Map(m => m.ElementId).Name("Wall Id");
            Map(m => m.ElementName).Name("Wall Mark");
            // ConvertUsing replaces the raw API value with MyUnit's formatted text for the
            // document's units, applied per written row.
            Map(m => m.GrossArea).Name("Gross Area").ConvertUsing(l=> MyUnit.ConvertAreaFromApiToVisibleStringValue(l.GrossArea,Doc));
            Map(m => m.AreaWithOpenings).Name("Area").ConvertUsing(l => MyUnit.ConvertAreaFromApiToVisibleStringValue(l.AreaWithOpenings, Doc));
            Map(m => m.OpeningsArea).Name("Openings Area").ConvertUsing(l => MyUnit.ConvertAreaFromApiToVisibleStringValue(l.OpeningsArea, Doc));
            Map(m => m.Percentage).Name("Openings Area as % of Gross");
        }
    }

}
