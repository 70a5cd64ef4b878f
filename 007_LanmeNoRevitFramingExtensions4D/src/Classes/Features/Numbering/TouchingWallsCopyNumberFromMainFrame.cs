/*
 * Copies the siding number from the main wall frame's studs onto the studs of this joined layer
 * that stand at the same position. It runs only for walls with the joined-layer, align and
 * copy-parameter settings all turned on, and only when a main frame is found. The vertical
 * elements of both frames are fetched with the same settings in forced left-to-right order. Each
 * main stud that has both a beam and a line is then matched against this frame's studs.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Utilities;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.Numbering
{
    public class TouchingWallsCopyNumberFromMainFrame
    {
        internal void SortVerticalElements(TotalFrame frame, Autodesk.Revit.DB.Document doc)
        {
            if (GLOBAL_STATE.IsWall() &&
                frame.CommonWallFrameInfo.ToolsSettings.IncludeJoinedWallLayersToConnectionCalculation &&
                frame.CommonWallFrameInfo.ToolsSettings.AlignWithMainFramePhysicalElements &&
                frame.CommonWallFrameInfo.ToolsSettings.AlignWithMainFramePhysicalElementsCopyParameters)
            {
                var mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(frame.CommonWallFrameInfo.GetFrameHost(doc), frame);
                if (mainFrame != null)
                {
                    GlobalTransaction.CommitTransactionWallPlus(); // otherwise parameters from other frame may have not been set yet
                    FetchVerticalLinesAndBeamsSettings fetchSettings = VerticalElementNumbering.GetFetchSettings();
                    var h = TotalFrameUtils.GetVerticalLinesAndBeams(frame, doc, null, fetchSettings);
                    var m = TotalFrameUtils.GetVerticalLinesAndBeams(mainFrame, doc, null, fetchSettings);
                    foreach (var copyFrom in m)
                    {
                        if (copyFrom.SegmentBeam != null && copyFrom.SegmentLine != null)
                        {
                            // Studs are matched by comparing the start points of their segment
                            // lines along the frame's LeftToRight direction. Every stud where
                            // GetDistance gives zero receives the value, so one main stud can feed
                            // several studs, and a stud with no match keeps its own number.
                            h.FindAll(x => x.SegmentBeam != null && x.SegmentLine != null &&
                                    DoubleUtilities.IsZero(PointUtils.GetDistance(x.SegmentLine.GetEndPoint(0),
                                            copyFrom.SegmentLine.GetEndPoint(0), frame.CommonWallFrameInfo.FrameV.LeftToRight, 1d)))
                                .ForEach(samePosition => ParameterUtilsAc.CopyParameterValue(copyFrom.SegmentBeam, samePosition.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER));
                        }
                    }
                }
            }
        }
    }
}
