/*
 * Resets FrameHostEndOffset on the left and right frame ends so they line up with the nearest
 * vertical member of the main frame. Candidates come from the main frame's innermost king beams,
 * every stud that has beams, and the last LeftToRight-facing beam of each main-frame end holding
 * more than one beam. They are sorted along the datum plane's LeftToRight, and the first goes to
 * the left end, the last to the right. This runs only for non-wood configurations with frame end
 * splits enabled and when some frame end requests it; errors are swallowed.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public class RecalculateFrameEndsExtensionByMainFrame
    {
        /// <summary>
        /// These are captured once from the manager in the constructor; the readonly fields never
        /// change afterwards.
        /// </summary>
        readonly Document _doc;
        FramingHost _frameHost;
        readonly DefaultConfig.Config.ConfigurationType _ct;
        readonly FrameDatumPlane _datumPlane;
        WallFramingManager _frameManager;
        public RecalculateFrameEndsExtensionByMainFrame(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frameHost = frameManager.FrameHost;
            _doc = frameManager.FrameHost.Document;
            _ct = frameManager.Frame.GetConfigurationType();
            _datumPlane = frameManager.DatumPlane;
        }
        /// <summary>
        /// If frameEnds lacks a Left or Right segment, FirstOrDefault yields null and the private
        /// overload's catch skips that side.
        /// </summary>
        public void RecalculateFrameExtensionByMainFrame(List<EndFrameSegment> frameEnds)
        {
            try
            {
                if (_ct != DefaultConfig.Config.ConfigurationType.Wood && GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(_ct, _doc))
                {
                    // A single requesting end is enough to gather candidates; each end is checked
                    // again in the overload.
                    if (frameEnds.Any(x => x.ConnectionConfig.RecalculateFrameEndOffsetByMainFrame))
                    {

                        var mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(_frameHost, _frameManager.Frame);
                        if (mainFrame != null)
                        {
                            List<LineBeamAndSegmentUID> ends = [];

                            var study = TotalFrameUtils.GetOpeningBeamsVerticalLinesAndBeams(mainFrame,
                                                _doc, FetchOpeningVerticalLinesAndBeamsSettings.GetOnlyMostInsideKingsSettings());

                            ends.AddRange(study);

                            var studs = mainFrame.GetStudSegments(false).ToList();
                            // Studs whose profile curve has no beams contribute nothing and are
                            // dropped early.
                            studs.RemoveAll(x => !x.ProfileCurve.HasBeams(_doc));
                            var leftEnd = mainFrame.GetLeftEndFrameSegment();
                          

                            foreach (var item in studs)
                            {
                                var beams = item.GetAllBeams(_doc);

                                if (beams.Any())
                                {
                                    // The UID is empty and the stud type INVALID; only the copied
                                    // line and the beam matter for sorting and offsetting.
                                    beams.ForEach(x => ends.Add(new LineBeamAndSegmentUID(x.GetLocationCurveLineAsCopy(), "", x, Mark.StudType.INVALID)));
                                }
                            }
                            try
                            {
                                bool forceList = false;
                                var known = leftEnd.GetAllBeams(_doc);
                                // forceList is false, so an end with a single beam adds no
                                // candidate.
                                if (known.Count > 1 || forceList)
                                {
                                    // Beams are kept only when IsVectorsEqualAnySide holds between
                                    // their facing and LeftToRight, and the last remaining one is
                                    // used.
                                    known.RemoveAll(x=>!x.FacingOrientation.IsVectorsEqualAnySide(mainFrame.CommonWallFrameInfo.FrameV.LeftToRight));
                                    if (known.Count > 0)
                                    {


                                        ends.Add(new LineBeamAndSegmentUID(known.Last().GetLocationCurveLineAsCopy(), "", known.Last(), Mark.StudType.INVALID));
                                    }
                                }

                                var known2 = mainFrame.GetRightEndFrameSegment().GetAllBeams(_doc);
                                if (known2.Count > 1 || forceList)
                                {
                                    known2.RemoveAll(x => !x.FacingOrientation.IsVectorsEqualAnySide(mainFrame.CommonWallFrameInfo.FrameV.LeftToRight));
                                    if (known2.Count > 0)
                                    {
                                        ends.Add(new LineBeamAndSegmentUID(known2.Last().GetLocationCurveLineAsCopy(), "", known2.Last(), Mark.StudType.INVALID));

                                    }
                                }
                            }
                            catch { }


                            // After sorting with the comparer along LeftToRight, the first entry
                            // serves the left end and the last the right end.
                            ends.Sort(new LineBeamAndSegmentUIDByDirectionComparer(_datumPlane.LeftToRight));


                            // With a single candidate, the same beam drives both ends.
                            var closestToLeft = ends.FirstOrDefault();

                            var closestToRight = ends.LastOrDefault();

                            if (closestToLeft != null)
                            {
                                RecalculateFrameExtensionByMainFrame(frameEnds.FirstOrDefault(x => x.Side == FrameSide.Left), closestToLeft.SegmentBeam);
                            }

                            if (closestToRight != null)
                            {
                                RecalculateFrameExtensionByMainFrame(frameEnds.FirstOrDefault(x => x.Side == FrameSide.Right), closestToRight.SegmentBeam);
                            }




                        }



                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Sets the offset as the GetDistance, along LeftToRight, from the end segment's profile
        /// end point to the element's location curve end (index 1). Nothing changes when the end
        /// does not request it, the element is null, or a step throws.
        /// </summary>
        void RecalculateFrameExtensionByMainFrame(EndFrameSegment endFrameSegment, FamilyInstance closestMainFrameElement)
        {
            try
            {
                if (endFrameSegment.ConnectionConfig.RecalculateFrameEndOffsetByMainFrame)
                {
                    if (closestMainFrameElement is not null)
                    {
                        endFrameSegment.ConnectionConfig.FrameHostEndOffset = endFrameSegment.ProfileCurve.GetEndPoint().GetDistance(
                            closestMainFrameElement.GetLocationCurveCurveAsCopy().GetEndPoint(1), _datumPlane.LeftToRight);
                    }
                }
            }
            catch { }
        }
    }
}
