/*
 * Turns the mullions of an analysed curtain wall into framing data for a TotalFrame. The frame
 * mullions give a boundary profile, interior vertical mullions give stud segments or support
 * studs, and horizontal mullions give nogging segments. Support studs are stored in the frame's
 * additional-element manager. The constructor runs the curtain-wall analysis once and keeps the
 * grid object, which the instance methods then read together with the frame's nogging managers and
 * the datum plane that curves are projected onto. Whether verticals become plain studs or
 * nogging-bounded support studs depends on the short-bay setting read through
 * IsCurtainWallVerticalsLong. Many steps swallow exceptions and fall back to empty or partial
 * results.
 */
using LanmeNo.Common;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CurtainWall
{
    /// <summary>
    /// Works on one frame: the host, datum plane and TotalFrame are fixed at construction and the
    /// curtain-grid analysis is done once, so results follow the grid as it was analysed then.
    /// </summary>
    public class CurtainWallProfileCurveModelCalculator
    {
        /// <summary>
        /// Only read here: when true and verticals are short, frame edge vertical mullions also
        /// become support studs and every wall-end segment is emptied.
        /// </summary>
        private bool SplitWallEnds;
        /// <summary>
        /// Result of the curtain-wall analysis; it stays null when the host is not a curtain wall,
        /// which is why instance methods reach it through null checks or try blocks.
        /// </summary>
        private CurtainGridObject CurtainGridAnalyzed = null;
        private TotalFrame _frame; //TotalFrame where beams are located
        private FrameDatumPlane _datumPlane; //Frame plane
        private Autodesk.Revit.DB.Document _doc;
        /// <summary>
        /// Set by GetVerticalSegmentGroups when a vertical mullion is not turned into a stud; this
        /// class never resets it, so once true it stays true for the instance.
        /// </summary>
        public bool IsAtLeastOneVerticalNotStud = false;


        /// <summary>
        /// The analysis runs on the parent host, not the frame host itself, and only when the frame
        /// host is recognised as a curtain wall; otherwise CurtainGridAnalyzed stays null and the
        /// grid-based methods find no mullions to work from.
        /// </summary>
        public CurtainWallProfileCurveModelCalculator(FramingHost frameHost, FrameDatumPlane datumPlane, TotalFrame frame)
        {
            _doc = frameHost.Document;
            _datumPlane = datumPlane;
            _frame = frame;
            if (CurtainWallAnalyzer.IsCurtainWall(frameHost))
            {
                CurtainGridAnalyzed = GetCurtainWallAnalyzed(frameHost.ParentHost);
                NullifyTopBottomPlatesIfIsReplacedByNoggings();
            }
        }

        /// <summary>
        /// Static entry used without a frame: analyses the host and returns the outline built from
        /// its frame mullions, or an empty CurveArray if anything fails.
        /// </summary>
        public static Autodesk.Revit.DB.CurveArray CalculateProfile(Autodesk.Revit.DB.HostObject hostObject)
        {
            var curtainGridObject = GetCurtainWallAnalyzed(hostObject);
            return CalculateProfile(hostObject, curtainGridObject);
        }

        /// <summary>
        /// Chains the frame-mullion location curves through GetContinuosLinesFromCurveList and
        /// wraps them in a CurveArray; mullions without a location curve are skipped. Any
        /// exception, including one from a null grid object, is caught and the initial empty array
        /// is returned.
        /// </summary>
        private static Autodesk.Revit.DB.CurveArray CalculateProfile(Autodesk.Revit.DB.HostObject hostObject, CurtainGridObject curtainGridObject)
        {
            Autodesk.Revit.DB.CurveArray resArray = new Autodesk.Revit.DB.CurveArray();

            try
            {
                var mullionLines = new List<Curve>();
                foreach (var mullion in curtainGridObject.FrameMullions)
                {
                    if (mullion.LocationCurveCurve != null)
                    {
                        mullionLines.Add(mullion.LocationCurveCurve);
                    }
                }

                mullionLines = CurveArrayUtils.GetContinuosLinesFromCurveList(mullionLines);

                if (mullionLines.All(x => x is Line))
                {
                    resArray = CurveArrayUtils.GetCurveArray(mullionLines);
                    return resArray;
                }
                resArray = CurveArrayUtils.GetCurveArray(mullionLines);
                return resArray;

            }
            catch
            {

            }
            return resArray;
        }

        /// <summary>
        /// A new UIApplication is built from the document's application for the analyzer; a host
        /// that is not a Wall reaches AnalizeCurtainWall as null through the 'as' cast.
        /// </summary>
        private static CurtainGridObject GetCurtainWallAnalyzed(Autodesk.Revit.DB.HostObject hostObject)
        {
            var analyzer = new CurtainWallAnalyzer(new UIApplication(hostObject.Document.Application));
            var curtainGridObject = analyzer.AnalizeCurtainWall(hostObject as Autodesk.Revit.DB.Wall);
            return curtainGridObject;
        }

        /// <summary>
        /// Both groups are always created, so callers get empty groups when studs are disabled or
        /// no analysis exists. Interior vertical mullions are visited shortest first. One whose
        /// curve matches a straight vertical grid line becomes a stud segment in
        /// leftVerticalSegmentGroup; the right group stays empty. A mullion with no matching grid
        /// line, or any mullion when verticals are short, sets IsAtLeastOneVerticalNotStud. Matches
        /// on non-straight grid lines do neither.
        /// </summary>
        internal void GetVerticalSegmentGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup, out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
        {
            // Null and true both let grid-line verticals become studs below; only false sends
            // every mullion to the not-stud branch.
            var isVerticalsLong = IsCurtainWallVerticalsLong();
            leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left);
            rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right);
            if (!IsStudsEnabled())
            {
                return;
            }

            try
            {
                if (CurtainGridAnalyzed?.GridLinesCollectionV != null)
                {
                    // The index counts only created segments, so three matching straight grid
                    // lines get 0, 1 and 2 however many mullions were skipped between them.
                    int i = 0;
                    foreach (var vertMullion in CurtainGridAnalyzed.Mullions.Where(x => x.ElementIsVertical && x.LocationCurveCurve != null).ToList()
                        .OrderBy(y => y.LocationCurveCurve.ApproximateLength).ToList())
                    {

                        // Matching is by curve equality, so a mullion whose curve is not equal to
                        // any vertical grid line's curve takes the not-stud branch.
                        var gridLine = CurtainGridAnalyzed.GridLinesCollectionV.Find(x =>
                            x.Curve.IsCurvesEqual(vertMullion.LocationCurveCurve));
                        if (gridLine != null)
                        {
                            if (isVerticalsLong == null || isVerticalsLong.Value)
                            {

                                if (gridLine.Curve is not Line)
                                {
                                    continue;
                                }
                                // The grid line, not the mullion, supplies the geometry; it is
                                // pushed onto the frame plane and made to run bottom-to-top before
                                // becoming a segment.
                                var verticalSegment = new VerticalFrameSegment(_datumPlane.PushCurveOnPlane(gridLine.Curve).MakeCurveGoDirection(_datumPlane.BottomToTop) as Line, i++, FrameSide.Right);
                                leftVerticalSegmentGroup.Segments.Add(verticalSegment);
                                continue;
                            }

                        }

                        IsAtLeastOneVerticalNotStud = true;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// True only when at least one horizontal nogging manager has InsertNoggings set; a missing
        /// manager collection counts as disabled.
        /// </summary>
        private bool IsHorizontalSegmentFromCurtainWallEnabled()
        {
            var nms = _frame.NoggingManagers;
            if (nms == null)
            {
                return false;
            }
            return (nms.Managers?.Any(nm => nm.Settings.Settings.InsertNoggings)) ?? false;
        }

        /// <summary>
        /// Same test over the vertical nogging managers; it gates support studs and the short-bay
        /// lookup.
        /// </summary>
        private bool IsVerticalSegmentFromCurtainWallEnabled()
        {
            var nms = _frame.VerticalNoggingManagers;
            if (nms == null)
            {
                return false;
            }
            return (nms.Managers?.Any(nm => nm.Settings.Settings.InsertNoggings)) ?? false;
        }

        /// <summary>
        /// Returns true when any vertical nogging manager reports IsShortBays(), false when none
        /// does, and null when vertical noggings are disabled, the manager list is missing or
        /// reading throws. Callers treat null and true alike and give false its own path: support
        /// studs from every vertical mullion, split at noggings.
        /// </summary>
        private bool? IsCurtainWallVerticalsLong()
        {
            try
            {
                if (IsVerticalSegmentFromCurtainWallEnabled())
                {
                    return _frame.VerticalNoggingManagers?.Managers?.Any(nm => nm.Settings.Settings.IsShortBays());
                }

            }
            catch
            {
            }


            return null;
        }

        /// <summary>
        /// Reads AddStuds from the default frame info; if any link of that chain throws, studs
        /// count as enabled.
        /// </summary>
        private bool IsStudsEnabled()
        {
            try
            {
                return _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds;
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Runs GetTopBottomProfile on the analysed grid inside a try block, so a failure here does
        /// not stop construction.
        /// </summary>
        private void NullifyTopBottomPlatesIfIsReplacedByNoggings()
        {
            try
            {
                List<Curve> topProfile, bottomProfile;
                GetTopBottomProfile(CurtainGridAnalyzed, out bottomProfile, out topProfile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reconciles the support studs already stored under the tag SupportStudFromCurtainWall
        /// with a freshly computed set. Entries are matched by CreatedSegment.UID, the mullion id.
        /// A single match is updated in place, so the existing object and its beams survive;
        /// missing or duplicated matches are replaced by the new data. An exception at any point
        /// leaves the manager with whatever changes were already made.
        /// </summary>
        internal void GetUpdateSupportStudsFromCurtainWall()
        {
            try
            {
                var addManager = _frame.AdditionalElementsManager;
                // FindAll returns a separate list, so these references survive the RemoveAll on
                // the manager's list further down.
                var studsFromWall = _frame.AdditionalElementsManager.VerticalSupportStuds.FindAll(x =>
                    x.AdditionalElementTag == "SupportStudFromCurtainWall");
                var supports = GetSupportStudsFromCurtainWall(addManager);
                // Three cases: existing and new studs are merged; existing but no new ones are all
                // removed with their beams; no existing ones means the new set is simply appended.
                if (studsFromWall.Any())
                {
                    if (supports.Any())
                    {
                        var updatedList = new List<AdditionalVerticalAdditionalStudCreateData>();
                        List<AdditionalVerticalAdditionalStudCreateData> lst = [];
                        foreach (var needed in supports)
                        {
                            var current = studsFromWall.FindAll(x => x.CreatedSegment.UID == needed.CreatedSegment.UID);
                            // Exactly one existing stud with this UID: its curve, end segments and
                            // side are refreshed from the new data. Split pieces share their
                            // mullion's UID, so several matches land in the else branch instead.
                            if (current.Count == 1)
                            {
                                current.First().CreatedSegment.ProfileCurve.SetCurve(needed.CreatedSegment.ProfileCurve.GetCurve());
                                current.First().StartSegment = needed.StartSegment;
                                current.First().EndSegment = needed.EndSegment;
                                current.First().Side = needed.Side;
                                // Block and cut type follow the first vertical nogging manager;
                                // with no manager the existing values stay.
                                var mainWallMan = _frame.VerticalNoggingManagers.Managers.FirstOrDefault();
                                if (mainWallMan != null)
                                {
                                    current.First().Settings.Block = ObjectCopier.CloneXML(mainWallMan.Settings.Block.Block);
                                    current.First().CutType = mainWallMan.Settings.Settings.CutType;
                                }
                                updatedList.Add(current.First());
                            }
                            else
                            {
                                updatedList.Add(needed);
                                // With no match the new data is simply added; with more than one,
                                // the old pieces are also queued for beam removal.
                                if (current.Count > 1)
                                {
                                    lst.AddRange(current);
                                }
                            }
                        }

                        // Beams are deleted for existing studs whose UID appears in neither kept
                        // nor new entries, then for the queued duplicates, before the tagged
                        // entries in the manager are swapped for updatedList.
                        studsFromWall.FindAll(x => updatedList.All(y => x.CreatedSegment.UID != y.CreatedSegment.UID)).ForEach(x => x.CreatedSegment.ProfileCurve.RemoveAllBeams(_doc));
                        lst.ForEach(x => x.CreatedSegment.ProfileCurve.RemoveAllBeams(_doc));
                        _frame.AdditionalElementsManager.VerticalSupportStuds.RemoveAll(x => x.AdditionalElementTag == "SupportStudFromCurtainWall");
                        _frame.AdditionalElementsManager.VerticalSupportStuds.AddRange(updatedList);
                    }
                    else
                    {
                        studsFromWall.ForEach(x => x.CreatedSegment.ProfileCurve.RemoveAllBeams(_doc));
                        _frame.AdditionalElementsManager.VerticalSupportStuds.RemoveAll(x => x.AdditionalElementTag == "SupportStudFromCurtainWall");
                    }
                }
                else
                {
                    addManager.VerticalSupportStuds.AddRange(supports);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds support studs only when vertical noggings are enabled. Each qualifying vertical
        /// mullion is projected onto the frame plane. Its end 0 must lie on a horizontal nogging or
        /// else a bottom plate segment, and its end 1 on a nogging or else a top plate segment, or
        /// no stud is made. The result then goes through JoinSplitSupportStudsIfNeeded.
        /// </summary>
        private List<AdditionalVerticalAdditionalStudCreateData> GetSupportStudsFromCurtainWall(AdditionalElementManager additionalElementManager)
        {
            var res = new List<AdditionalVerticalAdditionalStudCreateData>();
            if (!IsVerticalSegmentFromCurtainWallEnabled())
            {
                return res;
            }
            var isVerticalsLong = IsCurtainWallVerticalsLong();

            if (CurtainGridAnalyzed?.GridLinesCollectionV != null)
            {
                // Noggings come from the first horizontal nogging manager; without one this line
                // throws, and the calling GetUpdateSupportStudsFromCurtainWall catches it.
                var horizontal = _frame.NoggingManagers.Managers.FirstOrDefault().Noggings;
                var topList = _frame.GetTopPlateSegments();
                var bottomList = _frame.GetBottomPlateSegments(true);
                var verticalMullions = CurtainGridAnalyzed.Mullions.Where(x => x.ElementIsVertical).ToList()
                    .OrderBy(y => y.LocationCurveCurve.ApproximateLength).ToList();
                // With SplitWallEnds set and verticals short, the frame's edge vertical mullions
                // are appended after the interior ones.
                if (SplitWallEnds && isVerticalsLong != null && !isVerticalsLong.Value)
                {
                    verticalMullions.AddRange(CurtainGridAnalyzed.FrameMullions.FindAll(x => x.ElementIsVertical));
                }
                foreach (var vertMullion in verticalMullions)
                {
                    // A mullion yields a support stud when it has no matching vertical grid line,
                    // or in every case when verticals are short; with null or true, grid-line
                    // mullions are left to GetVerticalSegmentGroups.
                    if (CurtainGridAnalyzed.GridLinesCollectionV.Find(x =>
                            x.Curve.IsCurvesEqual(vertMullion.LocationCurveCurve)) == null ||
                        (isVerticalsLong != null && !isVerticalsLong.Value))
                    {
                        var resVerCurve = _datumPlane.PushCurveOnPlane(vertMullion.LocationCurveCurve);
                        var start = CurveUtils.GetEndPoint(resVerCurve, 0);
                        var end = CurveUtils.GetEndPoint(resVerCurve, 1);
                        LineBeamAndSegmentUID startUid = null;
                        LineBeamAndSegmentUID endUid = null;
                        // Noggings take priority over plates at both ends and the first curve
                        // containing the point wins; the StudType recorded says which kind of
                        // member each end meets.
                        var startHorizontal = horizontal.Find(x => x.ProfileCurve.GetCurve().IsPointOnCurve(start));
                        var endHorizontal = horizontal.Find(x => x.ProfileCurve.GetCurve().IsPointOnCurve(end));
                        if (startHorizontal == null)
                        {
                            var startProfileSegment = bottomList.Find(x => x.ProfileCurve.GetCurve().IsPointOnCurve(start));
                            if (startProfileSegment != null)
                            {
                                // The first beam on the segment, if any, is stored with the
                                // segment line and UID; the curve is cast with 'as Line', so a
                                // curved segment gives a null line.
                                startUid = new LineBeamAndSegmentUID(startProfileSegment.ProfileCurve.GetCurve() as Line,
                                    startProfileSegment.UID, startProfileSegment.ProfileCurve.GetAllBeams(_doc,true)
                                        .FirstOrDefault(), StudType.BottomStud);
                            }
                        }
                        else
                        {
                            startUid = new LineBeamAndSegmentUID(startHorizontal.ProfileCurve.GetCurve() as Line,
                                startHorizontal.UID, startHorizontal.ProfileCurve.GetAllBeams(_doc,true).FirstOrDefault(), StudType.NoggingStud);
                        }

                        if (endHorizontal == null)
                        {
                            var endProfileSegment = topList.Find(x => x.ProfileCurve.GetCurve().IsPointOnCurve(end));
                            if (endProfileSegment != null)
                            {
                                endUid = new LineBeamAndSegmentUID(endProfileSegment.ProfileCurve.GetCurve() as Line,
                                    endProfileSegment.UID, endProfileSegment.ProfileCurve.GetAllBeams(_doc,true)
                                        .FirstOrDefault(), StudType.TopStud);

                            }
                        }
                        else
                        {
                            endUid = new LineBeamAndSegmentUID(endHorizontal.ProfileCurve.GetCurve() as Line,
                                endHorizontal.UID, endHorizontal.ProfileCurve.GetAllBeams(_doc,true).FirstOrDefault(), StudType.NoggingStud);
                        }

                        // Both ends must be anchored; a mullion whose either end meets neither a
                        // nogging nor a plate is dropped without notice.
                        if (startUid != null && endUid != null)
                        {
                            var support = new AdditionalVerticalAdditionalStudCreateData(additionalElementManager
                                .AdditionalVerElementSettings)
                            { StartSegment = startUid, EndSegment = endUid };
                            var mainWallMan = _frame.VerticalNoggingManagers.Managers.FirstOrDefault();
                            if (mainWallMan != null)
                            {
                                support.Settings.Block = ObjectCopier.CloneXML(mainWallMan.Settings.Block.Block);
                                support.CutType = mainWallMan.Settings.Settings.CutType;
                            }
                            support.CreatedSegment = new VerticalFrameSegment(_datumPlane.PushCurveOnPlane(vertMullion.LocationCurveCurve));
                            // The mullion's element id becomes the UID that
                            // GetUpdateSupportStudsFromCurtainWall matches on, and the tag marks
                            // the entries this class later finds, updates and removes.
                            support.CreatedSegment.UID = vertMullion.Id.ToString();
                            support.Settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromInsertedPoint;
                            support.AdditionalElementTag = "SupportStudFromCurtainWall";
                            // Side is set only for frame edge mullions, from LeftSideFrame;
                            // interior mullions keep whatever side the create-data starts with.
                            if (vertMullion.isFrame)
                            {
                                if (vertMullion.LeftSideFrame)
                                {
                                    support.Side = FrameSide.Left;
                                }
                                else
                                {
                                    support.Side = FrameSide.Right;
                                }
                            }
                            res.Add(support);
                        }
                    }

                }
            }

            return JoinSplitSupportStudsIfNeeded(res, additionalElementManager);
        }

        /// <summary>
        /// When verticals are short, cuts each support stud at every interior point where a nogging
        /// crosses it. A crossing stud is replaced by a lower piece ending on the nogging and an
        /// upper piece starting on it, both appended with the parent's UID and side. Example: a
        /// stud from bottom plate to top plate crossed by noggings at heights 1 and 2 is cut into
        /// 0–1 and 1–top, then 1–top into 1–2 and 2–top, leaving three pieces.
        /// </summary>
        private List<AdditionalVerticalAdditionalStudCreateData> JoinSplitSupportStudsIfNeeded(List<AdditionalVerticalAdditionalStudCreateData> supportStuds, AdditionalElementManager additionalElementManager)
        {
            try
            {
                if (supportStuds.Any())
                {
                    var isVerticalsLong = IsCurtainWallVerticalsLong();

                    if (isVerticalsLong != null && !isVerticalsLong.Value)
                    {
                        var settings = _frame.NoggingManagers.Managers.FirstOrDefault().Noggings;
                        // CurveByDirectionComparer along BottomToTop orders noggings from bottom
                        // to top, so the upper piece from one cut is there for the next nogging
                        // up.
                        var horizontal = settings.OrderBy(x => x.ProfileCurve.GetCurve(), new CurveByDirectionComparer(_datumPlane.BottomToTop, false)).ToList();
                        foreach (var h in horizontal)
                        {
                            var hcur = h.ProfileCurve.GetCurve();
                            // c is the live count: appended pieces raise it so they are also
                            // visited, and removing the original lowers it while j steps back so
                            // the stud that slides into slot j is not skipped.
                            var c = supportStuds.Count;
                            for (int j = 0; j < c; j++)
                            {
                                var supp = supportStuds[j];
                                var scur = supp.CreatedSegment.ProfileCurve.GetCurve();
                                var pint = IntersectionUtils.GetCurvesIntersectionPoint(hcur, scur);
                                // A crossing at either end point does not count, so studs that
                                // already end on this nogging stay whole.
                                if (pint is not null && !pint.IsTwoPointsEqual(CurveUtils.GetEndPoint(scur, 0)) && !pint.IsTwoPointsEqual(CurveUtils.GetEndPoint(scur, 1)))
                                {
                                    // When NewLineBound returns null that piece is not created,
                                    // yet the original stud is still removed at the end of this
                                    // branch.
                                    var l1 = LineUtils.NewLineBound(CurveUtils.GetEndPoint(scur, 0), pint);
                                    if (l1 != null)
                                    {
                                        var s1 = new LineBeamAndSegmentUID(hcur as Line, h.UID, h.ProfileCurve.GetAllBeams(_doc, true).FirstOrDefault(), StudType.NoggingStud);

                                        var sps = new AdditionalVerticalAdditionalStudCreateData(additionalElementManager.AdditionalVerElementSettings);
                                        sps.StartSegment = supp.StartSegment;
                                        sps.EndSegment = s1;
                                        sps.Side = supp.Side;

                                        var mainWallMan = _frame.VerticalNoggingManagers.Managers.FirstOrDefault();
                                        if (mainWallMan != null)
                                        {
                                            // The block follows the first vertical nogging manager
                                            // when one exists.
                                            sps.Settings.Block = ObjectCopier.CloneXML(mainWallMan.Settings.Block.Block);
                                        }

                                        sps.CreatedSegment = new VerticalFrameSegment(l1);
                                        sps.CreatedSegment.UID = supp.CreatedSegment.UID;
                                        sps.Settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromInsertedPoint;
                                        sps.AdditionalElementTag = "SupportStudFromCurtainWall";
                                        supportStuds.Add(sps);
                                        c++;
                                    }

                                    // The upper piece starts on the same nogging and keeps the
                                    // parent's original end segment.
                                    var l2 = LineUtils.NewLineBound(pint, CurveUtils.GetEndPoint(scur, 1));
                                    if (l2 != null)
                                    {
                                        var s1 = new LineBeamAndSegmentUID(hcur as Line, h.UID, h.ProfileCurve.GetAllBeams(_doc, true).FirstOrDefault(), StudType.NoggingStud);

                                        var sps = new AdditionalVerticalAdditionalStudCreateData(additionalElementManager.AdditionalVerElementSettings);
                                        sps.StartSegment = s1;
                                        sps.EndSegment = supp.EndSegment;
                                        sps.Side = supp.Side;

                                        var mainWallMan = _frame.VerticalNoggingManagers.Managers.FirstOrDefault();
                                        if (mainWallMan != null)
                                        {
                                            sps.Settings.Block = ObjectCopier.CloneXML(mainWallMan.Settings.Block.Block);
                                        }

                                        sps.CreatedSegment = new VerticalFrameSegment(l2);
                                        sps.CreatedSegment.UID = supp.CreatedSegment.UID;
                                        sps.Settings.LockToElementSettings.LockDirectionForm = MeasureDirection.FromInsertedPoint;
                                        sps.AdditionalElementTag = "SupportStudFromCurtainWall";
                                        supportStuds.Add(sps);
                                        c++;
                                    }
                                    supportStuds.RemoveAt(j);
                                    j--;
                                    c--;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return supportStuds;
        }

        /// <summary>
        /// Turns straight horizontal mullions into nogging segments, oriented along the wall's
        /// start-to-end direction and projected onto the frame plane. Each end is then joined to a
        /// vertical member and, where a wall-end stud is hit, the ends are stretched out to it.
        /// Returns an empty list when no horizontal nogging manager inserts noggings; otherwise the
        /// list passes through JoinCurtainNoggingsIfNeeded.
        /// </summary>
        public List<HorizontalFrameSegment> GetHorizontalNoggings()
        {
            if (!IsHorizontalSegmentFromCurtainWallEnabled())
            {
                return [];
            }

            var res = new List<HorizontalFrameSegment>();
            if (CurtainGridAnalyzed?.Mullions != null)
            {
                int i = 0;
                // prefdir is the wall's start-to-end direction; after MakeCurveGoDirection each
                // segment's end 0 is its upstream end and end 1 its downstream end.
                var prefdir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                // For mullions touching a frame side, these lists record which end of the oriented
                // segment meets the frame: reversed holds UIDs whose frame end is end 0, sameRev
                // those whose frame end is end 1. A start-frame mullion that was not flipped keeps
                // its frame end at 0; a flipped one moves it to 1, and end-frame mullions mirror
                // this.
                List<string> reversed = [];
                List<string> sameRev = [];
                foreach (var horMullion in CurtainGridAnalyzed.Mullions)
                {
                    if (horMullion != null && !horMullion.ElementIsVertical && horMullion.LocationCurveCurve != null &&
                        horMullion.LocationCurveCurve is Line line)
                    {
                        ///NOTE Here we need to set the curve as it was reported, many calcs require the curve to comply
                        var reverseFlag = false;
                        // reverseFlag reports whether orientation flipped the curve; the joins are
                        // cleared so only the search below fills them.
                        var hseg = new HorizontalFrameSegment(_datumPlane.PushCurveOnPlane(horMullion.LocationCurveCurve.MakeCurveGoDirection(prefdir, out reverseFlag), true) as Line, i++, FrameSide.Left)
                        {
                            JoinsToOnStart = null,
                            JoinsToOnEnd = null
                        };
                        if (horMullion.StartFrame)
                        {
                            if (!reverseFlag)
                            {
                                reversed.Add(hseg.UID);
                            }
                            else
                            {
                                sameRev.Add(hseg.UID);
                            }
                        }

                        if (horMullion.EndFrame)
                        {
                            if (!reverseFlag)
                            {
                                sameRev.Add(hseg.UID);
                            }
                            else
                            {
                                reversed.Add(hseg.UID);
                            }
                        }
                        res.Add(hseg);
                    }
                }

                GetTopBottomProfile(CurtainGridAnalyzed, out var bottomProfile, out var topProfile);

                if (res.Count > 0)
                {
                    //We don not need Horizontal studs here, are we sure? Yes, we don not need them here, the (_frame, _doc, null, m, true) means we also need support studs, as some walls could have them
                    var m = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();
                    m.TakeFrameEndsEvenIfNoBeamsPresent = true;
                    m.SupportStuds = true;
                    // Frame ends are taken even without beams, so a nogging end can still find its
                    // wall-end line.
                    var verts = TotalFrameUtils.GetVerticalLinesAndBeams(_frame, _doc, null, m, true);
                    foreach (var hcur in res)
                    {
                        // cp1 and cp2 hold the chosen wall-end intersection for start and end,
                        // keeping the outermost one: farthest against prefdir for the start,
                        // farthest along it for the end.
                        XYZ cp1 = null;
                        XYZ cp2 = null;
                        var sp = hcur.ProfileCurve.GetStartPoint();
                        var ep = hcur.ProfileCurve.GetEndPoint();
                        var pc = hcur.ProfileCurve.GetCurve();
                        foreach (var v in verts)
                        {
                            var st1 = CurveUtils.IsPointOnCurve(v.SegmentLine, sp);
                            var st2 = CurveUtils.IsPointOnCurve(v.SegmentLine, ep);
                            // An end lying on a vertical line joins that line's beam directly;
                            // once both ends are joined the scan stops, so wall-end studs later in
                            // the list are not considered.
                            if (st1)
                            {
                                hcur.JoinsToOnStart = v.SegmentBeam;
                            }

                            if (st2)
                            {
                                hcur.JoinsToOnEnd = v.SegmentBeam;
                            }

                            if (hcur.JoinsToOnStart != null && hcur.JoinsToOnEnd != null)
                            {
                                break;
                            }

                            // For wall-end studs, segments touching a frame side are intersected
                            // as an unbounded line, so a nogging stopping short of the end stud
                            // still reaches it; other segments need a real intersection.
                            if (v.TypeOfStud == StudType.WallEndStud)
                            {

                                XYZ cpi;
                                bool unboundIntersection = false;
                                if (reversed.Contains(hcur.UID) || sameRev.Contains(hcur.UID))
                                {
                                    cpi = IntersectionUtils.GetCurvesIntersectionPoint(v.SegmentLine, CurveUtils.MakeUnbound(pc));
                                    unboundIntersection = true;
                                }
                                else
                                {
                                    cpi = IntersectionUtils.GetCurvesIntersectionPoint(v.SegmentLine, pc);
                                }

                                if (cpi != null)
                                {
                                    // The end nearer the intersection decides which side may
                                    // attach. With an unbounded hit, the start side is accepted
                                    // only for UIDs in reversed and the end side only for sameRev,
                                    // so a hit beyond the wrong end is ignored.
                                    var ix = pc.GetCurveEndIndexCloserToPoint(cpi);
                                    if (ix == 0)
                                    {
                                        if (reversed.Contains(hcur.UID) || !unboundIntersection)
                                        {
                                            // The miter flag is set before the outermost check, so
                                            // it is recorded even when this stud is not the one
                                            // finally kept.
                                            if (_frame.CommonWallFrameInfo.ToolsSettings.MiterNoggingEndsConnectedToFrameSide)
                                            {
                                                hcur.SetSetting("NoggingConnectsToFrameSideOnStart", true);
                                            }

                                            if (cp1 != null && !cp1.GetVector(cpi).IsVectorPointingToSide(prefdir.Negate()))
                                            {
                                                continue;
                                            }
                                            cp1 = cpi;
                                            hcur.JoinsToOnStart = v.SegmentBeam;
                                        }
                                    }
                                    else if (ix == 1)
                                    {
                                        if (sameRev.Contains(hcur.UID) || !unboundIntersection)
                                        {
                                            if (_frame.CommonWallFrameInfo.ToolsSettings.MiterNoggingEndsConnectedToFrameSide)
                                            {
                                                hcur.SetSetting("NoggingConnectsToFrameSideOnEnd", true);
                                            }
                                            if (cp2 == null || cp2.GetVector(cpi).IsVectorPointingToSide(prefdir))
                                            {
                                                cp2 = cpi;
                                                hcur.JoinsToOnEnd = v.SegmentBeam;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // For each end with a chosen point, the signed distance from that end to
                        // the point is measured outward: against prefdir at the start, along it at
                        // the end. Both distances go to LenthenCurve, whose result replaces the
                        // profile curve; an end without a point passes 0.
                        if (cp1 != null || cp2 != null)
                        {
                            var startDist = 0.0;
                            var endDist = 0.0;
                            if (cp1 != null)
                            {
                                startDist = sp.GetDistanceWithSign(cp1, prefdir.Negate());
                            }

                            if (cp2 != null)
                            {
                                endDist = ep.GetDistanceWithSign(cp2, prefdir);
                            }

                            hcur.ProfileCurve.SetCurve(pc.LenthenCurve(startDist, endDist));
                        }
                    }
                }

            }

            return JoinCurtainNoggingsIfNeeded(res);
        }

        /// <summary>
        /// Splits the non-vertical frame mullions that have a curve into bottom and top lists;
        /// every such mullion not marked ElementIsBottomFrame lands in top.
        /// </summary>
        private static void GetTopBottomProfile(CurtainGridObject curtainGridObject, out List<Curve> bottomProfile, out List<Curve> topProfile)
        {
            topProfile = new List<Curve>();
            bottomProfile = new List<Curve>();
            foreach (var mullion in curtainGridObject.FrameMullions)
            {
                if (mullion.LocationCurveCurve != null && !mullion.ElementIsVertical)
                {
                    if (mullion.ElementIsBottomFrame)
                    {
                        bottomProfile.Add(mullion.LocationCurveCurve);
                    }
                    else
                    {
                        topProfile.Add(mullion.LocationCurveCurve);
                    }
                }
            }
        }

        /// <summary>
        /// Empties wall-end segments the curtain wall does not frame by nulling their custom
        /// connection's beam count. With only one vertical frame mullion present, the segment
        /// farthest from it is emptied and the others are kept. When SplitWallEnds is set and
        /// verticals are short, every segment is emptied anyway. An empty list is tolerated because
        /// LastOrDefault gives null and SetWallSideToEmpty ignores null.
        /// </summary>
        internal void SetWallSideToZeroIfNoCurtainLines(List<EndFrameSegment> neededSideSegments)
        {
            try
            {
                if (CurtainGridAnalyzed != null && CurtainGridAnalyzed.FrameMullions != null)
                {
                    var leftMullion = CurtainGridAnalyzed.FrameMullions.Find(x => x.ElementIsVertical && x.LeftSideFrame);
                    var rightMullion = CurtainGridAnalyzed.FrameMullions.Find(x => x.ElementIsVertical && !x.LeftSideFrame);
                    if (leftMullion == null || rightMullion == null)
                    {
                        //This actually means there are no vertical levels, so we can proceed with all normal algorithm. 
                        if (leftMullion == null && rightMullion == null)
                        {
                            neededSideSegments.ForEach(x => SetWallSideToEmpty(x));
                        }
                        else if (leftMullion == null)
                        {
                            //if we have only the window level on the rigth then keep only on the left
                            ///Here we need to select the vertical frame, that is closest to the external curve
                            SetWallSideToEmpty(neededSideSegments.OrderBy(x => rightMullion.LocationCurveCurve.GetDistanceBetweenParallelLines(x.ProfileCurve.GetCurve())).LastOrDefault());
                        }
                        else
                        {
                            SetWallSideToEmpty(neededSideSegments.OrderBy(x => leftMullion.LocationCurveCurve.GetDistanceBetweenParallelLines(x.ProfileCurve.GetCurve())).LastOrDefault());
                        }
                    }

                    // Runs after the single-side handling, so it can also empty segments that step
                    // kept.
                    if (SplitWallEnds)
                    {
                        var isVerticalsLong = IsCurtainWallVerticalsLong();
                        if (isVerticalsLong != null && !isVerticalsLong.Value)
                        {
                            neededSideSegments.ForEach(x => SetWallSideToEmpty(x));
                        }
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any null link in the chain means nothing happens.
        /// </summary>
        private static void SetWallSideToEmpty(EndFrameSegment represntedEnd)
        {
            represntedEnd?.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
        }

        /// <summary>
        /// True only when the first nogging manager's Array1 has exactly two members with zero
        /// spacing; any missing manager or settings give false.
        /// </summary>
        public static bool IsDoubleCurtainNoggings(TotalFrame totalWallFrame)
        {
            var nm = totalWallFrame.NoggingManagers?.Managers?.FirstOrDefault();
            if (nm?.Settings?.Settings?.Array1 != null && nm.Settings.Settings.Array1.Number == 2 && nm.Settings.Settings.Array1.Spacing.IsZero())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges horizontal segments that connect end to end, but only when the first nogging
        /// manager's IsShortBays() is false; true or a missing setting leaves the list untouched.
        /// For each index i, matches are folded into horizontal[i] one at a time. The merged line
        /// is reread so the next search uses it, and the absorbed segment is removed with c shrunk
        /// to match. Example: A, B and C touching in a row collapse at i = 0 after two merges.
        /// </summary>
        private List<HorizontalFrameSegment> JoinCurtainNoggingsIfNeeded(List<HorizontalFrameSegment> horizontal)
        {
            try
            {
                if (_frame.NoggingManagers.Managers.FirstOrDefault()?.Settings?.Settings?.IsShortBays() == false)
                {
                    for (int i = 0, c = horizontal.Count - 1; i < c; i++)
                    {
                        var mainLine = horizontal[i].ProfileCurve.GetCurve() as Line;
                        int j = 0;
                        while (JoinFound(horizontal, i, mainLine, ref j))
                        {
                            mainLine = horizontal[i].ProfileCurve.GetCurve() as Line;
                            horizontal.RemoveAt(j);
                            c--;
                        }
                    }
                }
            }
            catch
            {

            }

            return horizontal;
        }

        /// <summary>
        /// Scans segments after i for one whose end touches mainLine. The first found is merged
        /// into horizontal[i], which inherits that segment's join on the connected side, and its
        /// index is left in j for removal. Returns false, with j equal to the list count, when none
        /// connects.
        /// </summary>
        private bool JoinFound(List<HorizontalFrameSegment> horizontal, int i, Line mainLine, ref int j)
        {
            j = i + 1;
            bool joinFounf = false;
            while (j < horizontal.Count)
            {
                var line = horizontal[j].ProfileCurve.GetCurve() as Line;
                var conn = mainLine.IsConectedOnEnd(line);
                if (conn == LineConection.Start)
                {
                    horizontal[i].ProfileCurve = new ProfileCurve(mainLine.JoinLines(line, _datumPlane.Normal));
                    horizontal[i].JoinsToOnStart = horizontal[j].JoinsToOnStart;
                    joinFounf = true;
                }
                else if (conn == LineConection.End)
                {
                    horizontal[i].ProfileCurve = new ProfileCurve(mainLine.JoinLines(line, _datumPlane.Normal));
                    horizontal[i].JoinsToOnEnd = horizontal[j].JoinsToOnEnd;
                    joinFounf = true;
                }

                if (joinFounf)
                {
                    break;
                }
                j++;
            }

            return joinFounf;
        }


    }
}
