/*
 * Updates existing T joins and then makes panel extensions through the given FramingUpdater. The
 * two steps sit in separate try blocks, so a failure in the first does not stop the second.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public class TJoinFrameExtensions {
    private readonly WallFramingManager _frameManager;

    public TJoinFrameExtensions(WallFramingManager frameManager)
    {
        _frameManager = frameManager;
    }

    public void FixTJoinsAndExtendIfNeeded(FramingUpdater reUpdater,
        List<OrientedXYZBox> openingAndWallEndBoxes)
    {
        try {
            if (_frameManager.Frame.TJoinsManger != null)
            {
                // T joins are refreshed only when at least one has type T2YP0X1ZB; the vertical
                // stud symbol's B is passed along with the opening and wall-end boxes.
                if (_frameManager.Frame.TJoinsManger.TJoins.Any(x =>
                        x.JoinType == TJoinType.T2YP0X1ZB))
                {
                    reUpdater.UpdateTJoins(_frameManager.Frame, _frameManager.FramingSymbols.VerticalStudSymbol.B,
                        openingAndWallEndBoxes);
                }
            }
        }
        catch {
        }
        
        try {
            if (_frameManager.FrameHost.ParentHost is Wall) {
                reUpdater.MakePanelExtensions();
            }
        }
        catch {
        }
    }
}
