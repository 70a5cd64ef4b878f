/*
 * Presents a set of element hosts as one combined host: faces, bounding-box elements, outline,
 * host ids and gravity point are gathered from every member, while category, facing orientation
 * and location line come from the first member. The constructor stores the members by element id,
 * runs the inherited Construct and then Initialize. Initialize takes the facing and hand
 * directions from the first member and rebuilds the length, height and width curves from the
 * endpoints of all members' own curves. Point lookups return the first member whose extent
 * contains the point.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.InsertExtensions.Model.Base;

public class ElementHostSystem : ElementHost
    {
        private XYZ _facingDirection;
        private XYZ _handDirection;
        /// <summary>
        /// Members keyed by element id; the enumeration order of its values decides which member
        /// counts as the first one.
        /// </summary>
        private Dictionary<long, ElementHost> _elementHosts;
        public ElementHostSystem(IEnumerable<ElementHost> elementHosts, Document currentProjectDocument)
            : base(elementHosts.First().Element.Instance, currentProjectDocument, true)
        {
            if(elementHosts == null || elementHosts.FirstOrDefault() == null)
            {
                throw new ArgumentException("Elements Host collection must be not null and not empty", "elementsHosts");
            }
            // Initialize reads the first member and every member's curves, so the dictionary has
            // to be filled before it runs.
            InitializeElementHosts(elementHosts);
            Construct(elementHosts.First().Element.Instance, currentProjectDocument, false);
            Initialize();
        }

        public IEnumerable<ElementHost> ElementHosts => _elementHosts.Values;
        public override List<FaceAndTransfom> AllFaces
        {
            get
            {
                List<FaceAndTransfom> faces = new List<FaceAndTransfom>();
                foreach(var elementHost in ElementHosts)
                {
                    faces.AddRange(elementHost.AllFaces);
                }
                return faces;
            }
        }

        public override BuiltInCategory Category => ElementHosts.First().Category;

        public override XYZ GetFacingOrientation()
        {
            return GetFirstHost().GetFacingOrientation();
        }

        private ElementHost GetFirstHost()
        {
            return ElementHosts.FirstOrDefault();
        }

        public override Line GetLocationLine()
        {
            return GetFirstHost().GetLocationLine();
        }

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }

        /// <summary>
        /// Elements found by several members appear once per member, since the lists are only
        /// concatenated.
        /// </summary>
        public override List<Element> GetElementsInBoundingBox()
        {
            return _elementHosts.Values.SelectMany(elementHost => elementHost.GetElementsInBoundingBox()).ToList();
        }

        public override FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint)
        {
            var facesWithIntersections = new List<FaceAndPoint>();
            foreach(var host in ElementHosts)
            {
                facesWithIntersections.AddRange(IntersectionUtils.FindIntersectionsWithFaces(searchingLine, host.Element.Instance, null));
            }
            // Distance is measured from the start of the searching line; the matching face is then
            // found by a tolerance comparison, so when several collected faces share that point
            // the first one wins.
            var farestPoint = GetFarestPoint(searchingLine.GetEndPoint(0), facesWithIntersections.Select((x) => x.Point));
            intersectionPoint = farestPoint;
            var index = facesWithIntersections.FindIndex((x) => PointUtils.IsTwoPointsEqual(x.Point, farestPoint));
            if(index >= 0)
            {
                return facesWithIntersections.ElementAt(index).Face;
            }
            return null;
        }

        /// <summary>
        /// Averages the gravity points of members that have one, skipping nulls; for example
        /// (0,0,0) and (2,4,0) give (1,2,0). Returns null when no member yields a point.
        /// </summary>
        public override XYZ GetGravityPoint()
        {
            var pnt = new XYZ();
            var i = 0;
            foreach(var elementHost in ElementHosts)
            {
                var facePnt = elementHost.GetGravityPoint();
                if(facePnt != null)
                {
                    pnt += facePnt;
                    i++;
                }
            }
            return i == 0 ? null : pnt / i;
        }

        /// <summary>
        /// Unlike PickHostFromPoint, tests the point as given, without projecting it onto a
        /// member's axis.
        /// </summary>
        public ElementHost GetElementHost(XYZ point)
        {
            foreach(var host in ElementHosts)
            {
                if(host.IsPointInsideHost(point))
                {
                    return host;
                }
            }
            return null;
        }
        private void Initialize()
        {
            var firstHost = ElementHosts.FirstOrDefault();
            _facingDirection = GetFacingOrientation();
            // The system's hand direction follows the first member's length curve, which later
            // orients the rebuilt length curve.
            _handDirection = firstHost.LengthCurve.Direction;

            SetDimensionLines();
        }
        private void InitializeElementHosts(IEnumerable<ElementHost> elementHosts)
        {
            _elementHosts = new Dictionary<long, ElementHost>();
            foreach(var elementHost in elementHosts)
            {
                // A host whose id is already stored is skipped, so the first occurrence of a
                // duplicate is kept.
                var id = elementHost.Element.Instance.Id.IntOrLong();
                if(!_elementHosts.ContainsKey(id))
                {
                    _elementHosts.Add(id, elementHost);
                }
            }
        }

        /// <summary>
        /// All three planes pass through the origin, with normals along facing, hand and hand ×
        /// facing. Each curve comes from the inherited GetDimensionLine using two of these planes
        /// and the gathered vertices, and the center derived from the three curves is where they
        /// are then moved.
        /// </summary>
        private void SetDimensionLines()
        {
            var facingGravityPoint = new XYZ();
            var facingPlane = PlaneUtils.NewPlane(_facingDirection, facingGravityPoint);
            var handPlane = PlaneUtils.NewPlane(_handDirection, facingGravityPoint);
            var widthPlane = PlaneUtils.NewPlane(_handDirection.CrossProduct(_facingDirection), facingGravityPoint);

            // Materialised once so the three GetDimensionLine calls share one vertex list instead
            // of rerunning the iterator.
            var allElementsVertexesOnFacingPoint = GetAllVertexes().ToList();
            LengthCurve = GetDimensionLine(facingPlane, widthPlane, allElementsVertexesOnFacingPoint);
            HeightCurve = GetDimensionLine(handPlane, facingPlane, allElementsVertexesOnFacingPoint);
            WidthCurve = GetDimensionLine(widthPlane, handPlane, allElementsVertexesOnFacingPoint);

            Center = GetCenterPoint(_lengthCurve, _widthCurve, _heightCurve, facingGravityPoint);

            MoveDimensionLinesToPoint(Center);
            ReverseDimensionLinesIfNeeded();
        }
        /// <summary>
        /// Length is made to run along hand, width along facing and height along hand × (−facing);
        /// with hand (1,0,0) and facing (0,1,0), height must point along (0,0,−1).
        /// </summary>
        private void ReverseDimensionLinesIfNeeded()
        {
            LengthCurve = ReverseLineIfNeeded(LengthCurve, _handDirection);
            WidthCurve = ReverseLineIfNeeded(WidthCurve, _facingDirection);
            HeightCurve = ReverseLineIfNeeded(HeightCurve, _handDirection.CrossProduct(-_facingDirection));
        }
        private Line ReverseLineIfNeeded(Line dimensionLine, XYZ shouldHaveDirection)
        {
            // Any direction not almost equal to the wanted one triggers a reversal, including a
            // direction that is not parallel to it at all.
            if(!shouldHaveDirection.IsAlmostEqualTo(dimensionLine.Direction))
            {
                return LineUtils.ReverseLine(dimensionLine);
            }
            return dimensionLine;
        }

        /// <summary>
        /// Yields six points per member: both endpoints of its length, width and height curves.
        /// </summary>
        private IEnumerable<XYZ> GetAllVertexes()
        {
            foreach(var host in ElementHosts)
            {
                yield return host.LengthCurve.GetEndPoint(0);
                yield return host.LengthCurve.GetEndPoint(1);
                yield return host.WidthCurve.GetEndPoint(0);
                yield return host.WidthCurve.GetEndPoint(1);
                yield return host.HeightCurve.GetEndPoint(0);
                yield return host.HeightCurve.GetEndPoint(1);
            }
        }
        public override Outline GetOutline()
        {
            return BoundingBoxUtils.GetOutline(ElementHosts.Select((x) => x.Element.Instance).ToList());
        }
        public override List<ElementId> GetHostId()
        {
            return ElementHosts.Select((x) => x.Element.Instance.Id).ToList();
        }
        public override Line GetFaceSearchingLine(XYZ point, XYZ faceSearchingDirection)
        {
            // The chosen member works on the point projected onto its bounded length curve; null
            // when no member matches.
            var elementHost = PickHostFromPoint(point);
            if(elementHost != null)
            {
                point = ProjectionUtils.GetPointProjected(elementHost.LengthCurve, point);
                return elementHost.GetFaceSearchingLine(point, faceSearchingDirection);
            }
            return null;
        }

        public ElementHost PickHostFromPoint(XYZ point)
        {
            foreach(var host in ElementHosts)
            {
                // Projecting onto the unbounded axis lets a point beside a member still select it,
                // as long as its projection falls inside; the first matching member wins.
                var pointOnLine = ProjectionUtils.GetPointProjected(LineUtils.MakeLineUnbound(host.LengthCurve), point);
                if(host.IsPointInsideHost(pointOnLine))
                {
                    return host;
                }
            }
            return null;
        }
    }
