/*
 * Numbers elements by position: along the left direction first, ties along the top direction,
 * consecutively from a start number. Special case: the king beams of each of the frame's openings
 * keep consecutive numbers, the later kings pulled down next to the first one and the numbers
 * between them moved up. Elements without a location-curve start point get no number.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

public class NumberByLeftThenByTopSpecialCaseKings
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private readonly XYZ _leftDirection;
    private readonly XYZ _topDirection;

    public NumberByLeftThenByTopSpecialCaseKings(TotalFrame frame, Document doc, XYZ leftDirection, XYZ topDirection)
    {
        _frame = frame;
        _doc = doc;
        _leftDirection = leftDirection;
        _topDirection = topDirection;
    }

    public List<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
    {
        var numbered = elements
            .Select(x => new { Point = x.GetLocationCurvesStartPoint(), Element = x })
            .Where(x => x.Point != null)
            .OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection))
            .ThenBy(x => x.Point, new XYZ_ByDirectionComparer(_topDirection))
            .Select(x => new ElementAndNumber(x.Element, startNumber++)).ToList();

        try
        {
            var kingsByOpening = _frame?.FrameOpenings?.Select(x => x.GetKingBeams(_doc).Select(y => y.Id).ToList()).ToList()
                ?? new List<List<ElementId>>();
            foreach (var kingIds in kingsByOpening)
            {
                var kings = numbered.FindAll(x => kingIds.Contains(x.Element.Id)).OrderBy(x => x.NumberInt).ToList();
                for (int i = 1; i < kings.Count; i++)
                {
                    // Kings 7 and 10 with other beams at 8 and 9: everything above 7 moves up
                    // one (9, 10, 11) and the second king becomes 8.
                    if (kings[i - 1].NumberInt + 1 != kings[i].NumberInt)
                    {
                        foreach (var item in numbered.Where(x => x.NumberInt > kings[i - 1].NumberInt))
                        {
                            item.NumberInt++;
                            item.Number = item.NumberInt.ToString();
                        }

                        kings[i].NumberInt = kings[i - 1].NumberInt + 1;
                        kings[i].Number = kings[i].NumberInt.ToString();
                    }
                }
            }
        }
        catch
        {
        }

        return numbered;
    }
}
