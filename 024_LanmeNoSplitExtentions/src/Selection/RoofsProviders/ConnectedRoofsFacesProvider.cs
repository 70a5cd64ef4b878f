/*
 * Asks the user for the roofs and finds where each two of them meet: an edge of a face of one roof that is
 * an edge of a face of the other (AreEqual), lies wholly along it (Main: the smaller roof runs onto the
 * main roof's edge) or shares part of it with it (Common: the shared part). Written from its caller
 * (HipValleyInserterForMultiRoofs.InsertHipValleyBetweenTwoRoofs).
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Utilities;

namespace LanmeNo.SplitExtentions.Selection.RoofsProviders
{
    public class ConnectedRoofsFacesProvider
    {
        private const double Tolerance = 0.001;

        private readonly DocumentContainer _documentContainer;
        private readonly string _formCaption;

        public ConnectedRoofsFacesProvider(DocumentContainer documentContainer, string formCaption)
        {
            _documentContainer = documentContainer;
            _formCaption = formCaption;
        }

        public List<ConnectedHostSplitModels> Provide()
        {
            List<HostSplitM> roofs = HostSplitMUtils.GetSelectedRoofs(_documentContainer, true);
            if (roofs == null || roofs.Count < 2)
            {
                if (roofs != null)
                {
                    TaskDialog.Show(_formCaption,
                        Localization.GetString("messageSelectConnectedRoofs", "Please select at least two connected roofs."));
                }

                return new List<ConnectedHostSplitModels>();
            }

            return GetConnections(roofs);
        }

        /// <summary>
        /// The connections of each two of the roofs, found between the faces of their layers.
        /// </summary>
        public static List<ConnectedHostSplitModels> GetConnections(List<HostSplitM> roofs)
        {
            var connections = new List<ConnectedHostSplitModels>();
            for (int i = 0; i < roofs.Count; i++)
            {
                for (int j = i + 1; j < roofs.Count; j++)
                {
                    foreach (HostFaceM face1 in GetLayerFaces(roofs[i]))
                    {
                        foreach (HostFaceM face2 in GetLayerFaces(roofs[j]))
                        {
                            foreach (Curve edge1 in face1.HostFaceProfileByVectors.ContourLoop)
                            {
                                foreach (Curve edge2 in face2.HostFaceProfileByVectors.ContourLoop)
                                {
                                    CurvesConnectionType connectionType = GetConnectionType(edge1, edge2, out Curve connectionCurve);
                                    if (connectionCurve == null ||
                                        connections.Any(x => x.ConnectionCurve.AreEqualInAnyDirection(connectionCurve)))
                                    {
                                        continue;
                                    }

                                    connections.Add(new ConnectedHostSplitModels
                                    {
                                        ConnectionCurve = connectionCurve,
                                        HostSplitM1 = roofs[i],
                                        HostSplitM2 = roofs[j],
                                        ConnectionFace1 = face1,
                                        ConnectionFace2 = face2,
                                        ConnectionType = connectionType
                                    });
                                }
                            }
                        }
                    }
                }
            }

            return connections;
        }

        /// <summary>
        /// How two edges meet and the curve they share: AreEqual (the edge), Main (the edge lying wholly along
        /// the other), Common (the part two colinear lines share); None and no curve otherwise.
        /// </summary>
        public static CurvesConnectionType GetConnectionType(Curve edge1, Curve edge2, out Curve connectionCurve)
        {
            connectionCurve = null;
            if (edge1 == null || edge2 == null)
            {
                return CurvesConnectionType.None;
            }

            if (edge1.AreEqualInAnyDirection(edge2))
            {
                connectionCurve = edge1;
                return CurvesConnectionType.AreEqual;
            }

            if (CurveUtils.IsOnCurve(edge1, edge2, Tolerance))
            {
                connectionCurve = edge1;
                return CurvesConnectionType.Main;
            }

            if (CurveUtils.IsOnCurve(edge2, edge1, Tolerance))
            {
                connectionCurve = edge2;
                return CurvesConnectionType.Main;
            }

            if (edge1 is Line line1 && edge2 is Line line2)
            {
                connectionCurve = GetCommonPart(line1, line2);
                if (connectionCurve != null)
                {
                    return CurvesConnectionType.Common;
                }
            }

            return CurvesConnectionType.None;
        }

        private static Line GetCommonPart(Line line1, Line line2)
        {
            XYZ start = line1.GetEndPoint(0);
            XYZ direction = (line1.GetEndPoint(1) - start).Normalize();
            XYZ start2 = line2.GetEndPoint(0);
            XYZ end2 = line2.GetEndPoint(1);

            // both ends of the second line on the first line's infinite line
            if ((start2 - start).CrossProduct(direction).GetLength() > Tolerance ||
                (end2 - start).CrossProduct(direction).GetLength() > Tolerance)
            {
                return null;
            }

            double t1 = (start2 - start).DotProduct(direction);
            double t2 = (end2 - start).DotProduct(direction);
            double from = System.Math.Max(0, System.Math.Min(t1, t2));
            double to = System.Math.Min(line1.Length, System.Math.Max(t1, t2));
            if (to - from <= Tolerance)
            {
                return null;
            }

            return Line.CreateBound(start + direction * from, start + direction * to);
        }

        private static IEnumerable<HostFaceM> GetLayerFaces(HostSplitM roof)
        {
            return roof?.HostModel?.HostAllFaces?
                       .Where(x => x.Layer == roof.HostModel.Layer && x.HostFaceProfileByVectors?.ContourLoop != null)
                   ?? Enumerable.Empty<HostFaceM>();
        }
    }
}
