/*
 * Works out where a top support header sits below the top plate. It finds the one top profile
 * segment both ends of the standard header line connect to, and takes its lowest beam's location
 * line. That line is lowered by half a beam dimension or a steel extension, kept on the datum
 * plane and fitted to the standard header's span. It is then dropped by the header height. The
 * result becomes the header's top segment curve.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader
{

    public class TopSupportHeaderManager
    {
        private WallFramingManager _framingManager;
        private Line _standartHeaderLine;
        /// <summary>
        /// When false, no base line is computed at all.
        /// </summary>
        private bool _isTopValid = true;

        public TopSupportHeaderManager(WallFramingManager wallFramingManagwer, bool isTopValid, Line standartHeaderLine)
        {
            _framingManager = wallFramingManagwer;
            _isTopValid = isTopValid;
            _standartHeaderLine = standartHeaderLine;
        }

        /// <summary>
        /// Any exception is swallowed; the computed line may also be null when no single top
        /// segment qualifies, and it is still handed to SetCurve.
        /// </summary>
        public void CalaculateHeaderPosition(SharedSegmentAndHeaderSimple topSupportHeader)
        {
            try
            {
                if (topSupportHeader != null)
                {
                    var line = GetTopSupportBaseLine(topSupportHeader);
                    topSupportHeader.Header.TopSegment.ProfileCurve.SetCurve(line);
                }
            }
            catch
            {
                // ignored
            }
        }
        private Line GetTopSupportBaseLine(SharedSegmentAndHeaderSimple topSupportHeader)
        {
            Line line = null;
            try
            {
                // IsAnyOpeningsAbove always returns false, so only the top-valid flag gates this
                // branch.
                if (_isTopValid && !IsAnyOpeningsAbove())
                {
                    var seg = GetSingleHorizontalTopSegmentForTopSupportHeader(_standartHeaderLine);

                    if (seg != null)
                    {
                        var firstLine = seg.ProfileCurve.GetCurve() as Line;
                        // Takes the last beam of the segment; if the segment has none, the null
                        // location below triggers the fallback.
                        var firstBeam = seg.GetAllBeams(_framingManager.FrameHost.Document).LastOrDefault();
                        // && binds tighter than ||, so the slope counts if the segment line exists
                        // and is sloped, or if the standard header line is sloped.
                        var hasLineDirectionSlope = firstLine != null && firstLine.Direction.IsSloped(_framingManager.FramesVectors.LeftToRight) || _standartHeaderLine.Direction.IsSloped(_framingManager.FramesVectors.LeftToRight);
                        var lineLocation = firstBeam.GetLocationCurveLineAsCopy();

                        if (lineLocation == null)
                        {
                            // With no beam location, the profile line itself is lowered by the
                            // frame's top offset.
                            lineLocation = firstLine.MoveLine(_framingManager.DatumPlane.BottomToTop.Negate() * _framingManager.Frame.GetTopOffset(true));
                        }
                        else
                        {
                            var dist = 0.0;
                            // Chooses how far below the beam axis the header's top lies.
                            // Connecting on the B side uses half of B, the steel tool with a
                            // 90-degree last item uses the start/end extension, and otherwise half
                            // of H is used; for example, H = 0.2 gives dist = -0.1, a 0.1 drop.
                            if (BeamCreator.IsConnectingToBSide(
                                    firstBeam, _framingManager.FramesVectors.BottomToTop,
                                    _framingManager.FramesVectors.Normal))
                            {
                                if (GLOBAL_STATE.IsSteelTool())
                                {
                                    if ((topSupportHeader.HeaderSettings.CustomConnection?.IsLastItemRotate90()) ?? false)
                                    {
                                        dist = BeamCreator.GetStartEndExtension(firstBeam, 
                                            _framingManager.DatumPlane.BottomToTop, null); 
                                    }
                                    else
                                    {
                                        dist = -firstBeam.GetB() / 2;
                                    }
                                }
                                else
                                {
                                    dist = -firstBeam.GetB() / 2;
                                }
                            }
                            else
                            {
                                dist = -firstBeam.GetH() / 2;
                            }

                            if (hasLineDirectionSlope)
                            {
                                // On a sloped line, the offset is measured perpendicular to the
                                // line, so it is converted into the equivalent vertical distance
                                // along BottomToTop.
                                dist = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(dist,
                                    lineLocation.Direction.CrossProduct(_framingManager.FramesVectors.Normal)
                                        .Normalize(), _framingManager.FramesVectors.BottomToTop);
                            }

                            lineLocation = lineLocation.MoveLine(_framingManager.DatumPlane.BottomToTop * dist);
                        }

                        lineLocation = _framingManager.DatumPlane.PushCurveOnPlane(lineLocation) as Line;
                        // Keeps the bounded copy for trimming before the line is made unbound for
                        // projection.
                        var innerTopCurve = lineLocation;

                        lineLocation = CurveUtils.MakeUnbound(lineLocation) as Line;
                        
                        if (hasLineDirectionSlope)
                        {
                            // Planes at the two ends of the standard header line, facing outward.
                            // The sloped top is trimmed to them, and its lowest point sets a level
                            // line spanning the header width.
                            var bounds = new TwoBoundingPlanes(
                                Plane.CreateByNormalAndOrigin(_framingManager.FramesVectors.LeftToRight.Negate(),
                                    _standartHeaderLine.GetEndPoint(0)),
                                Plane.CreateByNormalAndOrigin(_framingManager.FramesVectors.LeftToRight,
                                    _standartHeaderLine.GetEndPoint(1)));

                            line = bounds.GetLineBetweenBounds(
                                bounds.TrimLineToPlanes(innerTopCurve).GetMostDistantPoint(_framingManager.FramesVectors.BottomToTop.Negate()));
                        }
                        else
                        {
                            // On a level top, the header span is simply projected onto the unbound
                            // beam line.
                            line = ProjectionUtils.LineProjectationOnLine(_standartHeaderLine, lineLocation);
                        }

                        if (line != null)
                        {
                            var h = topSupportHeader.GetTopSupportHeaderHeight(); 
                            // Lowers the line by the header height so it marks the header's base
                            // rather than its top.
                            line = line.MoveLine(_framingManager.DatumPlane.BottomToTop.Negate() * h);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return line;
        }

        /// <summary>
        /// Returns a segment only if both ends of the header line resolve to the same top segment.
        /// If only one end finds a uid, that uid is used for both; two different uids, or none,
        /// give null.
        /// </summary>
        private TopProfileSegment GetSingleHorizontalTopSegmentForTopSupportHeader(Curve standartHeaderLine)
        {
            TopProfileSegment resultSegment = null;
            var r = ConnectsToTopBottomProfileHelper.GetFromFrame(_framingManager.Frame, 0);
            var uid1 = r.GetConnectedTopSegmentUid(standartHeaderLine.GetEndPoint(0));
            var uid2 = r.GetConnectedTopSegmentUid(standartHeaderLine.GetEndPoint(1));

            if (string.IsNullOrWhiteSpace(uid1) && !string.IsNullOrWhiteSpace(uid2))
            {
                uid1 = uid2;
            }
            if (!string.IsNullOrWhiteSpace(uid1) && string.IsNullOrWhiteSpace(uid2))
            {
                uid2 = uid1;
            }

            if (!string.IsNullOrWhiteSpace(uid1) && uid1 == uid2)
            {
                resultSegment = _framingManager.Frame.FindTopProfileSegment(uid1);
            }
            return resultSegment;
        }

        /// <summary>
        /// Always false.
        /// </summary>
        private bool IsAnyOpeningsAbove() => false;

    }
}
