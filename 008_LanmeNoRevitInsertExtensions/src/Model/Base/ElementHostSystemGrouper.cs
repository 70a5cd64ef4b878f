/*
 * Splits element hosts into combined host systems. Non-part hosts are grouped in one pass: each
 * host looks for every existing group holding a member whose location line is parallel to its own
 * in either sense and within the maximal distance, merges those groups into the first, and joins
 * it; a host with no match starts a new group. Each group becomes one ElementHostSystem, and the
 * part grouper's systems are appended after them.
 */
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.InsertExtensions.Model.Base;
public class ElementHostSystemGrouper : IElementHostSystemGrouper
    {
        private IElementHostSystemGrouper _partGrouper;
        private Document _currentProjectDocument;
        public ElementHostSystemGrouper(Document currentProjectDocument)
        {
            _currentProjectDocument = currentProjectDocument;
            _partGrouper = new PartHostSystemGrouper(currentProjectDocument);
        }
        public List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance)
        {
            var groupedElements = new List<List<ElementHost>>();

            foreach(var elementHost in elementHosts.Where((x) => !(x is PartHost)))
            {
                // For example, with A and B already in separate groups, a parallel host C within
                // the distance of both joins A's group, which absorbs B's, leaving one group {A,
                // B, C}.
                var systemWhereCurrentCanBeAdded = groupedElements.Where((s) =>
                              s.Any((eh) =>
                              DistanceBetweenLines(eh.RealLengthLocationLine, elementHost.RealLengthLocationLine).IsLessOrEqual(maximalDistance) &&
                              eh.RealLengthLocationLine.Direction.IsVectorsEqualAnySide(elementHost.RealLengthLocationLine.Direction)))
                              .ToList();

                var currentGroup = systemWhereCurrentCanBeAdded.FirstOrDefault();

                if(currentGroup == null)
                {
                    currentGroup = new List<ElementHost>();
                    groupedElements.Add(currentGroup);
                }
                else
                {
                    // The loop walks the separate list of matches, so removing groups from
                    // groupedElements does not disturb it.
                    foreach(var system in systemWhereCurrentCanBeAdded.Skip(1))
                    {
                        currentGroup.AddRange(system);
                        groupedElements.Remove(system);
                    }
                }
                currentGroup.Add(elementHost);
            }
            var systems = new List<ElementHostSystem>();
            foreach(var group in groupedElements)
            {
                systems.Add(new ElementHostSystem(group, _currentProjectDocument));
            }
            systems.AddRange(_partGrouper.GroupElementsIntoHostSystems(elementHosts.Where((x) => x is PartHost), maximalDistance));
            return systems;
        }

        /// <summary>
        /// For parallel lines, returns the distance from line1 to the projection of line1's start
        /// onto line2. Otherwise returns the smallest distance from either line to the projection
        /// of one of its own endpoints onto the other line.
        /// </summary>
        private static double DistanceBetweenLines(Line line1, Line line2)
        {
            // A cross product of zero length means the directions are parallel, in the same or
            // opposite sense.
            if(line1.Direction.CrossProduct(line2.Direction).GetLength().IsDoublesEqual(0))
            {
                var pointOnLine2 = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(0));
                return line1.Distance(pointOnLine2);
            }

            var line1point0 = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(0));
            var line1point1 = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(1));
            var line2point0 = ProjectionUtils.GetPointProjected(line1, line2.GetEndPoint(0));
            var line2point1 = ProjectionUtils.GetPointProjected(line1, line2.GetEndPoint(1));

            var distanceFromLine1 = double.Min(line1.Distance(line1point0), line1.Distance(line1point1));
            var distanceFromLine2 = double.Min(line2.Distance(line2point0), line2.Distance(line2point1));
            return double.Min(distanceFromLine1, distanceFromLine2);
        }
    }
