/*
 * Converts a clt-x detail family instance into a mortise on one face of an element, returned as a
 * FreeContourCut. Calculate reads the detail's t width, its CNC Width and Depth, and half its CNC
 * Length. It maps the detail's location and orientation through the element's applied transform
 * and picks the face the detail sits nearest to. On that face it lays out a four-sided outline, t
 * wide at the detail location and CNC Width wide at the far end. The outline goes to
 * ProfileByVectorsAnalyzer and is kept only if the profile closes, and every failed check or
 * exception ends in an empty list.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises
{
    public class DovetailMortiseOnSideByDetailCutParser : ICutParser
    {
        private DocumentContainer _docH;

        public DovetailMortiseOnSideByDetailCutParser(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                FamilyInstance detail = cutInfo?.CuttingElement as FamilyInstance;
                if ((cutInfo != null) &&
                    (cutInfo.Type == CutType.DovetailMortiseOnSideByDetail) &&
                    (detail != null) &&
                    (IsDovetailMortiseOnSideCutElement(detail)))
                {
                    // t is the outline's width at the location point and CNC Width its width at
                    // the far end. CNC Length is halved, so the outline runs half the CNC Length
                    // from the location point.
                    double detailW = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "t"));
                    double cutW = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Width"));
                    double cutDepth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Depth"));
                    double cutLength = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Length"))/2;
                    // A zero CNC width, depth or halved length stops here; t itself is not
                    // checked.
                    if ((!cutW.IsDoubleEqual(0)) && (!cutDepth.IsDoubleEqual(0)) && (!cutLength.IsDoubleEqual(0)))
                    {
                        Transform trf = Transform.Identity;
                        if (element.PV.AppliedTransform != Transform.Identity)
                        {
                            trf = element.PV.AppliedTransform;
                        }
                        XYZ locP = trf.OfPoint(detail.GetLocationPointPoint());
                        if (locP != null)
                        {
                            // Details whose location point is outside the element give no cut.
                            if (element.BP.IsPointInside(locP))
                            {
                                // detV, the cross product of the transformed facing and hand
                                // directions, serves as the detail's normal. A zero result gives
                                // no cut, because no face could then be chosen by it.
                                XYZ detV = trf.OfVector(detail.FacingOrientation).GetCrossProduct(trf.OfVector(detail.HandOrientation));
                                if ((detV != null)&&
                                    (!detV.IsTwoPointsEqualByDoubleComparison(XYZ.Zero)))
                                {
                                    XYZ negD = detV.Negate();
                                    Plane posPlane = element.BP.FindPlaneByNormal(negD);
                                    Plane posRPlane = element.BP.FindPlaneByNormal(detV);
                                    if ((posPlane != null)&&
                                        (posRPlane != null))
                                    {
                                        // Of the two faces with normals −detV and detV, the one
                                        // nearer the location point becomes posPlane; for a point
                                        // 0.03 from one and 0.17 from the other, the 0.03 face is
                                        // kept.
                                        if (posRPlane.DistanceTo(locP) < posPlane.DistanceTo(locP))
                                        {
                                            SwapUtills.Swap(ref posPlane, ref posRPlane);
                                        }
                                        var pos = element.BP.FindPositionByNormal(posPlane.Normal);
                                        Plane leftP = null;
                                        Plane rightP = null;
                                        element.BP.FindLeftRightSidePlanesForCutPossition(posPlane, ref leftP, ref rightP);
                                        if ((pos != CutPosition.None) &&
                                            (leftP != null) &&
                                            (rightP != null))
                                        {
                                            // The far end goes half the CNC Length along the hand
                                            // direction. If that point is outside the element it
                                            // is moved the same distance the opposite way, and
                                            // this second point is not checked.
                                            XYZ loc1 = locP + trf.OfVector(detail.HandOrientation) * cutLength;
                                            if (!element.BP.IsPointInside(loc1))
                                            {
                                                loc1 = locP + trf.OfVector(detail.HandOrientation.Negate()) * cutLength;
                                            }
                                            // P1 and P2 span t across the facing direction at the
                                            // location point, and P3 and P4 span CNC Width at the
                                            // far end. With t 0.1, CNC Width 0.14 and CNC Length
                                            // 0.4, the outline is 0.1 wide at one end, 0.14 at the
                                            // other and 0.2 long.
                                            XYZ cutP1 = locP + trf.OfVector(detail.FacingOrientation) * detailW / 2;
                                            XYZ cutP2 = locP + trf.OfVector(detail.FacingOrientation.Negate()) * detailW / 2;
                                            XYZ cutP3 = loc1 + trf.OfVector(detail.FacingOrientation) * cutW / 2;
                                            XYZ cutP4 = loc1 + trf.OfVector(detail.FacingOrientation.Negate()) * cutW / 2;
                                            // The four lines run P1→P2→P4→P3→P1, so consecutive
                                            // lines share end points and form one loop, analyzed
                                            // against posPlane.
                                            var pvb = ProfileByVectorsAnalyzer.GetProfileByVectors(
                                                    new List<Curve>() { cutP1.NewLine(cutP2), cutP2.NewLine(cutP4), cutP4.NewLine(cutP3), cutP3.NewLine(cutP1) },
                                                    posPlane,
                                                    element.PV,
                                                    true,
                                                    null,
                                                    false
                                                );
                                            // Only a closed profile is accepted, and its curves
                                            // are made contiguous before the cut is returned.
                                            if ((pvb != null) && (pvb.Profile.AllCurvesStartingFromLeftSide.IsClosedLoop()))
                                            {
                                                ProfileByVectorsAnalyzer.MakeCurvesContiguous(pvb);

                                                return new List<ICut>()
                                        {
                                            new FreeContourCut(cutInfo)
                                            {
                                                Type = CutType.FreeContourCut,
                                                Position = pos,
                                                CutPositionPlane = posPlane,
                                                LeftSidePlane = leftP,
                                                RightSidePlane = rightP,
                                                ProfileContour = pvb,
                                                CutDepth = cutDepth,
                                            }
                                        };
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception) { }
            return new List<ICut>();
        }
        /// <summary>
        /// Requires the lower-cased command name "clt-x", the three Champer parameters plus b, d
        /// and t on the type, and the three CNC parameters on the instance. Null input or an
        /// exception gives false.
        /// </summary>
        public static bool IsDovetailMortiseOnSideCutElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    var expectedElementNames = new List<string>();
                    expectedElementNames.Add("clt-x");

                    var name = CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower();
                    if ((expectedElementNames.Any(c => c== name))&&
                        (ParameterUtilsAc.GetParameter(e.GetTypeElement(), "Champer Angle") != null)&&
                        (ParameterUtilsAc.GetParameter(e.GetTypeElement(), "Champer Length") != null)&&
                        (ParameterUtilsAc.GetParameter(e.GetTypeElement(), "Champer Depth") != null)&&
                        (ParameterUtilsAc.GetParameter(e.GetTypeElement(), "b") != null)&&
                        (ParameterUtilsAc.GetParameter(e.GetTypeElement(), "d") != null)&&
                        (ParameterUtilsAc.GetParameter(e.GetTypeElement(), "t") != null)&&
                        (ParameterUtilsAc.GetParameter(e, "CNC Length") != null)&&
                        (ParameterUtilsAc.GetParameter(e, "CNC Width") != null)&&
                        (ParameterUtilsAc.GetParameter(e, "CNC Depth") != null)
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
