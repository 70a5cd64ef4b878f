/*
 * Checks the frame's outer (side) stud segments before studs are placed on them: each segment with
 * a profile curve gets a framing beam list, so the placement can index into it.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Constructor
{
    public static class OuterStudSegmentConstructor
    {
        public static void CheckOuterStudSegments(TotalFrame frame)
        {
            if (frame?.SideSegments == null)
            {
                return;
            }
            foreach (var segment in frame.SideSegments)
            {
                var beamsManager = segment?.ProfileCurve?.FramingBeamsMngr;
                if (beamsManager != null && beamsManager.FramingBeams == null)
                {
                    beamsManager.FramingBeams = new List<FramingBeam>();
                }
            }
        }
    }
}
