/*
 * Builds nailing commands from nail points on a given plane. The points are grouped, and each
 * group becomes one NailingLineCut from its first to its last point. The spacing is taken from the
 * first gap, and the position comes from matching the plane normal against the element's bounding
 * planes.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing
{
    public class NailingHelperUtils
    {
        public static List<NailingLineCut> GenerateNailingCommands(IParsedElement nailedElement, Autodesk.Revit.DB.Plane nailingPlane, List<XYZ> finalNails)
        {
            var TBC = new List<NailingLineCut>();
            var groupedNailings = GroupBySpacing(finalNails);
            var position = nailedElement.BP.FindPositionByNormal(nailingPlane.Normal);

            foreach (var item in groupedNailings)
            {
                var spacing = GetGroupSpacing(item);
                var c = new NailingLineCut();
                c.StartP = item.FirstOrDefault();
                c.EndP = item.LastOrDefault();
                c.Spacing = spacing;
                c.CutPositionPlane = nailingPlane;
                c.Position = position;
                c.NailingPoints = item;
                // A single-nail group gets no NailingCurve; its StartP and EndP are the same
                // point.
                if (item.Count > 1)
                    c.NailingCurve = LanmeNo.Geometry.Extensions.PointExtensions.NewLine(c.StartP, c.EndP);
                TBC.Add(c);
            }
            return TBC;
        }

        private static double GetGroupSpacing(List<XYZ> nails)
        {
            // The first gap stands for the whole group: points at 0, 3 and 6 give a spacing of 3.
            if (nails.Count == 1)
                return 0.0;

            return nails[0].DistanceTo(nails[1]);
        }

        private static List<List<XYZ>> GroupBySpacing(List<XYZ> finalNails)
        {
            // Returns the whole list as one group, so GenerateNailingCommands yields exactly one
            // cut.
            return new List<List<XYZ>>()
            {
                finalNails
            };
        }
    }
}
