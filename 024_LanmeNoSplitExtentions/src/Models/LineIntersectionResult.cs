/*
 * How two collinear lines overlap: the shared piece and what is left of each line before and
 * after it (null where nothing is left). Lines that don't overlap leave each whole as its left
 * remainder.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.SplitExtentions.Models
{
    public class LineIntersectionResult
    {
        public Curve IntersectionLine { get; set; }

        public Curve Line1LeftReminder { get; set; }

        public Curve Line1RightReminder { get; set; }

        public Curve Line2LeftReminder { get; set; }

        public Curve Line2RightReminder { get; set; }
    }
}
