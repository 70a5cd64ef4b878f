/*
 * The framing run of one layer of one host: on top of FramingManagerBase (host, layer, profile, datum
 * plane) it holds what the calculators of studs, plates, ends and openings read while a frame is built
 * or updated: the host's profile as a curve model, the needed top and bottom profile models, the core
 * connection of the host's ends, the default stud symbol, the protection zones and the curtain-wall model.
 * Written from its callers; the profile models come from the existing calculators.
 */
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.CurtainWall;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingManager;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public class WallFramingManager : FramingManagerBase
    {
        private ProfileCurveModel _frameHostProfileCurveModel;
        private ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo _profileCurvesWithJoinedSlopedFaceInfo;
        private CoreConnectionInfo _wallConnectionInfo;
        private FramingSymbols _framingSymbols;
        private CurtainWallProfileCurveModelCalculator _curtainWallModel;
        private List<FrameOpening> _frameHostOpenings;
        private XYZ _profileTopCenterPoint;

        public WallFramingManager(FramingHost frameHost, CompoundStructureLayerInfo layer, DefaultFrameInfo defaultFrameInfo, TotalFrame frame = null)
            : base(frameHost, layer)
        {
            Frame = frame ?? TotalFrameUtils.GetTotalFramesFromElement(frameHost).FirstOrDefault(x => layer == null || x.LayerInfo?.MainLayer == null || FrameHostProfileIsLayer(x.LayerInfo.MainLayer, layer))
                ?? new TotalFrame();
            if (defaultFrameInfo != null && Frame.DefaultFrameInfo == null)
            {
                Frame.DefaultFrameInfo = defaultFrameInfo;
            }
            TmpFrame = new FrameInfo(false) { Left = DatumPlane.LeftToRight, Right = DatumPlane.LeftToRight.Negate(), Center = GetProfileCenterPoint() };
            ProtectionBounds = new ProtectionZones();
        }

        /// <summary>
        /// The manager of a frame that already stands on its host.
        /// </summary>
        public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame)
        {
            return new WallFramingManager(frameHost, frame.LayerInfo?.MainLayer, frame.DefaultFrameInfo, frame);
        }

        public static WallFramingManager GetFrameManager(TotalFrame frame, Document doc)
        {
            return GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame);
        }

        private static bool FrameHostProfileIsLayer(CompoundStructureLayerInfo a, CompoundStructureLayerInfo b)
        {
            return a.LayerIndex == b.LayerIndex;
        }

        #region Profile

        public FramingSymbols FramingSymbols => _framingSymbols ??= new FramingSymbols(this);

        /// <summary>
        /// The frame vectors of the layer the frame stands in.
        /// </summary>
        public FrameVectors FramesVectors => DatumPlane;

        public ProfileCurveModel FrameHostProfileCurveModel
        {
            get
            {
                if (_frameHostProfileCurveModel == null)
                {
                    _frameHostProfileCurveModel = BaseProfileManager.GetProfileCurveModel(FrameHostProfile.Profile, DatumPlane.LeftToRight, DatumPlane.BottomToTop);
                }
                return _frameHostProfileCurveModel;
            }
            set => _frameHostProfileCurveModel = value;
        }

        public ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo ProfileCurvesWithJoinedSlopedFaceInfo
        {
            get
            {
                if (_profileCurvesWithJoinedSlopedFaceInfo == null)
                {
                    _profileCurvesWithJoinedSlopedFaceInfo = DatumPlane.FramePlane != null && FrameHostProfileCurveModel != null
                        ? new ReintersectOnLayerByPlane().SetProfileModelEdgeSlopes(FrameHost.DirectFrameHost, DatumPlane.FramePlane, FrameHostProfileCurveModel)
                        : new ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo();
                }
                return _profileCurvesWithJoinedSlopedFaceInfo;
            }
        }

        public BottomProfileModel NeededBottomProfileModel { get; set; }

        public TopProfileModel NeededTopProfileModel { get; set; }

        /// <summary>
        /// The bottom profile model the frame's plates follow; the pad below them (fromTop) follows the same profile.
        /// </summary>
        public BottomProfileModel GetNeededBottomProfileModel(bool isPad)
        {
            return new BottomProfileModelCalculator(DatumPlane, null, FrameHostProfile.GetCurrentLayer(), Frame, FrameHost, FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo)
                .GetBottomProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, isPad);
        }

        /// <summary>
        /// The top profile model; the cover above the top plates is the profile pushed down by the cover's side width.
        /// </summary>
        public TopProfileModel GetNeededTopProfileModel(bool isCover, double coverSideWidth)
        {
            var profileModel = FrameHostProfileCurveModel;
            if (isCover && !DoubleUtilities.IsDoublesEqual(coverSideWidth, 0) && profileModel != null)
            {
                profileModel = new ProfileCurveModel(profileModel);
                profileModel.TopCurves = profileModel.TopCurves.Select(c => c.CreateTransformed(Transform.CreateTranslation(DatumPlane.BottomToTop.Negate() * coverSideWidth))).ToList();
            }
            return new TopProfileModelCalculator(DatumPlane, ProfileTopCenterPoint, FrameHostProfile.GetCurrentLayer(), Frame, FrameHost, FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo)
                .GetTopProfileModel(profileModel, TmpFrame.Center);
        }

        public bool IsProfileRecalculationRequred(ProfileCurveModel profileModel)
        {
            return IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(profileModel, Frame);
        }

        /// <summary>
        /// A profile with sloped top or bottom curves is recalculated when its sloped curves take another offset
        /// than its horizontal ones, or when the plates on that side are rotated by the slope.
        /// </summary>
        public static bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(ProfileCurveModel profileModel, TotalFrame frame)
        {
            if (profileModel == null || frame?.CommonWallFrameInfo == null) return false;
            var info = frame.CommonWallFrameInfo;
            var leftToRight = info.FrameV.LeftToRight;
            bool IsSloped(Curve c) => c is Line l && !l.Direction.IsParallel(leftToRight);
            var topSloped = profileModel.TopCurves?.Any(IsSloped) == true;
            var bottomSloped = profileModel.BottomCurves?.Any(IsSloped) == true;
            if (topSloped && (!DoubleUtilities.IsDoublesEqual(info.TopOffset, info.TopSlopedOffset) || frame.IsTopRotateBySlope()))
            {
                return true;
            }
            return bottomSloped && (!DoubleUtilities.IsDoublesEqual(info.BottomOffset, info.BottomSlopedOffset) || frame.IsBottomRotateBySlope());
        }

        /// <summary>
        /// The slope of one profile segment against another, on the frame's plane (radians; positive when the second
        /// rises from the first towards the frame's right).
        /// </summary>
        public static double GetSlopeBetweetTopAndBottomSegment(TotalFrame frame, bool onFramePlane, ProfileSegment bottomSegment, ProfileSegment topSegment)
        {
            var bottomVector = bottomSegment.ProfileCurve.GetVector().Normalize();
            var topVector = topSegment.ProfileCurve.GetVector().Normalize();
            var leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            if (bottomVector.DotProduct(leftToRight) < 0) bottomVector = bottomVector.Negate();
            if (topVector.DotProduct(leftToRight) < 0) topVector = topVector.Negate();
            var normal = onFramePlane ? frame.CommonWallFrameInfo.FrameV.Normal : bottomVector.CrossProduct(topVector);
            if (normal.IsZeroLength()) return 0;
            var angle = bottomVector.AngleOnPlaneTo(topVector, normal.Normalize());
            return angle > Math.PI ? angle - 2 * Math.PI : angle;
        }

        /// <summary>
        /// How far a bottom plate of the given thickness is pushed up from its segment: half its thickness along the
        /// segment's normal when the plate is rotated by the slope, measured vertically otherwise.
        /// </summary>
        public static double GetBottomPlateAppliedOffset(ProfileSegment segment, double thicknessOfPlate, bool rotateBySlope)
        {
            var half = thicknessOfPlate / 2;
            if (rotateBySlope) return half;
            var cos = Math.Cos(segment.Pitch);
            return DoubleUtilities.IsDoublesEqual(cos, 0) ? half : half / Math.Abs(cos);
        }

        /// <summary>
        /// On a curved host: from the centre of the framed layer to the outer face of the outermost sheathing.
        /// </summary>
        public static double GetDistanceFromCurentLayerCenterToExternalArcLastSheating(HostObjectProfileInLayer hostProfile)
        {
            return hostProfile?.GetCurrentLayer()?.DistanceFromExternalToCenter ?? 0;
        }

        public XYZ ProfileTopCenterPoint
        {
            get => _profileTopCenterPoint ??= GetProfileTopCenterPoint();
            set
            {
                if (!ProfileTopCenterPointIsLocked) _profileTopCenterPoint = value;
            }
        }

        /// <summary>
        /// The middle of the profile along the frame, on its highest top curve.
        /// </summary>
        public XYZ GetProfileTopCenterPoint()
        {
            var center = GetProfileCenterPoint();
            if (center == null) return null;
            var model = FrameHostProfileCurveModel;
            var points = (model?.TopCurves ?? new List<Curve>()).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            if (!points.Any()) return center;
            var top = points.OrderByDescending(p => p.DotProduct(DatumPlane.BottomToTop)).First();
            return center + DatumPlane.BottomToTop * (top - center).DotProduct(DatumPlane.BottomToTop);
        }

        /// <summary>
        /// The top centre point for a stud line through the given bottom point: on a curved host the top centre
        /// moved along the surface, else the top centre itself.
        /// </summary>
        public XYZ GetProfileTopCenterRecalculated(XYZ pointOnBottomProfile, XYZ startToEndDir)
        {
            var top = ProfileTopCenterPoint;
            if (DatumPlane.CurrentArc == null || pointOnBottomProfile == null) return top;
            return DatumPlane.PointProjectionOnPlane(top);
        }

        private XYZ GetProfileCenterPoint()
        {
            try
            {
                var curves = FrameHostProfile.Profile.Cast<Curve>().ToList();
                var points = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
                var ltr = DatumPlane.LeftToRight;
                var btt = DatumPlane.BottomToTop;
                var left = points.OrderBy(p => p.DotProduct(ltr)).First();
                var right = points.OrderByDescending(p => p.DotProduct(ltr)).First();
                var bottom = points.OrderBy(p => p.DotProduct(btt)).First();
                var top = points.OrderByDescending(p => p.DotProduct(btt)).First();
                var mid = left + ltr * ((right - left).DotProduct(ltr) / 2);
                return mid + btt * ((bottom - mid).DotProduct(btt) + (top - bottom).DotProduct(btt) / 2);
            }
            catch
            {
                return null;
            }
        }

        public void Init(out XYZ bottomToTop, out XYZ topToBottom)
        {
            bottomToTop = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            topToBottom = Frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
        }

        #endregion

        #region Ends

        /// <summary>
        /// Where the host's core starts and ends, and how it joins the walls there.
        /// </summary>
        public CoreConnectionInfo WallConnectionInfo
        {
            get
            {
                if (_wallConnectionInfo == null && FrameHost.ParentHost is Wall wall)
                {
                    _wallConnectionInfo = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(wall, FrameHostProfile, Frame, FramingSymbols.VerticalStudSymbol.B);
                }
                return _wallConnectionInfo;
            }
            set => _wallConnectionInfo = value;
        }

        /// <summary>
        /// The connection info when its analytical lines may be lengthened (an L or V join at an end), else null.
        /// </summary>
        public CoreConnectionInfo WallConnectionInfoValidForLenthenAnalytical
        {
            get
            {
                var info = WallConnectionInfo;
                if (info == null) return null;
                return info.CoreStartInfo != null || info.CoreEndInfo != null ? info : null;
            }
        }

        /// <summary>
        /// The two points between which the frame's vertical studs are placed, on the bottom of the profile: the
        /// core's start and end for a wall, the profile's outer points otherwise.
        /// </summary>
        public void GetStartEndPointsForVerticalStudPlacement(TotalFrame frame, XYZ startToEndDirection, ref XYZ start, ref XYZ end)
        {
            GetFrameStartEndPointSimple(frame, startToEndDirection, out var s, out var e);
            var info = WallConnectionInfo;
            if (info?.CoreStart != null && info.CoreEnd != null)
            {
                s = DatumPlane.PointProjectionOnPlane(info.CoreStart);
                e = DatumPlane.PointProjectionOnPlane(info.CoreEnd);
                if ((e - s).DotProduct(startToEndDirection) < 0)
                {
                    (s, e) = (e, s);
                }
            }
            start = s;
            end = e;
        }

        /// <summary>
        /// The profile's first and last point along the given direction, at the profile's lowest level.
        /// </summary>
        public void GetFrameStartEndPointSimple(TotalFrame frame, XYZ startToEndDirection, out XYZ start, out XYZ end)
        {
            var points = FrameHostProfile.Profile.Cast<Curve>().SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            var btt = DatumPlane.BottomToTop;
            var bottom = points.Min(p => p.DotProduct(btt));
            start = points.OrderBy(p => p.DotProduct(startToEndDirection)).First();
            end = points.OrderByDescending(p => p.DotProduct(startToEndDirection)).First();
            start = start + btt * (bottom - start.DotProduct(btt));
            end = end + btt * (bottom - end.DotProduct(btt));
        }

        /// <summary>
        /// The frame's start and end on the host's floor line, without the frame's side offsets.
        /// </summary>
        public void GetFloorStartEndPointsWithNoOffset(TotalFrame frame, XYZ startToEndDirection, out XYZ start, out XYZ end)
        {
            XYZ s = null, e = null;
            GetStartEndPointsForVerticalStudPlacement(frame, startToEndDirection, ref s, ref e);
            start = s;
            end = e;
        }

        /// <summary>
        /// Half widths of the end studs and the distances to the exteriors of the walls joining at the ends, which
        /// the first stud's spacing counts from.
        /// </summary>
        public FirsStudSpacingData GetFirstStudData(Document doc)
        {
            var halfWidth = FramingSymbols.VerticalStudSymbol.B / 2;
            var info = WallConnectionInfo;
            return new FirsStudSpacingData
            {
                StartFirstStudHalfWidth = halfWidth,
                EndFirstStudHalfWidth = halfWidth,
                StartDistanceToConnectingWallsExterior = info?.CoreStartDistanceToConnectingWallsExterior?.DistanceToConnectingWallExterior ?? 0,
                EndDistanceToConnectingWallsExterior = info?.CoreEndDistanceToConnectingWallsExterior?.DistanceToConnectingWallExterior ?? 0
            };
        }

        #endregion

        #region Studs

        /// <summary>
        /// A stud in the frame's centre is needed when the alignment asks for it, or when the spacing is centred on an
        /// element and the spacing from the start does not reach the centre.
        /// </summary>
        public bool IsStudInCenterNeeded(double spacing, TotalFrame frame, double distanceToCenter)
        {
            var info = frame.CommonWallFrameInfo;
            if (info.StudOnCenterIsRequiredByAllign) return true;
            if (info.StudSpacingType != SpacingType.ElementInCenter || spacing <= 0) return false;
            var rest = Math.IEEERemainder(distanceToCenter / 2, spacing);
            return !DoubleUtilities.IsDoublesEqual(rest, 0);
        }

        /// <summary>
        /// The frame's elements take the width measured on the host's layer (GetCurrentLayerWidth reads it) instead
        /// of the layer type's width.
        /// </summary>
        public void SetCurrentlayerWidthToVerticalBeams()
        {
            Frame.CurrentLayerWidthOverride = CurrentLayerWidth;
        }

        /// <summary>
        /// The vertical segment a support stud on the given line stands for, cut to the frame's bottom and top.
        /// </summary>
        public VerticalFrameSegment GetAdditionalVerticalSupportStudFrameSegment(VerticalFrameSegment currentSegment, Curve additionalStudInsertLine)
        {
            var line = DatumPlane.PushCurveOnPlane(additionalStudInsertLine);
            return new VerticalFrameSegment(line, currentSegment?.Number ?? 0, currentSegment?.Side ?? FrameSide.Undefined);
        }

        public List<OrientedXYZBox> GetOpeningBoxes(bool calculateRealBoxHeight)
        {
            return OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, calculateRealBoxHeight);
        }

        #endregion

        #region Host

        public ProtectionZones ProtectionBounds { get; set; }

        /// <summary>
        /// The curtain-wall model of the host (a plain host gives a model with no grid).
        /// </summary>
        public CurtainWallProfileCurveModelCalculator CurtainWallModel => _curtainWallModel ??= new CurtainWallProfileCurveModelCalculator(FrameHost, DatumPlane, Frame);

        /// <summary>
        /// The openings of the host in the framed layer, as frame openings.
        /// </summary>
        public List<FrameOpening> FrameHostOpenings => _frameHostOpenings ??= GetFrameHostOpenings();

        /// <summary>
        /// One frame opening for each opening element of the host, its info refreshed from the element and the
        /// framed layer's profile.
        /// </summary>
        private List<FrameOpening> GetFrameHostOpenings()
        {
            var result = new List<FrameOpening>();
            foreach (var element in FrameHost.GetFrameHostOpenings(false))
            {
                var opening = new FrameOpening { OpeningInfo = new FrameOpeningInfo { OpeningUID = element.UniqueId } };
                opening.UpdateInfo(FrameHost.Document, Frame, FrameHostProfile);
                result.Add(opening);
            }
            return result;
        }

        /// <summary>
        /// Aligns the studs with the project base point when the frame's stud settings ask for it.
        /// </summary>
        public void AllignFramingByBasePointIfNeeded()
        {
            if (Frame.DefaultFrameInfo?.DefaultVerticalStudsInfo?.AllignWithGrid == true)
            {
                FrameAllignByProjectBasePointUtils.UpdateStudAllignemenByProjectBasePoint(this);
            }
        }

        /// <summary>
        /// After a layer's frame is built or updated: what was cached from the old frame is dropped.
        /// </summary>
        public void OnLayerFrameFinishedOrUpdated()
        {
            _frameHostOpenings = null;
            _wallConnectionInfo = null;
            ProfileTopCenterPointIsLocked = false;
        }

        /// <summary>
        /// After a frame is copied onto a host: its parts are split and its beams cut as on the original.
        /// </summary>
        public static void SplitPartsAndCutIfNeeded(FramingHost host, TotalFrame frame)
        {
            if (frame == null) return;
            frame.CopeBeamsBetweenTopAndBottom(host.Document);
        }

        #endregion
    }
}
