/*
 * Records the oriented boxes of framing members created around a wall's openings and decides
 * whether a new member may be placed. Studs, kings, and headers or sills are kept in separate
 * lists, and each box carries the UID of the opening that produced it. The plate boxes and opening
 * boxes are built once in the constructor from the frame. CanAddElement compares a candidate line
 * only with boxes of other openings, while CanAddSillHeader checks the frame profile polygon and
 * the plates. After placement, MarkOutIntersectingKings runs the passes that delete or move
 * conflicting members in the Revit document, so the Add calls must have filled the lists first.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;

public class OpeningOverlayManager
{
    /// <summary>
    /// Boxes of studs registered through Add, one box per call. CanAddElement tests candidates
    /// against them, and the clean-up passes pick cripples and trimmers out of this list by stud
    /// type.
    /// </summary>
    private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _cantCrossBoxes = new();
    /// <summary>
    /// Header and sill boxes from AddSillHeader. The delete methods select top support headers and
    /// header-like members from this list by stud type.
    /// </summary>
    private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _headerSillBoxes = new();
    private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _kingBoxes = new();
    /// <summary>
    /// Unique ids collected by AddElementToMarkOut; a null beam never adds an entry.
    /// </summary>
    private readonly List<string> _additionalElementsIdsToMarkOut = new();
    /// <summary>
    /// Boxes of every top and bottom plate beam of the frame. It is filled once in the constructor
    /// and read only by CanAddSillHeader.
    /// </summary>
    private readonly List<OrientedBoundingBoxFromElement> _topBottomPlateBoxes = new();

    /// <summary>
    /// Boxes of the frame's openings, each carrying an OpeningUID; IsAnyOpeningAbove searches them.
    /// </summary>
    private readonly List<OrientedXYZBox> _openingBoxes;

    public readonly OpeningIntersector Intersector;

    private readonly Document _doc;
    private readonly XYZ _frameNormal;
    private readonly XYZ _frameStartToEnd;
    private readonly XYZ _frameBottomToTop;
    /// <summary>
    /// Public and settable from outside. While it is null, IsInsideFrame and IsLineInFrame treat
    /// every line as inside.
    /// </summary>
    public FramePolygon FrameProfileWithOffsetsPolygon;
    private readonly TotalFrame _frame;

    /// <summary>
    /// The frame axes read here are handed to every box built later, so all boxes share one
    /// orientation basis.
    /// </summary>
    public OpeningOverlayManager(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
        _frameNormal = frame.CommonWallFrameInfo.FrameV.Normal;
        _frameStartToEnd = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
        _frameBottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;
        Intersector = new OpeningIntersector(frame, doc);
        _openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frame, _doc, false, true, false, true);
        // Bottom and top plate beams go into one list, so a sill or header candidate is rejected
        // if it hits either kind.
        frame.GetAllBottomPlateBeams(doc, true).ForEach(beam =>
        {
            _topBottomPlateBoxes.Add(new OrientedBoundingBoxFromElement(beam, true));
        });
        frame.GetAllTopPlateBeams(doc, true).ForEach(beam =>
        {
            _topBottomPlateBoxes.Add(new OrientedBoundingBoxFromElement(beam, true));
        });
    }

    /// <summary>
    /// Exposes the live list, not a copy, so callers see and can change the same boxes the checks
    /// use.
    /// </summary>
    public List<OrientedBoundingBoxFromElementsWithOpeningInfo> CantCrossBoxes => _cantCrossBoxes;

    /// <summary>
    /// Skips the beam when any stud box already holds an element with the same Id. Registering a
    /// beam twice therefore leaves a single box.
    /// </summary>
    public void Add(Element beam, StudType studType, string openingUid, string tag = null)
    {
        if (!IsDuplicate(beam, _cantCrossBoxes))
        {
            Add(beam as FamilyInstance, studType, openingUid, tag);
        }
    }

    private bool IsDuplicate(Element beam, List<OrientedBoundingBoxFromElementsWithOpeningInfo> cantCrossBoxes)
    {
        try
        {
            return cantCrossBoxes.Any(b =>
                b.Beams.Any(x => x.Id == beam.Id));
        }
        catch
        {
            //
        }

        return false;
    }

    private void Add(FamilyInstance beam, StudType studType, string openingUid, string tag = null)
    {
        if (!IsDuplicate(beam, _cantCrossBoxes))
        {
            Add(new List<FamilyInstance> { beam }, studType, openingUid, tag);
        }
    }


    /// <summary>
    /// Builds one box for the given beams with the frame's normal, start-to-end and bottom-to-top
    /// axes. The tag is compared later in DeleteOutIntersectingElements to spare marked boxes from
    /// deletion.
    /// </summary>
    private void Add(List<FamilyInstance> beams, StudType studType, string openingUid, string tag = null)
    {
        var box = new OrientedBoundingBoxFromElementsWithOpeningInfo(
            _frameNormal, _frameStartToEnd, _frameBottomToTop)
        {
            OpeningUid = openingUid
        };
        box.AddBeamsWithType(beams, studType, true);
        box.Tag = tag;

        _cantCrossBoxes.Add(box);
    }

    /// <summary>
    /// A top cripple or top trimmer that already has a custom top intersection is refused outright
    /// unless the global setting allows top cripples over another opening. For example, a
    /// TopCrippleStud with a non-null topCustomIntersection and the setting off returns false
    /// without any box test. Other stud types go straight to the box test.
    /// </summary>
    public bool CanAddElement(Curve insertLine, FamilySymbol fs, PointAndElement topCustomIntersection, StudType studType,
        string openingUid, bool rotate180FacingLeftToRight)
    {
        if (studType == StudType.TopCrippleStud || studType == StudType.TopTrimmerStud)
        {
            if (topCustomIntersection != null && !GLOBAL_SETTINGS.ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING)
            {
                return false;
            }
        }

        return CanAddElement(insertLine, fs, studType, openingUid, rotate180FacingLeftToRight);
    }

    /// <summary>
    /// Tests the insertion line and two offset copies of it, so the member's width on both sides of
    /// its axis is covered and not just the axis itself.
    /// </summary>
    private bool CanAddElement(Curve insertLine, FamilySymbol fs, StudType studType, string openingUid,
        bool rotate180FacingLeftToRight)
    {
        try
        {
            // The face and side offsets of the family symbol give how far the member extends on
            // each side of its insertion line.
            BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double faceOffset, out double sideOffset);
            bool isTopOrBottomCrippleStud = studType.IsTopBottomCripplesAntTrimmers();

            foreach (OrientedBoundingBoxFromElementsWithOpeningInfo box in _cantCrossBoxes)
            {
                // Boxes of the same opening are ignored, so members of one opening never block
                // each other here.
                if (box.OpeningUid != openingUid)
                {
                    bool isTargetKingStud = box.StudType.IsKingTrimmer();
                    // The face offset goes against the box width direction when
                    // rotate180FacingLeftToRight is true and along it otherwise. The side offset
                    // always goes the opposite way.
                    var boxWidthDirection = box.boxWidthDirection.Negate();
                    if (!rotate180FacingLeftToRight)
                    {
                        boxWidthDirection = box.boxWidthDirection;
                    }

                    var increasedLeanLine =
                        LineUtils.MoveLine(insertLine as Line, boxWidthDirection * faceOffset);
                    var decreasedLeanLine =
                        LineUtils.MoveLine(insertLine as Line, boxWidthDirection.Negate() * sideOffset);
                    // A top or bottom cripple or trimmer line longer than a king or trimmer box of
                    // another opening is not tested against that box. For example, an 8 ft cripple
                    // line beside a 7 ft king box is skipped, and checking moves on to the next
                    // box.
                    if (isTargetKingStud && isTopOrBottomCrippleStud &&
                        insertLine.ApproximateLength > box.GetHeight())
                    {
                        continue;
                    }

                    bool isOnEdges = false;
                    bool resultIsWholeParentElementIsInside = false;
                    // Any of the three lines crossing the box is enough to refuse placement; both
                    // flags are passed as false.
                    if (box.IsIntersecting(insertLine, isOnEdges, resultIsWholeParentElementIsInside))
                    {
                        return false;
                    }

                    if (box.IsIntersecting(increasedLeanLine, isOnEdges, resultIsWholeParentElementIsInside))
                    {
                        return false;
                    }

                    if (box.IsIntersecting(
                            decreasedLeanLine, isOnEdges, resultIsWholeParentElementIsInside))
                    {
                        return false;
                    }
                }
            }
        }
        catch
        {
            //
        }

        return true;
    }


    /// <summary>
    /// The line's midpoint must lie inside the frame profile, and only then are the plate boxes
    /// tested, using the symbol and desired facing to size the member. With
    /// dontCheckIntersectionWithTopPlates true the plate result is ignored: a line inside the frame
    /// is accepted even if it crosses a plate, and a line outside is refused either way.
    /// </summary>
    public bool CanAddSillHeader(Line insertLine, FamilySymbol fs, XYZ desiredFacingOrientation,
        bool dontCheckIntersectionWithTopPlates = false)
    {
        try
        {
            var isInsideResult = IsInsideFrame(insertLine);
            bool isIntersecting = false;
            if (isInsideResult)
            {
                isIntersecting = _topBottomPlateBoxes.Any(x =>
                    x.IsIntersecting(insertLine, fs, desiredFacingOrientation));
            }

            bool result = false;
            if (dontCheckIntersectionWithTopPlates)
            {
                result = isInsideResult;
            }
            else
            {
                result = isInsideResult && !isIntersecting;
            }

            return result;
        }
        catch
        {
            //
        }

        return true;
    }

    /// <summary>
    /// Only the curve's midpoint is tested. A line whose ends reach outside the polygon still
    /// counts as inside when its middle does.
    /// </summary>
    public bool IsInsideFrame(Curve insertLine)
    {
        bool result = true;
        if (FrameProfileWithOffsetsPolygon != null)
        {
            result = FrameProfileWithOffsetsPolygon.IsPointInFrame(insertLine.GetMiddlePointOfCurve());
        }

        return result;
    }


    /// <summary>
    /// Uses the same midpoint test as IsInsideFrame but passes true as the extra argument of
    /// IsPointInFrame.
    /// </summary>
    public bool IsLineInFrame(Line insertLine)
    {
        try
        {
            var result = true;
            if (FrameProfileWithOffsetsPolygon != null)
            {
                result = FrameProfileWithOffsetsPolygon.IsPointInFrame(insertLine.GetMiddlePointOfCurve(), true);
            }

            return result;
        }
        catch
        {
            //
        }

        return true;
    }


    public void AddSillHeader(Element beam, StudType studType, string openingUid)
    {
        AddSillHeader(beam as FamilyInstance, studType, openingUid);
    }

    public void AddSillHeader(FamilyInstance beam, StudType studType, string openingUid)
    {
        AddSillHeader(new List<FamilyInstance> { beam }, studType, openingUid);
    }

    /// <summary>
    /// A null or empty list adds nothing. The box receives the bottom-to-top and start-to-end axes
    /// in swapped order compared with stud and king boxes.
    /// </summary>
    public void AddSillHeader(List<FamilyInstance> beams, StudType studType, string openingUid)
    {
        if (beams != null && beams.Count > 0)
        {
            var box = new OrientedBoundingBoxFromElementsWithOpeningInfo(
                _frameNormal, _frameBottomToTop, _frameStartToEnd);
            box.OpeningUid = openingUid;
            box.AddBeamsWithType(beams, studType, true);
            _headerSillBoxes.Add(box);
        }
    }

    public void AddKing(FamilyInstance beam, StudType studType, string openingUid)
    {
        AddKing(new List<FamilyInstance>() { beam }, studType, openingUid);
    }

    /// <summary>
    /// King boxes use the same axis order as stud boxes. They are kept in their own list so the
    /// clean-up can compare kings with each other and with cripples.
    /// </summary>
    private void AddKing(List<FamilyInstance> beams, StudType studType, string openingUid)
    {
        var box = new OrientedBoundingBoxFromElementsWithOpeningInfo(
            _frameNormal, _frameStartToEnd, _frameBottomToTop);
        box.OpeningUid = openingUid;
        box.AddBeamsWithType(beams, studType, true);
        _kingBoxes.Add(box);
    }

    /// <summary>
    /// Runs the clean-up passes in a fixed order: kings against kings, header and sill boxes,
    /// cripples and trimmers against kings, then the move or same-opening pass for cripples, then a
    /// pass across all openings, and finally headers against top supports. Later passes read the
    /// state left by earlier ones, so reordering them changes which members survive.
    /// </summary>
    internal void MarkOutIntersectingKings()
    {
        try
        {
            MarkOutIntersectingElements(_kingBoxes,
                includeIntersectionsOnEdge: false);
            MarkOutIntersectingElements(_headerSillBoxes,
                includeIntersectionsOnEdge: false, deleteElement: false, markBoth: true);
            MarkOutIntersectingElements(
                boxes: _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripplesAntTrimmers()),
                checkAgainstBoxes: _kingBoxes,
                includeIntersectionsOnEdge: false);
            // Cripples are checked against kings and top or bottom trimmers together.
            var check = _kingBoxes.Concat(
                _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomTrimmers())).ToList();
            // In Move mode each cripple is first shifted out of conflict where possible. In any
            // other mode, conflicting cripples of the same opening are simply deleted.
            if (_frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType ==
                ElementIntersectsBoundingBoxResolveType.Move)
            {
                var addedTopBottomBoxList =
                    _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples());
                try
                {
                    foreach (var box in addedTopBottomBoxList)
                    {
                        // Only the first beam of each box is handled, which matches the one-beam
                        // boxes built by Add.
                        var beam = box.Beams.FirstOrDefault();
                        var locationCurve = beam.GetLocationCurveLine();
                        if (locationCurve != null)
                        {
                            // The location line is passed by ref, so when a move is found it comes
                            // back shifted. A non-null transform signals that a move was made.
                            var resultIntersecting = !OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frame.Get180(), ref locationCurve,
                                check,
                                beam.Symbol, ElementIntersectsBoundingBoxResolveType.Move, out var resultTransform);
                            if (resultTransform != null)
                            {
                                // After the beam is moved, its box is rebuilt so the later passes
                                // see the new position.
                                UtilsWallPlus.AssignLocationCurve(beam, locationCurve, beam.Symbol);
                                box.Refresh(new List<FamilyInstance> { beam }, true);
                                continue;
                            }
                            else
                            {
                                // There is no transform and the call reported the conflict as
                                // unfixable, so the cripple is deleted.
                                if (!resultIntersecting)
                                {
                                    DocumentUtils.DeleteElement(beam);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //
                }
            }
            else
            {
                DeleteOutIntersectingElementsInSameOpening(
                    boxes: _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples()),
                    checkAgainstBoxes: check,
                    includeIntersectionsOnEdge: false);
            }

            // Runs after the move or same-opening pass and ignores opening UIDs. Any cripple that
            // still hits a king or trimmer of any opening is deleted.
            DeleteOutIntersectingElements(
                boxes: _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples()),
                checkAgainstBoxes: check,
                onlyFromSameOpening: false,
                includeIntersectionsOnEdge: false);
            DeleteHeadersIntersectingWithTopSupport();
        }
        catch
        {
            //
        }
    }

    /// <summary>
    /// Wraps the given beam in a temporary box with StudType.INVALID. Every top or bottom cripple
    /// or trimmer whose first beam intersects that box is deleted, regardless of opening.
    /// </summary>
    public void DeleteIntersectingTopBottomCripples(FamilyInstance beam)
    {
        var addedTopBottomBoxList = _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripplesAntTrimmers());
        if (addedTopBottomBoxList.Any())
        {
            DeleteOutIntersectingElements(
                boxes: addedTopBottomBoxList,
                checkAgainstBoxes: GetBox(beam),
                onlyFromSameOpening: false,
                includeIntersectionsOnEdge: false);
        }
    }

    public void DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(FamilyInstance beam)
    {
        // The query is deferred, so IsValidObject is evaluated again each time it is enumerated:
        // once in Any and again in the Where below.
        var allTopSupportHeaders = _headerSillBoxes.FindAll(x => x.StudType.IsTopSupportHeader())
            .SelectMany(x => x.Beams).Where(x => x.IsValidObject);
        if (allTopSupportHeaders.Any())
        {
            // Regenerating first lets the element intersection filter see the current geometry of
            // the given beam. Every valid top support header whose solid intersects it is then
            // deleted.
            DocumentRefreshUtils.RegenerateDocument(beam?.Document);
            ElementIntersectsElementFilter filter = new ElementIntersectsElementFilter(beam);
            allTopSupportHeaders.Where(topSupportElement => filter.PassesFilter(topSupportElement))
                .ForEachExt(x => DocumentUtils.DeleteElement(beam.Document, x));
        }
    }

    /// <summary>
    /// For each valid header-like member, any top support header that intersects it causes the
    /// header itself to be deleted, not the top support.
    /// </summary>
    public void DeleteHeadersIntersectingWithTopSupport()
    {
        var allTopSupportHeaders = _headerSillBoxes.FindAll(x => x.StudType.IsTopSupportHeader())
            .SelectMany(x => x.Beams).Where(x => x.IsValidObject);
        if (allTopSupportHeaders.Any())
        {
            var headerSillBoxes = _headerSillBoxes.FindAll(x => x.StudType.IsHeaderLikeStud())
                .SelectMany(x => x.Beams).Where(x => x.IsValidObject);
            foreach (var header in headerSillBoxes)
            {
                ElementIntersectsElementFilter filter = new ElementIntersectsElementFilter(header);
                if (allTopSupportHeaders.Any(topSupportElement => filter.PassesFilter(topSupportElement)))
                {
                    DocumentUtils.DeleteElement(header);
                }
            }
        }
    }

    private List<OrientedBoundingBoxFromElementsWithOpeningInfo> GetBox(FamilyInstance beam)
    {
        var box = new OrientedBoundingBoxFromElementsWithOpeningInfo(
            _frameNormal, _frameStartToEnd, _frameBottomToTop);
        box.AddBeamsWithType(new List<FamilyInstance> { beam }, StudType.INVALID, true);
        var boxes = new List<OrientedBoundingBoxFromElementsWithOpeningInfo>
        {
            box
        };
        return boxes;
    }

    /// <summary>
    /// Compares each unordered pair of boxes once, since j starts after i, and only pairs from
    /// different openings. When the first beam of box i lies wholly inside box j, that beam is
    /// deleted. Otherwise, if beam i is longer, the reverse containment is tested and beam j is
    /// deleted when it lies wholly inside box i. For example, with kings of 10 ft and 6 ft partly
    /// overlapping, the 6 ft king lying inside the 10 ft box is the one removed.
    /// </summary>
    private void MarkOutIntersectingElements(
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes, bool includeIntersectionsOnEdge = true,
        bool deleteElement = true, bool markBoth = false)
    {
        if (deleteElement)
        {
            for (int i = 0; i < boxes.Count - 1; i++)
            {
                OrientedBoundingBoxFromElementsWithOpeningInfo box = boxes[i];
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    OrientedBoundingBoxFromElementsWithOpeningInfo currentBox = boxes[j];
                    if (box.OpeningUid != currentBox.OpeningUid &&
                        box.Beams[0].IsValidObject && currentBox.Beams[0].IsValidObject &&
                        currentBox.IsIntersecting(box.Beams[0], out var resultIsWholeParentElementIsInside,
                            includeIntersectionsOnEdge))
                    {
                        if (resultIsWholeParentElementIsInside)
                        {
                            DocumentUtils.DeleteElement(box.Beams[0]);
                        }
                        else
                        {
                            var line1 = box.Beams[0].GetLocationCurveLineAsCopy();
                            var line2 = currentBox.Beams[0].GetLocationCurveLineAsCopy();
                            if (line1.Length > line2.Length)
                            {
                                box.IsIntersecting(currentBox.Beams[0], out resultIsWholeParentElementIsInside,
                                    includeIntersectionsOnEdge);
                                if (resultIsWholeParentElementIsInside)
                                {
                                    DocumentUtils.DeleteElement(currentBox.Beams[0]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests each box against every check box from a different opening. When the box's first beam
    /// lies wholly inside a check box whose beam is shorter, the check box's beam is deleted. In
    /// MarkOutIntersectingKings this removes a king that is shorter than a cripple sitting wholly
    /// inside it.
    /// </summary>
    private void MarkOutIntersectingElements(
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes,
        bool includeIntersectionsOnEdge = true, bool deleteElement = true)
    {
        try
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                OrientedBoundingBoxFromElementsWithOpeningInfo box = boxes[i];
                for (int j = 0; j < checkAgainstBoxes.Count; j++)
                {
                    OrientedBoundingBoxFromElementsWithOpeningInfo currentBox = checkAgainstBoxes[j];
                    if (box.OpeningUid != currentBox.OpeningUid &&
                        box.Beams[0].IsValidObject && currentBox.Beams[0].IsValidObject &&
                        currentBox.IsIntersecting(box.Beams[0], out var resultIsWholeParentElementIsInside,
                            includeIntersectionsOnEdge))
                    {
                        var line1 = box.Beams[0].GetLocationCurveLineAsCopy();
                        var line2 = currentBox.Beams[0].GetLocationCurveLineAsCopy();

                        if (resultIsWholeParentElementIsInside && deleteElement &&
                            line2.Length < line1.Length)
                        {
                            DocumentUtils.DeleteElement(currentBox.Beams[0]);
                        }
                    }
                }
            }
        }
        catch
        {
            //
        }
    }

    /// <summary>
    /// Works the same as DeleteOutIntersectingElements but only for pairs with equal opening UIDs.
    /// </summary>
    public static void DeleteOutIntersectingElementsInSameOpening(
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes, bool includeIntersectionsOnEdge = true)
    {
        DeleteOutIntersectingElements(boxes, checkAgainstBoxes, true, includeIntersectionsOnEdge);
    }

    /// <summary>
    /// Deletes the first beam of each box that intersects any check box. With onlyFromSameOpening,
    /// only pairs sharing an opening UID count; with inverseChecking, a check box's beam falling
    /// inside the box also counts. Boxes carrying the protection tag passed through Add are never
    /// deleted from.
    /// </summary>
    public static void DeleteOutIntersectingElements(
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
        List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes, bool onlyFromSameOpening,
        bool includeIntersectionsOnEdge = true, bool inverseChecking = false)
    {
        try
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                OrientedBoundingBoxFromElementsWithOpeningInfo box = boxes[i];
                if (box.Tag != "DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes" &&
                    box.Beams[0].IsValidObject)
                {
                    for (int j = 0; j < checkAgainstBoxes.Count; j++)
                    {
                        OrientedBoundingBoxFromElementsWithOpeningInfo currentBox = checkAgainstBoxes[j];
                        if (!onlyFromSameOpening || box.OpeningUid == currentBox.OpeningUid)
                        {
                            bool resultIsWholeParentElementIsInside;
                            if (currentBox.IsIntersecting(box.Beams[0], out resultIsWholeParentElementIsInside,
                                    includeIntersectionsOnEdge))
                            {
                                DocumentUtils.DeleteElement(box.Beams[0]);
                                break;
                            }
                            else if (inverseChecking &&
                                     box.IsIntersecting(currentBox.Beams[0], out resultIsWholeParentElementIsInside,
                                         includeIntersectionsOnEdge))
                            {
                                DocumentUtils.DeleteElement(box.Beams[0]);
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            //
        }
    }

    internal bool IsAnyOpeningAbove(FrameOpening fOpening)
    {
        try
        {
            if (fOpening != null)
            {
                // Finds the box of the given opening by UID and returns true when another
                // opening's box is reported above it. A null opening or a missing box gives false.
                var currentBox = _openingBoxes.Find(x => x.OpeningUID == fOpening.OpeningInfo.OpeningUID);
                if (currentBox != null &&
                    _openingBoxes.Any(box => currentBox.IsPassedBoxAbove(box) &&
                                             box.OpeningUID != fOpening.OpeningInfo.OpeningUID))
                {
                    return true;
                }
            }
        }
        catch
        {
            //
        }

        return false;
    }

    /// <summary>
    /// Stores the beam's UniqueId rather than the element itself; a null beam is ignored.
    /// </summary>
    internal void AddElementToMarkOut(Element beam)
    {
        try
        {
            if (beam != null)
            {
                this._additionalElementsIdsToMarkOut.Add(beam.UniqueId);
            }
        }
        catch
        {
            //
        }
    }
}
