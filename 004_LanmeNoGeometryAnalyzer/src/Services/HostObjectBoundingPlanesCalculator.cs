/*
 * Computes bounding planes for an element from the faces of two opposite layers and caches them
 * per element UniqueId. Provide returns a cached non-null result without looking at pv. So a
 * second call for the same element with different position vectors still gets the first result. On
 * a cache miss it collects faces, parses them against pv and stores the result. Exceptions are
 * swallowed: Provide then returns null, and CollectFaces returns an empty list.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Plane = Autodesk.Revit.DB.Plane;

namespace LanmeNo.GeometryAnalyzer.Services
{
    public class HostObjectBoundingPlanesCalculator
    {
        /// <summary>
        /// Keyed only by UniqueId, without pv, and kept for the lifetime of this calculator
        /// instance.
        /// </summary>
        private Dictionary<string, BoundingPlanes> _cachedBoundingPlanes = new Dictionary<string, BoundingPlanes>();
        private DocumentContainer _docH;

        public HostObjectBoundingPlanesCalculator(DocumentContainer docH)
        {
            _docH = docH;
        }

        public BoundingPlanes Provide(Element e, PositionVectors pv)
        {
            BoundingPlanes bp = null;

            try
            {
                // A stored null is not treated as a hit, so such an element is computed again.
                if (_cachedBoundingPlanes.ContainsKey(e.UniqueId) && _cachedBoundingPlanes[e.UniqueId] != null)
                {
                    return _cachedBoundingPlanes[e.UniqueId];
                }

                List<FaceInfo> faces = CollectFaces(e);

                // With no faces nothing is cached and null is returned.
                if (CollectionUtils.IsNullOrEmptyIList(faces))
                {
                    return bp;
                }

                bp = new BoundingPlanesParser().Parse(pv, faces);
                // The else branch replaces an existing entry, which at this point can only be a
                // null one.
                if (!_cachedBoundingPlanes.ContainsKey(e.UniqueId))
                {
                    _cachedBoundingPlanes.Add(e.UniqueId, bp);
                }
                else
                {
                    _cachedBoundingPlanes[e.UniqueId] = bp;
                }
            }
            catch (Exception ex)
            {
            }

            return bp;
        }

        private List<FaceInfo> CollectFaces(Element e)
        {
            List<FaceInfo> facesInfo = new List<FaceInfo>();

            try
            {
                List<FaceInfo>? finfo;
                List<FaceInfo>? sinfo;

                // Roofs and floors are bounded by their bottom and top layers; every other host is
                // bounded by its exterior and interior layers.
                if (e is RoofBase || e is Floor)
                {
                    finfo = FaceInfo.GetFacesInfo(e as HostObject, LayerType.Bottom);
                    sinfo = FaceInfo.GetFacesInfo(e as HostObject, LayerType.Top);
                }
                else
                {
                    finfo = FaceInfo.GetFacesInfo(e as HostObject, LayerType.Exterior);
                    sinfo = FaceInfo.GetFacesInfo(e as HostObject, LayerType.Interior);
                }

                // Either layer list may be null or empty and is then skipped; the first layer's
                // faces always precede the second's.
                if (!CollectionUtils.IsNullOrEmptyIList(finfo))
                {
                    facesInfo.AddRange(finfo);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(sinfo))
                {
                    facesInfo.AddRange(sinfo);
                }
            }
            catch (Exception ex)
            {
            }

            return facesInfo;
        }
    }
}
