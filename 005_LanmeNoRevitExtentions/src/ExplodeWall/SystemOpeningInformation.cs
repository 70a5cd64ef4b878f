/*
 * A system opening (an opening element) of a wall being exploded into pieces: its unique id and
 * its outline.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    public class SystemOpeningInformation
    {
        public string Guid { get; set; }

        public Outline OpeningOutline { get; set; }
    }
}
