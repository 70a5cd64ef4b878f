/*
 * The two end points of a member in the frame's flat coordinates, as PinnacleCoordinateSystem
 * measures them and the Pinnacle exporter writes them (X1 Y1 X2 Y2).
 */
namespace LanmeNo.CncUtils.Pinnacle
{
    public class DoubleXYCoordinates
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }
}
