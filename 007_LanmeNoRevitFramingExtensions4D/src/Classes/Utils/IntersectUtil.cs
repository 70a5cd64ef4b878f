/*
 * Distances between the lines frames are aligned by. Written from FrameAllignUtils, FramingUpdater
 * and TotalFrameUtils.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class IntersectUtil
    {
        /// <summary>
        /// The distance between two parallel lines: from a point of the first to the second taken
        /// unbound. 0 when a line is missing.
        /// </summary>
        public static double GetDistanceBetweenParallelLines(Document doc, Line line0, Line line1)
        {
            if (line0 == null || line1 == null)
                return 0;
            var unbound = Line.CreateUnbound(line1.Origin, line1.Direction);
            return unbound.Project(line0.Origin)?.Distance ?? 0;
        }
    }
}
