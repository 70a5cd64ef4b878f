/*
 * Turning several members of a settings group's type at once to face one direction, as the header
 * frame's studs are turned (HeaderFrameStudUpdater). Written from its caller.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class CommonTypeInfoBase
    {
        /// <summary>
        /// Each member is turned to face the direction, half a turn more when the type says Rotate180.
        /// </summary>
        public void RotateBeams(TotalFrame.CreateBeamSettings settings, List<FamilyInstance> beams, XYZ direction)
        {
            if (beams == null)
                return;
            foreach (var beam in beams)
            {
                RotateBeamRevit(settings, beam, direction, Rotate180, null);
            }
        }
    }
}
