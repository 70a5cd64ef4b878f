/*
 * Assigns sequence numbers to every non-zero-volume beam of one frame. It starts with the leftmost
 * bottom plate, the first beam of the left end segment and the leftmost top plate, then walks the
 * vertical studs, kings and trimmers from left to right. During the walk each vertical is followed
 * by its short joining horizontals, then the next vertical, then its longer joining horizontals.
 * Plates are slotted in once a vertical's start reaches them, and whole openings are handed to
 * per-opening numberers. SortNumber fills the shared numbered list, horizontal pool and comparer
 * that Add and the joining-horizontal lookup read, so it has to run before them.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

/// <summary>
/// Keeps one running list of numbered elements, and every add checks element ids against it. An
/// element therefore keeps the first number it receives, except that opening numbering replaces
/// earlier entries.
/// </summary>
public class OrcaFrameAssemblySequenceNumbering : INumberingStrategy
{
    /// <summary>
    /// Together with _topDirection, this orients the plate position test and the left-then-top
    /// ordering of the leftover beams.
    /// </summary>
    private readonly XYZ _leftDirection;
    private readonly XYZ _topDirection;
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    /// <summary>
    /// These plates cover the whole frame and are set by SortNumber. They are searched for plates
    /// that are still unnumbered whenever a vertical is added.
    /// </summary>
    private List<FamilyInstance> _bottomPlates;
    private List<FamilyInstance> _topPlates;
    /// <summary>
    /// Pool of horizontals, bracing beams and bracing group beams, all with non-zero volume, that
    /// the joining lookup searches.
    /// </summary>
    private List<LineBeamAndSegmentUID> _horizontal;
    /// <summary>
    /// Orders points from bottom to top. It is set in SortNumber and used to sort joining
    /// horizontals.
    /// </summary>
    private XYZ_ByDirectionComparer _verticalComparer;
    private List<ElementAndNumber> _numberedElements;
    /// <summary>
    /// Holds one numberer per frame opening and is rebuilt on every SortNumber call.
    /// </summary>
    private List<OrcaFrameOpeningSequenceNumbering> _frameOpeningNumerers = [];

    public OrcaFrameAssemblySequenceNumbering(TotalFrame frame, Document doc, XYZ leftDirection, XYZ topDirection)
    {
        _doc = doc;
        _frame = frame;
        _leftDirection = leftDirection;
        _topDirection = topDirection;
    }

    public IEnumerable<ElementAndNumber> SortNumber()
    {
        // Only the first row of bottom and of top profile beams is used, to pick the starting
        // plates.
        var bottomBeamsRows = _frame.GetBottomProfileBeamsInRows(_doc);
        var topBeamsRows = _frame.GetTopProfileBeamsInRows(_doc);
        var leftSegment = _frame.GetLeftEndFrameSegment().GetAllBeams(_doc);

        _bottomPlates = _frame.GetAllBottomPlateBeams(_doc, true);
        _topPlates = _frame.GetAllTopPlateBeams(_doc, true);
        FamilyInstance leftMostBottomPlate = null;
        FamilyInstance leftTopPlate = null;
        FamilyInstance leftSideBeam = null;
        // row 1 - bottom plates
        if (bottomBeamsRows.Any() && bottomBeamsRows[0].Item2.Any(x => x.Any()))
        {
            // Flattens the groups of the first row and takes its first beam as the leftmost bottom
            // plate.
            leftMostBottomPlate = bottomBeamsRows[0].Item2.SelectMany(x => x).FirstOrDefault();
        }
        else
        {
            // Without a usable first row, the first of all bottom plates is taken instead.
            leftMostBottomPlate = _frame.GetAllBottomPlateBeams(_doc, true).FirstOrDefault();
        }

        if (topBeamsRows.Any())
        {
            // row 1 - top plates
            if (topBeamsRows[0].Item2.Any(x => x.Any()))
            {
                leftTopPlate = topBeamsRows[0].Item2.SelectMany(x => x).FirstOrDefault();
            }
        }

        leftSideBeam = leftSegment.FirstOrDefault();
        _numberedElements = [];

        // Pool of beams still to be numbered; each start beam that gets a number is removed from
        // it.
        var allElements =  _frame.GetAllFrameBeams(_doc, true);
        var currentNumber = 1;
        // Zero-volume beams are never numbered, so a missing or empty bottom plate lets the left
        // stud take number 1.
        if (leftMostBottomPlate is not null && VolumeUtils.IsNonZeroVolume(leftMostBottomPlate))
        {
            allElements.RemoveAll(x => x.Id == leftMostBottomPlate.Id);
            _numberedElements.Add(new ElementAndNumber(leftMostBottomPlate, currentNumber++));
        }

        if (leftSideBeam is not null && VolumeUtils.IsNonZeroVolume(leftSideBeam))
        {
            allElements.RemoveAll(x => x.Id == leftSideBeam.Id);
            _numberedElements.Add(new ElementAndNumber(leftSideBeam, currentNumber++));
        }

        if (leftTopPlate is not null && VolumeUtils.IsNonZeroVolume(leftTopPlate))
        {
            allElements.RemoveAll(x => x.Id == leftTopPlate.Id);
            _numberedElements.Add(new ElementAndNumber(leftTopPlate, currentNumber++));
        }

        // Each opening gets its own numberer, which is given this instance and the frame's
        // direction info.
        _frameOpeningNumerers = _frame.FrameOpenings?.Select(
            x => new OrcaFrameOpeningSequenceNumbering(x, _doc, _frame.CommonWallFrameInfo.FrameV, this)).ToList();
        var settings = FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(true);
        settings.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetKingsAndTrimmers();
        // Kings and trimmers are included so that the walk meets them and hands their opening to
        // its numberer.
        var vertical = TotalFrameUtils.GetVerticalLinesAndBeams(_frame, _doc, null, settings, true);

        _horizontal = _frame.GetHorizontalLinesAndBeams(_doc, true, false, false, false);
        // Bracing beams have no segment, so they are wrapped with a "-1" id and the INVALID stud
        // type to share the horizontal pool.
        _horizontal.AddRange(_frame.GetBracingBeams(_doc).Select(x => new LineBeamAndSegmentUID(LocationUtils
            .GetLocationCurveLine(x), "-1", x, StudType.INVALID)));
        _horizontal.AddRange(_frame.GetBracingGroupBeams(_doc).Select(x => new LineBeamAndSegmentUID(LocationUtils
            .GetLocationCurveLine(x), "-1", x, StudType.INVALID)));
        // Dropping zero-volume horizontals here keeps them out of every joining lookup.
        _horizontal.RemoveAll(x => !VolumeUtils.IsNonZeroVolume(x.SegmentBeam));

        var verticalSorted = vertical
            .OrderBy(x => x.SegmentLine.GetMiddlePointOfCurve(),
                new XYZ_ByDirectionComparer(_frame.CommonWallFrameInfo.FrameV
                    .LeftToRight))
            .Select(x => new ElementAndNumber(x.SegmentBeam, -1)).ToList();
        if (leftSideBeam is not null && VolumeUtils.IsNonZeroVolume(leftSideBeam))
        {
            try
            {
                // Left one needs to be set as 1
                verticalSorted.FirstOrDefault(x => x.Element.Id == leftSideBeam.Id)!.NumberInt = 1;
            }
            catch
            {
            }
        }

        // The loop depends on this left-to-right order to visit the studs and to reach the next
        // one by index.
        vertical.Sort(new LineBeamAndSegmentUIDByDirectionComparer(_frame.CommonWallFrameInfo.FrameV.LeftToRight));
        _verticalComparer = new XYZ_ByDirectionComparer(_frame.CommonWallFrameInfo.FrameV.BottomToTop);

        var hasPreExistingOpening = false;
        // Take studs A, B and C with a long nogging H between A and B. A's iteration numbers A,
        // A's short horizontals, B and then H. B's iteration skips B and H as already numbered,
        // then numbers B's short horizontals, C and B's remaining long horizontals.
        for (int i = 0; i < vertical.Count; i++)
        {
            var ver = vertical[i];

            LineBeamAndSegmentUID next = null;
            if (i != vertical.Count - 1)
            {
                next = vertical[i + 1];
            }

            // opening check
            List<LineBeamAndSegmentUID> joinedHorizontalsToOpRight = null;
            // When the vertical belongs to an opening, that opening's numberer numbers its whole
            // group at once and the walk moves on.
            if (IfOpeningElementNumberOpening(ver, ref currentNumber, _numberedElements,
                    out joinedHorizontalsToOpRight))
            {
                hasPreExistingOpening = true;
                continue;
            }

            // For the first vertical after an opening, its short horizontals are numbered before
            // it and its longer ones right after it, ahead of the usual sequence.
            if (hasPreExistingOpening)
            {
                hasPreExistingOpening = false;
                joinedHorizontalsToOpRight = OnVerticalAdded(ver, ref currentNumber, true);
            }

            Add(ver, ref currentNumber, true);

            joinedHorizontalsToOpRight?.ForEach(x => { Add(x, ref currentNumber, false); });

            var joinedHorizontals = OnVerticalAdded(ver, ref currentNumber);
            if (next != null)
            {
                // The next vertical is numbered inside this iteration, so its own iteration finds
                // it already numbered and Add skips it.
                Add(next, ref currentNumber, true);
            }

            joinedHorizontals.ForEach(x => { Add(x, ref currentNumber, false); });
        }

        // Beams the walk never reached, if they have volume, are numbered from currentNumber
        // onward by position, with each opening's kings kept consecutive.
        var res = _numberedElements.Concat(new NumberByLeftThenByTop(_leftDirection, _topDirection)
            .NumberElements(allElements.Where(a =>
                    VolumeUtils.IsNonZeroVolume(a) &&
                    _numberedElements
                        .All(x => x.Element.Id != a.Id))
                .ToList(), currentNumber));
        return res;
    }

    private List<LineBeamAndSegmentUID> OnVerticalAdded(LineBeamAndSegmentUID current, ref int currentNumber,
        bool lastWasLastOpeningRight = false)
    {
        // wraps numerations by Left - (Bottom) - (up)

        var num = currentNumber;
        // Short horizontals are numbered at once from bottom to top. Only the longer ones are
        // returned, for the caller to number later.
        var joinedHorizontalsFiltered = GetJoiningHorizontalsWithStart(current, lastWasLastOpeningRight);

        if (joinedHorizontalsFiltered.Any())
        {
            var shortHorizontals = GetShortHorizontals(joinedHorizontalsFiltered);
            if (shortHorizontals.Any())
            {
                shortHorizontals.OrderBy(x => x.SegmentLine.GetMiddlePointOfCurve(), _verticalComparer)
                    .ForEachExt(x => { Add(x, ref num, false); });
            }

            joinedHorizontalsFiltered.RemoveAll(x => shortHorizontals.Any(s => s.SegmentBeam.Id == x.SegmentBeam.Id));
        }

        // A lambda cannot capture a ref parameter, so the count runs in the local num and is
        // copied back here.
        currentNumber = num;
        joinedHorizontalsFiltered.RemoveAll(h => !VolumeUtils.IsNonZeroVolume(h.SegmentBeam));
        return joinedHorizontalsFiltered;
    }

    /// <summary>
    /// Lets callers that hold only an Element run the same joining-horizontal numbering. The
    /// wrapper carries an empty id and the INVALID stud type, and an element that is not a
    /// FamilyInstance yields a null beam.
    /// </summary>
    public List<LineBeamAndSegmentUID> OnVerticalAddedFroExternalApps(Element current, ref int currentNumber,
        bool lastWasLastOpeningRight = false)
    {
        return OnVerticalAdded(new LineBeamAndSegmentUID(LocationUtils
                .GetLocationCurveLine(current), string.Empty, current as FamilyInstance, StudType.INVALID),
            ref currentNumber, lastWasLastOpeningRight);
    }


    /// <summary>
    /// actual beams numbered ref currentNumber
    /// </summary>
    /// <param name="current"></param>
    /// <param name="currentNumber"></param>
    /// <param name="numberedElements"></param>
    /// <param name="joinedHorizontalsToOpRight"></param>
    /// <returns>true if opening, joinedHorizontalsToOpRight null if was no opening else could be empty meaning
    /// opening was final</returns>
    private bool IfOpeningElementNumberOpening(LineBeamAndSegmentUID current, ref int currentNumber,
        List<ElementAndNumber> numberedElements, out List<LineBeamAndSegmentUID> joinedHorizontalsToOpRight)
    {
        // Null tells the caller that no opening matched.
        joinedHorizontalsToOpRight = null;
        try
        {
            var opening =
                _frameOpeningNumerers.Find(x => x.IsOpeningElement(current?.SegmentBeam));
            if (opening != null)
            {
                var opMarks = opening.NumberOpening(ref currentNumber);
                joinedHorizontalsToOpRight = opening.JoinedHorizontalsToOpeningRight;
                // Entries the walk already gave to any of the opening's elements are dropped, so
                // the opening's marks replace them. An exception anywhere is swallowed and treated
                // as no opening.
                numberedElements.RemoveAll(x => opMarks.Any(o => x.Element.Id == o.Element.Id));
                numberedElements.AddRange(opMarks);
                return true;
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// actual beams numbered ref currentNumber
    /// </summary>
    /// <param name="current"></param>
    /// <param name="currentNumber"></param>
    public void Add(LineBeamAndSegmentUID current, ref int currentNumber, bool isVertical)
    {
        // Checking ids first means a beam reached twice, for instance as the next vertical and
        // later as the current one, keeps its first number.
        if (_numberedElements.All(x => x.Element.Id != current.SegmentBeam.Id))
        {
            if (isVertical)
            {
                // Plates reached by this vertical are numbered ahead of it. This happens even when
                // the vertical itself has zero volume and gets no number.
                AddUnnumberedTopBottomPlatesIfVerticalSurpassesThem(_numberedElements, current, ref currentNumber);
            }

            if (VolumeUtils.IsNonZeroVolume(current.SegmentBeam))
            {
                _numberedElements.Add(new ElementAndNumber(current.SegmentBeam, currentNumber++));
            }
        }
    }

    // unnumbered bottom, top plates added at that point where vertical succeeds them in Y surpasses them - to the right
    private void AddUnnumberedTopBottomPlatesIfVerticalSurpassesThem(List<ElementAndNumber> numberedElements,
        LineBeamAndSegmentUID current, ref int currentNumber)
    {
        try
        {
            var bottomPlatesUnnumbered =
                _bottomPlates.FindAll(x => numberedElements.All(n => n.Element.Id != x.Id));
            var topPlatesUnnumbered = _topPlates.FindAll(x => numberedElements.All(n => n.Element.Id != x.Id));
            // Only the start point of the vertical is tested against each plate.
            XYZ testPoint = current.SegmentLine.GetEndPoint(0);
            if (bottomPlatesUnnumbered.Any())
            {
                foreach (var p in bottomPlatesUnnumbered.FindAll(p =>
                             IsPointInLine(testPoint, p.GetLocationCurveCurve())))
                {
                    Add(numberedElements, p, ref currentNumber);
                }
            }

            if (topPlatesUnnumbered.Any())
            {
                foreach (var p in topPlatesUnnumbered.FindAll(p =>
                             IsPointInLine(testPoint, p.GetLocationCurveCurve())))
                {
                    Add(numberedElements, p, ref currentNumber);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Numbers a plate directly in the given list; unlike the public Add, it never looks for
    /// further plates.
    /// </summary>
    private void Add(List<ElementAndNumber> numberedElements, Element current,
        ref int currentNumber)
    {
        if (numberedElements.All(x => x.Element.Id != current.Id) && VolumeUtils.IsNonZeroVolume(current))
        {
            numberedElements.Add(new ElementAndNumber(current, currentNumber++));
        }
    }


    private bool IsPointInLine(XYZ testPoint, Curve getLocationCurveCurve)
    {
        // The result is true when the vector between the test point and either plate end points
        // opposite _leftDirection, or lies along _topDirection in either sense.
        var v1 = testPoint.GetVector(getLocationCurveCurve.GetEndPoint(0));
        var v2 = testPoint.GetVector(getLocationCurveCurve.GetEndPoint(1));
        if (v1.IsVectorPointingToSide(_leftDirection.Negate()) ||
            v2.IsVectorPointingToSide(_leftDirection.Negate()) ||
            v1.IsVectorsEqualAnySide(_topDirection) ||
            v2.IsVectorsEqualAnySide(_topDirection))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// horizontals no longer than 200 mm with a non-zero volume
    /// </summary>
    /// <param name="joinedHorizontals"></param>
    /// <returns></returns>
    private List<LineBeamAndSegmentUID> GetShortHorizontals(List<LineBeamAndSegmentUID> joinedHorizontals)
    {
        // 0.656167979 is 200 mm in feet, Revit's internal length unit (200 / 304.8).
        return joinedHorizontals.Where(x =>
            DoubleUtilities.IsLessOrEqual(x.SegmentLine.Length, 0.656167979) &&
            VolumeUtils.IsNonZeroVolume(x.SegmentBeam)).ToList();
    }

    public List<LineBeamAndSegmentUID> GetJoiningHorizontalsWithStart(LineBeamAndSegmentUID ver,
        bool withEnd = false)
    {
        // A horizontal joins when either of its ends lies on the vertical's line. Matches are
        // sorted bottom to top by their midpoints.
        List<LineBeamAndSegmentUID> horizontalsDirty = new List<LineBeamAndSegmentUID>();
        foreach (var h in _horizontal)
        {
            XYZ st = CurveUtils.GetEndPoint(h.SegmentLine, 0);
            XYZ en = CurveUtils.GetEndPoint(h.SegmentLine, 1);

            var isJoiningSt = ver.SegmentLine.IsPointOnCurve(st);
            var isJoiningEn = ver.SegmentLine.IsPointOnCurve(en);

            if (isJoiningSt || isJoiningEn)
            {
                horizontalsDirty.Add(h);
            }
        }

        horizontalsDirty = horizontalsDirty
            .OrderBy(x => x.SegmentLine.GetMiddlePointOfCurve(), _verticalComparer).ToList();


        return horizontalsDirty;
    }

    public IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
    {
        // Elements without a location-curve start point are dropped and get no number. The rest
        // are numbered consecutively from startNumber by position along _leftDirection, with ties
        // ordered along _topDirection.
        var elementsToPoints =
            elements.Select(x => new
                { Point = x.GetLocationCurvesStartPoint(), Element = x }).Where(x =>
                x.Point != null).OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection))
                .ThenBy(
                    x => x.Point, new XYZ_ByDirectionComparer(_topDirection))
                .Select(x => new ElementAndNumber(x.Element, startNumber++)).ToList();

        try
        {
            // Gives one id set per opening, holding that opening's king beams.
            var kingByOpening = _frame?.FrameOpenings?.Select(x => x.GetKingBeams(_doc).Select(y => y.Id))
                .ToList();
            foreach (var kingIds in kingByOpening)
            {
                // Only kings within this batch are considered, taken in number order.
                var ekp = elementsToPoints.FindAll(x => kingIds.Contains(x.Element.Id))
                    .OrderBy(x => x.NumberInt).ToList();
                if (ekp.Any())
                {
                    for (int i = 1; i < ekp.Count; i++)
                    {
                        // Example: kings numbered 7 and 10 with other beams at 8 and 9. Every
                        // number above 7 moves up one, giving 9, 10 and 11, and the second king is
                        // then set to 8.
                        if (ekp[i - 1].NumberInt + 1 != ekp[i].NumberInt)
                        {
                            IncrementNumberByOneFromNumber(elementsToPoints, ekp[i - 1].NumberInt);
                            ekp[i].NumberInt = ekp[i - 1].NumberInt + 1;
                            ekp[i].Number = ekp[i].NumberInt.ToString();
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return elementsToPoints;
    }

    /// <summary>
    /// Shifts every entry numbered above number up by one and refreshes its text form; entries at
    /// or below it keep their numbers.
    /// </summary>
    private void IncrementNumberByOneFromNumber(List<ElementAndNumber> numberedElements, int number)
    {
        foreach (var elementAndNumber in numberedElements)
        {
            if (elementAndNumber.NumberInt > number)
            {
                elementAndNumber.NumberInt++;
                elementAndNumber.Number = elementAndNumber.NumberInt.ToString();
            }
        }
    }
}
