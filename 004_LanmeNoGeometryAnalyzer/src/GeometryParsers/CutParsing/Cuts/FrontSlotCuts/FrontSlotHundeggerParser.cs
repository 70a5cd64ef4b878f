/*
 * Converts a bounded end slot into one EndSlotCut typed RectangularHole, using the same bounding
 * provider as the face-based end slot parser. The insertion point is the middle of the center line
 * projected onto the bottom plane. Length, width and depth come from that line, the side planes
 * and the distance to the cut position plane. Angle, Bevel and Rotation are measured between
 * direction vectors whose signs are first turned toward the beam's Right or Left plane or the
 * reference side plane. A null bounding result or any exception gives an empty list.
 */
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementUtils;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public class FrontSlotHundeggerParser : ICutParser
    {
        private DocumentContainer _docH;

        private ISlotCutBoundingProvider _slotCutBoundingProvider;

        public FrontSlotHundeggerParser(DocumentContainer docH, ISlotCutBoundingProvider slotCutBoundingProvider)
        {
            _docH = docH;
            _slotCutBoundingProvider = slotCutBoundingProvider;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var bInfo = _slotCutBoundingProvider.Provide(new SlotBoundingProviderArgs { BeamM = beamM, Cut = cut });
                if (bInfo != null)
                {
                    var cut1 = new EndSlotCut(cut);
                    cut1.Type = CutType.RectangularHole;

                    // Projecting the center line onto the bottom plane puts the insertion point on
                    // the slot floor rather than on the slot's axis.
                    var cC = bInfo.BottomPlane.Project(bInfo.CenterLine as Line);

                    cut1.InsertionPoint = cC.MiddlePoint();
                    cut1.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(cut1.InsertionPoint,
                        beamM.BP.StartPlaneForDistance);
                    cut1.DistanceFromReferenceSide = cut1.InsertionPoint.DistanceTo(bInfo.SlotBoundigMainInfo.RSP);
                    cut1.CutLenght = bInfo.CenterLine.ApproximateLength;
                    cut1.CutWidth = PlaneUtils.GetDistanceBetweenPlanes(bInfo.LeftPlane, bInfo.RightPlane);
                    // Depth is the distance from the floor midpoint to the cut position plane.
                    cut1.CutDepth = cC.MiddlePoint().DistanceTo(bInfo.SlotBoundigMainInfo.CPP);

                    // The end intersection line direction is flipped, if needed, so it points
                    // toward the beam's Right plane before Angle is measured.
                    var d = bInfo.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction();
                    if (!d.IsVectorPointingToPlaneDirection(beamM.BP.Right))
                    {
                        d = d.Negate();
                    }

                    cut1.Angle = d.GetAngleOnPlane(bInfo.SlotBoundigMainInfo.LSP.Normal,
                        bInfo.SlotBoundigMainInfo.CPP);


                    // The same line direction is taken again, this time turned toward the Left
                    // plane, for the bevel.
                    var d2 = bInfo.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction();
                    if (!d2.IsVectorPointingToPlaneDirection(beamM.BP.Left))
                    {
                        d2 = d2.Negate();
                    }

                    var d3 = bInfo.FacesPlanesInterectiosnInfo.OcplepOnEnd
                        .GetVector(bInfo.FacesPlanesInterectiosnInfo.CplepOnEnd);

                    // The bevel pairs the CPP normal with the vector between the two end points,
                    // with d2 as the third vector.
                    var angle = bInfo.SlotBoundigMainInfo.CPP.Normal.GetAngleOnPlane(d3, d2);

                    // Values above π have 2π taken off; for example, 5.0 becomes about −1.28.
                    if (angle > Math.PI)
                    {
                        angle -= 2 * Math.PI;
                    }

                    cut1.Bevel = angle;

                    // The LSFP normal is turned toward the reference side plane before it is used
                    // as the rotation's third vector.
                    var c4 = bInfo.SlotBoundigMainInfo.LSFP.Normal;

                    if (!c4.IsVectorPointingToPlaneDirection(bInfo.SlotBoundigMainInfo.RSP))
                    {
                        c4 = c4.Negate();
                    }

                    // Rotation pairs the reversed bottom-left edge direction with the unflipped
                    // end intersection direction, then gets the same above-π wrap as Bevel.
                    var angle2 = bInfo.BottomLeft.Direction()
                        .Negate().GetAngleOnPlane(bInfo.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction()
                        , c4);

                    if (angle2 > Math.PI)
                    {
                        angle2 -= 2 * Math.PI;
                    }

                    cut1.Rotation = angle2;


                    cut1.CutPositionPlane = bInfo.SlotBoundigMainInfo.CPP;
                    cut1.LeftSidePlane = bInfo.SlotBoundigMainInfo.LSP;
                    cut1.RightSidePlane = bInfo.SlotBoundigMainInfo.RSP;
                    cut1.SlotBoundig = bInfo;

                    cut1.EndCutPosition = bInfo.SlotBoundigMainInfo.EndCutPosition;

                    var cuts = new List<ICut>() { cut1 };
                    return cuts;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }

            return new List<ICut>();
        }
    }
}
