/*
 * An opening cut into the profile of a wall being exploded into pieces (an edited profile, not an
 * element): its outline.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    public class ProfileOpeningInformation
    {
        public Outline OpeningOutline { get; set; }
    }
}
