using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    ///     The element a frame is laid in: a wall, floor or roof (a host object), or a part divided from one.
    ///     DirectFrameHost is that element; ParentHost the host object it stands for (the part's source host).
    /// </summary>
    public class FramingHost
    {
        private FrameVectors _fv;

        public FramingHost(Element element)
        {
            DirectFrameHost = element;
            ParentHost = element.GetParentHostObject();
        }

        /// <summary>
        ///     The framed element itself (host object or part).
        /// </summary>
        public Element DirectFrameHost { get; }

        /// <summary>
        ///     The host object: the framed element, or the host a part was divided from.
        /// </summary>
        public HostObject ParentHost { get; }

        public Document Document => DirectFrameHost.Document;

        public string UniqueId => DirectFrameHost.UniqueId;

        /// <summary>
        ///     The frame's vectors, taken from the host object.
        /// </summary>
        public FrameVectors Fv
        {
            get
            {
                if (_fv == null)
                {
                    // A truss is no host object: its frame stands in its plane, left to right along its location line, bottom to top up
                    _fv = DirectFrameHost is Autodesk.Revit.DB.Structure.Truss
                        ? FrameVectors.Create(VectorUtils.CalculateFacingOrientation(DirectFrameHost), DirectFrameHost.GetVectorOfElementLocationLine(), XYZ.BasisZ)
                        : new FrameVectors(ParentHost);
                }
                return _fv;
            }
            set => _fv = value;
        }

        public bool IsPart()
        {
            return DirectFrameHost is Part;
        }

        public bool IsFloorRoof()
        {
            return ParentHost is CeilingAndFloor || ParentHost is RoofBase;
        }

        public Element GetParentHostOrMainElement()
        {
            return (Element)ParentHost ?? DirectFrameHost;
        }

        /// <summary>
        ///     The host objects a merged part was made from, besides its parent host.
        /// </summary>
        public List<Element> GetMergedParentHostsWithoutMain()
        {
            var result = new List<Element>();
            if (DirectFrameHost is Part part)
            {
                foreach (LinkElementId id in part.GetSourceElementIds())
                {
                    var source = CollectorUtils.GetElement(Document, id.HostElementId);
                    var host = source is Part sourcePart ? sourcePart.GetPartParent() : source;
                    if (host != null && host.Id != ParentHost?.Id && result.All(x => x.Id != host.Id))
                    {
                        result.Add(host);
                    }
                }
            }
            return result;
        }

        public List<ElementId> GetMergedParentHostsWithoutMainInserts()
        {
            return GetMergedParentHostsWithoutMain().OfType<HostObject>()
                .SelectMany(x => BaseProfileManager.GetHostObjectInserts(x)).ToList();
        }

        /// <summary>
        ///     The inserts (windows, doors, openings) of the host and of the hosts merged into the part.
        /// </summary>
        public List<Element> GetFrameHostOpenings(bool includeShadows)
        {
            var ids = new List<ElementId>();
            if (ParentHost != null)
            {
                ids.AddRange(BaseProfileManager.GetHostObjectInserts(ParentHost, includeShadows));
            }
            foreach (HostObject merged in GetMergedParentHostsWithoutMain().OfType<HostObject>())
            {
                ids.AddRange(BaseProfileManager.GetHostObjectInserts(merged, includeShadows));
            }
            return ids.Distinct().Select(x => CollectorUtils.GetElement(Document, x)).Where(x => x != null).ToList();
        }

        /// <summary>
        ///     The face the openings are read from: the host's face for opening analysis, or, when the frame lies
        ///     in the current layer's plane, the framed element's biggest face parallel to that plane.
        /// </summary>
        public Face GetFaceForOpeningAnalysis(bool byCurrentLayerPlane = false, Plane currentLayerPlane = null)
        {
            if (byCurrentLayerPlane && currentLayerPlane != null)
            {
                return FaceUtils.GetBiggestFaceByDirection(DirectFrameHost, currentLayerPlane.Normal, true) as Face;
            }
            if (DirectFrameHost is Part)
            {
                return FaceUtils.GetBiggestFaceByDirection(DirectFrameHost, Fv.Normal, true) as Face;
            }
            return HostObjectUtilities.GetFaceForOpeningAnalysis(DirectFrameHost, Fv.Normal) as Face;
        }

        /// <summary>
        ///     The angle by which a slanted wall leans from the vertical; zero for other hosts.
        /// </summary>
        public double GetFrameHostSlope()
        {
            if (ParentHost is Wall && Fv.BottomToTop != null)
            {
                return Fv.BottomToTop.AngleTo(XYZ.BasisZ);
            }
            return 0;
        }

        /// <summary>
        ///     The walls whose end is joined to this wall's side (T joins). An end that lies within
        ///     <paramref name="verticalStudB" /> of this wall's ends is a corner, not a T.
        /// </summary>
        public List<WallAndInteger> GetTTypeConnectionsFromWall(double verticalStudB)
        {
            var result = new List<WallAndInteger>();
            if (!(ParentHost is Wall wall) || !(wall.Location is LocationCurve wallLocation))
            {
                return result;
            }
            var wallCurve = wallLocation.Curve;
            foreach (Wall other in new FilteredElementCollector(Document).OfClass(typeof(Wall)).Cast<Wall>())
            {
                if (other.Id == wall.Id || !(other.Location is LocationCurve otherLocation))
                {
                    continue;
                }
                for (int end = 0; end < 2; end++)
                {
                    if (!otherLocation.get_ElementsAtJoin(end).Cast<Element>().Any(x => x.Id == wall.Id))
                    {
                        continue;
                    }
                    var endPoint = otherLocation.Curve.GetEndPoint(end);
                    var onWall = wallCurve.Project(endPoint)?.XYZPoint;
                    if (onWall == null
                        || onWall.DistanceTo(wallCurve.GetEndPoint(0)) <= verticalStudB
                        || onWall.DistanceTo(wallCurve.GetEndPoint(1)) <= verticalStudB)
                    {
                        continue;
                    }
                    result.Add(new WallAndInteger(other, wall, WallConnectionType.TType, WallJoinType.T, WallJoinType.T, WallJoinType.T, end, -1));
                }
            }
            return result;
        }

        /// <summary>Gives the parts the framing marks of the host's frame (UpdateAssembly.SetPartsMarkParameters).</summary>
        public void SetPartsMarkParameters(List<Part> parts, string wallMark, LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudMarkParameters markParameters,
            LanmeNo.Revit.FramingExtensions4D.Classes.Mark.MarkConfig markConf)
        {
            LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.UpdateAssembly.SetPartsMarkParameters(this, parts, wallMark, markParameters, markConf);
        }
    }
}
