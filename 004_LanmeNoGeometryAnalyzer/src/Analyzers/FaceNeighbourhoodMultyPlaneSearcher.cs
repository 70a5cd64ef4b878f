/*
 * Cuts a building element's smallest solid at a layer plane and takes the cap face left at that
 * plane. For each profile curve that matches one of that face's edges, it records the signed slope
 * angle and normal of the other face along the edge. SetProfileModelEdgeSlopes drives the flow:
 * CutWithPlaneGetTopFace yields the face, and the static Add pairs edges with profile curves and
 * fills a ProfileEdgeCurvesWithSlopedFaceInfo. Each record is a CurveAndParameters holding the
 * curve plus string-keyed values, with the normal kept as a SerializableXYZ. Callers later use
 * FindByCurve to fetch a curve's record, trying an exact match first and the nearest parallel
 * curve second. Failures give null or a shorter result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Common;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Holds an XYZ as three public doubles with a parameterless constructor, so it can sit in a
    /// parameter store and be rebuilt later; GetXYZ always returns a new XYZ from the stored
    /// values.
    /// </summary>
    public class SerializableXYZ
    {
        public double X;
        public double Y;
        public double Z;

        public SerializableXYZ() { }

        public SerializableXYZ(XYZ xyz)
        {
            this.X = xyz.X;
            this.Y = xyz.Y;
            this.Z = xyz.Z;
        }
        public XYZ GetXYZ()
        {
            return new XYZ(X, Y, Z);
        }
    }


    public class ReintersectOnLayerByPlane
    {
        /// <summary>
        /// Keeps one CurveAndParameters per recorded profile curve, in the order Add was called;
        /// duplicates are kept, so lookups return the earliest match.
        /// </summary>
        public class ProfileEdgeCurvesWithSlopedFaceInfo
        {
            readonly List<CurveAndParameters> _profileWithSopedFaceInfo = new List<CurveAndParameters>();
            /// <summary>
            /// Stores the angle as a boxed double and the normal as a SerializableXYZ under two
            /// fixed keys, and readers must use those keys with matching types.
            /// </summary>
            public void Add(Autodesk.Revit.DB.Curve curve, double slopedFaceAngle, XYZ slopedFaceNormal)
            {
                var info = new CurveAndParameters(curve);
                info.SetSetting("ThisProfileCurveJoinsToSlopedFaceAtAngle", slopedFaceAngle);
                info.SetSetting("ThisProfileCurveJoinsToSlopedFaceWithNormal", new SerializableXYZ(slopedFaceNormal));
                this._profileWithSopedFaceInfo.Add(info);
            }
            /// <summary>
            /// Returns null when nothing matches or a helper throws, since all exceptions are
            /// swallowed.
            /// </summary>
            public CurveAndParameters FindByCurve(Autodesk.Revit.DB.Curve curve)
            {
                CurveAndParameters result = null;
                try
                {
                    result = _profileWithSopedFaceInfo?.Find(x => CurveUtils.IsCurvesEqual(x.Curve, curve, 0.0001));

                    // Used when no stored curve equals the query within 0.0001: among stored
                    // curves parallel to it within 0.01, it picks the one whose midpoint is
                    // nearest; for example, midpoints 0.2 and 1.5 away give the 0.2 curve, and
                    // with no parallel curves FirstOrDefault yields null.
                    if (result == null && _profileWithSopedFaceInfo?.Any() == true)
                    {
                        var parallelCurves = this._profileWithSopedFaceInfo.FindAll(x => CurveUtils.AreParallel(x.Curve, curve, 0.01));
                        var testMidP = CurveUtils.GetMiddlePointOfCurve(curve);
                        result = parallelCurves.OrderBy(x => CurveUtils.GetMiddlePointOfCurve(x.Curve).DistanceTo(testMidP)).FirstOrDefault();
                    }
                }
                catch  { }
                return result;
            }
        }

        /// <summary>
        /// Returns null if the element has no solid, the cut leaves nothing, or any step throws.
        /// </summary>
        public Autodesk.Revit.DB.Face CutWithPlaneGetTopFace(Autodesk.Revit.DB.Element hostObject, Plane currentLayerPlane)
        {
            try
            {
                // When the element has several solids, only the one with the smallest volume is
                // cut.
                var solid = SolidUtilities.GetSolids(hostObject, false).OrderBy(x => x.Volume).FirstOrDefault();

                if (solid != null)
                {
                    // Revit keeps the part on the positive side of the cutting plane, so flipping
                    // the layer normal keeps the material behind the layer plane, and the cap at
                    // that plane then faces along the layer normal.
                    var topSolid = Autodesk.Revit.DB.BooleanOperationsUtils.CutWithHalfSpace(solid, Plane.CreateByNormalAndOrigin(currentLayerPlane.Normal.Negate(), currentLayerPlane.Origin));
                    if (topSolid != null)
                    {
                        // Looks for faces pointing along the layer normal in the cut solid's own
                        // coordinates; if several qualify, the one with the smallest area is
                        // taken.
                        return FaceUtils.FindFacesByDirection(currentLayerPlane.Normal, Transform.Identity, FaceUtils.GetFacesAll(topSolid), false).OrderBy(face => face.Area).FirstOrDefault();
                    }
                }
            }
            catch  { }
            return null;
        }

        /// <summary>
        /// Always returns a collection, which is empty when no face is found or anything throws.
        /// </summary>
        public ProfileEdgeCurvesWithSlopedFaceInfo SetProfileModelEdgeSlopes(Autodesk.Revit.DB.Element directHost, Plane currentLayerFrame, ProfileCurveModel profileInCurrentLayer)
        {
            var result = new ProfileEdgeCurvesWithSlopedFaceInfo();

            try
            {
                var faceInCurrentLayer = CutWithPlaneGetTopFace(directHost, currentLayerFrame);

                if (faceInCurrentLayer != null)
                {
                    var edges = FaceUtils.GetEdges(faceInCurrentLayer).Select(x => new EdgeAndCurve(x, x.AsCurve())).ToList();

                    // Curve lists are processed bottom, top, top uncut, bottom uncut; a curve
                    // present in several lists gets several entries, and FindByCurve returns the
                    // first, so bottom data wins.
                    Add(edges, faceInCurrentLayer, result, profileInCurrentLayer.BottomCurves);
                    Add(edges, faceInCurrentLayer, result, profileInCurrentLayer.TopCurves);
                    Add(edges, faceInCurrentLayer, result, profileInCurrentLayer.TopCurvesUnCut);
                    Add(edges, faceInCurrentLayer, result, profileInCurrentLayer.BottomCurvesUnCut);
                }
            }
            catch  { }

            return result;
        }

        /// <summary>
        /// Profile curves without a matching edge on the face get no entry.
        /// </summary>
        static void Add(List<EdgeAndCurve> edges, Autodesk.Revit.DB.Face faceInCurrentLayer, ProfileEdgeCurvesWithSlopedFaceInfo result, List<Autodesk.Revit.DB.Curve> profileCurves)
        {
            foreach (var profileCurve in profileCurves)
            {
                // Edges match in either orientation, since a face edge may run opposite to the
                // profile curve.
                var edgeAndCurve = edges.Find(x => x.Curve.AreEqualInAnyDirection(profileCurve, 0.0001));
                if (edgeAndCurve != null)
                {
                    var face0 = edgeAndCurve.Edge.GetFace(0);
                    var face1 = edgeAndCurve.Edge.GetFace(1);
                    var slopedFaceNormal = FaceUtils.GetNormal(faceInCurrentLayer);

                    var faceProfile = face0;

                    // One of the edge's two faces is the layer face itself; when face0 has the
                    // layer face's normal, face1 is used instead so that the adjoining face is the
                    // one measured.
                    if (VectorUtils.IsVectorsEqual(slopedFaceNormal, FaceUtils.GetNormal(faceProfile))) faceProfile = face1;
                    if (faceProfile != null)
                    {
                        var faceNormal = FaceUtils.GetNormal(faceProfile);
                        var profileDir = slopedFaceNormal.CrossProduct(faceNormal);
                        profileDir.Normalize();

                        try
                        {
                            // The sign comes from the helper; if it throws, only this curve is
                            // skipped and the loop goes on.
                            var angle = AngleUtils.GetMinSlopeWithSign(slopedFaceNormal, faceNormal);
                            result.Add(profileCurve, angle, faceNormal);
                        }
                        catch { }
                    }
                }
            }
        }


        /// <summary>
        /// Pairs a curve with a string-keyed bag of values of any type.
        /// </summary>
        public class CurveAndParameters
        {
            public Autodesk.Revit.DB.Curve Curve;
            Dictionary<string, object> _parameters = new Dictionary<string, object>();
            public CurveAndParameters(Autodesk.Revit.DB.Curve curve)
            {
                this.Curve = curve;
            }

            /// <summary>The angle of the sloped face the profile curve joins, kept under this member's name; 0 when none.</summary>
            public double ThisProfileCurveJoinsToSlopedFaceAtAngle =>
                GetSetting(nameof(ThisProfileCurveJoinsToSlopedFaceAtAngle), out double angle) ? angle : 0;

            /// <summary>The normal of the sloped face the profile curve joins, kept under this member's name; null when none.</summary>
            public SerializableXYZ ThisProfileCurveJoinsToSlopedFaceWithNormal =>
                GetSetting(nameof(ThisProfileCurveJoinsToSlopedFaceWithNormal), out SerializableXYZ normal) ? normal : null;
            /// <summary>
            /// Succeeds only when the stored object is a T: an angle stored as double reads with
            /// GetSetting&lt;double&gt;, but GetSetting&lt;float&gt; returns false and default,
            /// since a boxed double is not a float.
            /// </summary>
            public bool GetSetting<T>(string key, out T value)
            {
                value = default;
                if (HasSetting(key))
                {
                    if (_parameters[key] is T)
                    {
                        value = (T)_parameters[key];
                        return true;
                    }
                }
                return false;

            }
            /// <summary>
            /// Overwrites any earlier value for the key instead of throwing as Dictionary.Add would
            /// on a duplicate key.
            /// </summary>
            public void SetSetting<T>(string key, T value)
            {
                if (HasSetting(key))
                {
                    _parameters[key] = value;
                }
                else
                {
                    _parameters.Add(key, value);
                }
            }
            /// <summary>
            /// Recreates the dictionary when it is null, so the other members can index it after
            /// this check.
            /// </summary>
            public bool HasSetting(string key)
            {
                if (_parameters != null)
                {
                    if (_parameters.ContainsKey(key))
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    _parameters = new Dictionary<string, object>();
                    return false;
                }
            }
        }
    }
}
