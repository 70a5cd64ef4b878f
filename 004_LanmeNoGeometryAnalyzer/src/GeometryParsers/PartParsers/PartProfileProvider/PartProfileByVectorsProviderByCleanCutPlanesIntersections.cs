/*
 * Outlines a roof panel from the lines where its clean cut faces meet the panel's front and back
 * planes, instead of from the raw edges. The front and back faces are the part faces on PV's
 * TopSide and TableSide. CutInfo.FindCleanCutFaces selects the cut faces against those two planes.
 * For each cut face one intersection line is kept, and each line is trimmed at its nearest
 * crossings with the non-parallel lines. The trimmed lines are then chained into a profile. Inner
 * loops come from the front face's own outline, minus those covered by material. Any missing step
 * or exception returns null.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.PartProfileProvider
{
    public class PartProfileByVectorsProviderByCleanCutPlanesIntersections : IPartProfileByVectorsProvider
    {
        private DocumentContainer _docH;

        public PartProfileByVectorsProviderByCleanCutPlanesIntersections(DocumentContainer docH)
        {
            _docH = docH;
        }

        public ValueObjects.ProfileByVectors Provide(PartParserArgs item)
        {
            try
            {
                Transform partFacesTransform;
                List<Face> faces = item.P.GetFacesAll(out partFacesTransform, true);
                if (!faces.IsNullOrEmptyIList())
                {
                    // Both faces come from the same helper and differ only in the side vector
                    // passed in.
                    PlanarFace frontFace = PartUtilities.GetPartFrontFace(faces, partFacesTransform, item.PV.TopSide);
                    PlanarFace backFace = PartUtilities.GetPartFrontFace(faces, partFacesTransform, item.PV.TableSide);
                    Plane frontPlane = PlaneUtils.NewPlane(frontFace.GetNormal(), frontFace.GetNotTransformedOrigin());
                    Plane backPlane = PlaneUtils.NewPlane(backFace.GetNormal(), backFace.GetNotTransformedOrigin());

                    // Each face is wrapped together with the part and the face transform, so that
                    // PlaneByCenter and C are available later on.
                    List<FaceInfo> faceInfos = faces.Select(x => new FaceInfo(x, item.P, partFacesTransform)).ToList();
                    // The same list is passed both as the candidates and as the context, and only
                    // Front and Back are filled in the bounding planes.
                    List<FaceInfo> initialCutFaces = CutInfo.FindCleanCutFaces(faceInfos, faceInfos, new ValueObjects.BoundingPlanes()
                    {
                        Front = frontPlane,
                        Back = backPlane
                    });

                    if (!initialCutFaces.IsNullOrEmptyIList())
                    {
                        XYZ frontFaceCenter = frontFace.GetFaceCenter();
                        List<Curve> bottomCurvesForIntr = new List<Curve>();

                        List<Tuple<XYZ, XYZ, Curve>> centerPointsArray = new List<Tuple<XYZ, XYZ, Curve>>();
                        foreach (FaceInfo cutFace in initialCutFaces)
                        {
                            Curve interSectLineBack = cutFace.PlaneByCenter.Intersect(backPlane);
                            Curve interSectLineFront = cutFace.PlaneByCenter.Intersect(frontPlane);

                            // A cut face with no intersection against either plane is skipped.
                            if (interSectLineBack != null && interSectLineFront != null)
                            {
                                // The back line's origin is projected onto the front plane and the
                                // line is rebuilt there, so both lines lie in one plane before
                                // they are compared.
                                XYZ intersectedCenterOriginBack = frontPlane.Project((interSectLineBack as Line).Origin);
                                interSectLineBack = intersectedCenterOriginBack?.NewLine(interSectLineBack.Direction(), false);
                                XYZ centerFaceToLine = frontFaceCenter.DirectionToLine(interSectLineBack);
                                // Both lines are ordered along the direction from the front face
                                // centre to the back line, and the last one is kept.
                                Curve farestIntersectLine = new List<Curve>() { interSectLineFront, interSectLineBack }.OrderCurvesByDirection(centerFaceToLine, true).LastOrDefault();
                                // The kept line is rebuilt through the point that
                                // GetPointProjectedPerpendicular gives for C. That point becomes
                                // the origin for the ray casts below.
                                XYZ perpendecularOrigin = farestIntersectLine.GetPointProjectedPerpendicular(cutFace.C);
                                farestIntersectLine = perpendecularOrigin.NewLine(farestIntersectLine.Direction(), false);
                                // Each tuple holds an origin, a direction and a line. The same
                                // lines also form the pool that every cut is intersected against.
                                centerPointsArray.Add(new Tuple<XYZ, XYZ, Curve>(perpendecularOrigin, farestIntersectLine.Direction(), farestIntersectLine));
                                bottomCurvesForIntr.Add(farestIntersectLine);
                            }
                        }
                        if (!centerPointsArray.IsNullOrEmptyIList())
                        {
                            List<Curve> curves = new List<Curve>();
                            foreach (var originAndLine in centerPointsArray)
                            {
                                // Only lines that are not parallel to this one in either direction
                                // can bound it, so the line itself and its parallels are excluded.
                                List<Curve> intersectCurves = bottomCurvesForIntr.FindAll(x => !x.Direction().AreEqualInAnyDirection(originAndLine.Item2));
                                // Rays of 1000000 units run forward and backward from the origin,
                                // and the nearest crossing on each side becomes one end of the
                                // edge. For example, with crossings 2 and 5 units ahead and 3
                                // units behind, the edge runs from 3 behind to 2 ahead.
                                List<XYZ> intersectionOne = intersectCurves.GetIntersectionsWithCurves(originAndLine.Item1.NewLine(originAndLine.Item1.OffsetPoint(originAndLine.Item2, 1000000), true));
                                List<XYZ> intersectionTwo = intersectCurves.GetIntersectionsWithCurves(originAndLine.Item1.NewLine(originAndLine.Item1.OffsetPoint(originAndLine.Item2.Negate(), 1000000), true));

                                // A line that has no crossing on one of its sides yields no edge.
                                if (!intersectionOne.IsNullOrEmptyIList() && !intersectionTwo.IsNullOrEmptyIList())
                                {
                                    XYZ intersectionPointOne = originAndLine.Item1.FindNearestPoint(intersectionOne);
                                    XYZ intersectionPointTwo = originAndLine.Item1.FindNearestPoint(intersectionTwo);
                                    if (intersectionPointOne != null && intersectionPointTwo != null)
                                    {
                                        curves.Add(intersectionPointOne.NewLine(intersectionPointTwo, true));
                                    }
                                }
                            }
                            if (!curves.IsNullOrEmptyIList())
                            {
                                // Duplicates are removed and connected parallel pieces merged
                                // before GetContiguosCurves chains them with its true flag.
                                curves = curves.RemoveDuplicates();
                                curves = curves.ConnectecConnectedParallelCurves();
                                List<Curve> contiguosCurves = curves.GetContiguosCurves(true);
                                if (!contiguosCurves.IsNullOrEmptyIList())
                                {
                                    ProfileByVectors profileByVectorsCuts = ProfileByVectorsAnalyzer.GetProfileByVectors(contiguosCurves, item.DatumPlane, item.PV, false, _docH.Doc);
                                    if (profileByVectorsCuts != null)
                                    {
                                        // A second profile built from the front face edges
                                        // supplies the inner loops that replace those of the cut
                                        // profile.
                                        ProfileByVectors profileByVectorsTrimmedPanel = ProfileByVectorsAnalyzer.GetProfileByVectors(frontFace.GetEdgesAsCurves(), item.DatumPlane, item.PV, false, _docH.Doc);
                                        if (profileByVectorsTrimmedPanel != null && !profileByVectorsTrimmedPanel.InnerClosedLoops.IsNullOrEmptyIList())
                                        {
                                            List<List<Curve>> innerClosedLoopsForRemove = new List<List<Curve>>();
                                            Autodesk.Revit.DB.XYZ planeDir = item.DatumPlane.Normal;
                                            // Here only the loop centre is tested, with no
                                            // edge-midpoint fallback. A hit on a face opposite the
                                            // datum normal marks the loop as covered.
                                            List<Face> pFaces = faces.FindAll(x => x.GetNormal().AreEqual(planeDir.Negate()));
                                            if (!pFaces.IsNullOrEmptyIList())
                                            {
                                                profileByVectorsTrimmedPanel.InnerClosedLoops.ForEach(ic =>
                                                {
                                                    Autodesk.Revit.DB.XYZ icCenter = ic.GetCenter();
                                                    List<Face> intersected = LineUtils.NewLineBound(icCenter + (planeDir * 100000), (icCenter + (planeDir.Negate() * 100000))).GetIntersectingFaces(pFaces);
                                                    if (!intersected.IsNullOrEmptyIList())
                                                    {
                                                        innerClosedLoopsForRemove.Add(ic);
                                                    }
                                                });
                                            }
                                            profileByVectorsTrimmedPanel.InnerLoops.RemoveAll(inner => innerClosedLoopsForRemove.Any(x => inner.AreEqual(x)));
                                            // This is reached only when the front face has inner
                                            // closed loops; otherwise profileByVectorsCuts keeps
                                            // its own InnerLoops.
                                            profileByVectorsCuts.InnerLoops = profileByVectorsTrimmedPanel.InnerLoops;
                                        }

                                        // The cut profile is returned even when the front-face
                                        // profile is null.
                                        return profileByVectorsCuts;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
