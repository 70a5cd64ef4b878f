/*
 * Measures rebar through a face measure whose edges come either from a given face or from the
 * rebar's own lines in the view. The static takeFromFace switch picks the source when a face
 * exists. Without a face, the rebar's lines are wrapped as virtual edges and mapped with
 * FaceTransform. GetEdgeReference finds an edge reference by point and direction. When no exact
 * match exists, it falls back to the nearest stored point that has an edge in that direction or
 * its opposite.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class RebarFaceMeasure : FaceMeasure
    {
        private readonly View _view;
        private readonly Element _rebar;



        /// <summary>
        /// The base constructor already ran Initialize before _rebar and _view were set, when this
        /// override yields no edges; it runs again with both in place.
        /// </summary>
        public RebarFaceMeasure(Element rebar, View view,  Face face, Transform transform, XYZ xView, XYZ yView): base(face, transform, xView, yView)
        {
            _rebar = rebar;
            _view = view;
            Initialize();
        }
        /// <summary>
        /// Static, so changing it affects every instance at once.
        /// </summary>
        public static bool takeFromFace = true;
        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {

            // Without a rebar or a view no edges are produced at all.
            if (_rebar != null && _view != null)
            {
                _rebar.GetGeometryElement(null, true, true, ViewDetailLevel.Fine, _view).Any(x => x is Solid);

                if (Face != null && takeFromFace)
                {
                    foreach (EdgeWithTransform edge in base.GetEdgesWithTransform())
                    {
                        yield return edge;
                    }
                }
                else
                {
                    Transform transform;
                    // Each line is wrapped as a virtual edge and mapped with FaceTransform, just
                    // like a real face edge.
                    List<Tuple<Line, Transform>> list = _rebar.GetLinesAntTransformsAll(out transform, true, _view);
                    foreach (Tuple<Line, Transform> item in list)
                    {
                        yield return new EdgeWithTransform(new EdgeOrVirtualEdge(item.Item1), FaceTransform);
                    }
                }
            }
        }

        /// <summary>
        /// _pointEdges, from the base class, maps a point to edges keyed by direction. On a miss,
        /// stored points are ordered by point.GetDistance(key, searcDir), where searcDir is
        /// direction crossed with the view direction, and the first one holding direction or its
        /// negation is taken.
        /// </summary>
        public override Reference GetEdgeReference(XYZ point, XYZ direction)
        {
            
            Dictionary<XYZ, EdgeOrVirtualEdge> dict = null;
            _pointEdges.TryGetValue(point, out dict);
            if (dict == null || !dict.ContainsKey(direction))
            {
                //Try to find the closet point
                XYZ searcDir = direction.CrossProduct(_view.ViewDirection).Normalize();
                var kvps = _pointEdges.Values.Where(kvp => kvp.ContainsKey(searcDir) || kvp.ContainsKey(searcDir.Negate()));
                var distances = _pointEdges.Select(x => new {Distance = point.GetDistance(x.Key, searcDir), DirectionEdgeDic = x.Value}).OrderBy(x => x.Distance);
                foreach (var pointKvp in distances)
                {
                    if (pointKvp.DirectionEdgeDic.ContainsKey(direction) || pointKvp.DirectionEdgeDic.ContainsKey(direction.Negate()))
                    {
                        dict = pointKvp.DirectionEdgeDic;
                        break;
                    }
                }
            }

            // The exact direction is preferred and the opposite one is tried next, so an edge
            // stored either way round matches; the result is null when nothing is found, including
            // when dict is still null.
            EdgeOrVirtualEdge ve = null;
            dict?.TryGetValue(direction, out ve);
            if (ve == null)
            {
                dict?.TryGetValue(direction.Negate(), out ve);
            }
            if (ve == null)
            {
                return null;
            }
            return ve.Reference;
        }



        /// <summary>
        /// Unlike FaceMeasure, no midpoint is added even on a non-planar face, so each edge gives
        /// only its two end points.
        /// </summary>
        protected override IEnumerable<Tuple<XYZ, Reference>> GetPointReferences(EdgeOrVirtualEdge edge)
        {
            Curve curve = edge.AsCurve();
            yield return GetEndPointReference(edge, curve, 0);
            yield return GetEndPointReference(edge, curve, 1);
        }

    }

}
