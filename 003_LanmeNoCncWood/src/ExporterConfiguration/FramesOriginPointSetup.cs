/*
 * Where an exported frame's origin point is taken from: the host element, or the frame's own
 * elements (before or after their cuts).
 */
namespace LanmeNo.CncWood.ExporterConfiguration
{
    public class FramesOriginPointSetup
    {
        public OriginPointCalculationType FrameOriginPointBy { get; set; }
    }
}
