/*
 * Wraps a face with the transform that places it in the model and answers queries in model
 * coordinates. Intersection and projection move model input into the face's own space with the
 * inverse transform, call the face there, and map the results back with the transform. A null
 * transform means face space is model space, except that drawing replaces it with the identity.
 * Most geometry failures are swallowed and surface as null or Disjoint.
 */
namespace LanmeNo.Geometry
{
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Utilities;

    public class FaceAndTransfom
    {
        public Element Element { get; set; }

        public Face Face;
        public Transform T;

        public List<Edge> Edges = [];

        public FaceAndTransfom()
        {
        }

        public FaceAndTransfom(Face face, Transform t)
        {
            this.Face = face;
            this.T = t;
        }

        /// <summary>
        /// Only the rotation part of the transform applies to the normal, via OfVector, since a
        /// direction must not be shifted by translation.
        /// </summary>
        public XYZ GetNormal()
        {
            if (this.T != null)
            {
                return this.T.OfVector(FaceUtils.GetNormal(this.Face));
            }
            else
            {
                return FaceUtils.GetNormal(this.Face);
            }
        }

        public XYZ GetOrigin()
        {
            if (this.T != null)
            {
                return this.T.OfPoint(this.GetNotTransformedOrigin());
            }
            else
            {
                return this.GetNotTransformedOrigin();
            }
        }

        public XYZ GetNotTransformedOrigin()
        {
            return FaceUtils.GetNotTransformedOrigin(this.Face);
        }

        public XYZ GetXVector()
        {
            var planarFace = this.Face as PlanarFace;
            if (planarFace != null)
            {
                if (this.T != null)
                {
                    return this.T.OfVector(planarFace.XVector);
                }
                else
                {
                    return planarFace.XVector;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets a missing transform to the identity before drawing because the edge drawing calls
        /// T.OfPoint without a null check; the change stays on this object afterwards.
        /// </summary>
        public void Draw(Document doc)
        {
            if (this.T == null)
            {
                this.T = Transform.Identity;
            }

            this.DrawFaceEadges(doc, this.Face);
        }

        /// <summary>
        /// Joins consecutive tessellated points of every edge in every loop with straight model
        /// lines, so an edge tessellated into p0, p1, p2 yields lines p0–p1 and p1–p2. Points go
        /// through T, so the face passed in should share this object's transform.
        /// </summary>
        public List<ModelLine> DrawFaceEadges(Document oDocument, Face face, bool drawOriginNormal = false, double originNormalDistance = 1)
        {
            List<ModelLine> listResult = [];
            if (face != null)
            {
                foreach (EdgeArray oEdgeArray in face.EdgeLoops)
                {
                    foreach (Edge oEdge in oEdgeArray)
                    {
                        List<XYZ> oPoints = oEdge.Tessellate().ToList();
                        for (int i = 0; i < oPoints.Count - 1; i++)
                        {
                            var lineInModel = Geometry.DrawUtils.DrawLine(oDocument, this.T.OfPoint(oPoints[i]), this.T.OfPoint(oPoints[i + 1]));
                            listResult.Add(lineInModel);
                        }
                    }
                }
            }

            return listResult;
        }

        public SetComparisonResult Intersect(Curve lineInModel)
        {
            return this.Intersect(lineInModel, out _);
        }

        /// <summary>
        /// The face geometry lives in its own space, so the model curve is moved there with the
        /// inverse transform instead of moving the face; a null or identity transform skips that
        /// step. Any exception is reported as Disjoint with an empty result array.
        /// </summary>
        private SetComparisonResult Intersect(Curve lineInModel, out IntersectionResultArray intersectionResultArray)
        {
            intersectionResultArray = new IntersectionResultArray();

            try
            {
                if (this.T != null && !this.T.IsIdentity)
                {
                    return this.Face.Intersect(lineInModel.CreateTransformed(this.T.Inverse), out intersectionResultArray);
                }
                else
                {
                    return this.Face.Intersect(lineInModel, out intersectionResultArray);
                }
            }
            catch
            {
            }

            return SetComparisonResult.Disjoint;
        }

        private SetComparisonResult IntersectInFaceSpace(Curve lineInModel, out IntersectionResultArray intersectionResultArray)
        {
            var curve = this.T != null && !this.T.IsIdentity ? lineInModel.CreateTransformed(this.T.Inverse) : lineInModel;
            return this.Face.Intersect(curve, out intersectionResultArray);
        }

        public List<XYZ>? GetIntersections(Curve oCurve)
        {
            try
            {
                List<XYZ> listPoints = [];
                // Only an Overlap result carries points, and each one is mapped back to model
                // space by T; any other result leaves the list empty.
                if (this.IntersectInFaceSpace(oCurve, out var intersectionResultArray) == SetComparisonResult.Overlap)
                {
                    var enumerator = intersectionResultArray.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        var resultIntersection = enumerator.Current as IntersectionResult;
                        if (resultIntersection != null && resultIntersection.XYZPoint != null)
                        {
                            var xyzPoint = resultIntersection.XYZPoint;
                            if (this.T != null)
                            {
                                xyzPoint = this.T.OfPoint(xyzPoint);
                            }

                            listPoints.Add(xyzPoint);
                        }
                    }
                }

                return listPoints;
            }
            catch (System.Exception)
            {
            }

            // Null signals a failure, unlike the empty list that means no intersection.
            return null;
        }

        /// <summary>
        /// Projects a model point onto the face by mapping it into face space, projecting there and
        /// mapping the hit back; returns null when the face or point is null or the projection
        /// finds nothing.
        /// </summary>
        public XYZ GetPointProjected(XYZ point)
        {
            if (this.Face != null && point != null)
            {
                if (this.T != null)
                {
                    var intersectionResult = this.Face.Project(this.T.Inverse.OfPoint(point));

                    if (intersectionResult?.XYZPoint != null)
                    {
                        return this.T.OfPoint(intersectionResult.XYZPoint);
                    }
                }
                else
                {
                    var intersectionResult = this.Face.Project(point);

                    if (intersectionResult?.XYZPoint != null)
                    {
                        return intersectionResult.XYZPoint;
                    }
                }
            }

            return null;
        }

        public Plane GetPlane()
        {
            try
            {
                // Only planar faces give a plane, built from the model-space normal and origin;
                // other faces and failures give null.
                if (this.Face as PlanarFace != null)
                {
                    return PlaneUtils.NewPlane(this.GetNormal(), this.GetOrigin());
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
