/*
 * Holds a free contour operation, a start ContourPoint followed by ContourLine and ContourArc
 * elements, and builds it from a parsed ProfileContourCut. CreateOperation sets the frame, depth
 * and position, then builds bounding planes from the cut's three distance planes. It maps the
 * first curve's start and every curve's end through RecalculatePointByMemberBoundings with those
 * planes. It walks the curves in list order and reverses them where needed so they form one chain
 * in which each segment records only its end point.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable()]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Contour : OperationBaseBvx
    {
        private object[] _itemsField;

        /// <summary>
        /// Has no XmlAttribute, so XmlSerializer writes it as a child element rather than as an
        /// attribute.
        /// </summary>
        public ContourPoint ContourPoint { get; set; }

        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        [XmlAttribute()]
        public ContourDepthUsing DepthUsing { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public ContourToolUsage ToolUsage { get; set; }

        [XmlAttribute()]
        public AlignmentType Align { get; set; }

        [XmlAttribute()]
        public string Tool { get; set; }

        /// <summary>
        /// Each object is written as a ContourArc or ContourLine element according to its runtime
        /// type, in array order, which is the order of the contour path; an object of any other
        /// type makes serialization fail.
        /// </summary>
        [XmlElement("ContourArc", typeof(ContourArc))]
        [XmlElement("ContourLine", typeof(ContourLine))]
        public object[] Items
        {
            get
            {
                return this._itemsField;
            }
            set
            {
                this._itemsField = value;
            }
        }


        /// <summary>
        /// An empty ProfileCurves list makes the [0] access throw, and the catch turns that, like
        /// any other failure, into a null result.
        /// </summary>
        public static Contour CreateOperation(Document doc, IParsedElement parsedElement, ProfileContourCut ci)
        {
            try
            {
                var operationObj = new Contour();
                operationObj.FrameId = OperationsBvx.GetRederenceSide(ci.Position);
                operationObj.ToolUsage = ContourToolUsage.Side;
                operationObj.Depth = ci.CutDepth.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                operationObj.DepthUsing = ContourDepthUsing.Value;
                operationObj.X = ci.DistanceFromStart1.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                operationObj.Y = ci.DistanceFromReferenceSide.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                // Z is fixed at 0 and RotationX, RotationY and RotationZ are never set, so all
                // four serialize as 0.
                operationObj.Z = 0;
                operationObj.ContourPoint = new ContourPoint();
                // The cut's X, Z and Y distance planes fill Left, Front and Bottom. The same
                // planes map every contour point below, so the start point and all segment ends
                // share one frame.
                var boundingPlanes = new LanmeNo.GeometryAnalyzer.ValueObjects.BoundingPlanes();
                ((BoundingPlanesBase)boundingPlanes).Left = ci.XDistancePlane;
                ((BoundingPlanesBase)boundingPlanes).Front = ci.ZDistancePlane;
                ((BoundingPlanesBase)boundingPlanes).Bottom = ci.YDistancePlane;
                var point = OperationsBuilder.RecalculatePointByMemberBoundings(doc, boundingPlanes,
                    ci.ProfileCurves[0].GetEndPoint(0));
                operationObj.ContourPoint.X = point.X;
                operationObj.ContourPoint.Y = point.Y;
                var lst1 = new System.Collections.Generic.List<object>();
                // ept is the running end of the chain, seeded with the first curve's start point.
                var ept = ci.ProfileCurves[0].EndPoint(0);
                for (int i = 0; i < ci.ProfileCurves.Count; i++)
                {
                    var cur = ci.ProfileCurves[i];
                    // A curve whose end lies at the chain end is flipped so that it starts there.
                    // Example: A runs p0→p1 and B runs p2→p1; after A, ept is p1, B's end equals
                    // p1, so B becomes p1→p2 and ept moves to p2. A curve whose end is not at ept
                    // is used as it is.
                    if (cur.EndPoint(1).AreEqual(ept))
                    {
                        cur = cur.CreateReversed();
                    }
                    ept = cur.EndPoint(1);
                    // An arc keeps only its end point and radius; the previous segment supplies
                    // its start.
                    if (cur is Arc arc1)
                    {
                        var point1 = OperationsBuilder.RecalculatePointByMemberBoundings(doc,
                            boundingPlanes, arc1.EndPoint(1));
                        var contourArc = new ContourArc
                        {
                            X = point1.X, Y = point1.Y, Radius = arc1.Radius.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9)
                        };
                        lst1.Add(contourArc);
                    }
                    else
                    {
                        // Any curve that is not an Arc is written as a straight line to its end
                        // point.
                        var point1 = OperationsBuilder.RecalculatePointByMemberBoundings(doc,
                            boundingPlanes, cur.EndPoint(1));
                        var contourLine = new ContourLine {X = point1.X, Y = point1.Y};
                        lst1.Add(contourLine);
                    }
                }
                operationObj.Items = lst1.ToArray();
                return operationObj;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
