/*
 * Builds one EndSlotCut from a Revit family instance used as the cutting element, reading its
 * sizes from the instance's "Cut Width", "Cut Depth" and "CNC Length" parameters. The detail's
 * connector location must lie inside the beam. The detail's normal picks the end position and its
 * bounding plane, and its length direction picks the cut position plane and the side planes around
 * it. Angles and distances follow from these points and planes. Rotation is folded above 90°, and
 * for CncType._6 the position and two distances are rewritten. Any failed guard or exception gives
 * an empty list.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;
using System.Security.Policy;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Utilities.Extensions;
using Microsoft.VisualBasic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public class FrontSlotCutParserByHousingOnEndDetail : ICutParser
    {
        private DocumentContainer _docH;

        /// <summary>
        /// Selects the machine-specific rewrite at the end of Calculate.
        /// </summary>
        private CncType _btlMachine;
        public FrontSlotCutParserByHousingOnEndDetail(DocumentContainer docH, CncType btlMachine)
        {
            _docH = docH;
            _btlMachine = btlMachine;
        }
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var fmilyInstance = cut?.CuttingElement as FamilyInstance;
                // Parsing needs a non-null cut already typed EndSlotCutout whose cutting element
                // is a FamilyInstance; anything else returns the empty list.
                if (cut != null && cut.Type == CutType.EndSlotCutout && fmilyInstance is not null)
                {
                    // Each size is looked up on the instance or its type by parameter name.
                    var width = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(fmilyInstance, "Cut Width"));
                    var depth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(fmilyInstance, "Cut Depth"));
                    var length = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(fmilyInstance, "CNC Length"));

                    // If any of the three sizes equals zero under IsDoubleEqual, no cut is
                    // produced.
                    if (!width.IsDoubleEqual(0) && !depth.IsDoubleEqual(0) && !length.IsDoubleEqual(0))
                    {
                        var cutByHosing = new List<ICut>();

                        var iP = CutsByDetailsHelperUtils.GetLocationPointByConnector(fmilyInstance);

                        // The connector point must exist and pass the beam's inside test with
                        // tolerance 0.017, or the method returns nothing.
                        if (iP != null && beamM.BP.IsPointInside(iP, true, 0.017))
                        {
                            var dirOfLegth = CutsByDetailsHelperUtils.GetDetailLengthDirection(cut.CuttingElement as FamilyInstance);
                            var dirOfWidth = CutsByDetailsHelperUtils.GetDetailLengthDirection(cut.CuttingElement as FamilyInstance);
                            var norm = CutsByDetailsHelperUtils.GetDetailNormalByPriority(cut.CuttingElement as FamilyInstance);

                            // The detail normal maps to a beam side; None means no side matched,
                            // and the cut is skipped.
                            var pos = beamM.BP.FindPositionByNormal(norm);

                            if (pos is not CutPosition.None)
                            {
                                var bndPlane = beamM.BP.GetBoundingPlaneByPosition(pos);
                                // The cut position plane is the beam side plane that
                                // FindSidePlaneBySmallestAngleToDir picks for the detail's length
                                // direction, with the Right plane normal as the second argument.
                                var cutPositionPlane = beamM.BP.FindSidePlaneBySmallestAngleToDir(dirOfLegth, beamM.BP.Right.Normal);

                                var position = beamM.BP.FindPositionByNormal(cutPositionPlane.Normal);

                                // This writes the side back onto the caller's CutInfo before the
                                // EndSlotCut copy is made from it.
                                cut.Position = position;

                                Plane leftSidePlane = default;
                                Plane rightSidePlane = default;

                                beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftSidePlane, ref rightSidePlane);

                                // The helper fills the side planes for the cut position plane; for
                                // a Right end they are swapped.
                                if (pos == CutPosition.Right)
                                {
                                    SwapUtills.Swap(ref leftSidePlane, ref rightSidePlane);
                                }

                                var cut1 = new EndSlotCut(cut);
                                var cutDepthDir = norm;
                                // depthP lies depth back from iP against the normal. For example,
                                // iP (10,0,0), normal (1,0,0) and depth 0.5 give (9.5,0,0). The
                                // two width-direction points sit half the length on either side of
                                // iP, so a length of 2 puts them 1 unit away each.
                                var depthP = iP + norm.Negate() * depth;
                                var insertionPoint = iP;
                                var insertionPointInWidthDir = iP + dirOfLegth.Negate() * (length / 2);
                                var depthPointInWidthDir = iP + dirOfLegth * (length / 2);

                                // For Left, iP is the insertion point and depthP the depth point;
                                // for the other end positions they swap.
                                var insertionPointForCalculations = pos == CutPosition.Left ? insertionPoint : depthP;
                                var depthPointForCalculations = pos == CutPosition.Left ? depthP : insertionPoint;

                                cut1.Angle = AngleUtils.GetAngleOnPlane(rightSidePlane.Normal,
                                    (cutDepthDir).Negate(), cutPositionPlane.Normal);

                                cut1.Rotation = AngleUtils.GetAngleOnPlane((cutDepthDir).Negate(),
                                    cutPositionPlane.Normal, rightSidePlane.Normal);

                                // Bevel pairs the right side normal with the length direction and
                                // passes the bounding plane normal as the third vector.
                                cut1.Bevel = AngleUtils.GetAngleOnPlane(rightSidePlane.Normal,
                                dirOfLegth, bndPlane.Normal);

                                cut1.Type = CutType.EndSlotCutout;

                                cut1.CutPositionPlane = cutPositionPlane;
                                cut1.LeftSidePlane = leftSidePlane;
                                cut1.RightSidePlane = rightSidePlane;

                                // DepthPoint is always depthP, while InsertionPoint takes the
                                // side-dependent point.
                                cut1.DepthPoint = depthP;
                                cut1.InsertionPoint = insertionPointForCalculations;

                                cut1.CutDepth = depth;
                                cut1.CutLenght = length;
                                cut1.CutWidth = width;
                                cut1.EndCutPosition = pos;

                                cut1.DistanceFromStart1 = insertionPointForCalculations
                                    .DistanceTo(beamM.BP.StartPlaneForDistance, true);

                                cut1.DistanceFromCutPositionPlane = iP.DistanceTo(cutPositionPlane, true);

                                // The reference side distance is measured from the half-length
                                // point on the negative length side.
                                cut1.DistanceFromReferenceSide = insertionPointInWidthDir.DistanceTo(rightSidePlane);

                                // Same fold as for the face-based slot. Above 90° Rotation becomes
                                // π minus itself, only the start distance is re-measured from the
                                // depth point, and Orientation becomes Oposite.
                                if (cut1.Rotation > Math.PI / 2)
                                {
                                    cut1.Rotation = Math.PI -  cut1.Rotation;
                                    cut1.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(depthPointForCalculations, beamM.BP.StartPlaneForDistance);
                                    cut1.Orientation = VectorDirection.Oposite;
                                }

                                // For CncType._6, Position comes from the right side normal.
                                // DistanceFromCutPositionPlane is re-measured from the positive
                                // half-length point, and the tuple then exchanges it with
                                // DistanceFromReferenceSide. The re-measure must come before the
                                // swap.
                                if(_btlMachine == CncType._6)
                                {
                                    cut1.Position = beamM.BP.FindPositionByNormal(rightSidePlane.Normal);
                                    var top = beamM.BP.FindPlaneByNormal(cutPositionPlane.Normal.Negate(), false);

                                    cut1.DistanceFromCutPositionPlane = depthPointInWidthDir.DistanceTo(cutPositionPlane, true);


                                    (cut1.DistanceFromReferenceSide, cut1.DistanceFromCutPositionPlane) = (cut1.DistanceFromCutPositionPlane, cut1.DistanceFromReferenceSide);
                                }

                                cutByHosing.Add(cut1);
                                return cutByHosing;
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // The null-conditional access lets the element id be logged even when cut is null.
                System.Diagnostics.Trace.TraceError($"End slot cut calculation failed for element {cut?.CuttingElement?.Id}: {ex}");
            }

            return new List<ICut>();
        }
    }
}
