/*
 * A corner of a part's outline in an EasyFrame .ezf file: X along the frame from its left side, Y
 * from its bottom (elevation) or back/front side (plan view), in decimal inches. Written from its
 * callers (BeamAsEasyFramePartProvider, EasyFrameFormat, EasyFrameEzx).
 */
namespace EasyFrameEzf.EasyFrameEzf
{
    public class PlotPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
