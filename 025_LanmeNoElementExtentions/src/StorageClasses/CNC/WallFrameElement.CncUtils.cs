/*
 * Whether a log's start or end is cut other than square: an angle cut (A) or a bevel (V) that
 * differs from a right angle. The log export (002 CncExporter) puts such pieces first and last in
 * a stock bar, where the angled end meets the bar's own end.
 */
using System;
using LanmeNo.Utilities;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public partial class WallFrameElement
    {
        public bool StartAorV()
        {
            return !Cut_Angle_Start.IsDoublesEqual(Math.PI / 2) || !FM_Cut_Bevel_Start.IsDoublesEqual(Math.PI / 2);
        }

        public bool EndAorV()
        {
            return !Cut_Angle_End.IsDoublesEqual(Math.PI / 2) || !FM_Cut_Bevel_End.IsDoublesEqual(Math.PI / 2);
        }
    }
}
