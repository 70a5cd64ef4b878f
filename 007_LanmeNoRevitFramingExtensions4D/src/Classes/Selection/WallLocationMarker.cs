/*
 * Writes "Location Mark" values onto the log beams of wood-log frames in the selected hosts, then
 * derives each log's start and end marks from the marks of the elements touching its ends.
 * MarkWallLogs drives the flow: it collects hosts and frames from the selection, filters the
 * beams, asks StructuralFramingGrids to set marks along Z, regenerates the document, and hands the
 * marked hosts and logs to MarkStartEndLocationMarks. Problems are written to the shared
 * LoggerByDataTable, which MarkWallLogs opens, shows and disposes, and a progress window is open
 * for the whole run. The start/end pass mutates the beam lists it receives.
 */
using Ac.Mui;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.EventHandlers;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ProgressBar;
using MessageBox = System.Windows.Forms.MessageBox;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public class WallLocationMarker
    {
        /// <summary>
        /// These parameter names are used both to filter logs and to read and write their values.
        /// </summary>
        public static string ParameterName_LocationMark = "Location Mark";
        public static string ParameterName_StartLocationMark = "Start Location Mark";
        public static string ParameterName_EndLocationMark = "End Location Mark";

        /// <summary>
        /// Returns true when at least one wood-log frame got marks. Exceptions are swallowed, but
        /// the finally block hides the progress window, and the logger is shown and disposed
        /// afterwards in every case.
        /// </summary>
        public static bool MarkWallLogs(UIApplication uiApp)
        {
            var isMarkerExists = false;

            try
            {
                var doc = uiApp.ActiveUIDocument.Document;
                var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, uiApp.ActiveUIDocument);
                // Hosts are processed in level-then-id order, which also sets the order of the
                // progress messages.
                hosts = SortUtilities.SortByLevelAndId(hosts);
                uiApp.ActiveUIDocument.ClearSelection();
                // With no hosts, only an information box is shown and the method returns false.
                if (hosts.Count > 0)
                {
                    Progress.Show(Localization.GetString("messageMarkingFrames"), true);
                    
                    var hostCounter = 0;

                    // The logger is opened here and stays open for MarkStartEndLocationMarks,
                    // which writes into it before it is shown below.
                    LoggerByDataTable.Init(true);
                    var result = new List<Tuple<WallAndFrames, List<FamilyInstance>>>();
                    foreach (var host in hosts)
                    {
                        if (host != null)
                        {
                            Progress.SetStatus(string.Format(Localization.GetString("messageMarkingWallFrames"), ++hostCounter, hosts.Count, ((Element) host.FrameHost.ParentHost).Id.IntOrLong().ToString(), host.FrameHost.DirectFrameHost.GetMark()));
                            // Only wood-log frames are marked; the other frames of the host are
                            // ignored.
                            foreach (var frame in host.Frames.FindAll(x => x.GetConfigurationType() == ConfigurationType.WoodLog))
                            {
                                Progress.SetComment(Localization.GetString("messageCollectingFrames"));
                                var studs = frame.GetAllFrameBeams(doc);
                                if (studs != null && studs.Count > 0)
                                {
                                    studs.RemoveAll(x => x == null);
                                    if (studs != null && studs.Count > 0)
                                    {
                                        // Keeps only beams whose type has the Usage value "Log".
                                        studs.RemoveAll(x => x.Symbol.GetParameterValueString("Usage") != "Log");
                                        if (studs != null && studs.Count > 0)
                                        {
                                            // The count is taken after the Usage filter, so the
                                            // frame is marked only when every remaining log has
                                            // the Location Mark parameter. E.g. with 10 logs, one
                                            // without it gives 9 ≠ 10, and the whole frame is
                                            // logged and skipped rather than partly marked.
                                            var studsCount = studs.Count;
                                            studs.RemoveAll(x => x.GetParameter(ParameterName_LocationMark) == null);
                                            if (studs != null && studs.Count > 0 && studs.Count == studsCount)
                                            {
                                                Progress.SetComment(Localization.GetString("messageMarkingFrames"));
                                                // Marks are set along Z. The host and its logs are
                                                // recorded only when this call returns some marked
                                                // elements.
                                                var markedLogs = new LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids(uiApp).SetLocationMarks(studs.Cast<Element>().ToList(), ParameterName_LocationMark, LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.StructuralFramingGrids.LocationMarkType.ALongZ);
                                                if (markedLogs != null && markedLogs.Count > 0)
                                                {
                                                    isMarkerExists = true;
                                                    // This keeps the same list object as studs, which
                                                    // MarkStartEndLocationMarks later filters in place.
                                                    result.Add(new Tuple<WallAndFrames, List<FamilyInstance>>(host, studs));
                                                }
                                            }
                                            else
                                            {
                                                LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageWallLogsDoesNotHaveLocationMarkParameter"), ParameterName_LocationMark, ((Element)host.FrameHost.ParentHost).Name, ((Element)host.FrameHost.ParentHost).Id.ToString()), host.FrameHost.DirectFrameHost);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Regeneration runs once, after every host is marked and before the start/end
                    // pass reads those marks back.
                    ElementUtils.DocumentRefreshUtils.RegenerateDocument(doc);
                    if (isMarkerExists && result != null && result.Count > 0)
                    {
                        MarkStartEndLocationMarks(result);
                    }
                }
                else
                {
                    MessageBox.Show(LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("globalMessageSelectFrameHost", ""), Localization.GetString("messageMarkingFrames"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            LoggerByDataTable.ShowLoggerWithElementSelection(Localization.GetString("messageMarkingFrames"), DataGridViewSelectionChangedEvents.LoggerDataGrid_SelectionChanged);
            LoggerByDataTable.Dispose();

            return isMarkerExists;
        }

        /// <summary>
        /// For each log that has both the Start and End Location Mark parameters, finds the
        /// connected elements closest to each end of its lengthened line and writes their combined
        /// Location Marks to the log. A failure while setting one value, or anywhere in one host,
        /// is logged against that host's direct frame host, and the loop moves on.
        /// </summary>
        public static void MarkStartEndLocationMarks(List<Tuple<WallAndFrames, List<FamilyInstance>>> markedWallsAndItsLogs)
        {
            try
            {
                if (markedWallsAndItsLogs != null && markedWallsAndItsLogs.Count > 0)
                {
                    var hostCounter = 0;
                    foreach (var markedWallsAndItsLog in markedWallsAndItsLogs)
                    {
                        // Goes through ProgressUtilities, so it relies on the progress window
                        // opened by MarkWallLogs still being shown.
                        ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageMarkingWallFramesStartEndLocations"), ++hostCounter, markedWallsAndItsLogs.Count, ((Element)markedWallsAndItsLog.Item1.FrameHost.ParentHost).Id.IntOrLong(), markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost.GetMark()));
                        try
                        {
                            if (markedWallsAndItsLog.Item2 != null && markedWallsAndItsLog.Item2.Count > 0)
                            {
                                var logs = markedWallsAndItsLog.Item2;

                                var logsCount = logs.Count;

                                // Logs are dropped from the caller's list. If none are left, a
                                // missing-parameter line naming Start Location Mark is logged for
                                // the host.
                                logs.RemoveAll(x => x.GetParameter(ParameterName_StartLocationMark) == null);

                                if (logs != null && logs.Count > 0)
                                {
                                    // Same filter for End Location Mark, with its own log line
                                    // when nothing is left.
                                    logs.RemoveAll(x => x.GetParameter(ParameterName_EndLocationMark) == null);

                                    if (logs != null && logs.Count > 0)
                                    {
                                        var cnclogs = CncElementUtils.ExtractLocationCurvesForTrussMembers(logs, CNCElementType.log, null);
                                        if (cnclogs != null && cnclogs.Count > 0)
                                        {
                                            // Lengthening data is collected for every log before
                                            // any of them is matched, so the lengthened lines
                                            // below are ready.
                                            cnclogs.ForEach(x => x.CollectLengheningData());
                                            foreach (var cnclog in cnclogs)
                                            {
                                                if (cnclog != null && cnclog.InstanceElement != null && cnclog.CurveOfInstance != null)
                                                {
                                                    // Gathers the elements of all CNC types that touch
                                                    // this log within the direct frame host.
                                                    var connectedElements = CNCElementCollection.CollectConnectedElementsForLog(markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost, CNCElementType.All, cnclog, true);
                                                    if (connectedElements != null && connectedElements.ConnectedElements != null && connectedElements.ConnectedElements.Count > 0)
                                                    {

                                                        var start = CurveUtils.GetEndPoint(connectedElements.LenghtenedLine, 0);
                                                        var end = CurveUtils.GetEndPoint(connectedElements.LenghtenedLine, 1);
                                                        double minDistanceToStart = double.MaxValue;
                                                        double minDistanceToEnd = double.MaxValue;
                                                        // Only elements within half the lengthened length of
                                                        // an end count for that end, so each end looks at
                                                        // its own half of the log.
                                                        var logHalfLength = (connectedElements.LenghtenedLine.Length / 2);

                                                        var startEndElements = new List<CNCElement>();
                                                        var endEndElements = new List<CNCElement>();

                                                        // Elements without a point are ignored. An element
                                                        // exactly at the midpoint, within the tolerance,
                                                        // passes both half-length checks and can be a
                                                        // candidate for both ends.
                                                        foreach (var connectedElement in connectedElements.ConnectedElements)
                                                        {
                                                            if (connectedElement.PointOfInstance != null)
                                                            {
                                                                var distanceToStart = start.DistanceTo(connectedElement.PointOfInstance);
                                                                var distanceToEnd = end.DistanceTo(connectedElement.PointOfInstance);

                                                                // Keeps every element tied at the smallest distance.
                                                                // Example on a 5-unit line, half length 2.5: start
                                                                // distances 0.4, 0.1, 0.1 and 3.0 give the list
                                                                // [0.4], then a reset to [0.1], then [0.1, 0.1]; 3.0
                                                                // is rejected. The list is cleared only when the new
                                                                // distance is smaller and not equal within the
                                                                // tolerance.
                                                                if (distanceToStart < logHalfLength || Utilities.DoubleUtilities.IsDoublesEqual(distanceToStart, logHalfLength))
                                                                {
                                                                    if (distanceToStart < minDistanceToStart || Utilities.DoubleUtilities.IsDoublesEqual(distanceToStart, minDistanceToStart))
                                                                    {
                                                                        if (distanceToStart < minDistanceToStart && Utilities.DoubleUtilities.IsDoublesEqual(distanceToStart, minDistanceToStart) == false)
                                                                        {
                                                                            startEndElements = new List<CNCElement>();
                                                                        }
                                                                        minDistanceToStart = distanceToStart;
                                                                        startEndElements.Add(connectedElement);
                                                                    }
                                                                }

                                                                // Mirrors the start-end selection for the other
                                                                // endpoint, with its own minimum and list.
                                                                if (distanceToEnd < logHalfLength || Utilities.DoubleUtilities.IsDoublesEqual(distanceToEnd, logHalfLength))
                                                                {
                                                                    if (distanceToEnd < minDistanceToEnd || Utilities.DoubleUtilities.IsDoublesEqual(distanceToEnd, minDistanceToEnd))
                                                                    {
                                                                        if (distanceToEnd < minDistanceToEnd && Utilities.DoubleUtilities.IsDoublesEqual(distanceToEnd, minDistanceToEnd) == false)
                                                                        {
                                                                            endEndElements = new List<CNCElement>();
                                                                        }
                                                                        minDistanceToEnd = distanceToEnd;
                                                                        endEndElements.Add(connectedElement);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // The mark is written only when an end has a
                                                        // candidate, so a log with nothing near an end keeps
                                                        // its old value there.
                                                        if (startEndElements != null && startEndElements.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                var val = GetLocationMarkValue(startEndElements);
                                                                connectedElements.InstanceElement.SetParameterValue(ParameterName_StartLocationMark, val);
                                                            }
                                                            catch (Exception ex) { LoggerByDataTable.WriteLine(ex.Message, markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost); }
                                                        }

                                                        if (endEndElements != null && endEndElements.Count > 0)
                                                        {
                                                            try
                                                            {
                                                                var val = GetLocationMarkValue(endEndElements);
                                                                connectedElements.InstanceElement.SetParameterValue(ParameterName_EndLocationMark, val);
                                                            }
                                                            catch (Exception ex) { LoggerByDataTable.WriteLine(ex.Message, markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost); }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageWallLogsDoesNotHaveLocationMarkParameter"), ParameterName_EndLocationMark,
                                            ((Element)markedWallsAndItsLog.Item1.FrameHost.ParentHost).Name, ((Element)markedWallsAndItsLog.Item1.FrameHost.ParentHost).Id), markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost);
                                    }
                                }
                                else
                                {
                                    LoggerByDataTable.WriteLine(string.Format(Localization.GetString("messageWallLogsDoesNotHaveLocationMarkParameter"), ParameterName_StartLocationMark,
                                        ((Element) markedWallsAndItsLog.Item1.FrameHost.ParentHost).Name, ((Element) markedWallsAndItsLog.Item1.FrameHost.ParentHost).Id), markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost);

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerByDataTable.WriteLine(ex.Message, markedWallsAndItsLog.Item1.FrameHost.DirectFrameHost);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Collects the distinct Location Mark values of the elements, orders them with the
        /// alphanumeric comparer, and joins them with no separator. Duplicate marks count once, and
        /// an empty list gives an empty string.
        /// </summary>
        private static string GetLocationMarkValue(List<CNCElement> endElements)
        {
            var result = "";
            var markVals = new List<string>();

            foreach (var endElement in endElements)
            {
                var markVal = endElement.InstanceElement.GetParameterValueString(ParameterName_LocationMark);
                if (markVals.Any(x => x == markVal) == false)
                {
                    markVals.Add(markVal);
                }
            }

            markVals = markVals.OrderBy(x=>x, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();

            foreach (var val in markVals)
            {
                result += val;
            }

            return result;
        }
    }
}
