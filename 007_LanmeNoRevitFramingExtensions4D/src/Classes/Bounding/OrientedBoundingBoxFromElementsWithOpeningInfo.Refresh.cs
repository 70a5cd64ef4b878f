/*
 * Rebuilding an opening member's box after its beams were moved, so later checks see the new
 * position. Written from its caller (OpeningOverlayManager, after a cripple is moved out of conflict).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    public partial class OrientedBoundingBoxFromElementsWithOpeningInfo
    {
        /// <summary>
        /// The box is made again from the given beams alone; its opening and stud type stay.
        /// </summary>
        public void Refresh(List<FamilyInstance> beams, bool useEndAlso = false)
        {
            members.Clear();
            mergedBox = null;
            Beams = new List<FamilyInstance>();
            if (beams != null)
            {
                Beams.AddRange(beams);
            }
            Add(beams, useEndAlso);
        }
    }
}
