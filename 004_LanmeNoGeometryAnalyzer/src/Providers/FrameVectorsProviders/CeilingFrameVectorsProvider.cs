/*
 * Builds a frame vector set for a host element from the smallest planar face of its top layer.
 * When that face's normal is not vertical, the frame uses the normal, a right-direction vector and
 * a slope vector derived from the face plane. Otherwise, or when that derivation yields nothing,
 * it falls back to the planar face's own X and Y vectors. The result is null for non-host
 * elements, when no planar top face exists, or when neither vector pair is available.
 */
using System.Linq;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;

namespace LanmeNo.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    public class CeilingFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
    {
        public FrameVectorBase Provide(Element item)
        {
            FrameVectorBase? fv = null;

            if (item is HostObject)
            {
                // Only planar faces are kept, and the smallest by area is chosen; an empty face
                // list leaves fi null and the method returns null.
                FaceInfo? fi = FaceInfo.GetPlanarFacesInfo(item as HostObject, LayerType.Top)
                    .Where(x => x.F is PlanarFace)
                    .OrderBy(x => x.F.Area)
                    .FirstOrDefault();
                if (fi != null)
                {
                    // A vertical normal means a flat face with no slope to derive, so control goes
                    // straight to the fallback below.
                    if (!VectorUtils.IsVertical(fi.N))
                    {
                        XYZ? sv;
                        XYZ? rv;
                        FaceInfo.DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(fi, fi.P, out sv,
                            out rv);
                        if (rv != null && sv != null)
                        {
                            fv = FrameVectorBase.Create(fi.N, rv, sv);
                        }
                    }

                    // The fallback also covers a non-vertical face whose derivation left either
                    // vector null.
                    if (fv == null)
                    {
                        XYZ? xv = (fi?.F as PlanarFace)?.XVector;
                        XYZ? yv = (fi?.F as PlanarFace)?.YVector;
                        if (xv != null && yv != null)
                        {
                            return FrameVectorBase.Create(fi.N, xv, yv);
                        }
                    }
                }
            }

            return fv;
        }
    }
}
