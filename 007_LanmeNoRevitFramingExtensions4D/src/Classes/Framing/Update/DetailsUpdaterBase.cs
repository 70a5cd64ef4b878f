using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;

/// <summary>
/// Base for updaters that add details to one frame. Nearly every step catches and discards its own
/// exceptions, so a failure at one crossing or one pass leaves the rest of the run going instead of
/// aborting it.
/// </summary>
public class DetailsUpdaterBase
{
    /// <summary>
    /// Frame being processed; its CommonWallFrameInfo supplies the start-to-end direction and the
    /// frame vectors used by the passes.
    /// </summary>
    protected TotalFrame frame;

    /// <summary>
    /// Settings object that drives every pass: which members to cut, insert locations, offsets,
    /// side mode and the connection rules.
    /// </summary>
    private VerticalHolesInfo _vertHoleSettings;

    /// <summary>
    /// InsertHole appends one record per created instance and CreateUpdateHolesInner walks the list
    /// afterward; the class never creates the list itself, so it has to be assigned through Holes
    /// before any pass runs.
    /// </summary>
    private List<VerticalHoleInstance> holes;

    /// <summary>
    /// Frame start-to-end direction from CommonWallFrameInfo; used as the default left/right axis
    /// in IsValidInsertPoint, in slope tests and in the rotation rules.
    /// </summary>
    protected XYZ FrameStartToEndDirection;

    /// <summary>
    /// Document taken from the frame host in the constructor; InsertHole, the regenerations and
    /// IsValidInsertPoint use it.
    /// </summary>
    protected Document doc;

    /// <summary>
    /// Support beam of the most recent CalculateInsertPoint call. It is cleared at the start of
    /// every call and set only when the left/right path passes all of its checks, so
    /// AddToCreatedDictionary links the detail to a support beam only in those cases.
    /// </summary>
    protected VirtualBeam verticalBeamTEMP;

    /// <summary>
    /// When true, CalculateInsertPoint skips the wood-tool face-plane check, and
    /// IsBeamLcIntersectingFaceFlane may still accept a support whose projection misses the face.
    /// </summary>
    private bool IsHoles;

    /// <summary>
    /// Datum plane of the frame; insert points are shifted with OffsetPointOnLayerSurface and
    /// snapped with PushPointsOnPlane so they stay on the layer surface.
    /// </summary>
    protected FrameDatumPlane datumPlane;

    /// <summary>
    /// Frame host; its Document becomes doc, and its UniqueId is stored on every created instance
    /// through StudInfo.PersistOn.
    /// </summary>
    private FramingHost _frameHost;

    /// <summary>
    /// Passed to IsAnythingToCut so the settings can decide differently when the run comes from a
    /// separate add-details command.
    /// </summary>
    private bool _isRunningFromSeparateAddDetailsCommand;

    /// <summary>
    /// Default search direction for PickFaceForInsert and the up vector for Rotate90. The
    /// constructor never reassigns it, so unlike FrameBottomToTopDirection below it stays the
    /// global Z axis.
    /// </summary>
    protected XYZ frameBottomToTopDirection = XYZ.BasisZ;

    /// <summary>
    /// Direction the created details must face. It starts as the datum plane normal and is reversed
    /// for BRACE_WALL hosts; it also sets the edge push direction in CalculateInsertPoint.
    /// </summary>
    protected XYZ FacingOfDetailsMustPointTo = XYZ.Zero;

    /// <summary>
    /// Bottom-to-top direction of the datum plane, set in the constructor; IsValidForTopBottomCut
    /// uses it to build the plane in which arc plates are tested for slope.
    /// </summary>
    protected XYZ FrameBottomToTopDirection = XYZ.Zero;

    /// <summary>
    /// Assigning settings also runs OffsetFromTypeUtils.FixOpenClosed on the same object, so every
    /// later read sees the values after that normalisation.
    /// </summary>
    public VerticalHolesInfo VertHoleSettings
    {
        get
        {
            return _vertHoleSettings;
        }
        set
        {
            _vertHoleSettings = value;
            OffsetFromTypeUtils.FixOpenClosed(_vertHoleSettings);
        }
    }

    public List<VerticalHoleInstance> Holes
    {
        get
        {
            return holes;
        }
        set
        {
            holes = value;
        }
    }

    /// <summary>
    /// Host beam mapped to the details placed on it. AddToCreatedDictionary matches keys by element
    /// Id, so two Element objects for the same beam share one list; CopyParameters copies from each
    /// key to its list.
    /// </summary>
    protected Dictionary<Element, List<Element>> createdBeamsAndHosts = new Dictionary<Element, List<Element>>();

    /// <summary>
    /// Support (vertical) beam mapped to the details placed against it; it is filled only when
    /// verticalBeamTEMP is set, and its parameters are copied with the Construction group.
    /// </summary>
    protected Dictionary<Element, List<Element>> createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

    private bool useOnlyThenSupportIsCrossedTotalyByHost = true;

    /// <summary>
    /// frameHost must be non-null because doc is read from it. The frame must have
    /// CommonWallFrameInfo because the start-to-end direction is read before the frame field is
    /// even stored.
    /// </summary>
    public DetailsUpdaterBase(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isHoles, bool isRunningFromSeparateAddDetailsCommand)
    {
        _frameHost = frameHost;
        this.datumPlane = datumPlane;
        IsHoles = isHoles;
        doc = frameHost.Document;
        FacingOfDetailsMustPointTo = datumPlane.Normal;
        FrameBottomToTopDirection = datumPlane.BottomToTop;
        FrameStartToEndDirection = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
        // For BRACE_WALL hosts the details face the opposite side of the datum plane, so every
        // later use of this vector (rotation, edge push) is mirrored as well.
        if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.BRACE_WALL)
        {
            FacingOfDetailsMustPointTo = FacingOfDetailsMustPointTo.Negate();
        }

        this.frame = frame;
        _isRunningFromSeparateAddDetailsCommand = isRunningFromSeparateAddDetailsCommand;
    }

    /// <summary>
    /// Copies parameters from each recorded host to its details in group pg, which defaults to
    /// AdskModelProperties. Support-to-detail copies always use GroupTypeId.Construction whatever
    /// pg is. Each key has its own try, so a failure on one host skips only the rest of that host's
    /// list.
    /// </summary>
    protected void CopyParameters(ForgeTypeId pg = null)
    {
        if (pg == null)
        {
            pg = GroupTypeId.AdskModelProperties;
        }

        try
        {
            // First pass: host beam to detail, using the chosen group.
            foreach (KeyValuePair<Element, List<Element>> item in createdBeamsAndHosts)
            {
                try
                {
                    foreach (Element item2 in item.Value)
                    {
                        ParameterCopier.CopyParametersFromConnectsToInsertedElement(item.Key, item2, pg);
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        try
        {
            // Second pass: support beam to detail, with the group fixed to Construction.
            foreach (KeyValuePair<Element, List<Element>> item3 in createdBeamsAndVertical)
            {
                try
                {
                    foreach (Element item4 in item3.Value)
                    {
                        ParameterCopier.CopyParametersFromConnectsToInsertedElement(item3.Key, item4, GroupTypeId.Construction);
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Runs every cut pass for one layer profile, then visits every recorded hole. It returns early
    /// when nothing is set to cut or when the user has cancelled the progress bar after the symbol
    /// lookup.
    /// </summary>
    protected void CreateUpdateHolesInner(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater)
    {
        try
        {
            bool firstLeft = false;
            if (VertHoleSettings.IsAnythingToCut(_isRunningFromSeparateAddDetailsCommand))
            {
                // The detail family symbol depends on the current layer width, so profiles of
                // different widths can get different symbols.
                FamilySymbol framingSymbol = VertHoleSettings.GetFramingSymbol(doc, wallsProfile.GetCurrentLayerWidth());
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }

                // Every crossing option is enabled and the model is built with cutOpenings,
                // addAllHor, isHoles and addSegmentedByHostStuds all true, so the calculated
                // profile holds crossings for studs, cripples and every horizontal member the
                // passes may need.
                NoggingInfo settings = new NoggingInfo();
                settings.CrossDiagonalCrippleStuds = true;
                settings.CrossTopBottomToStud = true;
                settings.CrossVerticalCrippleStuds = true;
                bool addAllHor = true;
                bool isSecond = true;
                FrameAsCurveModel fr = new FrameAsCurveModel(settings, doc, frame, wallsProfile.ProfilePlane, framingUpdater._frameManager, framingUpdater, NoggingBridgingMode.Short, cutOpenings: true, addAllHor, isNoggingBasedInsertion: false, isHoles: true, addSegmentedByHostStuds: true, null, null, null, null);
                CalculatedOuterProfile calculated = fr.GetCalculated(isSecond, isHoles: true);
                // vecOfLeft is the frame start-to-end direction; every pass receives it as its
                // left/right axis.
                XYZ vecOfLeft = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                try
                {
                    try
                    {
                        // FromLeftAndRight is not handled by the passes themselves. It is turned
                        // into a FromLeft run followed by a FromRight run, and the finally block
                        // puts the setting back.
                        if (VertHoleSettings.OffsetFrom == OffsetFromType.FromLeftAndRight)
                        {
                            VertHoleSettings.OffsetFrom = OffsetFromType.FromLeft;
                            firstLeft = true;
                        }

                        // The left-side pass has its own catch, so a failure there does not stop
                        // the right-side pass.
                        try
                        {
                            // Fixed pass order: top, top cover, bottom, bottom pad, nogging,
                            // additional horizontals, sill, then headers twice with HeaderStud and
                            // TopSupportHeaderStud.
                            CutTop(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutTopCover(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutBottom(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutBottomPad(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutNogging(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutHorAdditional(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutSill(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutHeader(doc, frame, framingSymbol, calculated, vecOfLeft, StudType.HeaderStud);
                            CutHeader(doc, frame, framingSymbol, calculated, vecOfLeft, StudType.TopSupportHeaderStud);
                        }
                        catch
                        {
                        }

                        // Second run of the same passes with FromRight; it happens only when the
                        // mode was split above.
                        if (firstLeft)
                        {
                            VertHoleSettings.OffsetFrom = OffsetFromType.FromRight;
                            CutTop(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutTopCover(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutBottom(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutBottomPad(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutNogging(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutHorAdditional(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutSill(doc, frame, framingSymbol, calculated, vecOfLeft);
                            CutHeader(doc, frame, framingSymbol, calculated, vecOfLeft, StudType.HeaderStud);
                            CutHeader(doc, frame, framingSymbol, calculated, vecOfLeft, StudType.TopSupportHeaderStud);
                        }
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    // Restores FromLeftAndRight even when a pass throws, so the shared settings
                    // object is not left in the single-side mode for later profiles.
                    if (firstLeft)
                    {
                        VertHoleSettings.OffsetFrom = OffsetFromType.FromLeftAndRight;
                    }
                }

                // For each recorded hole, the first beam of its created segment is handed to
                // CutHole together with the host segment beam; holes whose segment yields no beam
                // are skipped.
                foreach (VerticalHoleInstance hole in Holes)
                {
                    try
                    {
                        FamilyInstance bm = hole.CreatedSegment.GetAllBeams(doc).FirstOrDefault();
                        if (bm != null)
                        {
                            try
                            {
                                CutHole(doc, hole.HostSegment.SegmentBeam, bm);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the insert point on the host for one crossing, or null when the crossing must be
    /// skipped. It also sets boundary and verticalBeamTEMP as side effects, and may replace
    /// faceForInsert. For left/right modes the point starts on a face of the support beam. For
    /// centre mode it is the midpoint between this crossing and the next one. The point is then
    /// shifted by the offset, pushed to an edge if needed, and moved for top justification.
    /// </summary>
    protected XYZ CalculateInsertPoint(TotalFrame totalWallFrame, XYZ frameStartToEndDir, List<Tuple<XYZ, CurveAndVerticalSegment>> topSeg, Tuple<XYZ, CurveAndVerticalSegment> intersect, int nextToIndex, FamilyInstance hostBeam, Document doc, InsertLocation insertLocation, ref FaceAndTransfom faceForInsert, VirtualBeam supportBeam, out TwoBoundingPlanesOfElement boundary, OffsetFromType offsetTypeLeftRightOrCenter, XYZ faceSearchDirection, StudType hostStudType = StudType.INVALID)
    {
        // Both outputs are cleared first, so an early null return leaves no support beam from an
        // earlier crossing for AddToCreatedDictionary to pick up.
        boundary = null;
        verticalBeamTEMP = null;
        try
        {
            // The parameter is the side already resolved by GetNextIndex, so open/closed-face
            // settings arrive here as FromLeft or FromRight; the centre test further down reads
            // the raw setting instead.
            bool isNotCenter = offsetTypeLeftRightOrCenter != OffsetFromType.FromCenter;
            XYZ intersectionPoint = intersect.Item1;
            XYZ insertPoint;
            if (isNotCenter)
            {
                if (supportBeam != null)
                {
                    // The support's two faces of interest are the ones whose normals are its
                    // facing orientation and the reverse of it, i.e. the two sides of the stud
                    // across the frame.
                    XYZ facingOrientation = FaceUtils.GetFacingOrientation(supportBeam.Beam);
                    XYZ facing_neagted = facingOrientation.Negate();
                    FaceAndTransfom pickedFace0 = null;
                    FaceAndTransfom pickedFace1 = null;
                    XYZ Origin0 = null;
                    XYZ Normal0 = null;
                    XYZ Origin1 = null;
                    XYZ Normal1 = null;
                    List<FaceAndTransfom> facesByFacing = new List<FaceAndTransfom>();
                    List<FaceAndTransfom> facesByFacingNegated = new List<FaceAndTransfom>();
                    bool connectedToTheEndOfAnotherAxis = false;
                    try
                    {
                        // Nested mode searches the planar faces of all sub-components of the
                        // support and keeps those that the host location curve actually crosses.
                        if (VertHoleSettings.UseNestedElements)
                        {
                            List<Element> nestableElements = new List<Element>();
                            supportBeam.Beam.GetAllSubcomonents(ref nestableElements);
                            Options opt = new Options
                            {
                                ComputeReferences = true
                            };
                            if (nestableElements.Any())
                            {
                                Curve cv = hostBeam.GetLocationCurveCurveAsCopy();
                                List<FaceAndTransfom> allNestedPlannarFaces = nestableElements.SelectMany((Element nestedElement) => nestedElement.GetFacesAll(opt)).Where((FaceAndTransfom faceAndTransfom) => faceAndTransfom.Face is PlanarFace).ToList();
                                GetIntersectedFaces(allNestedPlannarFaces, facingOrientation, facing_neagted, cv, out facesByFacing, out facesByFacingNegated, doc);
                                // When the host curve misses every nested face and the nested rule
                                // allows it, the search is repeated with the curve moved 1.0 along
                                // faceSearchDirection and then 1.0 against it.
                                if (!facesByFacing.Any() && !facesByFacingNegated.Any() && SupportStudIsNestedAllowDetailsOnAllPlatesNotOnlyWhicIntersectsNested(hostStudType))
                                {
                                    Curve cvtm = cv.CreateTransformed(Transform.CreateTranslation(faceSearchDirection * 1.0));
                                    GetIntersectedFaces(allNestedPlannarFaces, facingOrientation, facing_neagted, cvtm, out facesByFacing, out facesByFacingNegated, doc);
                                    if (!facesByFacing.Any() && !facesByFacingNegated.Any())
                                    {
                                        cvtm = cv.CreateTransformed(Transform.CreateTranslation(faceSearchDirection.Negate() * 1.0));
                                        GetIntersectedFaces(allNestedPlannarFaces, facingOrientation, facing_neagted, cvtm, out facesByFacing, out facesByFacingNegated, doc);
                                    }
                                }
                            }

                            List<Line> axLines;
                            // When no face was found and the support has visible lines whose
                            // graphics style name contains "Axis", the support is treated as
                            // joined to the end of another axis, and the location-line branch
                            // below is used instead of returning null.
                            if (!facesByFacing.Any() && !facesByFacingNegated.Any() && (axLines = LineUtils.GetLinesAll(supportBeam.Beam, includeNotVisible: false).Where((Line l) => l.GraphicsStyleId != ElementId.InvalidElementId).Where((Line x) => doc.GetElement(x.GraphicsStyleId)?.Name.Contains("Axis") ?? false)
                                .ToList()).Any())
                            {
                                connectedToTheEndOfAnotherAxis = true;
                            }
                        }
                        else
                        {
                            Transform comp = null;
                            List<Face> allFaces = supportBeam.Beam.GetFacesAll(out comp);
                            // FindPlannarFacesByDirection takes the direction by ref and converts
                            // it into the instance's local coordinates when comp is non-null, so
                            // after these two calls facingOrientation and facing_neagted may no
                            // longer be in model coordinates.
                            List<PlanarFace> facingPlannarFaces = FindPlannarFacesByDirection(doc, ref facingOrientation, comp, allFaces, useNegatedVector: false);
                            List<PlanarFace> facing_negPlannarFaces = FindPlannarFacesByDirection(doc, ref facing_neagted, comp, allFaces, useNegatedVector: false);
                            // Faces are sorted by area in ascending order, so Last() below picks
                            // the largest face on each side.
                            facesByFacing = (from x in facingPlannarFaces.OrderBy((PlanarFace x) => x.Area)
                                select new FaceAndTransfom(x, comp)).ToList();
                            facesByFacingNegated = (from x in facing_negPlannarFaces.OrderBy((PlanarFace x) => x.Area)
                                select new FaceAndTransfom(x, comp)).ToList();
                        }

                        // With faces on both sides a boundary is built from the two largest faces.
                        // With only one side the boundary stays null. With neither side, and no
                        // axis fallback, the crossing is dropped.
                        if (facesByFacing.Any() && facesByFacingNegated.Any())
                        {
                            pickedFace0 = facesByFacing.Last();
                            pickedFace1 = facesByFacingNegated.Last();
                            GetFaceNormalAndOriginInModelCoordinates(pickedFace0.T, pickedFace0.Face as PlanarFace, out Normal0, out Origin0);
                            GetFaceNormalAndOriginInModelCoordinates(pickedFace1.T, pickedFace1.Face as PlanarFace, out Normal1, out Origin1);
                            boundary = new TwoBoundingPlanesOfElement(new PlannarFaceData(Normal0, Origin0), new PlannarFaceData(Normal1, Origin1));
                        }
                        else if (facesByFacing.Any())
                        {
                            // Only the facing side was found: Normal0/Origin0 are set and the
                            // branches below that need pickedFace0 can run.
                            pickedFace0 = facesByFacing.Last();
                            GetFaceNormalAndOriginInModelCoordinates(pickedFace0.T, pickedFace0.Face as PlanarFace, out Normal0, out Origin0);
                        }
                        else if (facesByFacingNegated.Any())
                        {
                            // Only the negated side was found. pickedFace0 stays null, so unless
                            // the location-line mode applies, intersectionPoint keeps the raw
                            // crossing point from intersect.
                            pickedFace1 = facesByFacingNegated.Last();
                            GetFaceNormalAndOriginInModelCoordinates(pickedFace1.T, pickedFace1.Face as PlanarFace, out Normal1, out Origin1);
                        }
                        else if (!connectedToTheEndOfAnotherAxis)
                        {
                            return null;
                        }
                    }
                    catch
                    {
                    }

                    // Location-line mode ignores faces: the point is where the host location curve
                    // meets the plane through the support's start point whose normal is the frame
                    // direction.
                    if (VertHoleSettings.OffsetFromLocationLine || connectedToTheEndOfAnotherAxis)
                    {
                        intersectionPoint = GetIntersectionPointOnFaceByLine(hostBeam, frameStartToEndDir, supportBeam.GetStartPoint());
                    }
                    else if (pickedFace0 != null)
                    {
                        // Web-face mode puts the point on the support face that lies on the offset
                        // side. With FromLeft the chosen face normal ends up pointing against
                        // frameStartToEndDir, and with FromRight along it. For example, when
                        // Normal0 points along the frame and the mode is FromLeft, the largest
                        // opposite face is used instead.
                        if (VertHoleSettings.ConnectToWebFaces)
                        {
                            if (Normal0.IsVectorPointingToSide(frameStartToEndDir))
                            {
                                if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                                {
                                    pickedFace0 = facesByFacingNegated.Last();
                                    GetFaceNormalAndOriginInModelCoordinates(pickedFace0.T, pickedFace0.Face as PlanarFace, out var normalOfFace2, out var originOfFace2);
                                    intersectionPoint = GetIntersectionPointOnFace(hostBeam, normalOfFace2, originOfFace2);
                                }
                                else
                                {
                                    intersectionPoint = GetIntersectionPointOnFace(hostBeam, Normal0, Origin0);
                                }
                            }
                            else if (offsetTypeLeftRightOrCenter == OffsetFromType.FromRight)
                            {
                                pickedFace0 = facesByFacingNegated.Last();
                                GetFaceNormalAndOriginInModelCoordinates(pickedFace0.T, pickedFace0.Face as PlanarFace, out var normalOfFace3, out var originOfFace3);
                                intersectionPoint = GetIntersectionPointOnFace(hostBeam, normalOfFace3, originOfFace3);
                            }
                            else
                            {
                                intersectionPoint = GetIntersectionPointOnFace(hostBeam, Normal0, Origin0);
                            }
                        }
                        else
                        {
                            // Without web faces the point starts on face 0 and is moved across the
                            // support by its width B when face 0 is on the wrong side. For a
                            // non-perpendicular support B is divided by cos(minAngle): for example
                            // B 0.15 and minAngle 1.0472 rad give cos 0.5 and a shift of 0.3.
                            XYZ ip2 = GetIntersectionPointOnFace(hostBeam, Normal0, Origin0);
                            double minAngle = supportBeam.GetVectorOfLocationCurve().GetMinAngle(FrameStartToEndDirection);
                            if (Normal0.IsVectorPointingToSide(frameStartToEndDir))
                            {
                                if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                                {
                                    if (minAngle.IsAnglePerpendicular())
                                    {
                                        intersectionPoint = datumPlane.OffsetPointOnLayerSurface(ip2, frameStartToEndDir.Negate(), supportBeam.GetB());
                                    }
                                    else
                                    {
                                        intersectionPoint = datumPlane.OffsetPointOnLayerSurface(ip2, frameStartToEndDir.Negate(), supportBeam.GetB() / Math.Cos(minAngle));
                                    }
                                }
                                else
                                {
                                    intersectionPoint = ip2;
                                }
                            }
                            else if (offsetTypeLeftRightOrCenter == OffsetFromType.FromRight)
                            {
                                if (minAngle.IsAnglePerpendicular())
                                {
                                    intersectionPoint = datumPlane.OffsetPointOnLayerSurface(ip2, frameStartToEndDir, supportBeam.GetB());
                                }
                                else
                                {
                                    intersectionPoint = datumPlane.OffsetPointOnLayerSurface(ip2, frameStartToEndDir, supportBeam.GetB() / Math.Cos(minAngle));
                                }
                            }
                            else
                            {
                                intersectionPoint = ip2;
                            }
                        }
                    }
                }

                try
                {
                    // For the wood tool, unless IsHoles is set, the support/host connection rules
                    // in IsBeamLcIntersectingFaceFlane must pass; otherwise the crossing is
                    // dropped.
                    if (!IsHoles && GLOBAL_STATE.IsWoodTool() && !IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, intersectionPoint, insertLocation, hostStudType))
                    {
                        return null;
                    }
                }
                catch
                {
                }

                // Set only after every left/right check passed, so AddToCreatedDictionary links
                // the detail to this support only in that case.
                verticalBeamTEMP = supportBeam;
            }

            // Applies the configured offset along the frame direction, or against it for FromLeft.
            // For example, an intersection 10 along the frame with Offset 0.5 gives 10.5 for
            // FromRight and 9.5 for FromLeft.
            insertPoint = datumPlane.OffsetPointOnLayerSurface(intersectionPoint, frameStartToEndDir, VertHoleSettings.Offset);
            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
            {
                insertPoint = datumPlane.OffsetPointOnLayerSurface(intersectionPoint, frameStartToEndDir.Negate(), VertHoleSettings.Offset);
            }

            // Centre mode reads the setting directly. It replaces the offset point with the
            // midpoint to the next crossing, and for the wood tool it first drops crossings whose
            // left or right support does not reach the insert face plane.
            if (VertHoleSettings.OffsetFrom == OffsetFromType.FromCenter)
            {
                try
                {
                    FamilyInstance leftBeam = GetVerticalBeam(frameStartToEndDir, intersect, doc);
                    if (nextToIndex < topSeg.Count)
                    {
                        FamilyInstance rightBeam = GetVerticalBeam(frameStartToEndDir, topSeg[nextToIndex], doc);
                        if (!IsHoles && GLOBAL_STATE.IsWoodTool())
                        {
                            PlanarFace pl = faceForInsert.Face as PlanarFace;
                            XYZ nm = DetailsUpdaterUtils.GetNormal(pl, faceForInsert.T);
                            XYZ org = pl.Origin;
                            if (faceForInsert.T != null)
                            {
                                org = faceForInsert.T.OfPoint(org);
                            }

                            Curve lcl = leftBeam.GetLocationCurveCurveAsCopy();
                            XYZ prjPln = GetIntersectionPointOnFaceByLine(nm, org, lcl);
                            // Returns null when the vectors from both ends of the left support
                            // curve to its hit on the face plane compare equal; the right support
                            // gets the same test below.
                            if (prjPln != null && lcl.GetEndPoint(0).GetVector(prjPln).IsAlmostEqualTo(lcl.GetEndPoint(1).GetVector(prjPln)))
                            {
                                return null;
                            }

                            Curve lcr = rightBeam.GetLocationCurveCurveAsCopy();
                            XYZ prjPlnr = GetIntersectionPointOnFaceByLine(nm, org, lcr);
                            if (prjPlnr != null && lcr.GetEndPoint(0).GetVector(prjPlnr).IsAlmostEqualTo(lcr.GetEndPoint(1).GetVector(prjPlnr)))
                            {
                                return null;
                            }
                        }
                    }
                }
                catch
                {
                }

                // For the last crossing in centre mode GetNextIndex returns -1, which passes this
                // check. The indexing then throws and the outer catch returns null, so no centre
                // detail is placed after the last crossing. Example: crossings at 10 and 12 along
                // the frame give an insert point at 11.
                if (nextToIndex < topSeg.Count)
                {
                    insertPoint = datumPlane.PushPointsOnPlane(intersect.Item1.GetMiddlePoint(topSeg[nextToIndex].Item1));
                }
                else
                {
                    return null;
                }
            }

            XYZ pushToEdgeVec = null;
            // Edge locations push the point from the member's centre to the requested edge, by
            // half B when the host faces along the push vector and by half H otherwise. Front
            // edges use FacingOfDetailsMustPointTo and other edges use its reverse.
            if (insertLocation.IsLocationOnEdge())
            {
                pushToEdgeVec = FacingOfDetailsMustPointTo.Negate();
                if (insertLocation.IsLocationOnFrontEdge())
                {
                    pushToEdgeVec = pushToEdgeVec.Negate();
                }

                if (hostBeam.GetFacingOrientation().IsVectorsEqualAnySide(pushToEdgeVec))
                {
                    insertPoint = datumPlane.OffsetPointOnLayerSurface(insertPoint, pushToEdgeVec, hostBeam.GetB() / 2.0);
                }
                else
                {
                    insertPoint = datumPlane.OffsetPointOnLayerSurface(insertPoint, pushToEdgeVec, hostBeam.GetH() / 2.0);
                }
            }

            // Top justification shift first, then the face is re-picked at the final point,
            // because an edge point may sit on a different face than the one chosen before.
            insertPoint = MoveInsertPointIfTopJustigication(hostBeam, supportBeam, insertPoint);
            IfOnEdgeRecalculateFace(doc, insertLocation, ref faceForInsert, hostBeam, insertPoint, faceSearchDirection, pushToEdgeVec);
            return insertPoint;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// TopCover and BottomPad hosts always allow details on every plate; the other stud types
    /// follow the AddDetailsOnAllPlatesIfStudsAreNested setting.
    /// </summary>
    private bool SupportStudIsNestedAllowDetailsOnAllPlatesNotOnlyWhicIntersectsNested(StudType hostStudType)
    {
        if (hostStudType != StudType.TopCover && hostStudType != StudType.BottomPad)
        {
            return VertHoleSettings.AddDetailsOnAllPlatesIfStudsAreNested;
        }

        return true;
    }

    /// <summary>
    /// Keeps nested faces whose normal equals the search direction or its reverse and which the
    /// line crosses. The line is moved into each face's local space through the inverse of that
    /// face's transform before the intersection test, because the face geometry is stored in that
    /// space.
    /// </summary>
    private static void GetIntersectedFaces(List<FaceAndTransfom> allNestedPlannarFaces, XYZ searchDirection, XYZ facingNeagted, Curve lcLine, out List<FaceAndTransfom> facesByFacing, out List<FaceAndTransfom> facesByFacingNegated, Document doc)
    {
        List<FaceAndTransfom> facingsLocal = allNestedPlannarFaces.FindAll((FaceAndTransfom faceAndTransfom) =>
            faceAndTransfom.GetNormal().IsVectorsEqual(searchDirection)).ToList();
        List<FaceAndTransfom> facing_negatedLocal = allNestedPlannarFaces.FindAll((FaceAndTransfom faceAndTransfom) =>
            faceAndTransfom.GetNormal().IsVectorsEqual(facingNeagted)).ToList();
        facingsLocal = facingsLocal.FindAll((FaceAndTransfom faceAndTransfom) =>
            lcLine.CreateTransformed(faceAndTransfom.T.Inverse).FindIntersectionMethod(faceAndTransfom.Face)?.Any() ?? false);
        facing_negatedLocal = facing_negatedLocal.FindAll((FaceAndTransfom faceAndTransfom) =>
            lcLine.CreateTransformed(faceAndTransfom.T.Inverse).FindIntersectionMethod(faceAndTransfom.Face)?.Any() ?? false);
        facesByFacing = facingsLocal;
        facesByFacingNegated = facing_negatedLocal;
    }

    /// <summary>
    /// For edge locations, re-picks the host face along faceSearchDirection through the final
    /// insert point. The point is first nudged 0.001 back against the push vector so the line
    /// starts just inside the member. The largest crossed face wins; when none is found,
    /// faceForInsert is left unchanged.
    /// </summary>
    protected static void IfOnEdgeRecalculateFace(Document doc, InsertLocation insertLocation, ref FaceAndTransfom faceForInsert, FamilyInstance hostBeam, XYZ insertPoint, XYZ faceSearchDirection, XYZ pushToEdgeVec)
    {
        try
        {
            if (insertLocation.IsLocationOnEdge() && insertPoint != null)
            {
                List<Face> faces = hostBeam.GetFacesAll(out var comp);
                XYZ sdr = faceSearchDirection;
                List<PlanarFace> facingsdr = FindPlannarFacesByDirection(doc, ref sdr, comp, faces, useNegatedVector: false);
                List<Tuple<Face, XYZ>> intersectingFaces = IntersectionUtils.GetIntersectingFaces(LineUtils.NewLineUnbound(insertPoint + pushToEdgeVec.Negate() * 0.001, sdr),
                    facingsdr.Cast<Face>().ToList());
                Tuple<Face, XYZ> biggestFace = intersectingFaces.OrderBy((Tuple<Face, XYZ> x) => x.Item1.Area).LastOrDefault();
                if (biggestFace != null)
                {
                    faceForInsert = new FaceAndTransfom(biggestFace.Item1 as PlanarFace, comp);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Under top justification, moves the point against the datum normal by half a height. The
    /// support's height is used only for details on studs with a support beam; all other cases use
    /// the host's height, so for example H 0.2 gives a 0.1 shift.
    /// </summary>
    public XYZ MoveInsertPointIfTopJustigication(FamilyInstance hostBeam, VirtualBeam supportBeam, XYZ insertPoint, bool detailsOnStud = false)
    {
        if (HostObjectProfileInLayer.IS_TOP_JUSTIFICATION)
        {
            XYZ up2 = datumPlane.Normal.Negate();
            if (detailsOnStud)
            {
                if (supportBeam == null)
                {
                    insertPoint += up2 * (hostBeam.GetH() / 2.0);
                }
                else
                {
                    insertPoint += up2 * (supportBeam.GetH() / 2.0);
                }
            }
            else
            {
                insertPoint += up2 * (hostBeam.GetH() / 2.0);
            }
        }

        return insertPoint;
    }

    /// <summary>
    /// Decides whether the support/host joint allows a detail on this face. It returns true right
    /// away for TopCover and BottomPad hosts, and also returns true when any step throws. Otherwise
    /// the joint must pass the end-contact tests, and at least one enabled joint mode (crossed
    /// totally, joist crossing, L connection) must hold.
    /// </summary>
    public bool IsBeamLcIntersectingFaceFlane(VirtualBeam supportBeam, FaceAndTransfom faceForInsert, FamilyInstance hostBeam, TwoBoundingPlanesOfElement boundary, XYZ insertPoint, InsertLocation insertLocation, StudType hostStudType = StudType.INVALID)
    {
        try
        {
            if (hostStudType == StudType.TopCover || hostStudType == StudType.BottomPad)
            {
                return true;
            }

            bool connect = true;
            PlanarFace pl = faceForInsert.Face as PlanarFace;
            XYZ nm = DetailsUpdaterUtils.GetNormal(pl, faceForInsert.T);
            XYZ org = pl.Origin;
            if (faceForInsert.T != null)
            {
                org = faceForInsert.T.OfPoint(org);
            }

            Curve lcHost = hostBeam.GetLocationCurveCurveAsCopy();
            XYZ t5 = lcHost.GetEndPoint(0);
            XYZ t6 = lcHost.GetEndPoint(1);
            Curve lcSuport = supportBeam.LocationCurve;
            XYZ y0 = lcSuport.GetEndPoint(0);
            XYZ y1 = lcSuport.GetEndPoint(1);
            // The support curve is projected onto the face plane. When the vectors from both
            // support ends to that hit compare equal, the connection is refused, unless IsHoles is
            // set and the nested rule allows all plates.
            XYZ prj = GetIntersectionPointOnFaceByLine(nm, org, lcSuport);
            if (prj != null && y0.GetVector(prj).IsAlmostEqualTo(y1.GetVector(prj)))
            {
                connect = false;
                if (IsHoles && SupportStudIsNestedAllowDetailsOnAllPlatesNotOnlyWhicIntersectsNested(hostStudType))
                {
                    connect = true;
                }
            }

            // A support end lying on the host curve marks an end joint. dirB runs from the
            // touching end toward the free end, and the detail connects only when the face normal
            // points to that side, e.g. a stud rising from a plate connects on the plate's upward
            // face.
            bool p0oncur = lcHost.IsPointOnCurve(y0);
            bool p1oncur = lcHost.IsPointOnCurve(y1);
            bool p0p1 = p0oncur || p1oncur;
            if (p0p1)
            {
                XYZ dirB = null;
                dirB = ((!p0oncur) ? y1.GetVector(y0) : y0.GetVector(y1));
                if (nm.IsVectorPointingToSide(dirB))
                {
                    connect = true;
                }
                else
                {
                    connect = false;
                }

                // Details on studs with AllowBothSidesOfConnection accept either side of an end
                // joint.
                if (VertHoleSettings.StudsType == StudType.DetailsOnStud && VertHoleSettings.AllowBothSidesOfConnection)
                {
                    connect = true;
                }

                // A refused end joint is still accepted for side faces perpendicular to the
                // support, for bottom locations on undefined or header hosts, and for top
                // locations on top, sill and top-support-header hosts.
                if (!connect)
                {
                    if (insertLocation.IsLocationOnSideFaces() && nm.IsVectorsPerpendicular(dirB))
                    {
                        connect = true;
                    }

                    if ((hostStudType == StudType.INVALID || hostStudType == StudType.HeaderStud) && insertLocation.IsLocationBottom())
                    {
                        connect = true;
                    }

                    switch (hostStudType)
                    {
                        case StudType.TopStud:
                        case StudType.SillStud:
                        case StudType.TopSupportHeaderStud:
                            if (insertLocation.IsLocationTop())
                            {
                                connect = true;
                            }
                            break;
                    }
                }
            }

            // A host end lying on the support curve is the reverse joint. dirT runs from that host
            // end into the host, and the boundary side whose normal points against dirT is tested
            // below.
            bool p0c = lcSuport.IsPointOnCurve(t5);
            bool p1c = lcSuport.IsPointOnCurve(t6);
            bool p5p6 = p0c || p1c;
            if (p5p6)
            {
                XYZ dirT = null;
                if (p0c)
                {
                    dirT = t5.GetVector(t6);
                }
                else
                {
                    dirT = t6.GetVector(t5);
                }

                if (boundary != null)
                {
                    try
                    {
                        PlannarFaceData dd = null;
                        if (dirT.DotProduct(boundary.Side1.Normal) < 0.0)
                        {
                            dd = boundary.Side1;
                        }
                        else
                        {
                            dd = boundary.Side2;
                        }

                        // A ±10 line along dirT through the insert point is cut with that side
                        // plane. If the hit is not behind the point along dirT, and that host end
                        // is not lengthened, the connection is refused.
                        Line cd = LineUtils.NewLineBound(insertPoint + dirT.Negate() * 10.0, insertPoint + dirT * 10.0);
                        XYZ iplnmn = GetIntersectionPointOnFaceByLine(dd.Normal, dd.Origin, cd);
                        if (iplnmn != null && !iplnmn.GetVector(insertPoint).IsAlmostEqualTo(dirT) && !BeamCreator.IsBeamEndLengthenedToExtend(hostBeam, p0c ? 0 : 1))
                        {
                            connect = false;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if (!connect)
            {
                return false;
            }

            // The joint modes are tried in order: support crossed totally by the host, joist
            // crossing the host, then L connection when both end tests fired. Each mode counts
            // only when its geometry test passes and its setting is on, and at least one must
            // count.
            bool canAddDueToAxisModeling = false;
            if (AllowUseOnlyThenSupportIsCrossedTotalyByHost(frame, supportBeam, lcHost, t5, t6, y0))
            {
                canAddDueToAxisModeling = VertHoleSettings.UseOnlyThenSupportIsCrossedTotalyByHost;
            }

            if (!canAddDueToAxisModeling && AllowUseOnlyThenJoistIsCrossingHost(frame, hostBeam, lcSuport, y0, y1, t5))
            {
                canAddDueToAxisModeling = VertHoleSettings.UseOnlyThenJoistIsCrossingHost;
            }

            if (!canAddDueToAxisModeling && p5p6 & p0p1)
            {
                canAddDueToAxisModeling = VertHoleSettings.UseOnlyThenLConnection;
            }

            if (!canAddDueToAxisModeling)
            {
                return false;
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// True when the host crosses the support far enough from both host ends. The distance from the
    /// crossing to the nearer host end must exceed half the support width, minus 0.003 when joins
    /// on element bounds count as crossing and plus 0.003 otherwise. Example: B 0.15 gives 0.072 or
    /// 0.078, so a distance of 0.075 passes only in the first case.
    /// </summary>
    private static bool AllowUseOnlyThenSupportIsCrossedTotalyByHost(TotalFrame totalWallFrame, VirtualBeam supportBeam, Curve hostBeamLc, XYZ hostStart, XYZ hostEnd, XYZ supportStart)
    {
        double dist = GetDistanceFromIntersection(supportBeam, hostBeamLc, hostStart, hostEnd, supportStart);
        double supB = supportBeam.GetB() * 0.5;
        if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.ConsiderJoinsInOnElementBoundsAsCrossing)
        {
            supB -= 0.003;
        }
        else
        {
            supB += 0.003;
        }

        if (dist <= supB)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Distance from the host curve's crossing with the plane through the support start (normal to
    /// the support facing) to the nearer host end; a missing crossing counts as 0.
    /// </summary>
    private static double GetDistanceFromIntersection(VirtualBeam supportBeam, Curve hostBeamLc, XYZ hostStart, XYZ hostEnd, XYZ supportStart)
    {
        XYZ int1 = GetIntersectionPointOnFaceByLine(supportBeam.GetFacingOrientation(), supportStart, hostBeamLc);
        if (int1 == null)
        {
            return 0.0;
        }

        double int2Dist = int1.DistanceTo(hostStart);
        double int3Dist = int1.DistanceTo(hostEnd);
        return DoubleUtilities.GetMin(int2Dist, int3Dist);
    }

    /// <summary>
    /// Same test with roles swapped: the crossing of the support curve with the host plane must lie
    /// more than a quarter of the host width (±0.003) from the nearer support end. A missing
    /// crossing returns false.
    /// </summary>
    public static bool AllowUseOnlyThenJoistIsCrossingHost(TotalFrame totalWallFrame, FamilyInstance hostBeam, Curve supportBeamLc, XYZ supportStart, XYZ supportEnd, XYZ hostStart)
    {
        XYZ int1 = GetIntersectionPointOnFaceByLine(hostBeam.GetFacingOrientation(), hostStart, supportBeamLc);
        if (int1 == null)
        {
            return false;
        }

        double int2Dist = int1.DistanceTo(supportStart);
        double int3Dist = int1.DistanceTo(supportEnd);
        double min = DoubleUtilities.GetMin(int2Dist, int3Dist);
        double hostDim = hostBeam.GetB() / 4.0;
        if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.ConsiderJoinsInOnElementBoundsAsCrossing)
        {
            hostDim -= 0.003;
        }
        else
        {
            hostDim += 0.003;
        }

        if (min <= hostDim)
        {
            return false;
        }

        return true;
    }

    public static bool AllowUseOnlyThenJoistIsCrossingHost(bool isHostIntersectingSupportWithEnd)
    {
        if (!isHostIntersectingSupportWithEnd)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the face normal and origin in model coordinates; the origin goes through t only when
    /// t is non-null. Both outputs stay null if reading the face throws.
    /// </summary>
    public static void GetFaceNormalAndOriginInModelCoordinates(Transform t, PlanarFace biggestFace, out XYZ normalOfFace, out XYZ originOfFace)
    {
        normalOfFace = null;
        originOfFace = null;
        try
        {
            normalOfFace = DetailsUpdaterUtils.GetNormal(biggestFace, t);
            originOfFace = biggestFace.Origin;
            if (t != null)
            {
                originOfFace = t.OfPoint(originOfFace);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Picks the support beam of a crossing's vertical segment. A single beam is used directly.
    /// Among several, the last one facing along or against the frame direction is used, falling
    /// back to the first when none matches, because Last with a predicate throws and the throw is
    /// caught. No beams gives null.
    /// </summary>
    public static FamilyInstance GetVerticalBeam(XYZ frameStartToEndDir, Tuple<XYZ, CurveAndVerticalSegment> intersect, Document doc)
    {
        XYZ frameStartToEndDirNegated = frameStartToEndDir.Negate();
        List<FamilyInstance> beams = intersect.Item2.Seg.GetAllBeams(doc);
        FamilyInstance verticalBeam = null;
        if (beams.Count == 1)
        {
            verticalBeam = beams[0];
        }

        if (beams.Count > 1)
        {
            try
            {
                verticalBeam = beams.Last((FamilyInstance x) => x.GetFacingOrientation().IsAlmostEqualTo(frameStartToEndDir) || x.GetFacingOrientation().IsAlmostEqualTo(frameStartToEndDirNegated));
            }
            catch
            {
            }
        }

        if (verticalBeam == null && beams.Count > 0)
        {
            verticalBeam = beams[0];
        }

        return verticalBeam;
    }

    /// <summary>
    /// Returns the planar faces whose normal equals searchDirection, plus faces matching its
    /// reverse when useNegatedVector is true. searchDirection is passed by ref and is overwritten
    /// with its local-space version when t is non-null, so callers that reuse the variable see the
    /// converted vector. Any failure returns an empty list.
    /// </summary>
    public static List<PlanarFace> FindPlannarFacesByDirection(Document doc, ref XYZ searchDirection, Transform t, List<Face> allFaces, bool useNegatedVector = true)
    {
        List<PlanarFace> planarFaces = new List<PlanarFace>();
        try
        {
            if (t != null)
            {
                searchDirection = t.Inverse.OfVector(searchDirection);
            }

            XYZ searchDirectionTMP = searchDirection;
            XYZ searchDirectionNegate = searchDirection.Negate();
            if (useNegatedVector)
            {
                planarFaces = (from a in allFaces.Where((Face face) => face is PlanarFace).Select((Face face) => new
                    {
                        face,
                        plannarFace = face as PlanarFace
                    }).Where(a => DetailsUpdaterUtils.GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionTMP) || DetailsUpdaterUtils.GetNormal(a.plannarFace, t, true).IsAlmostEqualTo(searchDirectionNegate))
                    select a.plannarFace).ToList();
                return planarFaces;
            }

            planarFaces = (from a in allFaces.Where((Face face) => face is PlanarFace).Select((Face face) => new
                {
                    face,
                    plannarFace = face as PlanarFace
                }).Where(a => DetailsUpdaterUtils.GetNormal(a.plannarFace, t, false).IsAlmostEqualTo(searchDirectionTMP))
                select a.plannarFace).ToList();
            return planarFaces;
        }
        catch
        {
        }

        return planarFaces;
    }

    /// <summary>
    /// Records a detail under its host and, when verticalBeamTEMP is set, under that support.
    /// Existing keys are found by element Id. With add false the method returns at once, so neither
    /// dictionary changes.
    /// </summary>
    protected void AddToCreatedDictionary(Element detail, FamilyInstance topBeam, bool add = true)
    {
        try
        {
            if (!add)
            {
                return;
            }

            Element existSupportElementKey = null;
            try
            {
                existSupportElementKey = createdBeamsAndHosts.Keys.FirstOrDefault((Element x) => x.Id == topBeam.Id);
            }
            catch
            {
            }

            if (existSupportElementKey != null)
            {
                createdBeamsAndHosts[existSupportElementKey].Add(detail);
            }
            else
            {
                createdBeamsAndHosts.Add(topBeam, new List<Element>
                {
                    detail
                });
            }
        }
        catch
        {
        }

        try
        {
            // verticalBeamTEMP comes from the latest CalculateInsertPoint call, so this must run
            // right after the matching insert-point calculation for the same crossing.
            if (verticalBeamTEMP != null)
            {
                Element existSupportElementKey2 = null;
                try
                {
                    existSupportElementKey2 = createdBeamsAndVertical.Keys.FirstOrDefault((Element x) => x.Id == verticalBeamTEMP.Beam.Id);
                }
                catch
                {
                }

                if (existSupportElementKey2 != null)
                {
                    createdBeamsAndVertical[existSupportElementKey2].Add(detail);
                }
                else
                {
                    createdBeamsAndVertical.Add(verticalBeamTEMP.Beam, new List<Element>
                    {
                        detail
                    });
                }
            }
        }
        catch
        {
        }
    }

    public static void CutHole(Document doc, FamilyInstance topBeam, FamilyInstance newBeam)
    {
    }

    /// <summary>
    /// Places details where vertical segments cross nogging. Each crossing runs the shared
    /// pipeline: face pick, support check, neighbour and side resolution, the min-distance and
    /// opening filters, insert point, distance/length filter, projection, point and joint checks,
    /// then creation. A null insert point stays null through the projection and is rejected by
    /// IsValidInsertPoint.
    /// </summary>
    public virtual void CutNogging(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ vecOfLeft)
    {
        if (VertHoleSettings.CutNogging)
        {
            List<HorizontalFrameSegment> noggingsegs = SegmentsInFameExtensions.GetAllNoggingSegments(totalWallFrame);
            foreach (Tuple<HorizontalFrameSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> horizontalFrameSegment in calculated.GetNoggingsIntersections(noggingsegs))
            {
                if (horizontalFrameSegment.Item2.Count <= 0)
                {
                    continue;
                }

                FamilyInstance topBeam2 = horizontalFrameSegment.Item1.GetAllBeams(doc).FirstOrDefault();
                if (topBeam2 == null)
                {
                    continue;
                }

                for (int i = 0; i < horizontalFrameSegment.Item2.Count; i++)
                {
                    XYZ faceSearchDirection;
                    // The face is picked before the support beam is known, using the crossing
                    // point and the nogging insert location; crossings with no matching face are
                    // skipped.
                    FaceAndTransfom faceForInsert = PickFaceForInsert(topBeam2, VertHoleSettings.NoggingInsertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null, horizontalFrameSegment.Item2[i].Item1, out faceSearchDirection);
                    if (faceForInsert == null)
                    {
                        continue;
                    }

                    try
                    {
                        Tuple<XYZ, CurveAndVerticalSegment> intersect = horizontalFrameSegment.Item2[i];
                        VirtualBeam supportBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, doc));
                        if (!IsSupportStudValid(supportBeam))
                        {
                            continue;
                        }

                        int next = GetNextIndex(i, horizontalFrameSegment.Item2.Count, supportBeam, vecOfLeft, out var offsetTypeLeftRightOrCenter, out var nextindexForAddhor);
                        // nextindexForAddhor is the neighbour on the opposite side, already
                        // clamped into range by GetNextIndex; it is only used for the opening
                        // comparison.
                        if (IsValidMinDistance(intersect.Item1, horizontalFrameSegment.Item2, next, VertHoleSettings) && IsValidCrossOpenings(intersect.Item2, horizontalFrameSegment.Item2[next].Item2, horizontalFrameSegment.Item2[nextindexForAddhor].Item2, VertHoleSettings))
                        {
                            XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, horizontalFrameSegment.Item2, intersect, next, topBeam2, doc, VertHoleSettings.NoggingInsertLocation, ref faceForInsert, supportBeam, out var boundary, offsetTypeLeftRightOrCenter, faceSearchDirection);
                            if (!IsValidDistanceLength(VertHoleSettings, horizontalFrameSegment.Item2, i, offsetTypeLeftRightOrCenter))
                            {
                                continue;
                            }

                            insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, VertHoleSettings.NoggingInsertLocation);
                            if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRightOrCenter, supportBeam, topBeam2, VertHoleSettings.NoggingInsertLocation) && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, topBeam2, boundary, insertPoint, VertHoleSettings.NoggingInsertLocation))
                            {
                                AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, horizontalFrameSegment.Item1.UID, topBeam2, faceForInsert, intersect, insertPoint, vecOfLeft, offsetTypeLeftRightOrCenter, supportBeam, isDetailFromStud: false), topBeam2);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Header pass for one header stud type. It runs only when that type is set to cut and openings
    /// are included. Header beams are filtered with IsValidForTopBottomCut, so sloped or level
    /// headers can be left out by the settings.
    /// </summary>
    public virtual void CutHeader(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ vecOfLeft, StudType headerStudType)
    {
        if (!VertHoleSettings.IsSetToCut(headerStudType) || !VertHoleSettings.IncludeOpenings)
        {
            return;
        }

        InsertLocation headerLocation = VertHoleSettings.GetHeaderInsertLocation(headerStudType);
        // Top and open-face locations are flagged to GetHeaderIntersections, which builds the
        // crossing list for that case.
        bool isTopOrOpenFace = headerLocation == InsertLocation.OpenFace || headerLocation.IsLocationTop();
        foreach (Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>> headerIntersections in calculated.GetHeaderIntersections(totalWallFrame, doc, headerStudType, isTopOrOpenFace, false))
        {
            if (headerIntersections.Item2.Count <= 0)
            {
                continue;
            }

            FamilyInstance topBeam = headerIntersections.Item1;
            if (topBeam == null || !IsValidForTopBottomCut(topBeam, VertHoleSettings))
            {
                continue;
            }

            for (int i = 0; i < headerIntersections.Item2.Count; i++)
            {
                try
                {
                    FaceAndTransfom faceForInsert = PickFaceForInsert(topBeam, headerLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null, headerIntersections.Item2[i].Item1, out var faceSearchDirection);
                    if (faceForInsert == null)
                    {
                        continue;
                    }

                    Tuple<XYZ, CurveAndVerticalSegment> intersect = headerIntersections.Item2[i];
                    VirtualBeam supportBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, doc));
                    int nextto = GetNextIndex(i, headerIntersections.Item2.Count, supportBeam, vecOfLeft, out var offsetTypeLeftRightOrCenter, out var nextindexForAddhor);
                    if (!IsValidMinDistance(intersect.Item1, headerIntersections.Item2, nextto, VertHoleSettings) || !IsValidCrossOpenings(intersect.Item2, headerIntersections.Item2[nextto].Item2, headerIntersections.Item2[nextindexForAddhor].Item2, VertHoleSettings))
                    {
                        continue;
                    }

                    XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, headerIntersections.Item2, intersect, nextto, topBeam, doc, headerLocation, ref faceForInsert, supportBeam, out var boundary, offsetTypeLeftRightOrCenter, faceSearchDirection);
                    if (!IsValidDistanceLength(VertHoleSettings, headerIntersections.Item2, i, offsetTypeLeftRightOrCenter))
                    {
                        continue;
                    }

                    insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, headerLocation);
                    if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRightOrCenter, supportBeam, topBeam, headerLocation) && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, topBeam, boundary, insertPoint, headerLocation))
                    {
                        AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, headerIntersections.Item1.UniqueId, topBeam, faceForInsert, intersect, insertPoint, vecOfLeft, offsetTypeLeftRightOrCenter, supportBeam, isDetailFromStud: false), topBeam);
                    }
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Same pipeline for additional horizontal members, using the AdditionalHorInsertLocation and
    /// the element's own UniqueId as the segment identifier.
    /// </summary>
    public virtual void CutHorAdditional(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ vecOfLeft)
    {
        try
        {
            if (!VertHoleSettings.CutAdditionalHor)
            {
                return;
            }

            foreach (Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>, List<Tuple<XYZ, CurveAndVerticalSegment>>> additionalHorIntersection in calculated.GetAddhorIntersections(totalWallFrame, doc))
            {
                if (additionalHorIntersection.Item2.Count <= 0)
                {
                    continue;
                }

                FamilyInstance topBeam = additionalHorIntersection.Item1.Item1;
                if (topBeam == null)
                {
                    continue;
                }

                for (int i = 0; i < additionalHorIntersection.Item2.Count; i++)
                {
                    try
                    {
                        XYZ faceSearchDirection;
                        FaceAndTransfom faceForInsert = PickFaceForInsert(topBeam, VertHoleSettings.AdditionalHorInsertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null, additionalHorIntersection.Item2[i].Item1, out faceSearchDirection);
                        if (faceForInsert == null)
                        {
                            continue;
                        }

                        Tuple<XYZ, CurveAndVerticalSegment> intersect = additionalHorIntersection.Item2[i];
                        VirtualBeam supportBeam = new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, doc));
                        int next = GetNextIndex(i, additionalHorIntersection.Item2.Count, supportBeam, vecOfLeft, out var offsetTypeLeftRightOrCenter, out var nextindexForAddhor);
                        if (!IsValidMinDistance(intersect.Item1, additionalHorIntersection.Item2, next, VertHoleSettings) || !IsValidCrossOpenings(intersect.Item2, additionalHorIntersection.Item2[next].Item2, additionalHorIntersection.Item2[nextindexForAddhor].Item2, VertHoleSettings))
                        {
                            continue;
                        }

                        XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, additionalHorIntersection.Item2, intersect, next, topBeam, doc, VertHoleSettings.AdditionalHorInsertLocation, ref faceForInsert, supportBeam, out var boundary, offsetTypeLeftRightOrCenter, faceSearchDirection);
                        // The insert point is computed before the distance/length filter, so
                        // CalculateInsertPoint still updates verticalBeamTEMP for crossings this
                        // filter rejects.
                        if (IsValidDistanceLength(VertHoleSettings, additionalHorIntersection.Item2, i, offsetTypeLeftRightOrCenter))
                        {
                            insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, VertHoleSettings.AdditionalHorInsertLocation);
                            if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRightOrCenter, supportBeam, topBeam, VertHoleSettings.AdditionalHorInsertLocation) && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, topBeam, boundary, insertPoint, VertHoleSettings.AdditionalHorInsertLocation))
                            {
                                AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, additionalHorIntersection.Item1.Item1.UniqueId, topBeam, faceForInsert, intersect, insertPoint, vecOfLeft, offsetTypeLeftRightOrCenter, supportBeam, isDetailFromStud: false), topBeam);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Accepts the point only if it lies within the face's extent along the frame axis. The point
    /// is nudged 0.03 toward its offset side and projected once; that projection only has to exist,
    /// because the range test uses the original point. Example: a face whose edges span 0 to 2
    /// along the axis rejects a point at 2.5.
    /// </summary>
    protected bool IsValidInsertPoint(XYZ insertPoint, FaceAndTransfom faceForInsert, OffsetFromType offsetTypeLeftRightOrCenter, VirtualBeam supportBeam, FamilyInstance hostBeam, InsertLocation insertLocation, XYZ vecOfLeft = null)
    {
        try
        {
            if (insertPoint != null)
            {
                if (vecOfLeft == null)
                {
                    vecOfLeft = FrameStartToEndDirection;
                }

                XYZ insertBy = null;
                insertBy = ((offsetTypeLeftRightOrCenter != OffsetFromType.FromLeft) ? (insertPoint + vecOfLeft * 0.03) : (insertPoint + vecOfLeft.Negate() * 0.03));
                XYZ ipp = ProjectInsertPointOnHostFace(faceForInsert, insertBy, supportBeam, insertLocation);
                if (ipp != null)
                {
                    List<Edge> edges = faceForInsert.Face.GetEdges();
                    List<Line> lns = EdgeUtils.GetEdgesAsLines(doc, edges, faceForInsert.T);
                    List<XYZ> pts = new List<XYZ>();
                    foreach (Line item in lns)
                    {
                        try
                        {
                            pts.Add(item.GetEndPoint(0));
                            pts.Add(item.GetEndPoint(1));
                        }
                        catch
                        {
                        }
                    }

                    // Edge end points are sorted along the axis, so the first and last are the two
                    // extremes of the face along it; the far extreme is projected onto the axis
                    // line through the near one.
                    XYZ_ByDirectionComparer byDirectionComparer = new XYZ_ByDirectionComparer(vecOfLeft);
                    pts.Sort(byDirectionComparer);
                    XYZ ptOuter = pts.First();
                    XYZ ptInner = pts.Last();
                    Line axisLine = null;
                    if (axisLine == null)
                    {
                        axisLine = LineUtils.NewLineUnbound(ptOuter, vecOfLeft);
                    }

                    ptInner = ProjectionUtils.GetPointProjected(axisLine, ptInner);
                    XYZ presentPrj = ProjectionUtils.GetPointProjected(axisLine, insertPoint);
                    Line holeLc = LineUtils.NewLineBound(ptOuter, ptInner);
                    if (holeLc.IsPointOnCurve(presentPrj))
                    {
                        return true;
                    }
                }
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Resolves the side for this crossing and returns the index of the neighbour used for spacing
    /// and centring. Open/closed-face modes become left or right from the support's closed-face
    /// normal: with the normal along leftDirection, FromClosedFace becomes FromRight and the other
    /// open/closed mode becomes FromLeft, and the reverse when it is not. nextIndexOnOppositeSide
    /// is always clamped into the list range.
    /// </summary>
    protected int GetNextIndex(int i, int totalCountOfIntersections, VirtualBeam supportBeam, XYZ leftDirection, out OffsetFromType virtualLeftRightDirection, out int nextIndexOnOppositeSide, StudType studType = StudType.INVALID)
    {
        int nextLeft = i + 1;
        nextIndexOnOppositeSide = nextLeft;
        virtualLeftRightDirection = VertHoleSettings.OffsetFrom;
        if (virtualLeftRightDirection.IsOpenClosedFace())
        {
            if (BeamOpenClosedFaceUtils.GetBeamClosedFaceNormal(supportBeam.Beam).DotProduct(leftDirection) > 0.0)
            {
                if (virtualLeftRightDirection == OffsetFromType.FromClosedFace)
                {
                    virtualLeftRightDirection = OffsetFromType.FromRight;
                }
                else
                {
                    virtualLeftRightDirection = OffsetFromType.FromLeft;
                }
            }
            else if (virtualLeftRightDirection == OffsetFromType.FromClosedFace)
            {
                virtualLeftRightDirection = OffsetFromType.FromLeft;
            }
            else
            {
                virtualLeftRightDirection = OffsetFromType.FromRight;
            }
        }

        OffsetFromType offsetTypeLocal = virtualLeftRightDirection;
        // Left side looks back to i-1, except at i 0 where it uses 1. Example with 4 crossings: i
        // 2 gives next 1 and opposite 3.
        if (offsetTypeLocal == OffsetFromType.FromLeft)
        {
            if (i == 0)
            {
                nextLeft = 1;
            }
            else
            {
                nextLeft = i - 1;
            }
        }
        else
        {
            // Right and centre look forward to i+1. At the last crossing right falls back to i-1
            // and centre returns -1. Example with 4 crossings: i 3 gives next 2 for right and -1
            // for centre, and opposite 4 is clamped to 3.
            nextLeft = i + 1;
            nextIndexOnOppositeSide = i - 1;
            if (nextLeft == totalCountOfIntersections)
            {
                nextLeft = i - 1;
                nextIndexOnOppositeSide = i + 1;
                if (nextLeft == -1)
                {
                    nextLeft = 0;
                }

                if (offsetTypeLocal == OffsetFromType.FromCenter)
                {
                    nextLeft = -1;
                }
            }
        }

        // A single crossing gets neighbour 0 instead of 1, so IsValidMinDistance treats it as
        // valid rather than indexing past the end.
        if (nextLeft == 1 && totalCountOfIntersections == 1)
        {
            nextLeft = 0;
        }

        if (nextIndexOnOppositeSide >= totalCountOfIntersections)
        {
            nextIndexOnOppositeSide = totalCountOfIntersections - 1;
        }

        if (nextIndexOnOppositeSide < 0)
        {
            nextIndexOnOppositeSide = 0;
        }

        return nextLeft;
    }

    /// <summary>
    /// Chooses the host face to place on. The search direction starts at global Z, is reversed for
    /// bottom locations, and is replaced by the needed face normal for open/closed locations. It is
    /// then snapped to the host's facing orientation or its reverse, and flange locations override
    /// it with the frame normal. Nested faces are searched first; the largest matching planar face
    /// of the host itself is the fallback.
    /// </summary>
    protected FaceAndTransfom PickFaceForInsert(FamilyInstance hostBeam, InsertLocation insertLocation, FrameVectorBase fv, XYZ searchDirection, XYZ intersectionPoint, out XYZ faceSearchDirection)
    {
        faceSearchDirection = searchDirection;
        if (searchDirection == null)
        {
            searchDirection = frameBottomToTopDirection;
        }

        if (insertLocation.IsLocationBottom())
        {
            searchDirection = searchDirection.Negate();
        }

        if (insertLocation.IsLocationClosedOpenFace())
        {
            searchDirection = BeamOpenClosedFaceUtils.GetBeamNeededFaceNormal(hostBeam, insertLocation);
        }

        searchDirection = GetSearchDirection(hostBeam, searchDirection);
        if (insertLocation == InsertLocation.ExternalFlangeFace)
        {
            searchDirection = fv.Normal;
        }
        else if (insertLocation == InsertLocation.InternalFlangeFace)
        {
            searchDirection = fv.Normal.Negate();
        }

        // faceSearchDirection is captured here in model coordinates, before
        // FindPlannarFacesByDirection below may convert searchDirection to local space.
        faceSearchDirection = searchDirection;
        bool grToSt = true;
        // Nested faces are always searched, except for details on studs, where the search follows
        // UseNestedElements; details on studs also never fall back to the host's own faces.
        if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
        {
            grToSt = VertHoleSettings.UseNestedElements;
        }

        if (grToSt)
        {
            List<Element> nestableElements = new List<Element>();
            hostBeam.GetAllSubcomonents(ref nestableElements);
            Options opt = new Options
            {
                ComputeReferences = true
            };
            if (nestableElements.Any())
            {
                // Only nested faces facing the search direction and crossed by the line through
                // the crossing point count. If none is crossed, the line is retried moved 0.08
                // along the host location vector and then 0.08 against it.
                Line searchLine = LineUtils.NewLineUnbound(intersectionPoint, searchDirection);
                List<FaceAndTransfom> allNestedPlannarFaces = nestableElements.SelectMany((Element nestedElement) => nestedElement.GetFacesAll(opt)).Where((FaceAndTransfom faceAndTransfom) => faceAndTransfom.Face is PlanarFace).ToList()
                    .FindAll((FaceAndTransfom faceAndTransform) => faceAndTransform.GetNormal().IsVectorsEqual(searchDirection));
                List<FaceAndTransfom> filtered = (from faceAndTransfom in allNestedPlannarFaces
                    where searchLine.CreateTransformed(faceAndTransfom.T.Inverse).FindIntersectionMethod(faceAndTransfom.Face)?.Any() ?? false
                    select faceAndTransfom).ToList();
                if (!filtered.Any())
                {
                    XYZ dd = LocationUtils.GetVectorOfElementLocationCurve(hostBeam);
                    Line searchLineAjusted = searchLine.CreateTransformed(Transform.CreateTranslation(dd * 0.08)) as Line;
                    filtered = (from faceAndTransfom in allNestedPlannarFaces
                        where searchLineAjusted.CreateTransformed(faceAndTransfom.T.Inverse).FindIntersectionMethod(faceAndTransfom.Face)?.Any() ?? false
                        select faceAndTransfom).ToList();
                    if (!filtered.Any())
                    {
                        Line down = searchLine.CreateTransformed(Transform.CreateTranslation(dd.Negate() * 0.08)) as Line;
                        filtered = (from faceAndTransfom in allNestedPlannarFaces
                            where down.CreateTransformed(faceAndTransfom.T.Inverse).FindIntersectionMethod(faceAndTransfom.Face)?.Any() ?? false
                            select faceAndTransfom).ToList();
                    }
                }

                FaceAndTransfom biggsestFaceAndTransfom = (from x in filtered
                    orderby x.Face.Area
                    select x).LastOrDefault();
                if (biggsestFaceAndTransfom != null)
                {
                    return biggsestFaceAndTransfom;
                }
            }

            if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
            {
                return null;
            }
        }

        PlanarFace biggetsPlannarFace = null;
        Transform tr = null;
        try
        {
            List<Face> allFaces = hostBeam.GetFacesAll(out tr);
            List<PlanarFace> planarFaces = FindPlannarFacesByDirection(doc, ref searchDirection, tr, allFaces, useNegatedVector: false);
            if (planarFaces.Count > 0)
            {
                biggetsPlannarFace = (from x in planarFaces
                    orderby x.Area
                    select x).Last();
            }
        }
        catch
        {
        }

        if (biggetsPlannarFace != null)
        {
            return new FaceAndTransfom(biggetsPlannarFace, tr);
        }

        return null;
    }

    /// <summary>
    /// Point where the host location curve meets the plane of a face; when there are several, the
    /// one nearest the face origin is returned, and null when there are none.
    /// </summary>
    protected XYZ GetIntersectionPointOnFace(FamilyInstance hostBeam, XYZ normalOfFace, XYZ originOfFace)
    {
        Plane pln = PlaneUtils.NewPlane(normalOfFace, originOfFace);
        Curve lcHostBeam = hostBeam.GetLocationCurveCurveAsCopy();
        return IntersectionUtils.CurvePlaneIntersections(lcHostBeam, pln, true).OrderBy(p => p.DistanceTo(originOfFace)).FirstOrDefault();
    }

    /// <summary>
    /// Despite its argument names, callers pass any plane here (normal and a point on it), e.g. the
    /// frame direction and the support start in location-line mode.
    /// </summary>
    public static XYZ GetIntersectionPointOnFaceByLine(FamilyInstance hostBeam, XYZ normalOfFace, XYZ originOfFace)
    {
        Curve lcHostBeam = hostBeam.GetLocationCurveCurveAsCopy();
        return GetIntersectionPointOnFaceByLine(normalOfFace, originOfFace, lcHostBeam);
    }

    private static XYZ GetIntersectionPointOnFaceByLine(XYZ normalOfFace, XYZ originOfFace, Curve lcLine)
    {
        Plane pln = PlaneUtils.NewPlane(normalOfFace, originOfFace);
        return IntersectionUtils.CurvePlaneIntersections(lcLine, pln, true).OrderBy(p => p.DistanceTo(originOfFace)).FirstOrDefault();
    }

    /// <summary>
    /// Creates the detail on the face at the insert point, then regenerates and rotates it to the
    /// host. It records a VerticalHoleInstance in Holes, sets the left/right insert flags,
    /// optionally flips the work plane and stores the frame host id on the instance. It returns
    /// null when insertPoint is null or creation fails; after a later exception it returns whatever
    /// instance was already created.
    /// </summary>
    protected Element InsertHole(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, string hostSegmentUID, FamilyInstance topBeam, FaceAndTransfom faceForInsert, Tuple<XYZ, CurveAndVerticalSegment> intersect, XYZ insertPoint, XYZ _frameStartToEndDir, OffsetFromType offsetTypeLeftRightOrCenter, VirtualBeam supportBeam, bool isDetailFromStud = true, InsertLocation insertLocation = InsertLocation.None)
    {
        FamilyInstance newBeam = null;
        try
        {
            if (insertPoint != null)
            {
                PlanarFace pl = faceForInsert.Face as PlanarFace;
                XYZ nm = DetailsUpdaterUtils.GetNormal(pl, faceForInsert.T);
                XYZ handOrintation = XYZ.Zero;
                newBeam = CreateFamilyInstanceUtils.NewFamilyInstance(doc, faceForInsert.Face, insertPoint, handOrintation, framingSymbol);
                if (newBeam != null)
                {
                    DocumentRefreshUtils.RegenerateDocument(doc);
                    XYZ externalRotateVector = XYZ.Zero;
                    // Level top and bottom plates, i.e. plates not rotated by slope, align the
                    // detail's hand with the frame's left-to-right vector instead of the host's
                    // hand orientation.
                    if (IsTopBottomPlateAndNotRotateBySlope(totalWallFrame, hostSegmentUID))
                    {
                        externalRotateVector = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    }

                    RotateDetailToZeroPositionOnBeam(newBeam, FacingOfDetailsMustPointTo, topBeam, externalRotateVector);
                    VerticalHoleInstance vInstance = new VerticalHoleInstance();
                    vInstance.CreatedSegment = new FrameSegment(null);
                    vInstance.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                    FramingBeamsManager framingBeamsMngr = vInstance.CreatedSegment.ProfileCurve.FramingBeamsMngr;
                    framingBeamsMngr.FramingBeams = new List<FramingBeam>();
                    vInstance.CreatedSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(newBeam));
                    vInstance.HostedOn = VerticalHoleHostType.Top;
                    vInstance.HostSegment = new LineBeamAndSegmentUID(topBeam.GetLocationCurveCurveAsCopy() as Line, hostSegmentUID, topBeam);
                    vInstance.StartStudSegment = new LineBeamAndSegmentUID(intersect.Item2.C as Line, intersect.Item2.Seg, intersect.Item2.Seg.GetAllBeams(doc).FirstOrDefault());
                    vInstance.EndStudSegment = null;
                    Holes.Add(vInstance);
                    // For details on studs, the insert location overrides the side:
                    // IfOpenFacePointsToClosedFace forces right and Bottom forces left.
                    if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
                    {
                        if (insertLocation == InsertLocation.IfOpenFacePointsToClosedFace)
                        {
                            offsetTypeLeftRightOrCenter = OffsetFromType.FromRight;
                        }
                        else if (insertLocation == InsertLocation.Bottom)
                        {
                            offsetTypeLeftRightOrCenter = OffsetFromType.FromLeft;
                        }
                    }

                    if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                    {
                        newBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                        newBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                        // When the family has no BRACE_INSERT_LEFT parameter, the left side is
                        // produced by rotating the instance π about the face normal through the
                        // insert point.
                        if (!newBeam.HasParameter(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT))
                        {
                            double randomAngle = Math.PI;
                            Line axis = LineUtils.NewLineUnbound(insertPoint, nm);
                            ElementTransformUtils.RotateElement(newBeam.Document, newBeam.Id, axis, randomAngle);
                            if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                            {
                                DocumentRefreshUtils.RegenerateDocument(doc);
                            }
                        }
                    }
                    else if (offsetTypeLeftRightOrCenter == OffsetFromType.FromRight)
                    {
                        newBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                        newBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                    }
                    else
                    {
                        newBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                        newBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                    }

                    try
                    {
                        if (_vertHoleSettings != null && _vertHoleSettings.FlipWorkPlane && newBeam.CanFlipWorkPlane)
                        {
                            newBeam.IsWorkPlaneFlipped = true;
                        }
                    }
                    catch
                    {
                    }

                    // Stores the frame host's UniqueId on the new instance with an empty second
                    // value.
                    StudInfo.PersistOn(newBeam, _frameHost.UniqueId, "");
                }
            }
        }
        catch
        {
        }

        return newBeam;
    }

    /// <summary>
    /// True for a host segment UID found among the bottom or top profile segments whose side is not
    /// rotated by slope; bottom is checked first, and anything else, including a null frame, gives
    /// false.
    /// </summary>
    private bool IsTopBottomPlateAndNotRotateBySlope(TotalFrame frame, string hostSegmentUID)
    {
        if (frame != null)
        {
            if (frame.FindBottomProfileSegment(hostSegmentUID) != null)
            {
                return !frame.IsBottomRotateBySlope();
            }

            if (frame.FindTopProfileSegment(hostSegmentUID) != null)
            {
                return !frame.IsTopRotateBySlope();
            }
        }

        return false;
    }

    /// <summary>
    /// Turns the detail about its own up axis (hand × facing) until its hand lines up with the
    /// host. The target is the host hand, the datum rotate vector at the detail's point for arc
    /// hosts, or the external vector with its sign matched to the host hand. A second turn then
    /// applies Rotate180 and Rotate90.
    /// </summary>
    private void RotateDetailToZeroPositionOnBeam(FamilyInstance detail, XYZ FacingOfDetailsMustPointTo, FamilyInstance hostBeam, XYZ externalRotateVector)
    {
        try
        {
            XYZ rotateVector = hostBeam.GetFacingOrientation();
            XYZ hand = hostBeam.HandOrientation;
            if (hostBeam.GetLocationCurveCurve() is Arc)
            {
                hand = datumPlane.GetRotateVector(detail.GetLocationPointPoint());
            }

            if (!externalRotateVector.IsTwoPointsEqual(XYZ.Zero))
            {
                if (hand.IsVectorPointingToSide(externalRotateVector))
                {
                    hand = externalRotateVector;
                }
                else
                {
                    hand = externalRotateVector.Negate();
                }
            }

            XYZ detailFacing = detail.FacingOrientation;
            XYZ upSegment = detail.HandOrientation.CrossProduct(detailFacing);
            bool dirToNegate = false;
            // The host's section rotation, the host type and, for details on studs, the side the
            // host faces all decide whether the detail's hand must be taken reversed before
            // measuring the angle.
            double rotationAngleStudDetail = BeamCreator.GetSectionRotation(hostBeam);
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.BRACE_WALL)
            {
                if (DoubleUtilities.IsDoublesEqual(rotationAngleStudDetail, 0.0))
                {
                    if (upSegment.IsVectorsEqual(rotateVector))
                    {
                        dirToNegate = true;
                    }
                }
                else if (DoubleUtilities.IsDoublesEqual(rotationAngleStudDetail, Math.PI) && upSegment.Negate().IsVectorsEqual(rotateVector))
                {
                    dirToNegate = true;
                }
            }
            else if (DoubleUtilities.IsDoublesEqual(rotationAngleStudDetail, -Math.PI / 2.0))
            {
                if (upSegment.IsVectorsEqual(rotateVector))
                {
                    dirToNegate = true;
                }
            }
            else if (DoubleUtilities.IsDoublesEqual(rotationAngleStudDetail, Math.PI / 2.0))
            {
                if (upSegment.Negate().IsVectorsEqual(rotateVector))
                {
                    dirToNegate = true;
                }
            }
            else if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
            {
                if (rotateVector.IsVectorPointingToSide(FrameStartToEndDirection))
                {
                    if (upSegment.Negate().IsVectorsEqual(rotateVector))
                    {
                        dirToNegate = true;
                    }
                }
                else if (upSegment.IsVectorsEqual(rotateVector))
                {
                    dirToNegate = true;
                }
            }

            XYZ orintedHand = detail.HandOrientation;
            if (dirToNegate)
            {
                orintedHand = detail.HandOrientation.Negate();
            }

            // With DETAILS_FLIP_HAND the reversal is done by flipping the hand on the instance
            // instead, and the new hand is read back after a regeneration.
            if (GLOBAL_SETTINGS.DETAILS_FLIP_HAND && dirToNegate && detail.CanFlipHand)
            {
                if (detail.flipHand())
                {
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }

                orintedHand = detail.HandOrientation;
            }

            // Angles at or below 0.001 or equal to 2π are treated as no rotation, so an already
            // aligned detail is not turned.
            double ang = orintedHand.AngleOnPlaneTo(hand, upSegment);
            if (!(ang <= 0.001) && !DoubleUtilities.IsDoublesEqual(ang, 2.0 * Math.PI))
            {
                Line axis = LineUtils.NewLineUnbound(detail.GetLocationPointPoint(), upSegment);
                ElementTransformUtils.RotateElement(detail.Document, detail.Id, axis, ang);
                if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }
            }

            orintedHand = detail.HandOrientation;
            if (VertHoleSettings.Rotate180)
            {
                orintedHand = orintedHand.Negate();
            }

            // Rotate90 crosses the hand with global Z, or with the frame direction for details on
            // studs, giving a hand turned a quarter turn about that axis.
            if (VertHoleSettings.Rotate90)
            {
                XYZ up2 = frameBottomToTopDirection;
                if (VertHoleSettings.StudsType == StudType.DetailsOnStud)
                {
                    up2 = FrameStartToEndDirection;
                }

                orintedHand = orintedHand.CrossProduct(up2);
            }

            ang = detail.HandOrientation.AngleOnPlaneTo(orintedHand, upSegment);
            if (!(ang <= 0.001) && !DoubleUtilities.IsDoublesEqual(ang, 2.0 * Math.PI))
            {
                Line axis2 = LineUtils.NewLineUnbound(detail.GetLocationPointPoint(), upSegment);
                ElementTransformUtils.RotateElement(detail.Document, detail.Id, axis2, ang);
                if (DefaultConfig.CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Flips the facing only when the current facing points exactly against the target; any other
    /// orientation is left alone.
    /// </summary>
    public static void FlipFacingToDirection(FamilyInstance newBeam, XYZ flipFacingToDirection)
    {
        try
        {
            if (newBeam != null && newBeam.CanFlipFacing && newBeam.GetFacingOrientation().Negate().IsVectorsEqual(flipFacingToDirection))
            {
                newBeam.flipFacing();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Filters only when openings are excluded. A crossing sharing its openings with the neighbour
    /// is rejected. With location-line mode and a zero offset, one sharing openings with the
    /// opposite neighbour is rejected too. Any failure counts as valid.
    /// </summary>
    protected bool IsValidCrossOpenings(CurveAndVerticalSegment curveAndVerticalSegment, CurveAndVerticalSegment nextCurveAndVerticalSegment, CurveAndVerticalSegment nextOppositeCurveAndVerticalSegment, VerticalHolesInfo verticalHolesInfo)
    {
        try
        {
            if (!verticalHolesInfo.IncludeOpenings)
            {
                if (curveAndVerticalSegment.IsEqualOpenings(nextCurveAndVerticalSegment))
                {
                    return false;
                }

                if (nextOppositeCurveAndVerticalSegment != null && verticalHolesInfo.OffsetFromLocationLine && DoubleUtilities.IsDoublesEqual(verticalHolesInfo.Offset, 0.0) && curveAndVerticalSegment.IsEqualOpenings(nextOppositeCurveAndVerticalSegment))
                {
                    return false;
                }
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Rejects a crossing when its 2D distance to the neighbour on the offset side does not exceed
    /// Offset. Example: crossings 0.4 apart with Offset 0.5 are rejected. The first crossing for
    /// left, the last for right, centre mode and details on studs always pass.
    /// </summary>
    protected bool IsValidDistanceLength(VerticalHolesInfo verticalHolesInfo, List<Tuple<XYZ, CurveAndVerticalSegment>> list, int i, OffsetFromType offsetTypeLeftRightOrCenter, bool detailsOnStud = false)
    {
        try
        {
            if (detailsOnStud)
            {
                return true;
            }

            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromRight)
            {
                if (i < list.Count - 1)
                {
                    return list[i].Item1.Get2DDistance(list[i + 1].Item1) > verticalHolesInfo.Offset;
                }
            }
            else if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft && i > 0)
            {
                return list[i].Item1.Get2DDistance(list[i - 1].Item1) > verticalHolesInfo.Offset;
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// Reports whether a top, bottom or header beam is sloped, i.e. not parallel to the frame
    /// direction. An arc counts as sloped when its direction has a non-zero angle to the frame in
    /// the frame plane. CutOnlySlopedTopBottom keeps only sloped beams and takes priority; with
    /// CutSlopedTopBottom off only level beams are kept.
    /// </summary>
    protected bool IsValidForTopBottomCut(FamilyInstance topBeam, VerticalHolesInfo verticalHolesInfo)
    {
        try
        {
            bool onlyPerp = verticalHolesInfo.CutOnlySlopedTopBottom;
            bool dontAddPerp = !verticalHolesInfo.CutSlopedTopBottom;
            if (onlyPerp || dontAddPerp)
            {
                Curve lcTop = topBeam.GetLocationCurveCurve();
                XYZ vecTopBeam = lcTop.GetVectorOfCurve();
                bool perp = false;
                if (lcTop is Arc)
                {
                    perp = !FrameStartToEndDirection.AngleOnPlaneTo(vecTopBeam, FrameStartToEndDirection.CrossProduct(FrameBottomToTopDirection)).IsAngle0();
                }
                else if (!FrameStartToEndDirection.IsVectorsEqualAnySide(vecTopBeam))
                {
                    perp = true;
                }

                if (onlyPerp)
                {
                    return perp;
                }

                return !perp;
            }
        }
        catch
        {
        }

        return true;
    }

    /// <summary>
    /// A lone crossing with neighbour 0 always passes. Otherwise the 2D distance to the neighbour
    /// must be at least MinDistanceBetweenStuds, and an index out of range, such as neighbour -1,
    /// counts as too close.
    /// </summary>
    protected bool IsValidMinDistance(XYZ p0, List<Tuple<XYZ, CurveAndVerticalSegment>> list, int nextIndex, VerticalHolesInfo verticalHolesInfo)
    {
        try
        {
            if (list.Count == 1 && nextIndex == 0)
            {
                return true;
            }

            XYZ p2 = list[nextIndex].Item1;
            if (p0.Get2DDistance(p2) >= verticalHolesInfo.MinDistanceBetweenStuds)
            {
                return true;
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Moves the point onto the face plane along the support's direction, using a ±10 line, or for
    /// arc supports the arc moved to the point and made unbound. The hit nearest the point wins.
    /// Side-face locations fall back to a perpendicular projection when the support direction
    /// misses the plane, and a null input gives null.
    /// </summary>
    public XYZ ProjectInsertPointOnHostFace(FaceAndTransfom faceForInsert, XYZ insertPoint, VirtualBeam supportBeam, InsertLocation insertLocation)
    {
        XYZ ip = null;
        try
        {
            if (insertPoint != null)
            {
                PlanarFace pl = faceForInsert.Face as PlanarFace;
                XYZ nm = DetailsUpdaterUtils.GetNormal(pl, faceForInsert.T);
                XYZ org = pl.Origin;
                if (faceForInsert.T != null)
                {
                    org = faceForInsert.T.OfPoint(org);
                }

                Curve lc = null;
                Curve lcToPlane = supportBeam.LocationCurve;
                if (lcToPlane is Arc)
                {
                    lc = (lcToPlane as Arc).MoveArcOnPlaneWithOrigin(insertPoint);
                    lc = CurveUtils.MakeUnbound(lc);
                }
                else
                {
                    XYZ dirU = lcToPlane.GetVectorOfCurve();
                    lc = LineUtils.NewLineBound(insertPoint + dirU.Negate() * 10.0, insertPoint + dirU * 10.0);
                }

                ip = IntersectionUtils.CurvePlaneIntersections(lc, PlaneUtils.NewPlane(nm, org)).OrderBy(p => p.DistanceTo(insertPoint)).FirstOrDefault();
                if (ip == null && insertLocation.IsLocationOnSideFaces())
                {
                    ip = ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(nm, org), insertPoint);
                }
            }
        }
        catch
        {
        }

        return ip;
    }

    /// <summary>
    /// Returns the host's facing orientation signed to agree with searchDirection; a direction at
    /// exactly 90 degrees keeps the facing unchanged.
    /// </summary>
    protected XYZ GetSearchDirection(FamilyInstance topBeam, XYZ searchDirection)
    {
        XYZ vecStart = FaceUtils.GetFacingOrientation(topBeam);
        if (searchDirection.DotProduct(vecStart) < 0.0)
        {
            return vecStart.Negate();
        }

        return vecStart;
    }

    /// <summary>
    /// Has no effect in this class; a derived updater that overrides it runs first in the pass
    /// order of CreateUpdateHolesInner.
    /// </summary>
    public virtual void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
    }

    public virtual void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
    }

    public virtual void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
    }

    /// <summary>
    /// Shared loop for derived top passes. The callback supplies the support beam for each
    /// crossing, and studType reaches CalculateInsertPoint and the joint rules, where TopCover,
    /// TopStud and similar types change which faces are accepted.
    /// </summary>
    protected void InsertDetailsOnTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft, Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, FamilyInstance hostBeam, InsertLocation insertLocation, Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback, StudType studType)
    {
        for (int i = 0; i < topSeg.Item2.Count; i++)
        {
            try
            {
                FaceAndTransfom faceForInsert = PickFaceForInsert(hostBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null, topSeg.Item2[i].Item1, out var faceSearchDirection);
                if (faceForInsert == null)
                {
                    continue;
                }

                Tuple<XYZ, CurveAndVerticalSegment> intersect = topSeg.Item2[i];
                VirtualBeam supportBeam = getVirtualBeamCallback(vecOfLeft, intersect, doc);
                if (!IsSupportStudValid(supportBeam))
                {
                    continue;
                }

                int next = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out var offsetTypeLeftRightOrCenter, out var nextindexForAddhor);
                if (IsValidMinDistance(intersect.Item1, topSeg.Item2, next, VertHoleSettings) && IsValidCrossOpenings(intersect.Item2, topSeg.Item2[next].Item2, topSeg.Item2[nextindexForAddhor].Item2, VertHoleSettings))
                {
                    XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, topSeg.Item2, intersect, next, hostBeam, doc, insertLocation, ref faceForInsert, supportBeam, out var boundary, offsetTypeLeftRightOrCenter, faceSearchDirection, studType);
                    if (!IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetTypeLeftRightOrCenter))
                    {
                        continue;
                    }

                    insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                    if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRightOrCenter, supportBeam, hostBeam, insertLocation) && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, insertPoint, insertLocation, studType))
                    {
                        AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, topSeg.Item1.Seg.UID, hostBeam, faceForInsert, intersect, insertPoint, vecOfLeft, offsetTypeLeftRightOrCenter, supportBeam, isDetailFromStud: false), hostBeam);
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Bottom counterpart of InsertDetailsOnTop with the same pipeline; the segment UID of the
    /// bottom profile segment is what lets InsertHole detect a level bottom plate.
    /// </summary>
    protected void InsertDetailsBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft, Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, FamilyInstance hostBeam, InsertLocation insertLocation, Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback, StudType studType)
    {
        for (int i = 0; i < topSeg.Item2.Count; i++)
        {
            try
            {
                FaceAndTransfom faceForInsert = PickFaceForInsert(hostBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null, topSeg.Item2[i].Item1, out var faceSearchDirection);
                if (faceForInsert == null)
                {
                    continue;
                }

                Tuple<XYZ, CurveAndVerticalSegment> intersect = topSeg.Item2[i];
                VirtualBeam supportBeam = getVirtualBeamCallback(vecOfLeft, intersect, doc);
                if (!IsSupportStudValid(supportBeam))
                {
                    continue;
                }

                int next = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out var offsetTypeLeftRightOrCenter, out var nextindexForAddhor);
                if (IsValidMinDistance(intersect.Item1, topSeg.Item2, next, VertHoleSettings) && IsValidCrossOpenings(intersect.Item2, topSeg.Item2[next].Item2, topSeg.Item2[nextindexForAddhor].Item2, VertHoleSettings))
                {
                    XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, topSeg.Item2, intersect, next, hostBeam, doc, insertLocation, ref faceForInsert, supportBeam, out var boundary, offsetTypeLeftRightOrCenter, faceSearchDirection, studType);
                    if (!IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetTypeLeftRightOrCenter))
                    {
                        continue;
                    }

                    insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                    if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRightOrCenter, supportBeam, hostBeam, insertLocation) && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, insertPoint, insertLocation, studType))
                    {
                        AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, topSeg.Item1.Seg.UID, hostBeam, faceForInsert, intersect, insertPoint, vecOfLeft, offsetTypeLeftRightOrCenter, supportBeam, isDetailFromStud: false), hostBeam);
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Sill counterpart of the same pipeline; it passes the host beam's UniqueId as the segment
    /// identifier instead of a profile segment UID.
    /// </summary>
    protected void InsertDetailsOnSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft, Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, FamilyInstance hostBeam, InsertLocation insertLocation, Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> getVirtualBeamCallback, StudType studType)
    {
        for (int i = 0; i < topSeg.Item2.Count; i++)
        {
            try
            {
                FaceAndTransfom faceForInsert = PickFaceForInsert(hostBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, null, topSeg.Item2[i].Item1, out var faceSearchDirection);
                if (faceForInsert == null)
                {
                    continue;
                }

                Tuple<XYZ, CurveAndVerticalSegment> intersect = topSeg.Item2[i];
                VirtualBeam supportBeam = getVirtualBeamCallback(vecOfLeft, intersect, doc);
                if (!IsSupportStudValid(supportBeam))
                {
                    continue;
                }

                int next = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out var offsetTypeLeftRightOrCenter, out var nextindexForAddhor);
                if (IsValidMinDistance(intersect.Item1, topSeg.Item2, next, VertHoleSettings) && IsValidCrossOpenings(intersect.Item2, topSeg.Item2[next].Item2, topSeg.Item2[nextindexForAddhor].Item2, VertHoleSettings))
                {
                    XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft, topSeg.Item2, intersect, next, hostBeam, doc, insertLocation, ref faceForInsert, supportBeam, out var boundary, offsetTypeLeftRightOrCenter, faceSearchDirection, studType);
                    if (!IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetTypeLeftRightOrCenter))
                    {
                        continue;
                    }

                    insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                    if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRightOrCenter, supportBeam, hostBeam, insertLocation) && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, hostBeam, boundary, insertPoint, insertLocation, studType))
                    {
                        AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, hostBeam.UniqueId, hostBeam, faceForInsert, intersect, insertPoint, vecOfLeft, offsetTypeLeftRightOrCenter, supportBeam, isDetailFromStud: false), hostBeam);
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Accepts a crossing with no support beam or when the left/right requirement is off; otherwise
    /// the support must have its LEFT_SIDE or RIGHT_SIDE flag true.
    /// </summary>
    private bool IsSupportStudValid(VirtualBeam supportStud)
    {
        return supportStud?.Beam == null || !VertHoleSettings.AddDetailsOnlyIfVerticalElementHasLeftRight || (FramingParameterUtils.GetParameterValueAsBooleanNotNullable(supportStud.Beam, GLOBAL_PARAMETERS.LEFT_SIDE) || FramingParameterUtils.GetParameterValueAsBooleanNotNullable(supportStud.Beam, GLOBAL_PARAMETERS.RIGHT_SIDE));
    }

    /// <summary>
    /// Has no effect in this class; it runs second in the pass order when overridden.
    /// </summary>
    public virtual void CutTopCover(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
    }

    /// <summary>
    /// Has no effect in this class; it runs after CutBottom in the pass order when overridden.
    /// </summary>
    public virtual void CutBottomPad(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
    {
    }
}
