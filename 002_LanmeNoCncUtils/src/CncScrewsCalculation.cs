/*
 * Counts CNC screws for selected floor, roof, wall or truss frames in Revit. Each of the four
 * entry points runs the same pass in screw-calculation mode instead of writing files. It loads the
 * default CNC configuration, gathers and sorts the selected hosts, and sets a CncExporter and the
 * configuration to screw counting. It then sends every frame that passes FilterFramesForExport
 * through CncExporter.ExportWall, or every truss through ExportTruss. Progress is shown per host.
 * Any failure or exception ends the run with Result.Failed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.ProgressBar;
using Ac.Mui;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncUtils
{
    /// <summary>
    /// Static Revit command helpers that share the same flow and differ only in host type,
    /// selection source, localized messages and export call.
    /// </summary>
    public static class CncScrewsCalculation
    {
        /// <summary>
        /// Counts screws for the floor frames found from the current selection. Returns Succeeded
        /// when nothing is selected, and also when every frame goes through the exporter.
        /// </summary>
        public static Autodesk.Revit.UI.Result CalculateNumberOfScrewsForFloor(Autodesk.Revit.UI.UIApplication uiApp)
        {
            // Starts as Succeeded, so an empty selection that only shows the information box still
            // reports success to Revit.
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                // Get Default Config for given CNC
                CncConfig cncConfig = CncConfigRepositoryDummy.GetDefaultMetrollConfig();
                // Set before collecting hosts, as the shared process-wide frame host type. The
                // roof and wall variants overwrite it in the same place.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;

                // Hosts are read from the active document and selection before ClearSelection
                // runs.
                List<WallAndFrames> framesAndHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiApp.ActiveUIDocument.Document,
                    uiApp.ActiveUIDocument);
                // Sorting by frame host mark fixes the processing order, so progress numbering and
                // any early failure follow mark order.
                framesAndHosts = SortUtilities.SortByFrameHostMark(framesAndHosts);
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
                if (framesAndHosts.Count > 0)
                {
                    // The progress window is opened only when there is work. The finally block
                    // hides it on every exit path, including the early return on failure.
                    Progress.Show(Localization.GetString("cCalulateCNCSrews"), true);
                    int index = 0;
                    // Every optional exporter argument is left empty here; SetCalculateScrews on
                    // the exporter and on the configuration together switch the run to counting
                    // screws.
                    CncExporter cncExporter = new CncExporter(uiApp, null, null, null, null, null, 0, false, null, null, false);
                    cncExporter.SetCalculateScrews();
                    cncConfig.SetCalulateScrews();
                    CncType exportCncType = cncConfig.CNC_Type;
                    // A COLTECK configuration is treated as EuroMechaNailex for this calculation.
                    // All other CNC types pass through unchanged.
                    if (exportCncType == CncType.COLTECK) exportCncType = CncType.EuroMechaNailex;
                    foreach (WallAndFrames wall in framesAndHosts)
                    {
                        // index is pre-incremented, so with 3 hosts the status reads 1, 2, 3 of 3,
                        // followed by the host's element id.
                        Progress.SetStatus(string.Format(Localization.GetString("messageCalulatingCNCScrewsFloor"),
                            ++index, framesAndHosts.Count, wall.FrameHost.DirectFrameHost.Id.IntOrLong().ToString()));
                        if (wall != null)
                        {
                            // Only frames whose configuration type suits the chosen CNC type are
                            // counted; see FilterFramesForExport.
                            List<TotalFrame> walls = FilterFramesForExport(wall, exportCncType);
                            foreach (TotalFrame frame in walls)
                            {
                                // The first frame the exporter rejects stops the whole run. Later
                                // frames and hosts are not processed, though the finally block
                                // still hides progress.
                                if (!cncExporter.ExportWall(wall.FrameHost.DirectFrameHost, frame, cncConfig, exportCncType, null))
                                {
                                    result = Autodesk.Revit.UI.Result.Failed;
                                    return result;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Empty selection: the user is told no floors were selected and the method
                    // returns Succeeded.
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoFloorsSelected"),
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any exception from selection, configuration or export is shown to the user as
                // its message text and turned into Failed, not rethrown.
                result = Autodesk.Revit.UI.Result.Failed;
                System.Windows.Forms.MessageBox.Show(ex.Message,
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (Progress.IsShown) Progress.Hide(true);
            }

            return result;
        }

        /// <summary>
        /// Roof counterpart of CalculateNumberOfScrewsForFloor: same steps, with RoofFrame as the
        /// host type and roof-specific messages.
        /// </summary>
        public static Autodesk.Revit.UI.Result CalculateNumberOfScrewsForRoof(Autodesk.Revit.UI.UIApplication uiApp)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                // Get Default Config for given CNC
                CncConfig cncConfig = CncConfigRepositoryDummy.GetDefaultMetrollConfig();
                // Marks the shared frame host type as roof before the host collection below.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.RoofFrame;

                List<WallAndFrames> framesAndHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiApp.ActiveUIDocument.Document,
                    uiApp.ActiveUIDocument);
                // Same mark-order sort as for floors, so progress and failures follow mark order.
                framesAndHosts = SortUtilities.SortByFrameHostMark(framesAndHosts);
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
                if (framesAndHosts.Count > 0)
                {
                    Progress.Show(Localization.GetString("cCalulateCNCSrews"), true);
                    int index = 0;
                    CncExporter cncExporter = new CncExporter(uiApp, null, null, null, null, null, 0, false, null, null, false);
                    cncExporter.SetCalculateScrews();
                    cncConfig.SetCalulateScrews();
                    CncType exportCncType = cncConfig.CNC_Type;
                    // Same COLTECK to EuroMechaNailex substitution as the floor path.
                    if (exportCncType == CncType.COLTECK) exportCncType = CncType.EuroMechaNailex;
                    foreach (WallAndFrames wall in framesAndHosts)
                    {
                        // Roof status text: running index, total hosts and host element id.
                        Progress.SetStatus(string.Format(Localization.GetString("messageCalulatingCNCScrewsRoof"),
                            ++index, framesAndHosts.Count, wall.FrameHost.DirectFrameHost.Id.IntOrLong().ToString()));
                        if (wall != null)
                        {
                            List<TotalFrame> walls = FilterFramesForExport(wall, exportCncType);
                            foreach (TotalFrame frame in walls)
                            {
                                // One rejected roof frame ends the run with Failed.
                                if (!cncExporter.ExportWall(wall.FrameHost.DirectFrameHost, frame, cncConfig, exportCncType, null))
                                {
                                    result = Autodesk.Revit.UI.Result.Failed;
                                    return result;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No roofs found: information box only, result stays Succeeded.
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoRoofsSelected"),
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                result = Autodesk.Revit.UI.Result.Failed;
                System.Windows.Forms.MessageBox.Show(ex.Message,
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (Progress.IsShown) Progress.Hide(true);
            }

            return result;
        }

        /// <summary>
        /// Wall counterpart of the floor method. It collects hosts through WallStudSelectionManager
        /// rather than the generic framed-host selection.
        /// </summary>
        public static Autodesk.Revit.UI.Result CalculateNumberOfScrewsForWall(Autodesk.Revit.UI.UIApplication uiApp)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                // Get Default Config for given CNC
                CncConfig cncConfig = CncConfigRepositoryDummy.GetDefaultMetrollConfig();
                // Marks the shared frame host type as wall before the walls are collected.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;

                // Unlike floors and roofs, walls and their frames come from the wall/stud
                // selection manager.
                List<WallAndFrames> framesAndHosts = WallStudSelectionManager.GetWallsAndFramesFromStudOrWall(uiApp.ActiveUIDocument.Document,
                    uiApp.ActiveUIDocument);
                framesAndHosts = SortUtilities.SortByFrameHostMark(framesAndHosts);
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
                if (framesAndHosts.Count > 0)
                {
                    Progress.Show(Localization.GetString("cCalulateCNCSrews"), true);
                    int index = 0;
                    CncExporter cncExporter = new CncExporter(uiApp, null, null, null, null, null, 0, false, null, null, false);
                    cncExporter.SetCalculateScrews();
                    cncConfig.SetCalulateScrews();
                    CncType exportCncType = cncConfig.CNC_Type;
                    // Same COLTECK to EuroMechaNailex substitution as the floor and roof paths.
                    if (exportCncType == CncType.COLTECK) exportCncType = CncType.EuroMechaNailex;
                    foreach (WallAndFrames wall in framesAndHosts)
                    {
                        Progress.SetStatus(string.Format(Localization.GetString("messageCalulatingCNCScrewsWall"),
                            ++index, framesAndHosts.Count, wall.FrameHost.DirectFrameHost.Id.IntOrLong().ToString()));
                        if (wall != null)
                        {
                            // Howick machines also count placeholder frames marked build-in-place;
                            // other types count only infill frames.
                            List<TotalFrame> walls = FilterFramesForExport(wall, exportCncType);
                            foreach (TotalFrame frame in walls)
                            {
                                if (!cncExporter.ExportWall(wall.FrameHost.DirectFrameHost, frame, cncConfig, exportCncType, null))
                                {
                                    result = Autodesk.Revit.UI.Result.Failed;
                                    return result;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No walls found: information box only, result stays Succeeded.
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoWallsSelected"),
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                result = Autodesk.Revit.UI.Result.Failed;
                System.Windows.Forms.MessageBox.Show(ex.Message,
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (Progress.IsShown) Progress.Hide(true);
            }

            return result;
        }

        /// <summary>
        /// Counts screws for the trusses in the current selection. It does not touch
        /// GLOBAL_STATE.FRAME_HOST_TYPE, host sorting, selection clearing or frame filtering.
        /// </summary>
        public static Autodesk.Revit.UI.Result CalculateNumberOfScrewsForTruss(Autodesk.Revit.UI.UIApplication uiApp)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                // Get Default Config for given CNC
                CncConfig cncConfig = CncConfigRepositoryDummy.GetDefaultMetrollConfig();

                // Trusses are used in the order SelectionUtils returns them; no mark sort is
                // applied.
                List<Truss> trusses = SelectionUtils.GetAllTrussesFromSelection(uiApp.ActiveUIDocument);
                if (trusses.Count > 0)
                {
                    Progress.Show(Localization.GetString("cCalulateCNCSrews"), true);
                    int index = 0;
                    CncExporter cncExporter = new CncExporter(uiApp, null, null, null, null, null, 0, false, null, null, false);
                    cncExporter.SetCalculateScrews();
                    cncConfig.SetCalulateScrews();
                    foreach (Truss truss in trusses)
                    {
                        Progress.SetStatus(string.Format(Localization.GetString("messageCalulatingCNCScrewsTruss"),
                            ++index, trusses.Count, truss.Id.IntOrLong()));
                        if (truss != null)
                        {
                            // Trusses are always exported as CncType.IGH, whatever CNC_Type the
                            // configuration holds. A false return stops the run with Failed.
                            if (!cncExporter.ExportTruss(truss, cncConfig, CncType.IGH))
                            {
                                result = Autodesk.Revit.UI.Result.Failed;
                                return result;
                            }
                        }
                    }
                }
                else
                {
                    // No trusses found: information box only, result stays Succeeded.
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoTrussesSelected"),
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                result = Autodesk.Revit.UI.Result.Failed;
                System.Windows.Forms.MessageBox.Show(ex.Message,
                    Localization.GetString("cCalulateCNCSrews"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (Progress.IsShown) Progress.Hide(true);
            }

            return result;
        }


        /// <summary>
        /// Chooses which frames of a host are counted, by each frame's configuration type. For a
        /// host with one BUILD_INFILLS_WITHOUT_PLACEHOLDERS_FOR_MAIN_FRAMING_ELEMENTS frame, one
        /// PLACE_HOLDER_CONSIDER_BUILD_IN_PLACE frame and one frame of another type, a Howick type
        /// returns 2 frames and any other type returns 1.
        /// </summary>
        private static List<TotalFrame> FilterFramesForExport(WallAndFrames selectedWall, CncType exportCncType)
        {
            if (exportCncType.IsHowick())
            {
                // FindAll keeps the host's frame order and returns a new list, so the host's own
                // Frames list is not changed.
                return selectedWall.Frames.FindAll(x => x.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType == LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.BUILD_INFILLS_WITHOUT_PLACEHOLDERS_FOR_MAIN_FRAMING_ELEMENTS
                    || x.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType == LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.PLACE_HOLDER_CONSIDER_BUILD_IN_PLACE);
            }

            return selectedWall.Frames.FindAll(x => x.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType == LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.BUILD_INFILLS_WITHOUT_PLACEHOLDERS_FOR_MAIN_FRAMING_ELEMENTS);
        }
    }
}
