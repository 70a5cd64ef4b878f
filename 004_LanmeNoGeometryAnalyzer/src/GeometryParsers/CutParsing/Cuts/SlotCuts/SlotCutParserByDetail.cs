/*
 * A slot detail (CNC command "slot") on a member, as the slot it cuts: the detail's connector is
 * the middle of the slot's mouth, its normal points out of the face the slot is cut from, its
 * length direction runs along the slot; CNC Length, CNC Width and CNC Depth give its size. On an
 * end it is a front slot, measured from the side its length runs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts
{
    public class SlotCutParserByDetail : ICutParser
    {
        private DocumentContainer _docH;

        /// <summary>
        /// Hundegger takes the slot as a rectangular hole measured from its middle; BTL as an end
        /// slot measured from the start of its length.
        /// </summary>
        private bool _isHundegger;

        /// <summary>
        /// Leaving isHundegger at its default gives the BTL reading: an end slot or a slot cut
        /// whose insertion point sits at the start of its length.
        /// </summary>
        public SlotCutParserByDetail(DocumentContainer docH, bool isHundegger = false)
        {
            _docH = docH;
            _isHundegger = isHundegger;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var detail = cut?.CuttingElement as FamilyInstance;
                if (beamM != null && detail != null && IsSlotCutElement(detail))
                {
                    var width = detail.GetParameter_InstanceOrType("CNC Width").GetParameterValueAsDoubleNotNullable();
                    var depth = detail.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                    var length = detail.GetParameter_InstanceOrType("CNC Length").GetParameterValueAsDoubleNotNullable();
                    var iP = CutsByDetailsHelperUtils.GetLocationPointByConnector(detail);
                    var dirOfLength = CutsByDetailsHelperUtils.GetDetailLengthDirection(detail);
                    var norm = CutsByDetailsHelperUtils.GetDetailNormalByPriority(detail);

                    // Each of the three sizes must differ from zero. The connector point, length
                    // direction and normal must all exist, and the point must lie inside the beam
                    // within the 0.017 tolerance.
                    if (!width.IsDoubleEqual(0) && !depth.IsDoubleEqual(0) && !length.IsDoubleEqual(0) && iP != null && dirOfLength != null && norm != null
                        && beamM.BP.IsPointInside(iP, true, 0.017))
                    {
                        // The face plane is the beam plane whose normal matches the detail's
                        // normal in either direction, within 0.0001. When several match, the plane
                        // nearest the connector point wins.
                        var facePlane = beamM.BP.AllPlanes.Where(p => p.Normal.AreEqualInAnyDirection(norm, 0.0001)).OrderBy(p => iP.DistanceTo(p)).FirstOrDefault();
                        var pos = facePlane == null ? CutPosition.None : beamM.BP.FindPositionByNormal(facePlane.Normal);
                        if (pos != CutPosition.None)
                        {
                            // Left and Right are the beam's end positions, so a slot entered from
                            // an end face is a front slot.
                            var onEnd = pos == CutPosition.Left || pos == CutPosition.Right;
                            // On an end, the slot is measured from the side plane its length
                            // direction points at most. Otherwise it is measured from the face
                            // plane itself.
                            var cutPositionPlane = onEnd ? beamM.BP.SidePlanes.OrderByDescending(p => p.Normal.DotProduct(dirOfLength)).First() : facePlane;

                            Plane leftSidePlane = null;
                            Plane rightSidePlane = null;
                            beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, ref leftSidePlane, ref rightSidePlane);
                            // Without a reference side there is no way to measure
                            // DistanceFromReferenceSide, so the slot is dropped.
                            if (rightSidePlane != null)
                            {
                                var slot = new EndSlotCut(cut);
                                // BTL moves the point half the length back against the length
                                // direction. For a length of 120, the point moves 60 back, to the
                                // start of the slot's length.
                                var insertionPoint = _isHundegger ? iP : iP + dirOfLength.Negate() * (length / 2);

                                // Hundegger always gets a rectangular hole. BTL gets an end slot
                                // cutout on an end and a slot cut on a side.
                                slot.Type = _isHundegger ? CutType.RectangularHole : onEnd ? CutType.EndSlotCutout : CutType.SlotCut;
                                // Position follows the cut position plane, so for a front slot it
                                // names the side, while EndCutPosition keeps the end.
                                slot.Position = beamM.BP.FindPositionByNormal(cutPositionPlane.Normal);
                                slot.EndCutPosition = onEnd ? pos : CutPosition.None;
                                slot.CutPositionPlane = cutPositionPlane;
                                slot.LeftSidePlane = leftSidePlane;
                                slot.RightSidePlane = rightSidePlane;
                                slot.InsertionPoint = insertionPoint;
                                // The depth point is taken from the connector point, not the moved
                                // insertion point, and goes depth deep against the face plane's
                                // normal.
                                slot.DepthPoint = iP + facePlane.Normal.Negate() * depth;
                                slot.CutDepth = depth;
                                slot.CutLenght = length;
                                slot.CutWidth = width;
                                slot.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance);
                                slot.DistanceFromCutPositionPlane = insertionPoint.DistanceTo(cutPositionPlane);
                                slot.DistanceFromReferenceSide = insertionPoint.DistanceTo(rightSidePlane);
                                // The angle between the length direction and the reference side's
                                // normal is measured on the face plane and then passed through
                                // RecalculateAngle.
                                slot.Angle = AngleUtils.RecalculateAngle(dirOfLength.AngleOnPlaneTo(rightSidePlane.Normal, facePlane.Normal));
                                slot.Bevel = Math.PI / 2;

                                return new List<ICut>() { slot };
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return new List<ICut>();
        }

        public static bool IsSlotCutElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    // The command is compared in lower case. An exception while reading it gives
                    // false.
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "slot";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
