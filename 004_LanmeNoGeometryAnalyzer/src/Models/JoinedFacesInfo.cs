/*
 * Records, for each face of a solid, which other faces it touches and along which edge. Both
 * static methods run the same double loop over every ordered pair of distinct faces and differ
 * only in the connection test they call. Each hit is appended to the JoinedFaces list of the first
 * face of the pair, so a face's list only ever holds entries where that face is MainFace.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Models;

public class JoinedFacesInfo
{
    public FaceInfo MainFace { get; set; }

    public FaceInfo JoinedFace { get; set; }
    public Edge JointEdge { get; set; }

    /// <summary>
    /// Every ordered pair is tested, so n faces take n·(n−1) calls; for example, 4 faces take 12
    /// tests. Entries are appended to the existing lists and never cleared.
    /// </summary>
    public static void CollectJoinedFaces(List<FaceInfo> faces)
    {
        if (faces.IsNullOrEmptyIList()) return;
        for (int i = 0; i < faces.Count; i++)
        {
            for (int k = 0; k < faces.Count; k++)
            {
                if (k == i) continue;
                // Reset for each pair so that an edge found for an earlier pair is never attached
                // to this one.
                Edge jointEdge = null;
                if (FaceInfo.IsConnectedToFace(faces[i], faces[k], ref jointEdge))
                {
                    faces[i].JoinedFaces.Add(new JoinedFacesInfo()
                    {
                        MainFace = faces[i],
                        JoinedFace = faces[k],
                        JointEdge = jointEdge
                    });
                }
            }
        }
    }
    /// <summary>
    /// Uses the same pairing as CollectJoinedFaces but calls IsConnectedToFaceFullyOrPartially
    /// instead, so which pairs count as joined depends on that test alone.
    /// </summary>
    public static void CollectJoinedFacesByFullSideOrPartial(List<FaceInfo> faces)
    {
        if (faces.IsNullOrEmptyIList()) return;
        for (int i = 0; i < faces.Count; i++)
        {
            for (int k = 0; k < faces.Count; k++)
            {
                if (k == i) continue;
                Edge jointEdge = null;
                if (FaceInfo.IsConnectedToFaceFullyOrPartially(faces[i], faces[k], ref jointEdge))
                {
                    faces[i].JoinedFaces.Add(new JoinedFacesInfo()
                    {
                        MainFace = faces[i],
                        JoinedFace = faces[k],
                        JointEdge = jointEdge
                    });
                }
            }
        }
    }
}
