using System.IO;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BTLxXml;
using LanmeNo.CncWood;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Spida;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementExtentions;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The Spida TRN line of a lap the BTLx model holds in millimetres (4 ft from the start, 1 ft long,
    /// 3 in deep): written in millimetres, or in inches when the machine works in inches. The line writer
    /// is private (its caller names WinForms): reached by reflection.
    /// </summary>
    public class SpidaLapTests
    {
        private static string Written(ExportUnits units)
        {
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(new Document("Frame")) });
            var config = new FrameAnalyzerConfiguration(null, false) { ExportConfig = new ExportConfiguration() };
            config.ExportConfig.FrameElementsConfig.MachineProcessingUnits = units;
            var job = new BTLx { ConfigApplied = config };
            var lap = new LapType { StartX = 1219.2, Length = 304.8, Depth = 76.2 };
            var path = Path.GetTempFileName();
            using (var writer = new StreamWriter(path))
            {
                typeof(SpidaFormat).GetMethod("WriteSeathingTypeCut", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new SpidaFormat(docH, null), new object[] { writer, job, new BTLxXml.PartType(), lap });
            }
            string text = File.ReadAllText(path).Trim();
            File.Delete(path);
            return text;
        }

        [Fact]
        public void A_lap_is_written_in_the_machines_units()
        {
            Assert.Equal("TRN,1219.2,304.8,76.2,F,,", Written(ExportUnits.Millimeters));
            Assert.Equal("TRN,48,12,3,F,,", Written(ExportUnits.Inches));
        }
    }
}
