/*
 * The insert line of one bottom cripple, as BottomCrippleUpdater and SideCutOutOpeningManager ask
 * for it: BottomCrippleInsertLineProvider works it out from the point under the sill (endPoint),
 * standing the cripple on the element, opening edge or bottom profile segment below and lowering
 * its top by the sill's offset. endPoint is left at the final top end, the flanges and the element
 * the cripple stands on are handed back. The segment, start point and slot index are not needed
 * for the line; the callers keep them for placing the beam.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;

public partial class BottomCrippleUpdater
{
    public Line GetBottomCrippleInsertLine(VerticalFrameSegment segment, SharedSegmentAndSill openingSill, string openingUid,
        XYZ frameBottomToTopVector, double offset, int totalCounter, XYZ startPoint,
        ref double bottomFlange, ref XYZ endPoint, ref double topFlange, out PointAndElement pointAndElement)
    {
        var data = new BottomCrippleInsertLineProvider(_frame, _doc, openingSill, OpeningUpdater.OverlayManagerSingelton,
            _intersectManager, openingUid, _fOpening, offset).GetBottomCrippleInsertLine(ref endPoint);
        bottomFlange = data.BottomFlange;
        topFlange = data.TopFlange;
        pointAndElement = data.BottomIntersectCustom;
        return data.InsertLine;
    }
}
