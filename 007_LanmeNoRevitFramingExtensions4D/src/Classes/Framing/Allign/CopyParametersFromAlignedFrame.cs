/*
 * Copies parameter values from the vertical members of one wall frame onto those of another, but
 * only when the target frame's tool settings allow it. Both frames' vertical lines and beams are
 * fetched with one shared set of settings. Each source beam is then copied onto every target
 * member whose line starts at the same position. A second entry point first resolves the source
 * frame from a picked element and then runs the same copy.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features.Numbering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    public class CopyParametersFromAlignedFrame
    {
        public void Copy(TotalFrame frame, TotalFrame alignedWith, Document doc)
        {
            // Any exception stops the copy with no error, and values already copied stay in place.
            try
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.CopyParametersFromAlignedElements)
                {
                    var getFetchSettings = VerticalElementNumbering.GetFetchSettings();
                    // Both fetches below use this same settings object, so the two member lists
                    // are gathered under the same rules.
                    getFetchSettings.OpeningSettings.DontTakeBuildInPlace = false;

                    var allElements = TotalFrameUtils.GetVerticalLinesAndBeams(
                        frame, doc,
                        fetchSettings: getFetchSettings);

                    var allElements2 = TotalFrameUtils.GetVerticalLinesAndBeams(
                        alignedWith, doc,
                        fetchSettings: getFetchSettings);

                    foreach (var copyFrom in allElements2)
                    {
                        // A member without a line has no position to match, and one without a beam
                        // has nothing to copy.
                        if (copyFrom.SegmentBeam != null && copyFrom.SegmentLine != null)
                        {
                            // A target matches when the distance between the two start points,
                            // measured with the target frame's LeftToRight vector, is zero.
                            // Several targets can match one source, and a target matched by
                            // several sources keeps the values of the last one.
                            allElements.FindAll(x =>
                                x.SegmentBeam != null &&
                                x.SegmentLine != null &&
                                DoubleUtilities.IsZero(
                                    PointUtils.GetDistance(
                                        x.SegmentLine.GetEndPoint(0),
                                        copyFrom.SegmentLine.GetEndPoint(0),
                                        frame.CommonWallFrameInfo.FrameV.LeftToRight)))
                                .ForEach(samePosition =>
                                {
                                    ParameterUtilsAc.CopyParameterValues(
                                        copyFrom.SegmentBeam,
                                        samePosition.SegmentBeam,
                                        "##");
                                });
                        }
                    }
                }
            }
            catch
            {

            }
        }

        public void FrameAlignedWithExternalElement(TotalFrame frame, Element alignedWithElement, Document doc)
        {
            if (frame != null && alignedWithElement != null)
            {
                // The setting is checked here before the frame lookup, and Copy checks it again.
                if (frame.CommonWallFrameInfo.ToolsSettings.CopyParametersFromAlignedElements)
                {
                    var alignedWith = ExtractFrameRelatedDataFromElement.GetFrameFromStud(alignedWithElement);

                    // If no frame is found for the element, nothing is copied.
                    if (alignedWith != null)
                    {
                        Copy(frame, alignedWith, doc);
                    }
                }
            }
        }
    }
}
