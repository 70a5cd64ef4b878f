/*
 * Pairs a top and a bottom plate lookup so stud code can ask which plate segment a point meets,
 * getting back a UID, the segment, or the intersection point as well. Every call delegates to the
 * matching ConnectsToProfileHelper. The two factories differ only in where the plate groups come
 * from.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

public class ConnectsToTopBottomProfileHelper {
    private readonly ConnectsToProfileHelper<TopProfileSegment> _top;
    private readonly ConnectsToProfileHelper<BottomProfileSegment> _bottom;

    public ConnectsToTopBottomProfileHelper(ConnectsToProfileHelper<TopProfileSegment> top,
        ConnectsToProfileHelper<BottomProfileSegment> bottom) {
        _top = top;
        _bottom = bottom;
    }

    public string GetConnectedTopSegmentUid(XYZ point) => _top.GetConnectedSegmentUid(point);
    
    public string GetConnectedTopSegmentUid(XYZ point, out XYZ intersectionPoint) =>
        _top.GetConnectedSegmentUid(point, out intersectionPoint);
    
    public TopProfileSegment GetConnectedTopSegment(XYZ point, out XYZ intersectionPoint) =>
        _top.GetConnectedSegment(point, out intersectionPoint);
    

    public string GetConnectedBottomSegmentUid(XYZ point) => _bottom.GetConnectedSegmentUid(point);
    public BottomProfileSegment GetConnectedBottomSegment(XYZ point, out XYZ intersectionPoint) => _bottom.GetConnectedSegment(point,out intersectionPoint);
    public string GetConnectedBottomSegmentUid(XYZ point, out XYZ intersectionPoint) =>
        _bottom.GetConnectedSegmentUid(point, out intersectionPoint);
    
    /// <summary>
    /// Built from the frame; lengthenDist reaches only the top lookup.
    /// </summary>
    public static ConnectsToTopBottomProfileHelper GetFromFrame(TotalFrame frame,double lengthenDist=0.0) {
        return new ConnectsToTopBottomProfileHelper(
            ConnectsToProfileHelper<TopProfileSegment>.GetTopFromFrame(frame,lengthenDist),
            ConnectsToProfileHelper<BottomProfileSegment>.GetBottomFromFrame(frame));
    }

    /// <summary>
    /// Built from the manager's needed top and bottom profile models, both searching along
    /// BottomToTop. The top lookup gets lengthenDist, while the bottom always gets 0.
    /// </summary>
    public static ConnectsToTopBottomProfileHelper GetFromNeededFrameManager(
        WallFramingManager frameManager,double lengthenDist=0.0) {
        return new ConnectsToTopBottomProfileHelper(
            new ConnectsToProfileHelper<TopProfileSegment>(frameManager.NeededTopProfileModel.LeftSegmentGroup, frameManager.NeededTopProfileModel.RightSegmentGroup, frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop,lengthenDist),
            new ConnectsToProfileHelper<BottomProfileSegment>(frameManager.NeededBottomProfileModel.LeftSegmentGroup, frameManager.NeededBottomProfileModel.RightSegmentGroup, frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, 0.0));
    }
    

    /// <summary>
    /// Applies one tolerance to both lookups; AddSegments calls this with its lengthening distance.
    /// </summary>
    public void SetTolerance(double tolerance) {
        _bottom?.SetTolerance(tolerance);
        _top?.SetTolerance(tolerance);
    }
}
