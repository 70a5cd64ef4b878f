/*
 * Runs Scottsdale CNC export over several wall hosts or trusses by creating one
 * ScottsdaleCncExporter per item and calling each in turn. When there is more than one item, a
 * shared directory is created once through the injected CncExporter, and every item's exporter
 * receives the same path ending in MultiExport.txt. With a single item, the path passed down is
 * empty. Progress text is set before each item. The first failed export, or any exception, ends
 * the run with false.
 */
using LanmeNo.CommonControls.UI.ReportViews;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ProgressBar;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using LanmeNo.Geometry;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.CncUtils.ScottsdaleCnc
{
    public class MutiFrameScottsdaleCncExporter
    {
        private readonly CncConfig _cncExportConfiguration;
        private readonly ExportType _exportHostType;
        private readonly CncExporter _cncExporter;
        /// <summary>
        /// Format string that receives the 1-based item index, the item count and the element id,
        /// in that order.
        /// </summary>
        private readonly string _progressmessage;

        public MutiFrameScottsdaleCncExporter(CncExporter cncExporter,
                                              CncConfig cncExportConfiguration,
                                              ExportType exportHostType,
                                              string progressMessage)
        {
            this._cncExporter = cncExporter;
            this._cncExportConfiguration = cncExportConfiguration;
            _exportHostType = exportHostType;
            _progressmessage = progressMessage;
        }

        /// <summary>
        /// Only frames whose configuration type is Wood are exported. A host with no wood frames
        /// still advances the progress counter but exports nothing. Each wall export adds its
        /// messages to the caller's exportMessages list.
        /// </summary>
        public bool ExportWalls(List<WallAndFrames> hostsAndFrames,
                                List<SimpleReportItemViewModel> exportMessages)
        {
            try
            {
                string exportPath = "";
                // DirectoryPath is read only after CreateDirectoryForExporting has run with an
                // empty name for this export type and CNC type.
                if (hostsAndFrames.Count > 1)
                {
                    exportPath = "MultiExport.txt";
                    _cncExporter.CreateDirectoryForExporting(
                                              _exportHostType,
                                              "",
                                              true,
                                              _cncExportConfiguration.CNC_Type);
                    exportPath = Path.Combine(_cncExporter.DirectoryPath, exportPath);
                }
                // The counter is pre-incremented inside the format call, so with three hosts the
                // status receives indexes 1, 2 and 3, each with a count of 3.
                int counter = 0;
                foreach (var itemWF in hostsAndFrames)
                {

                    Progress.SetStatus(string.Format(_progressmessage,
                                                     ++counter,
                                                     hostsAndFrames.Count,
                                                     itemWF.FrameHost.DirectFrameHost.Id.IntOrLong()
                                                     ));
                    var frames = itemWF.Frames.FindAll(x => x.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType ==
                              Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood);

                    foreach (var frame in frames)
                    {

                        ScottsdaleCncExporter scottsdaleCncExporter = new(
                                                      itemWF.FrameHost.DirectFrameHost,
                                                      frame,
                                                      _cncExportConfiguration,
                                                      _cncExporter,
                                                      _exportHostType);

                        // A false result returns at once, so no later frame or host is exported in
                        // this run.
                        if (!scottsdaleCncExporter.ExportWall(exportPath,
                                                              exportMessages))
                            return false;
                    }
                }
            }
            catch { return false; }
            // Reached only when every wood frame of every host exported successfully. An exception
            // anywhere above, including from the progress update, is caught and reported as false.
            return true;
        }

        /// <summary>
        /// Follows the same flow as ExportWalls, but creates one exporter per truss with no frame
        /// filtering and no message list. A single truss gets an empty export path.
        /// </summary>
        public bool ExportTrusses(List<Truss> trusses)
        {
            try
            {
                string exportPath = "";
                if (trusses.Count > 1)
                {
                    exportPath = "MultiExport.txt";
                    _cncExporter.CreateDirectoryForExporting(
                                              _exportHostType,
                                              "",
                                              true,
                                              _cncExportConfiguration.CNC_Type);
                    exportPath = Path.Combine(_cncExporter.DirectoryPath, exportPath);
                }
                int counter = 0;
                foreach (var item in trusses)
                {
                    Progress.SetStatus(string.Format(_progressmessage,
                                                     ++counter,
                                                     trusses.Count,
                                                     item.Id.IntOrLong()
                                                     ));
                    ScottsdaleCncExporter scottsdaleCncExporter = new ScottsdaleCncExporter(
                                                                      item,
                                                                      _cncExportConfiguration,
                                                                      _cncExporter);

                    // Stops at the first truss that fails, so the remaining trusses are skipped.
                    if (!scottsdaleCncExporter.ExportTruss(exportPath))
                        return false;
                }
            }
            catch { return false; }
            return true;

        }
    }
}
