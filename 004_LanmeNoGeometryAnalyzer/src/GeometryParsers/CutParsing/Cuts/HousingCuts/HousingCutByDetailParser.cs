/*
 * Builds a housing cut from a detail family instance placed on a beam. It uses the detail's
 * connector location, its length, width and normal directions, and its CNC Length, Depth and Width
 * parameters. Calculate checks the cut info and maps the detail geometry into the beam's placement
 * with the beam's applied transform. It stores that geometry in the instance fields, then picks
 * one of two builders: a detail whose normal lines up with the beam's Right plane goes to the end
 * builder, any other to the side builder. Each builder returns a filled HousingCut or an EmptyCut,
 * and Calculate keeps only results whose Type is not Undifiend.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts
{
    public class HousingCutByDetailParser : ICutParser
    {
        /// <summary>
        /// Detail geometry in beam coordinates, written by Calculate before either builder runs and
        /// read by both; each Calculate call overwrites them.
        /// </summary>
        private XYZ _lp;
        private XYZ _lDir;
        private XYZ _wDir;
        private XYZ _normal;
        private double _length;
        private double _depth;
        private double _width;
        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                FamilyInstance detail = cutInfo?.CuttingElement as FamilyInstance;
                if ((cutInfo != null) &&
                    (cutInfo.Type == CutType.HousingByDetail) &&
                    (detail != null) &&
                    (IsHousingElement(detail)))
                {
                    List<ICut> res = new List<ICut>();
                    Transform trf = Transform.Identity;
                    // A non-identity applied transform replaces the identity, so the points and
                    // vectors below follow the beam's current placement.
                    if (element.PV.AppliedTransform != Transform.Identity)
                    {
                        trf = element.PV.AppliedTransform;
                    }
                    _lp = trf.OfPoint(detail.GetLocationPointByConnector());
                    // Without a location point nothing is built and the empty list is returned.
                    if (_lp != null)
                    {
                        _lDir = trf.OfVector(detail.GetDetailLengthDirection());
                        _wDir = trf.OfVector(detail.GetDetailWidthDirection());
                        _normal = trf.OfVector(detail.GetDetailNormalByPriority());
                        // A missing or zero normal gives no cut, because both builders choose
                        // planes and measure depth by it.
                        if ((_normal != null)&&
                            (!_normal.IsTwoPointsEqualByDoubleComparison(XYZ.Zero)))
                        {
                            // The three CNC values come from the instance or its type. The side
                            // builder rejects any that is zero or negative, while the end builder
                            // uses them as read.
                            _length = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Length"));
                            _depth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Depth"));
                            _width = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(cutInfo?.CuttingElement, "CNC Width"));
                            ICut hc = null;
                            // The normal is compared with the Right plane in either direction with
                            // tolerance 0.0001; a match routes to the end builder.
                            if (_normal.AreEqualInAnyDirection(element.BP.Right, 0.0001))
                            {
                                hc = CreateHousingOnEndOfBeam(element, cutInfo);
                            }
                            else
                            {
                                hc = CreateHousingOnSideOfBeam(element, cutInfo);
                            }


                            if (hc.Type != CutType.Undifiend)
                            {
                                res.Add(hc);
                            }
                        }
                    }
                    return res;
                }

            }
            catch { }
            // Returned when the cut info, the detail or its parameters don't match, and after any
            // exception.
            return new List<ICut>();
        }

        /// <summary>
        /// Measures the housing against the beam plane whose normal is opposite to the detail's
        /// length direction. p2 records which plane the detail normal faces; it sets the sign of
        /// Angle and is the plane used for Bevel.
        /// </summary>
        private ICut CreateHousingOnEndOfBeam(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                CutPosition p1 = CutPosition.None;
                Plane p1Plane = element.BP.FindPlaneByNormal(_lDir.Negate(), ref p1);
                CutPosition p2 = CutPosition.None;
                Plane p2Plane = element.BP.FindPlaneByNormal(_normal, ref p2);
                if ((p1Plane != null) &&
                    (p1 != CutPosition.None))
                {
                    Plane lp = null;
                    Plane rp = null;
                    element.BP.FindLeftRightSidePlanesForCutPossition(p1Plane, ref lp, ref rp);
                    if ((lp != null) &&
                        (rp != null))
                    {
                        // The depth point lies _depth behind the location point, against the
                        // normal: with _lp (0,0,0), normal (0,0,1) and depth 0.1 it is (0,0,-0.1).
                        // CutDepth and DistanceFromStart1 are both measured from it.
                        XYZ dp = _lp + _normal.Negate() * _depth;
                        HousingCut hc = new HousingCut(cutInfo);
                        hc.Type = CutType.HousingByDetail;
                        hc.Position = p1;
                        hc.CutPositionPlane = p1Plane;
                        hc.LeftSidePlane = lp;
                        hc.RightSidePlane = rp;
                        hc.CutWidth = _width;
                        hc.CutLenght = _length;
                        hc.CutDepth = dp.DistanceTo(p1Plane);
                        hc.InsertionPoint = _lp;
                        hc.DistanceFromStart1 = dp.DistanceTo(element.BP.StartPlaneForDistance);
                        hc.DistanceFromReferenceSide = _lp.DistanceTo(rp);
                        hc.AngleDir = _lDir;
                        // Angle is fixed at π/2 and flipped to −π/2 when the detail normal faces
                        // the Left plane.
                        hc.Angle = Math.PI / 2;
                        if (p2 == CutPosition.Left)
                        {
                            hc.Angle = hc.Angle * (-1);
                        }
                        hc.Bevel = p1Plane.Normal.Negate().GetAngleOnPlane(_lDir, p2Plane, true, true, false);
                        double detAngle = AngleUtils.GetAngleOnPlane(element.BP.Right.Normal, _lDir, lp.Normal, false, true, true);
                        // Same wrap as the side builder: a raw 3π/2 becomes −π/2.
                        if (detAngle > Math.PI / 2)
                        {
                            detAngle = detAngle - 2 * Math.PI;
                        }
                        hc.RotationAngle = detAngle;
                        return hc;
                    }
                }
            }
            catch { }
            // A missing plane or any thrown exception falls through to an empty cut, which
            // Calculate keeps only if its Type is not Undifiend.
            return EmptyCut.Create();
        }

        /// <summary>
        /// Places the housing on the side plane that best faces the detail normal. It returns an
        /// empty cut unless the position, both neighbour planes and all three CNC sizes are valid.
        /// </summary>
        private ICut CreateHousingOnSideOfBeam(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                var pos = element.BP.FindSidePlaneBySmallestAngleToDir(_normal, element.BP.Right.Normal);
                if (pos == null)
                {
                    return EmptyCut.Create();
                }


                var position = element.BP.FindPositionByNormal(pos.Normal);
                if (position == CutPosition.None)
                {
                    return EmptyCut.Create();
                }
                Plane leftP = null;
                Plane rightP = null;
                element.BP.FindLeftRightSidePlanesForCutPossition(pos, ref leftP, ref rightP);

                if ((leftP == null) ||
                    (rightP == null) ||
                    (_depth <= 0) ||
                    (_width <= 0) ||
                    (_length <= 0))
                {
                    return EmptyCut.Create();
                }

                // CutDepth adds the distance from _lp to the chosen face along _normal to the CNC
                // depth. A detail point 0.02 off the face with CNC Depth 0.05 gives 0.07.
                HousingCut hc = new HousingCut(cutInfo)
                {
                    Type = CutType.HousingByDetail,
                    Position = position,

                    CutWidth = _width,
                    CutLenght = _length,
                    CutDepth = _depth + _lp.DistanceTo(pos, _normal),
                    CutPositionPlane = pos,
                    LeftSidePlane = leftP,
                    RightSidePlane = rightP


                };

                hc.InsertionPoint = _lp;
                hc.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(_lp, element.BP.StartPlaneForDistance);

                // Distance to the reference side is taken to the point's projection on the right
                // side plane.
                hc.DistanceFromReferenceSide = _lp.DistanceTo(ProjectionUtils.PointProjectionOnPlane(rightP, _lp));

                hc.AngleDir = _lDir;

                hc.Angle = AngleUtils.GetAngleOnPlane(_lDir, leftP.Normal, pos.Normal);
                // Bevel is always 0 here; only the end builder computes one.
                hc.Bevel = 0d;

                double detAngle = AngleUtils.GetAngleOnPlane(element.BP.Right.Normal, _lDir, leftP.Normal);
                if (detAngle > Math.PI / 2)
                {
                    detAngle = detAngle - 2 * Math.PI;
                }
                hc.RotationAngle = detAngle;
                return hc;
            }
            catch { }

            return EmptyCut.Create();
        }

        /// <summary>
        /// A detail counts as a housing when its lower-cased command name is "housing" and all
        /// three CNC parameters exist on the instance or its type. Null input or an exception gives
        /// false.
        /// </summary>
        public static bool IsHousingElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    var name = CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower();

                    if ((name == "housing")&&
                        (ParameterUtilsAc.GetParameter_InstanceOrType(e, "CNC Depth") != null)&&
                        (ParameterUtilsAc.GetParameter_InstanceOrType(e, "CNC Length") != null)&&
                        (ParameterUtilsAc.GetParameter_InstanceOrType(e, "CNC Width") != null)
                        )

                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }
    }
}
