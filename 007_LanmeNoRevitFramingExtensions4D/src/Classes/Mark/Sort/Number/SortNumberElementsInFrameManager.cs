/*
 * Numbers the members of every frame from the frame's start to its end: in each frame the beams
 * with a volume get 1, 2, ... from left to right, ties from the top down (SortNumberElementsInFrame),
 * written to their "FM SortNumber". Stops with Failed when the user cancels the progress.
 * Written from its caller (SortFrameElementsBySortMarkConfig).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

public class SortNumberElementsInFrameManager
{
    private readonly Document _doc;
    private readonly string _statusCaption;

    public SortNumberElementsInFrameManager(Document doc, string statusCaption)
    {
        _doc = doc;
        _statusCaption = statusCaption;
    }

    public Result SortNumberElementsFromStartToEnd(List<TotalFrame> frames)
    {
        ProgressUtilities.SetStatus(_statusCaption);

        foreach (var frame in frames ?? new List<TotalFrame>())
        {
            var frameV = frame?.CommonWallFrameInfo?.FrameV;
            if (frameV == null)
                continue;

            var numberer = new NumberByLeftThenByTopSpecialCaseKings(frame, _doc, frameV.LeftToRight, frameV.BottomToTop.Negate());
            foreach (var elementAndNumber in new SortNumberElementsInFrame(frame, _doc, numberer).SortNumber())
                elementAndNumber.Element.SetParameterValue(GlobalConstants.ParameterName_FM_SortNumber, elementAndNumber.Number);

            if (ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser)
                return Result.Failed;
        }

        return Result.Succeeded;
    }
}
