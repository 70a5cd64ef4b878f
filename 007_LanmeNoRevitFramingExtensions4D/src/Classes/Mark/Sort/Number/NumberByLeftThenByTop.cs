/*
 * Numbers elements by position: along the left direction first, ties along the top direction,
 * consecutively from a start number. Elements without a location-curve start point get no number.
 * Written from its caller (OrcaFrameAssemblySequenceNumbering); NumberByLeftThenByTopSpecialCaseKings
 * is the same with the openings' kings kept together.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

public class NumberByLeftThenByTop
{
    private readonly XYZ _leftDirection;
    private readonly XYZ _topDirection;

    public NumberByLeftThenByTop(XYZ leftDirection, XYZ topDirection)
    {
        _leftDirection = leftDirection;
        _topDirection = topDirection;
    }

    public List<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
    {
        return elements
            .Select(x => new { Point = x.GetLocationCurvesStartPoint(), Element = x })
            .Where(x => x.Point != null)
            .OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection))
            .ThenBy(x => x.Point, new XYZ_ByDirectionComparer(_topDirection))
            .Select(x => new ElementAndNumber(x.Element, startNumber++)).ToList();
    }
}
