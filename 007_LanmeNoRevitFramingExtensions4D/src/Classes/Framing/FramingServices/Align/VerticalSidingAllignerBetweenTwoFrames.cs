/*
 * Moves the nogging array of one frame so it lines up with a vertical siding in another frame.
 * Allign needs a nogging manager from each frame for its given siding. It then tries Array1 of the
 * frame being aligned and falls back to Array2 only if Array1 is horizontal. Align measures the
 * offset between the two sidings' start points along the aligned frame's left-to-right direction.
 * It reduces that distance modulo the array spacing and adds the signed remainder to the array's
 * offset.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Autodesk.Revit.DB;
using LanmeNo.Global;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align;

public class VerticalSidingAllignerBetweenTwoFrames
{
    private readonly Element _verticalSidingInAllignToFrame;
    private readonly Element _verticalSidingInToAllignFrame;
    private readonly TotalFrame _allignToFrame;
    private readonly TotalFrame _allignFrame;

    public VerticalSidingAllignerBetweenTwoFrames(Element verticalSidingInAllignToFrame,
        TotalFrame allignToFrame,
        Element verticalSidingInToAllignFrame,
        TotalFrame allignFrame)
    {
        _verticalSidingInAllignToFrame = verticalSidingInAllignToFrame;
        _allignToFrame = allignToFrame;
        _verticalSidingInToAllignFrame = verticalSidingInToAllignFrame;
        _allignFrame = allignFrame;
    }
    
    
    
    public bool Allign()
    {
        // Both sidings must resolve to a nogging manager in their own frame, or nothing is
        // changed.
        var potentalNoggingManager = NoggingsManagerUtils.GetNoggingManagerByBeam(_allignToFrame, _verticalSidingInAllignToFrame);
        var noggingManager = NoggingsManagerUtils.GetNoggingManagerByBeam(_allignFrame, _verticalSidingInToAllignFrame);
        // Short-circuit evaluation means Array2 is changed only when Array1 is horizontal and
        // Align returned false for it.
        if (potentalNoggingManager != null && noggingManager != null &&
            (this.Align(noggingManager.Settings.Settings.Array1) || this.Align(noggingManager.Settings.Settings.Array2)))
            return true;
        
        return false;
    }

    private bool Align(ArrayNoggings array)
    {
        var start1 = LocationUtils.GetLocationCurveCurve(_verticalSidingInAllignToFrame).GetEndPoint(0);
        var start2 = LocationUtils.GetLocationCurveCurve(_verticalSidingInToAllignFrame).GetEndPoint(0);
        // The distance is taken between the start points of the two sidings' location curves,
        // using the left-to-right direction of the frame being aligned.
        var dist = PointUtils.GetDistance(start1, start2, _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight);

        // Stays zero when the direction is vertical but neither from-bottom nor from-top.
        var negotivity = XYZ.Zero;
        if (array.ArrayDirection != ArrayFromTopBottom.None)
        {
            if(ArrayFromTopBottomUtils.IsFromBottom(array.ArrayDirection))
                negotivity = _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
            else if (ArrayFromTopBottomUtils.IsFromTop(array.ArrayDirection))
                negotivity = _allignFrame.CommonWallFrameInfo.FrameV.LeftToRight;
        
            var rightSide = VectorUtils.GetVector(start2, start1);
            var isRight = VectorUtils.IsVectorPointingToSide(rightSide, negotivity);
            // For example, a distance of 1000 with spacing 400 gives 200, which becomes -200 when
            // start1 lies on the side that negotivity points to. Only the remainder is needed,
            // because a shift by whole spacings leaves the pattern unchanged.
            var newOffset = dist % array.Spacing;
            if(isRight)
                newOffset = -newOffset;
            array.Offset += newOffset;
            return true;
        }
        // Horizontal arrays are left untouched and report false, so the caller can try the other
        // array.
        return false;
    }
}
