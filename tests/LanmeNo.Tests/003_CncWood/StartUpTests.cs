/*
 * Runs the add-in manifest through the RevitHost program with console output captured and checks
 * the failure it reports. Then it checks which command gates three saw types open, by calling the
 * CncType extension methods directly.
 */
using System;
using System.IO;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J1: Revit reads the add-in's manifest, loads LanmeNo.CncWood.dll and calls StartUp.OnStartup, which
    /// builds the ribbon through CreateMenu.Create. Create names System.Drawing (the button images), which
    /// doesn't run on Linux: the host shows that failure as Revit shows a failing add-in. The commands Create
    /// puts on the drop-down are chosen by the saw type's CncTypeExtensions gates, which run here.
    /// </summary>
    [Collection("Revit ribbon")]
    public class StartUpTests
    {
        [Fact]
        public void Host_starts_the_application_the_manifest_names_and_reports_where_it_stops_here()
        {
            // Console is process-wide, so the old writer is kept and restored in finally even when
            // Main throws; otherwise later tests would write into this StringWriter.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            int exitCode;
            try
            {
                // The manifest is looked up next to the test assembly, so it has to be in the
                // output folder.
                exitCode = RevitHost.Program.Main(new[] { Path.Combine(AppContext.BaseDirectory, "LanmeNo.CncWood.addin") });
            }
            finally
            {
                Console.SetOut(console);
            }

            // Exit code 1 plus the captured text pin down the failure: a FileNotFoundException
            // whose text names System.Drawing and OnStartup.
            Assert.Equal(1, exitCode);
            Assert.Contains("The add-in failed: System.IO.FileNotFoundException", output.ToString());
            Assert.Contains("System.Drawing", output.ToString());
            Assert.Contains("LanmeNo.CncWood.Applications.StartUp.OnStartup", output.ToString());
        }

        [Fact]
        public void A_saw_type_without_frame_support_gets_only_the_configuration_commands()
        {
            CncType saw = CncType.CmsSaw;

            // Every export, advanced-configuration and nailing-line gate must be false for CmsSaw;
            // a single true gate fails the whole OR chain.
            Assert.False(saw.AdvancedConfigurationAvailable() || saw.ExportOneBeamAvailable() || saw.ExportClPanelsAvailible()
                         || saw.ExportHostSheathingsAndPanels() || saw.ExportWallsAvailable() || saw.ExportFloorsAvailable()
                         || saw.ExportRoofsAvailable() || saw.ExportTrussesAvailable() || saw.ExportExportScheduleBeamsAvailable()
                         || saw.ExportExportSchedulePanelsAvailable() || saw.ExportScheduleFramesAvailable()
                         || saw.GenerateNailingLinesAvailable());
        }

        [Fact]
        public void A_frame_saw_gets_the_frame_exports_and_nailing_lines_but_no_panel_exports()
        {
            CncType saw = CncType.CncThermwood;

            // Thermwood must open all the frame export gates, advanced configuration and nailing
            // lines.
            Assert.True(saw.AdvancedConfigurationAvailable() && saw.GenerateNailingLinesAvailable() && saw.ExportOneBeamAvailable()
                        && saw.ExportWallsAvailable() && saw.ExportFloorsAvailable() && saw.ExportRoofsAvailable()
                        && saw.ExportTrussesAvailable() && saw.ExportExportScheduleBeamsAvailable());
            // For the same saw, the CL panel, sheathing, schedule-panel and schedule-frame gates
            // stay shut.
            Assert.False(saw.ExportClPanelsAvailible() || saw.ExportHostSheathingsAndPanels()
                         || saw.ExportExportSchedulePanelsAvailable() || saw.ExportScheduleFramesAvailable());
        }

        [Fact]
        public void A_panel_saw_gets_the_panel_exports_and_no_trusses_or_nailing_lines()
        {
            CncType saw = CncType.WowMill;

            // WowMill opens the panel exports and the wall export, but not trusses, nailing lines
            // or advanced configuration.
            Assert.True(saw.ExportClPanelsAvailible() && saw.ExportHostSheathingsAndPanels() && saw.ExportExportSchedulePanelsAvailable()
                        && saw.ExportWallsAvailable());
            Assert.False(saw.ExportTrussesAvailable() || saw.GenerateNailingLinesAvailable() || saw.AdvancedConfigurationAvailable());
        }
    }
}
