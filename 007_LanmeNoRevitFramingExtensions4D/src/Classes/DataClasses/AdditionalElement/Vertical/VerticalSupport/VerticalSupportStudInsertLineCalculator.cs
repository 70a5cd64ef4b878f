/*
 * Computes the insert line for an extra support stud and, when a point just above its start lies
 * inside the frame polygon, also fetches the matching frame segment; the line is always returned.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;

public class VerticalSupportStudInsertLineCalculator
{
    public static Line GetVerticalSupportStudInsertLine(
        AdditionalVerticalAdditionalStudCreateData currentSegment,
        Classes.Framing.WallFramingManager frameManager,
        out VerticalFrameSegment vfs,
        Classes.Bounding.FramePolygon framePolygon)
    {
        var additionalStudInsertLine =
          new VerticalSupportUtility(currentSegment, frameManager).GetVerticalSupportStudInsertLine();
        // Set before the try, so any exception leaves vfs null while the line is still returned.
        vfs = null;
        try
        {
            var startPoint = CurveUtils.GetEndPoint(additionalStudInsertLine, 0);
            // The test point sits 0.01 along the frame's bottom-to-top direction from the start,
            // not on it.
            startPoint = ModifyStartPointForCheckingWithFramePolygon(frameManager, startPoint);
            var pointIsInFramePolygon = IsPointInFramePolygon(startPoint, frameManager, framePolygon);
            if (pointIsInFramePolygon)
                vfs = frameManager.GetAdditionalVerticalSupportStudFrameSegment(currentSegment.CreatedSegment, additionalStudInsertLine);
        }
        catch { }
        return additionalStudInsertLine;
    }

    public static XYZ ModifyStartPointForCheckingWithFramePolygon(Classes.Framing.WallFramingManager wallFramingMngr, XYZ startPoint)
    {
        // Any exception returns the point unchanged.
        try { startPoint += wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * 0.01; }
        catch { }
        return startPoint;
    }

    public static bool IsPointInFramePolygon(XYZ startPoint, Classes.Framing.WallFramingManager wallFramingMngr, Classes.Bounding.FramePolygon framePolygon)
    {
        // Defaults to true, so a null polygon or an arc host counts as inside.
        var pointIsInFramePolygon = true;
        if (framePolygon != null && wallFramingMngr.FrameHost.ParentHost.GetLocationCurveCurve() is not Arc)
            pointIsInFramePolygon = framePolygon.IsPointInFrame(startPoint, true);
        return pointIsInFramePolygon;
    }
}
