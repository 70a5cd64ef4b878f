/*
 * Gives sequence numbers to the beams of one frame that have a volume, from 1, in the order the
 * numberer gives by position (left then top, each opening's kings kept together).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

public class SortNumberElementsInFrame : INumberingStrategy
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private readonly NumberByLeftThenByTopSpecialCaseKings _numberer;

    public SortNumberElementsInFrame(TotalFrame frame, Document doc, NumberByLeftThenByTopSpecialCaseKings numberer)
    {
        _frame = frame;
        _doc = doc;
        _numberer = numberer;
    }

    public IEnumerable<ElementAndNumber> SortNumber()
    {
        var beams = _frame.GetAllFrameBeams(_doc, true).Where(x => x.IsNonZeroVolume()).Cast<Element>();
        return _numberer.NumberElements(beams, 1);
    }
}
