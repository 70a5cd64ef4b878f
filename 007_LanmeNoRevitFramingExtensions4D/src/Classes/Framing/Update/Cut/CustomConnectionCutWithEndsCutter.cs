/*
 * Selects the beams to cut as those lying near either end of the cutting beam, found with
 * proximity solids placed at the ends of its location curve. The static helpers do this for both
 * ends or for one, and they return an empty list when the beam is null or an error occurs. In the
 * steel tool, the constructor switches cutting to void-only cuts.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.SortAndCope.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomConnectionCutWithEndsCutter : CustomConnectionCutter, ICutBeamsWithBeamEndCutter
    {
        public CustomConnectionCutWithEndsCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, bool useUnCut = false) : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
            // Replaces the base delegate with this class's Cut, which calls the same service.
            _cut = Cut;
            if (GLOBAL_STATE.IsSteelTool())
            {
                _cut = MultiHostCutBeamsService.CutOnlyWithVoid;
            }
        }

        public bool Cut<T>(T beam, IEnumerable<T> allVertical) where T : Element
        {
            return MultiHostCutBeamsService.Cut(beam, allVertical);
        }

        protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            // Unlike the base selection, this does not exclude the connection's own beams by Id.
            var onPassingBoundingBox = beamsToCut.Where(x => x.PassesBoundingFilter(cuttingElement));
            // The cutting beam's width and height size the proximity solids.
            return GetBeamsIntersectingBeamsEnds(cuttingElement.Document, cuttingElement, onPassingBoundingBox, cuttingElement.GetB(), cuttingElement.GetH());
        }

        /// <summary>
        /// Public wrapper that lets CustomConnectionCutterCutWithoutEndsCutter reach the protected
        /// override.
        /// </summary>
        public IEnumerable<FamilyInstance> GetBeamsToCutPublic(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            return GetBeamsToCut(beamsToCut, cuttingElement);
        }

        public static IEnumerable<T> GetBeamsIntersectingBeamsEnds<T>(Document doc, Element beam, IEnumerable<T> allBeams, double b, double h) where T : Element
        {
            var elems = new List<T>();
            try
            {
                if (beam != null)
                {
                    // Height is raised to at least 0.1 and then halved, so the smallest value
                    // passed on is 0.05; for example, h 0.3 becomes 0.15.
                    if (h < 0.1)
                    {
                        h = 0.1;
                    }

                    h = h / 2;

                    var locationCurve = beam.GetLocationCurveCurve();

                    // Twice the width, e.g. b 0.25 gives 0.5.
                    var proxDist = b * 2;
                    var cyl = NewCopingUtilities.GetProximityCylinder(doc, CurveUtils.GetEndPoint(locationCurve, 0), h, proxDist);
                    var cyl2 = NewCopingUtilities.GetProximityCylinder(doc, CurveUtils.GetEndPoint(locationCurve, 1), h, proxDist);

                    var proximityFilter = new ElementIntersectsSolidFilter(cyl);
                    var proximityFilter2 = new ElementIntersectsSolidFilter(cyl2);
                    // A beam passes when it intersects the solid at either end.
                    var logicalFilter = new LogicalOrFilter(proximityFilter, proximityFilter2);

                    elems = allBeams.Where(x => logicalFilter.PassesFilter(x)).ToList();
                }
            }
            catch
            {
                // ignored
            }

            return elems;
        }

        /// <summary>
        /// Same check as GetBeamsIntersectingBeamsEnds but with one solid; endPoint 0 tests the
        /// start and 1 tests the end of the location curve.
        /// </summary>
        public static IEnumerable<T> GetBeamsIntersectingBeamsOnEnd<T>(Document doc, Element beam, IEnumerable<T> allBeams, double b, double h, int endPoint) where T : Element
        {
            var elems = new List<T>();
            try
            {
                if (beam != null)
                {
                    if (h < 0.1)
                    {
                        h = 0.1;
                    }

                    h = h / 2;

                    var locationCurve = beam.GetLocationCurveCurve();

                    var proxDist = b * 2;
                    var cyl = NewCopingUtilities.GetProximityCylinder(doc, CurveUtils.GetEndPoint(locationCurve, endPoint), h, proxDist);

                    var proximityFilter = new ElementIntersectsSolidFilter(cyl);

                    elems = allBeams.Where(x => proximityFilter.PassesFilter(x)).ToList();
                }
            }
            catch
            {
                // ignored
            }

            return elems;
        }
    }
}
