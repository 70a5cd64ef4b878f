/*
 * An insert (window, door or other family instance) of a wall being exploded into pieces: its
 * unique id, its category and its outline.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    public class OpeningInformation
    {
        public string Guid { get; set; }

        public Category Category { get; set; }

        public Outline OpeningOutline { get; set; }
    }
}
