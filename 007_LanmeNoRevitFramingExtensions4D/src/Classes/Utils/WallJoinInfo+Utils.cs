/*
 * Computes the point where one framing layer of wall0 should stop at its join with wall1. It also
 * fills the miter and opposite-face planes used for V joins. CalculateCoreToCorePoint branches on
 * the connection type and on whether the joint is treated as right-angled. It intersects wall0's
 * layer curve with a connecting-layer view of wall1, then pushes the point back along wall0 by
 * half widths, angle-dependent distances and the caller's offset. Arc cases go through
 * RecalculateVCoreToCoreCenter and its two curve-offset helpers, while straight V cases use
 * GetPushDistanceForVConnection. Each successful branch calls FillMiterPlaneNormal before
 * returning, and the shared AngleBetweenWalls, LengthenAnalyticalLines and VJoinData fields are
 * written along the way.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.BimCore.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.TouchingWalls;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils {
    public partial class WallJoinInfo {

        /// <summary>
        /// Returns wall0's layer end point at this join, or null when the connection type has no
        /// branch or a step throws. realCoreToCore receives the intersection before any push-back.
        /// otherHalfH receives half of wall1's width in straight V cases and the firstHalfH value
        /// otherwise. infoToConnectingWallsExterior is filled in right-angled L, F and butt cases.
        /// A positive offset moves the result back into wall0, and b is used only by the V push
        /// distance.
        /// </summary>
        public Autodesk.Revit.DB.XYZ CalculateCoreToCorePoint(
            HostObjectProfileInLayer wall0Profile, bool is90DegreeConnection, int endPoint,
            out TouchingWallsConnectionInfo infoToConnectingWallsExterior, out XYZ realCoreToCore,
            out double otherHalfH, double offset = 0, double b = 0,
            bool validForLenghtenAnalyticalLines = false,
            bool includeJoinedWallLayersToConnectionCalculation = false) {
            // The out values are assigned first, so callers get defined values even when the catch
            // leads to a null return.
            realCoreToCore = null;
            infoToConnectingWallsExterior = new TouchingWallsConnectionInfo();
            otherHalfH = 0.0;

            try {
                // Decides which formula GetPushDistanceForVConnection uses: V joins that fail the
                // miter test take the doubled-angle terms.
                bool makeVJoinPanelsLengthenLShortherFree = IsVJoinAndNonMittered();
                // The local angles are fixed here. Later writes to AngleBetweenWalls in this
                // method do not change them, so the V push distances use the halved exterior-side
                // angle.
                GetAngleBetweenWalls(out double angleBetweenTwoWallsOriginal, out double angleBetweenWalls);
                // firstHalfH is the out value returned with wall0's current layer curve. Every use
                // below halves it again, treating it as a thickness.
                Curve halfH = wall0Profile.GetCurrentLayerCurve(out double firstHalfH, true);
                otherHalfH = firstHalfH;
                // For right-angled joints the stored angle is reset to zero, overriding the value
                // GetAngleBetweenWalls just stored. The local angle variables keep their values.
                if (is90DegreeConnection) {
                    // it was moved to here, because in arction reconstrutcion it checks distance between 2 point
                    // with inaccuracy!!!!!
                    AngleBetweenWalls = 0;
                }

                WallConnectionType connectionType = ConnectionType;

                // Split F joins are handled as separate walls whatever the stored connection type,
                // so they take the end-point branch further down.
                if (WallJoinTypeUtils.IsFSplittedJoin(Wall0JoinType)) {
                    connectionType = WallConnectionType.Separate;
                }

                // Direction along wall0's layer curve from its far end to the joined end,
                // flattened to 2D. Its negation points back into wall0, and each push-back below
                // moves along that negation.
                XYZ vecOnLc0ToJoin = VectorUtils.Get2DVector(
                    CurveUtils.GetEndPoint(halfH, (Wall0End + 1) % 2), CurveUtils.GetEndPoint(halfH, Wall0End));

                Curve lc1Core = LocationUtils.GetLocationCurveCurve(Wall1);

                // The same for wall1's location curve, pointing toward wall1's joined end. It only
                // feeds the factory that builds wall1's connecting-layer view.
                XYZ vecOnLc1ToJoin = VectorUtils.Get2DVector(
                    CurveUtils.GetEndPoint(lc1Core, (Wall1End + 1) % 2), CurveUtils.GetEndPoint(lc1Core, Wall1End));

                IConnectingLayerInfo wall1Profile = null;
                FrameDatumPlane profilePlane = wall0Profile.ProfilePlane;

                if (connectionType == WallConnectionType.Standard) {
                    // Wall1's layer is matched to wall0's needed layer. The last argument is true
                    // only for L and LV join types of wall0.
                    wall1Profile = IConnectingLayerInfoFactory.Create(Wall1, Wall0, wall0Profile.NeededLayer, vecOnLc0ToJoin, vecOnLc1ToJoin, false,
                        WallJoinTypeUtils.IsLJoin(Wall0JoinType) || WallJoinTypeUtils.IsLVJoin(Wall0JoinType));
                    XYZ coreToCoreCenter = wall1Profile.GetIntersection(halfH);
                    // When wall0's layer curve does not reach wall1's layer, the joined end of
                    // wall0's curve stands in, and realCoreToCore gets that point too.
                    if (coreToCoreCenter == null) {
                        coreToCoreCenter = CurveUtils.GetEndPoint(halfH, Wall0End);
                    }
                    realCoreToCore = coreToCoreCenter;
                    if (is90DegreeConnection) {
                        double width = wall1Profile.Width;

                        // L join: the point is pushed half of wall1's width past the intersection
                        // in the join direction, to the far side of wall1's layer.
                        if (WallJoinTypeUtils.IsLJoin(Wall0JoinType)) {
                            if (!HostObjectUtilities.IsCurtainWall(Wall0)) {
                                try {
                                    // If the probed wall0 end lies behind that face, the end
                                    // projected onto wall1's layer is used instead, unless wall0's
                                    // needed layer is virtual. Behind means the vector from the
                                    // face point to the end equals the reversed join vector. Any
                                    // exception falls back to the half-width push.
                                    XYZ wall0WallEnd = WallCoreConnectionUtilities.IsWallEndIntersectableWithItself(Wall0, Wall0End, wall0Profile);
                                    wall0WallEnd = profilePlane.PointProjectionOnPlane(wall0WallEnd);
                                    var tPoint = coreToCoreCenter + vecOnLc0ToJoin * (width / 2);
                                    tPoint = profilePlane.PointProjectionOnPlane(tPoint);
                                    if (VectorUtils.Get2DVector(tPoint, wall0WallEnd).IsAlmostEqualTo(vecOnLc0ToJoin.Negate()) && !wall0Profile.NeededLayer.IsVirtualLayer()) {
                                        coreToCoreCenter = wall1Profile.Project(wall0WallEnd);
                                    } else {
                                        coreToCoreCenter += vecOnLc0ToJoin * (width / 2);
                                    }
                                } catch {
                                    coreToCoreCenter += vecOnLc0ToJoin * (width / 2);
                                }
                                // isButtConnection is false here, so no wall1 layer thickness is
                                // added to the exterior distance.
                                infoToConnectingWallsExterior = GetDistanceToConnectingWallExterior(wall1Profile, Wall1, vecOnLc0ToJoin, false,
                                    endPoint, connectionType, includeJoinedWallLayersToConnectionCalculation);
                            } else {
                                // Curtain walls keep the plain end of wall0's layer curve and get
                                // no exterior distance.
                                coreToCoreCenter = CurveUtils.GetEndPoint(halfH, Wall0End);
                            }
                        } else if (WallJoinTypeUtils.IsFJoin(Wall0JoinType)) {
                            if (!HostObjectUtilities.IsCurtainWall(Wall0)) {
                                bool proceedLengthening = true;
                                // Lengthening applies when the global setting and the caller's
                                // flag are both set. Wall1's connecting layer and wall0's current
                                // layer must both be configured as Frame layers with function
                                // "Structure", and wall1's must have a configuration name other
                                // than the NONE description. Then the half-width pull-back plus
                                // offset is recorded in LengthenAnalyticalLines instead of moving
                                // the point. Lookup exceptions are swallowed, leaving the point to
                                // be moved.
                                if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES & validForLenghtenAnalyticalLines) {
                                    try {
                                        var frop = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(Wall1.WallType, null).FindInConfig(Wall1.Document, wall1Profile.GetLayer());
                                        if (frop != null && frop.FramingLayerType == FrameLayerType.Frame && frop.Function == "Structure" && !string.IsNullOrWhiteSpace(frop.ConfigurationName) && frop.ConfigurationName != DataClasses.DefaultConfig.Config.ConfigurationType.NONE.GetDescription()) {
                                            var hditew = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(Wall0.WallType, null).FindInConfig(Wall1.Document, wall0Profile.GetCurrentLayer());
                                            if (hditew != null && hditew.FramingLayerType == FrameLayerType.Frame && hditew.Function == "Structure") {
                                                proceedLengthening = false;
                                                this.LengthenAnalyticalLines = (width / 2) + offset;
                                            }
                                        }
                                    } catch {
                                    }
                                }

                                if (proceedLengthening) {
                                    // F join: the point moves back half of wall1's layer width
                                    // from the intersection, which at a right angle is wall1's
                                    // face toward wall0.
                                    coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), width / 2);
                                }
                                infoToConnectingWallsExterior = GetDistanceToConnectingWallExterior(wall1Profile, Wall1,
                                    vecOnLc0ToJoin, true, endPoint, connectionType, includeJoinedWallLayersToConnectionCalculation);
                            }
                        } else {
                            // Other join types at a right angle use the raw end of wall0's layer
                            // curve.
                            coreToCoreCenter = CurveUtils.GetEndPoint(halfH, Wall0End);
                        }
                        // The caller's offset applies after every right-angled branch, including
                        // the curtain-wall and other-type cases.
                        coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset);
                    } else {
                        // Not right-angled: the recalculation returns false for two straight
                        // curves. Those use the V push distance built from half of firstHalfH and
                        // half of wall1's width, and otherHalfH is updated so the caller sees
                        // wall1's half width. A recalculated arc point gets only the offset.
                        if (!RecalculateVCoreToCoreCenter(wall0Profile, ref realCoreToCore, wall1Profile, halfH, ref coreToCoreCenter,
                          firstHalfH)) {
                            double distanceToPush = firstHalfH / 2;
                            otherHalfH = wall1Profile.Width / 2;
                            double distance = GetPushDistanceForVConnection(otherHalfH, b,
                                makeVJoinPanelsLengthenLShortherFree, distanceToPush, angleBetweenWalls, angleBetweenTwoWallsOriginal);
                            coreToCoreCenter = OffsetPointOnLayerSurface(wall0Profile, coreToCoreCenter, vecOnLc0ToJoin.Negate(), distance, false);
                        } else {
                            coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset);
                        }
                    }
                    // Miter and opposite-face planes are refreshed from the same two profiles
                    // before every successful return.
                    FillMiterPlaneNormal(wall0Profile, wall1Profile);
                    return coreToCoreCenter;
                }

                // End-to-end joins: wall1's view is built with the fourth flag true and the L/LV
                // flag false. There is no fallback when the intersection is null.
                if (connectionType == WallConnectionType.EndToEnd) {
                    wall1Profile = IConnectingLayerInfoFactory.Create(Wall1, Wall0, wall0Profile.NeededLayer, vecOnLc0ToJoin, vecOnLc1ToJoin, true, false);
                    XYZ coreToCoreCenter = wall1Profile.GetIntersection(halfH);
                    realCoreToCore = coreToCoreCenter;

                    if (is90DegreeConnection) {
                        // Half-width pushes here use wall1's core layer width, not the width of
                        // the connecting layer view.
                        HostObjectProfileUtilities.GetCoreLayerCurve(Wall1, out double width);
                        if (WallJoinTypeUtils.IsLJoin(Wall0JoinType)) {
                            if (!HostObjectUtilities.IsCurtainWall(Wall0)) {
                                XYZ end = CurveUtils.GetEndPoint(halfH, Wall0End);
                                // Same behind-the-face test as the standard L case, but on wall0's
                                // layer-curve end, without probing or projecting onto the profile
                                // plane.
                                if (VectorUtils.Get2DVector(coreToCoreCenter + vecOnLc0ToJoin * (width / 2), end)
                                  .IsAlmostEqualTo(vecOnLc0ToJoin.Negate())) {
                                    coreToCoreCenter = wall1Profile.Project(end);
                                } else {
                                    coreToCoreCenter += vecOnLc0ToJoin * (width / 2);
                                }
                                infoToConnectingWallsExterior = GetDistanceToConnectingWallExterior(wall1Profile, Wall1,
                                    vecOnLc0ToJoin, false, endPoint, connectionType, includeJoinedWallLayersToConnectionCalculation);
                            } else {
                                coreToCoreCenter = CurveUtils.GetEndPoint(halfH, Wall0End);
                            }
                        } else if (WallJoinTypeUtils.IsFJoin(Wall0JoinType)) {
                            // A right-angled F keeps wall0's layer end. The exterior distance is
                            // flagged as butt, but because the connection is not Standard, no
                            // wall1 thickness is added.
                            coreToCoreCenter = CurveUtils.GetEndPoint(halfH, Wall0End);
                            infoToConnectingWallsExterior = GetDistanceToConnectingWallExterior(wall1Profile, Wall1,
                                vecOnLc0ToJoin, true, endPoint, connectionType, includeJoinedWallLayersToConnectionCalculation);
                        }
                        coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset);
                    } else {
                        // Non-right-angled end-to-end joins use the same arc recalculation or V
                        // push distance as standard joins.
                        if (!RecalculateVCoreToCoreCenter(wall0Profile, ref realCoreToCore, wall1Profile, halfH,
                          ref coreToCoreCenter, firstHalfH)) {
                            double distanceToPush = firstHalfH / 2;
                            otherHalfH = wall1Profile.Width / 2;
                            double distance = GetPushDistanceForVConnection(otherHalfH, b,
                                makeVJoinPanelsLengthenLShortherFree, distanceToPush, angleBetweenWalls, angleBetweenTwoWallsOriginal);
                            coreToCoreCenter = OffsetPointOnLayerSurface(wall0Profile, coreToCoreCenter, vecOnLc0ToJoin.Negate(), distance, false);
                        } else {
                            coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset);
                        }
                    }

                    FillMiterPlaneNormal(wall0Profile, wall1Profile);
                    return coreToCoreCenter;
                }

                // Direction of wall0's layer curve. Where wall0's curve is an arc, it is replaced
                // by the arc tangent at the point in use.
                XYZ vlc0Core = halfH.GetVectorOfCurve();

                if (connectionType == WallConnectionType.Separate || connectionType == WallConnectionType.SeparateButted) {
                    // Separate joins never intersect wall1: the point starts at wall0's layer end,
                    // and realCoreToCore equals it.
                    XYZ coreToCoreCenter = CurveUtils.GetEndPoint(halfH, Wall0End);
                    realCoreToCore = coreToCoreCenter;
                    if (halfH is Arc) {
                        vlc0Core = CurveUtils.GetArcTangetVectorAtPoint(halfH as Arc, coreToCoreCenter);
                    }

                    // Right-angled and split F joins only take the offset. A plain Separate join
                    // at another angle returns the end point without the offset.
                    if (is90DegreeConnection || WallJoinTypeUtils.IsFSplittedJoin(Wall0JoinType)) {
                        coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset);
                    } else if (connectionType == WallConnectionType.SeparateButted) {
                        // mima is the smaller angle between wall0's direction and wall1's normal.
                        // The point moves back by offset + (firstHalfH/2)·tan(mima). Example:
                        // firstHalfH 0.2 and mima 30° give 0.1·0.577 ≈ 0.058 plus offset.
                        double mima = vlc0Core.GetMinAngle(Wall1.GetHostObjectNormal());
                        XYZ norm = Wall0.GetHostObjectNormal();
                        XYZ lineOrientation = LocationUtils.GetVectorOfElementLocationLine(Wall1);
                        if (lineOrientation.IsVectorPointingToSide(norm)) {
                            lineOrientation = lineOrientation.Negate();
                        }
                        // AngleBetweenWalls becomes the real angle from the join vector to wall1's
                        // line direction, reversed first if that direction pointed to wall0's
                        // normal side.
                        double rmima = AngleUtils.GetRealAngle(vecOnLc0ToJoin, lineOrientation);
                        this.AngleBetweenWalls = rmima;
                        coreToCoreCenter += vecOnLc0ToJoin.Negate() * (offset + (firstHalfH / 2) / System.Math.Cos(mima) * System.Math.Sin(mima));
                    }

                    FillMiterPlaneNormal(wall0Profile, wall1Profile);
                    return coreToCoreCenter;
                }

                if (connectionType == WallConnectionType.ButtConnection) {
                    // Butt connection: wall1's layer is the one paired with wall0's needed layer
                    // at this end, and the view is built with the fourth flag true.
                    var l1p = LayerJoinUtilities.GetLayerFromWallByLayerOfOtherWall(wall0Profile.NeededLayer, Wall0, Wall1, Wall0End);

                    wall1Profile = IConnectingLayerInfoFactory.Create(Wall1, Wall0, l1p, vecOnLc0ToJoin, vecOnLc1ToJoin, true, false);
                    XYZ coreToCoreCenter = wall1Profile.GetIntersection(halfH);
                    realCoreToCore = coreToCoreCenter;
                    double wall1Width = wall1Profile.Width;
                    Curve lc1CoreLayered = wall1Profile.LayerCurve;
                    // When either curve is an arc, wall1's layer curve is moved half its width
                    // onto wall0's side, so intersections land on that face instead of the centre
                    // line.
                    if (halfH is Arc || lc1CoreLayered is Arc) {
                        if (lc1CoreLayered is Arc) {
                            // An arc is offset to the side given by true when its normal at the
                            // centre does not point along the join vector, and to the other side
                            // otherwise.
                            if (!VectorUtils.IsVectorPointingToSide(CurveUtils.GetArcNormalAtPoint(lc1CoreLayered as Arc, coreToCoreCenter), vecOnLc0ToJoin, 0)) {
                                lc1CoreLayered = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc1CoreLayered as Arc, wall1Width / 2, true);
                            } else {
                                lc1CoreLayered = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc1CoreLayered as Arc, wall1Width / 2, false);
                            }
                        } else {
                            // A straight wall1 is translated along its orientation, reversed when
                            // that points along the join vector, so the move heads back toward
                            // wall0.
                            XYZ wall1OrientationC = Wall1.Orientation;
                            if (VectorUtils.IsVectorPointingToSide(Wall1.Orientation, vecOnLc0ToJoin)) {
                                wall1OrientationC = Wall1.Orientation.Negate();
                            }
                            lc1CoreLayered = lc1CoreLayered.CreateTransformed(Transform.CreateTranslation(wall1OrientationC * wall1Width / 2));
                        }

                        if (halfH is Arc) {
                            vlc0Core = CurveUtils.GetArcTangetVectorAtPoint(halfH as Arc, coreToCoreCenter);
                            // Arc wall0: the arc is offset by half of firstHalfH on its false side
                            // and intersected with wall1's face. The result is projected onto the
                            // profile plane and becomes both outputs.
                            coreToCoreCenter = IntersectionUtils.GetCurvesIntersectionPoint(
                                CurveUtils.GetArcOffsetedToPlusRadiusSide(halfH as Arc, firstHalfH / 2, false), lc1CoreLayered);
                            coreToCoreCenter = profilePlane.PointProjectionOnPlane(coreToCoreCenter);
                            realCoreToCore = coreToCoreCenter;
                        } else {
                            // Straight wall0: both edges of wall0's layer, half of firstHalfH to
                            // either side, are intersected with wall1's face. If the step from
                            // ip1's to ip2's projection on the layer curve points toward the join,
                            // the edge along the reversed orientation is kept, otherwise the other
                            // one. The kept edge is therefore the one whose hit lies farther from
                            // the joined end. A failure in that test keeps the edge along the
                            // orientation.
                            Curve lc0Core1 = halfH.CreateTransformed(Transform.CreateTranslation(Wall0.Orientation.Negate() * firstHalfH / 2));
                            XYZ ip1 = IntersectionUtils.GetCurvesIntersectionPoint(lc0Core1, lc1CoreLayered);
                            lc0Core1 = halfH.CreateTransformed(Transform.CreateTranslation(Wall0.Orientation * firstHalfH / 2));

                            XYZ ip2 = IntersectionUtils.GetCurvesIntersectionPoint(lc0Core1, lc1CoreLayered);

                            try {
                                // very rare error, that's why is inside a try block without any other logic
                                if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(ProjectionUtils.GetPointProjected(halfH, ip1), ProjectionUtils.GetPointProjected(halfH, ip2)), vecOnLc0ToJoin, 0)) {
                                    lc0Core1 = halfH.CreateTransformed(Transform.CreateTranslation(Wall0.Orientation.Negate() * firstHalfH / 2));
                                }
                            } catch {
                            }
                            coreToCoreCenter = IntersectionUtils.GetCurvesIntersectionPoint(lc0Core1, lc1CoreLayered);
                            coreToCoreCenter = profilePlane.PointProjectionOnPlane(coreToCoreCenter);
                            realCoreToCore = coreToCoreCenter;
                        }
                    }

                    // Same value as wall1Width: the width of wall1's paired layer.
                    double layer1Width = wall1Profile.Width;

                    bool proceedLengthening = true;

                    // Right angle: the same lengthen-or-push rule as the standard F join, using
                    // offset plus half of wall1's layer width. The exterior distance is computed
                    // as a butt join.
                    if (is90DegreeConnection) {
                        if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES & validForLenghtenAnalyticalLines) {
                            try {
                                var frop = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(Wall1.WallType, null).FindInConfig(Wall1.Document, wall1Profile.GetLayer());
                                if (frop != null && frop.FramingLayerType == FrameLayerType.Frame && frop.Function == "Structure" && !string.IsNullOrWhiteSpace(frop.ConfigurationName) && frop.ConfigurationName != DataClasses.DefaultConfig.Config.ConfigurationType.NONE.GetDescription()) {
                                    var hditew = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(Wall0.WallType, null).FindInConfig(Wall1.Document, wall0Profile.GetCurrentLayer());
                                    if (hditew != null && hditew.FramingLayerType == FrameLayerType.Frame && hditew.Function == "Structure") {
                                        proceedLengthening = false;
                                        this.LengthenAnalyticalLines = offset + (layer1Width / 2);
                                    }
                                }
                            } catch {
                            }
                        }

                        if (proceedLengthening) {
                            coreToCoreCenter = profilePlane.OffsetPointOnLayerSurfaceLineary(coreToCoreCenter, vecOnLc0ToJoin.Negate(), offset + layer1Width / 2);
                        }

                        infoToConnectingWallsExterior = GetDistanceToConnectingWallExterior(wall1Profile,
                            Wall1, vecOnLc0ToJoin, true, endPoint, connectionType, includeJoinedWallLayersToConnectionCalculation);
                    } else {
                        CurveUtils.GetArcTangetVectorAtPoint(halfH as Arc, coreToCoreCenter);
                        // mima is the smaller angle between wall0's direction and wall1's normal
                        // at the centre. If it exceeds a right angle, it is replaced by PI/2 minus
                        // it.
                        double mima = AngleUtils.GetMinAngle(
                            vlc0Core, HostObjectUtilities.GetHostObjectNormalAtPoint(Wall1, coreToCoreCenter));
                        if (mima > System.Math.PI / 2) {
                            mima = System.Math.PI / 2 - mima;
                        }

                        XYZ normalHost0 = 
                            HostObjectUtilities.GetHostObjectNormal(Wall0);
                        // Wall1's direction is taken as its tangent at wall0's location end when
                        // wall1 is an arc, and is reversed if it points to wall0's normal side.
                        // Its real angle to the join vector, rmima, later replaces
                        // AngleBetweenWalls.
                        XYZ vlc0mC = wall1Profile.LayerCurve.GetVectorOfCurve();

                        if (lc1Core is Arc lc1a) {
                            vlc0mC = CurveUtils.GetArcTangetVectorAtPoint(lc1a,
                                CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(Wall0), Wall0End));
                        }

                        XYZ vlc0m = vlc0mC;

                        if (vlc0m.IsVectorPointingToSide(normalHost0)) {
                            vlc0m = vlc0m.Negate();
                        }

                        double rmima = AngleUtils.GetRealAngle(vecOnLc0ToJoin, vlc0m);

                        // Same lengthen check as above. The recorded length is the angle formula
                        // below without the offset.
                        if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES & validForLenghtenAnalyticalLines) {
                            try {
                                var frop = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(Wall1.WallType, null).FindInConfig(Wall1.Document, wall1Profile.GetLayer());
                                if (frop != null && frop.FramingLayerType == FrameLayerType.Frame && frop.Function == "Structure" && !string.IsNullOrWhiteSpace(frop.ConfigurationName) && frop.ConfigurationName != DataClasses.DefaultConfig.Config.ConfigurationType.NONE.GetDescription()) {
                                    var hditew = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(Wall0.WallType, null).FindInConfig(Wall1.Document, wall0Profile.GetCurrentLayer());
                                    if (hditew != null && hditew.FramingLayerType == FrameLayerType.Frame && hditew.Function == "Structure") {
                                        proceedLengthening = false;
                                        this.LengthenAnalyticalLines = ((layer1Width / 2) / System.Math.Cos(mima)) +
                                               ((firstHalfH / 2) / System.Math.Cos(mima)) * System.Math.Sin(mima);
                                    }
                                }
                            } catch {
                            }
                        }

                        if (proceedLengthening) {
                            // For two straight curves the push is offset +
                            // (layer1Width/2)/cos(mima) + (firstHalfH/2)·tan(mima). Example: both
                            // widths 0.2 and mima 30° give 0.115 + 0.058 ≈ 0.173 plus offset. If
                            // either curve is an arc, only the offset is applied.
                            double pushDistance = offset;
                            if (halfH is Line && lc1CoreLayered is Line) {
                                pushDistance += ((layer1Width / 2) / System.Math.Cos(mima)) +
                                               ((firstHalfH / 2) / System.Math.Cos(mima)) * System.Math.Sin(mima);
                            }
                            coreToCoreCenter = OffsetPointOnLayerSurface(wall0Profile, coreToCoreCenter, vecOnLc0ToJoin.Negate(), pushDistance, false);
                        }

                        this.AngleBetweenWalls = rmima;
                        FillMiterPlaneNormal(wall0Profile, wall1Profile);
                        return coreToCoreCenter;
                    }

                    FillMiterPlaneNormal(wall0Profile, wall1Profile);
                    // Reached only by the right-angled butt case.
                    return coreToCoreCenter;
                }
            } catch {
            }
            // Connection types with no branch, and any exception inside a branch, give null.
            return null;
        }

        /// <summary>
        /// Builds the exterior-distance record for wall1's connecting layer. Touching-wall widths
        /// are detected only on request, so otherwise the external extra is 0. An exception returns
        /// whatever was filled so far.
        /// </summary>
        private TouchingWallsConnectionInfo GetDistanceToConnectingWallExterior(IConnectingLayerInfo wall1Profile,
            Wall connectedWall, XYZ vecOnLc0ToJoin, bool isButtConnection, int endPoint, WallConnectionType joinConnectionType, bool includeJoinedWallLayersToConnectionCalculation) {
            var res = new TouchingWallsConnectionInfo();
            try {
                if (includeJoinedWallLayersToConnectionCalculation) {
                    res.InternalCornerConnectedWallTouchingWallsWidth = new TouchingWallsDetectorCollinear().DetectWidthOfTouchingWalls(connectedWall, vecOnLc0ToJoin.Negate());
                    res.ExternalCornerConnectedWallTouchingWallsWidth = new TouchingWallsDetector().Detect(this.Wall0, endPoint);
                }
                double externalCornerConnectingWallTouchingWallsWidth = res.ExternalCornerConnectedWallTouchingWallsWidth;
                double thicknessOfFirstWallDuringButtJoin = 0;

                CompoundStructureLayerInfo l1p = wall1Profile.GetLayer();

                res.ConnectingLayerWidth = l1p.Layer.Width;

                // The butt thickness, wall1's layer width, is added only for a butt-flagged
                // Standard connection with no external touching walls.
                if (isButtConnection && joinConnectionType == WallConnectionType.Standard) {
                    thicknessOfFirstWallDuringButtJoin = l1p.Layer.Width;

                    if (!DoubleUtilities.IsZero(externalCornerConnectingWallTouchingWallsWidth)) {
                        thicknessOfFirstWallDuringButtJoin = 0;
                    }
                }

                // The distance counts from wall1's exterior when the join vector points to wall1's
                // orientation side, otherwise from its interior minus the layer width. Example:
                // exterior-to-centre 0.3, layer width 0.15, butt-flagged Standard and no touching
                // walls give 0.3 + 0.15 = 0.45.
                if (vecOnLc0ToJoin.IsVectorPointingToSide(connectedWall.Orientation)) {
                    res.DistanceToConnectingWallExterior = l1p.DistanceFromExternalToCenter + thicknessOfFirstWallDuringButtJoin
                        + externalCornerConnectingWallTouchingWallsWidth;
                } else {
                    res.DistanceToConnectingWallExterior = l1p.DistanceFromInternalToCenter - l1p.Layer.Width + thicknessOfFirstWallDuringButtJoin
                        + externalCornerConnectingWallTouchingWallsWidth;
                }
            } catch {
            }
            return res;
        }

        /// <summary>
        /// Distance a V joint's point moves back into wall0. Callers here pass half of firstHalfH
        /// as halfH and the halved exterior-side angle as angleBetweenWalls. The base term
        /// sqrt((halfH/sin a)² − halfH²) equals halfH/tan a for a in (0, PI) and stays 0 at a = 0.
        /// Example: halfH 0.1 and a = PI/4 give 0.1414, then sqrt(0.02 − 0.01) = 0.1.
        /// </summary>
        public double GetPushDistanceForVConnection(double otherHalfH,
            double b, bool makeVJoinPanelsLengthenLShortherFree, double halfH, double angleBetweenWalls,
            double angleBetweenTwoWallsOriginal, bool opposite = false) {
            double half = halfH / System.Math.Sin(angleBetweenWalls);
            double distance = 0;
            if (!DoubleUtilities.IsDoublesEqual(angleBetweenWalls, 0)) {
                distance = System.Math.Sqrt(System.Math.Pow(half, 2) - System.Math.Pow(halfH, 2));
            }

            // For non-mitered V joins the base term is replaced with doubled-angle terms C =
            // |halfH/tan 2a| and H = |otherHalfH/sin 2a|. LV joins, or other types called with
            // opposite, get C − H + b/2, and the rest get C + H + b/2. Example: halfH = otherHalfH
            // = 0.1 and a = PI/3 give C ≈ 0.058 and H ≈ 0.115, so −0.058 or 0.173, plus b/2.
            if (makeVJoinPanelsLengthenLShortherFree) {
                bool is90 = IsAngleBetweenWallsBiggerThen90Degree(angleBetweenTwoWallsOriginal);
                if (WallJoinTypeUtils.IsLVJoin(Wall0JoinType) ||
                    opposite && !WallJoinTypeUtils.IsLVJoin(Wall0JoinType)) // difrrection between joins Wall0JoinType
                {
                    distance = -distance;
                    half = otherHalfH / System.Math.Sin(angleBetweenWalls * 2);
                    double halfLargeC = halfH / DoubleUtilities.SafeTan(angleBetweenWalls * 2);
                    halfLargeC = System.Math.Abs(halfLargeC);
                    half = System.Math.Abs(half);
                    distance = -half + halfLargeC + b / 2;
                    if (is90) {
                        distance = halfLargeC - half + b / 2;
                    }

                    return distance;
                } else {
                    half = otherHalfH / System.Math.Sin(angleBetweenWalls * 2);
                    double halfLargeC = halfH / DoubleUtilities.SafeTan(angleBetweenWalls * 2);
                    halfLargeC = System.Math.Abs(halfLargeC);
                    half = System.Math.Abs(half);
                    distance = half + halfLargeC + b / 2;

                    return distance;
                }
            } else {
                // Otherwise only half of b is added to the base term.
                distance += (b / 2);
            }
            return distance;
        }

        /// <summary>
        /// True for angles strictly between PI/2 and 3PI/2. Examples: 1.0 gives false, 2.0 true,
        /// 4.0 true (above PI but below 4.712) and 5.0 false.
        /// </summary>
        public static bool IsAngleBetweenWallsBiggerThen90Degree(double angleBetweenTwoWallsOriginal) {
            //// this is per scenario, where almost all are false - the default - is perfectly fine
            //// but it depends on direction of joined walls, so
            //// jednou je to jako na obrazku druhou v presne protikladnem smeru, takz e mi kvuli tomu nerovna rectangle sedly s trestkama
            bool is90 = angleBetweenTwoWallsOriginal > System.Math.PI / 2;
            if (angleBetweenTwoWallsOriginal > System.Math.PI) {
                is90 = angleBetweenTwoWallsOriginal < 3 * System.Math.PI / 2;
            }

            return is90;
        }

        /// <summary>
        /// Without wall1, the local value is wall0's line angle to the X axis. With wall1,
        /// AngleBetweenWalls holds the exterior-side value, and the local value is 2PI minus it.
        /// The local value is zeroed, together with the field, when it equals PI, and then halved.
        /// Example: exterior value 3PI/2 gives PI/2, then PI/4. A straight continuation, exterior
        /// value PI, gives 0.
        /// </summary>
        public void GetAngleBetweenWalls(out double angleBetweenTwoWallsOriginal, out double angleBetweenWalls) {
            angleBetweenTwoWallsOriginal = 0;
            angleBetweenWalls = GetAngleBetweenWalls(Wall0);
            this.AngleBetweenWalls = angleBetweenWalls;

            if (Wall1 != null) {
                this.AngleBetweenWalls = GetAngleBetweenWallsExteriorSides2(Wall0, Wall1);
                angleBetweenTwoWallsOriginal = this.AngleBetweenWalls;
                angleBetweenWalls = 2 * System.Math.PI - this.AngleBetweenWalls;
            }
            if (DoubleUtilities.IsDoublesEqual(angleBetweenWalls, System.Math.PI)) {
                angleBetweenWalls = 0;
                this.AngleBetweenWalls = 0;
            }
            angleBetweenWalls = angleBetweenWalls / 2;
        }

        /// <summary>
        /// Sets the free-end flags, which are always opposite for the two perspectives, and the
        /// miter normal. Without wall1 the normal is wall0's location direction. With wall1, both
        /// vectors point from the joined ends into the walls; rotating vlc0 about Z by half the
        /// signed angle to vlc1 gives the bisector, and its cross product with Z is the normal.
        /// Example: vlc0 = X and vlc1 = Y give (0.707, 0.707, 0), so the normal is (0.707, −0.707,
        /// 0). An exception stops the fill partway.
        /// </summary>
        private void FillMiterPlaneNormal(HostObjectProfileInLayer wall0Profile, IConnectingLayerInfo wall1Profile) {
            try {
                VJoinData.IsFreeEnd = WallJoinTypeUtils.IsAnyKindOfFreeJoin(Wall0JoinType);
                VJoinDataFromWall1Perspective.IsFreeEnd = !VJoinData.IsFreeEnd;
                if (Wall1 == null) {
                    VJoinData.MiterNormal = LocationUtils.GetVectorOfElementLocationCurve(Wall0);
                } else {
                    Curve lc0 = LocationUtils.GetLocationCurveCurve(Wall0);
                    XYZ vlc0 = VectorUtils.GetVector(CurveUtils.GetEndPoint(lc0, Wall0End),
                        CurveUtils.GetEndPoint(lc0, (Wall0End + 1) % 2));

                    Curve lc1 = LocationUtils.GetLocationCurveCurve(Wall1);
                    XYZ vlc1 = VectorUtils.GetVector(
                        CurveUtils.GetEndPoint(lc1, Wall1End), CurveUtils.GetEndPoint(lc1, (Wall1End + 1) % 2));
                    double mima = vlc0.AngleOnPlaneTo(vlc1, XYZ.BasisZ) / 2;

                    VJoinData.MiterNormal = Transform.CreateRotation(XYZ.BasisZ, mima).OfVector(vlc0).CrossProduct(XYZ.BasisZ);
                    VJoinDataFromWall1Perspective.MiterNormal = VJoinData.MiterNormal;

                    // For wall0's perspective, the opposite-face planes pass through wall1's layer
                    // start offset half its width each way, with normals perpendicular to wall1's
                    // layer and turned toward wall0. The miter plane passes through the
                    // intersection of wall1's layer with wall0's profile curve and is left unset
                    // when there is none.
                    if (wall1Profile != null) {
                        XYZ vlc1m = wall1Profile.LayerCurve.GetVectorOfCurve().CrossProduct(XYZ.BasisZ);
                        if (!VectorUtils.IsVectorPointingToSide(vlc1m, vlc0, 0)) {
                            vlc1m = vlc1m.Negate();
                        }

                        XYZ wall1OuterPointCeilingC = wall1Profile.LayerCurve.GetEndPoint(0) + vlc1m * wall1Profile.Width / 2;
                        XYZ wall1InnerPointCeilingC = wall1Profile.LayerCurve.GetEndPoint(0) + vlc1m.Negate() * wall1Profile.Width / 2;

                        var wall1OuterPointCeiling = wall1OuterPointCeilingC;
                        var wall1InnerPointCeiling = wall1InnerPointCeilingC;

                        VJoinData.OppositeJoinClosestOuterPlane = Plane.CreateByNormalAndOrigin(vlc1m, wall1OuterPointCeiling);
                        VJoinData.OppositeJoinFartherOuterPlane = Plane.CreateByNormalAndOrigin(vlc1m, wall1InnerPointCeiling);

                        XYZ firstPlaneOrigin = wall1Profile.GetIntersection(wall0Profile.ProfileCurve);
                        if (firstPlaneOrigin != null) {
                            VJoinData.MiterPlane = Plane.CreateByNormalAndOrigin(VJoinData.MiterNormal, firstPlaneOrigin);
                            VJoinDataFromWall1Perspective.MiterPlane = VJoinData.MiterPlane;
                        }

                        // The mirror for wall1's perspective, using wall0's current layer width
                        // and normals turned toward wall1.
                        XYZ vlc0m = lc0.GetVectorOfCurve().CrossProduct(XYZ.BasisZ);
                        if (!VectorUtils.IsVectorPointingToSide(vlc0m, vlc1, 0)) {
                            vlc0m = vlc0m.Negate();
                        }
                        double halfThickness0X = wall0Profile.GetCurrentLayerWidth();

                        XYZ outer0PlaneOriginC = wall0Profile.ProfileCurve.GetEndPoint(0) + vlc0m * halfThickness0X / 2;
                        XYZ inner0PlaneOriginC = wall0Profile.ProfileCurve.GetEndPoint(0) + vlc0m.Negate() * halfThickness0X / 2;

                        var outer0PlaneOrigin = outer0PlaneOriginC;
                        var inner0PlaneOrigin = inner0PlaneOriginC;

                        VJoinDataFromWall1Perspective.OppositeJoinClosestOuterPlane = Plane.CreateByNormalAndOrigin(vlc0m, outer0PlaneOrigin);
                        VJoinDataFromWall1Perspective.OppositeJoinFartherOuterPlane = Plane.CreateByNormalAndOrigin(vlc0m, inner0PlaneOrigin);
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Works only when either curve is an arc. Each curve is offset by half its width, and the
        /// intersection of the offsets is projected onto wall0's profile plane and written to both
        /// ref outputs. For two straight curves it returns false and leaves them untouched. The
        /// originals are cloned so that retries start from the unshifted curves and centre.
        /// </summary>
        private bool RecalculateVCoreToCoreCenter(HostObjectProfileInLayer wall0Profile, ref XYZ realCoreToCore,
            IConnectingLayerInfo wall1Profile, Curve lc0Core, ref XYZ coreToCoreCenter, double core0Width) {
            bool recalculated = false;
            double core1Width = wall1Profile.Width;
            Curve lc1Core = wall1Profile.LayerCurve;

            Curve lc1CoreOrg = lc1Core.Clone();
            Curve lc0CoreOrg = lc0Core.Clone();

            XYZ coreToCoreCenterOrg = new XYZ(coreToCoreCenter.X, coreToCoreCenter.Y, coreToCoreCenter.Z);

            if (lc0Core is Arc || lc1Core is Arc) { // this method is called, only if is not 90 built up core, but only one of joined elements must be arc
                XYZ lc0s = CurveUtils.GetEndPoint(lc0Core, 0);
                XYZ lc0e = CurveUtils.GetEndPoint(lc0Core, 1);
                XYZ lc1s = CurveUtils.GetEndPoint(lc1Core, 0);
                XYZ lc1e = CurveUtils.GetEndPoint(lc1Core, 1);

                lc1Core = Lc1CoreMethod(coreToCoreCenter, lc1Core, core1Width, lc1CoreOrg);

                lc0Core = Lc0CoreMethod(lc0Core, coreToCoreCenter, core0Width, lc0CoreOrg);

                coreToCoreCenter = IntersectionUtils.GetCurvesIntersectionPoint(lc0Core, lc1Core);

                // If the new intersection is missing or projects onto an end of the original
                // curves, that offset side is treated as a miss. The curve is then rebuilt from
                // its original with the side forced to flip, starting again from the original
                // centre.
                XYZ testIp = ProjectionUtils.GetPointProjected(lc0Core, coreToCoreCenter);
                bool flip_0 = testIp is null || testIp.IsAlmostEqualTo(lc0s) || testIp.IsAlmostEqualTo(lc0e);
                bool flip_1 = testIp is null ||
                    testIp.IsAlmostEqualTo(lc1s) || testIp.IsAlmostEqualTo(lc1e);

                if (flip_1) {
                    lc1Core = lc1CoreOrg.Clone();
                    coreToCoreCenter = coreToCoreCenterOrg;
                    lc1Core = Lc1CoreMethod(coreToCoreCenter, lc1Core, core1Width, lc1CoreOrg, flip_1);
                }

                if (flip_0) {
                    lc0Core = lc0CoreOrg.Clone();
                    coreToCoreCenter = coreToCoreCenterOrg;
                    lc0Core = Lc0CoreMethod(lc0Core, coreToCoreCenter, core0Width, lc0CoreOrg, flip_0);
                }

                // For a V on wall0 in an L join whose wall1 is not V, wall0 is rebuilt with the
                // side opposite to the flip_0 choice. Wall1's offset curve is made unbound so the
                // intersection can lie beyond its ends.
                if (WallJoinTypeUtils.IsVJoin(Wall0JoinType) && WallJoinTypeUtils.IsLJoin(WallJoinType) && !WallJoinTypeUtils.IsVJoin(Wall1JoinType)) {
                    lc0Core = lc0CoreOrg.Clone();
                    coreToCoreCenter = coreToCoreCenterOrg;

                    // only for v joined walls, that are not partially mitered V and L
                    // reason behind this is, because old test created error in the location of mitered level
                    // and also only this needed setting solved all real cases.
                    lc0Core = Lc0CoreMethod(lc0Core, coreToCoreCenter, core0Width, lc0CoreOrg, !flip_0);

                    lc1Core = CurveUtils.MakeUnbound(lc1Core.Clone());
                }

                // final recalculation of newly distanced lines
                coreToCoreCenter = IntersectionUtils.GetCurvesIntersectionPoint(lc0Core, lc1Core);

                coreToCoreCenter = wall0Profile.ProfilePlane.PointProjectionOnPlane(coreToCoreCenter);
                realCoreToCore = coreToCoreCenter;

                recalculated = true;
            }
            return recalculated;
        }

        //extracted to make the code a bit more readable
        private Curve Lc0CoreMethod(Curve lc0Core, XYZ coreToCoreCenter, double core0Width, Curve lc0CoreOrg,
            bool flipped = false) {
            // Offsets wall0's layer curve by half its width. Arcs move to the side picked by
            // comparing the arc normal at the centre with wall0's reversed host normal, while
            // straight curves move along wall0's reversed orientation. If the centre's projection
            // onto the offset is null or an original end point, or flipped is set, the original is
            // offset to the other side instead.
            XYZ lc0s = CurveUtils.GetEndPoint(lc0Core, 0);
            XYZ lc0e = CurveUtils.GetEndPoint(lc0Core, 1);

            if (lc0Core is Arc) {
                XYZ normal = CurveUtils.GetArcNormalAtPoint(lc0Core as Arc, coreToCoreCenter);
                if (normal.IsVectorPointingToSide(Wall0.GetHostObjectNormal().Negate())) {
                    lc0Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc0Core as Arc, core0Width / 2);
                } else {
                    lc0Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc0Core as Arc, core0Width / 2, false);
                }

                XYZ testIp = ProjectionUtils.GetPointProjected(lc0Core, coreToCoreCenter);

                if (testIp is null || testIp.IsAlmostEqualTo(lc0s) || testIp.IsAlmostEqualTo(lc0e) || flipped) {
                    normal = normal.Negate();
                    lc0Core = lc0CoreOrg.Clone();
                    if (normal.IsVectorPointingToSide(Wall0.GetHostObjectNormal().Negate())) {
                        lc0Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc0Core as Arc, core0Width / 2, true);
                    } else {
                        lc0Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc0Core as Arc, core0Width / 2, false);
                    }
                }
            } else {
                XYZ mover = Wall0.Orientation.Negate();
                lc0Core = lc0Core.CreateTransformed(Transform.CreateTranslation(mover * core0Width / 2));

                XYZ testIp = ProjectionUtils.GetPointProjected(lc0Core, coreToCoreCenter);

                if (testIp is null || testIp.IsAlmostEqualTo(lc0s) || testIp.IsAlmostEqualTo(lc0e) || flipped) {
                    mover = mover.Negate();
                    lc0Core = lc0CoreOrg.Clone();
                    lc0Core = lc0Core.CreateTransformed(Transform.CreateTranslation(mover * core0Width / 2));
                }
            }
            return lc0Core;
        }

        //extracted to make the code a bit more readable
        private Curve Lc1CoreMethod(XYZ coreToCoreCenter, Curve lc1Core, double core1WidthX, Curve lc1CoreOrg,
            bool flipped = false) {
            // Same procedure as Lc0CoreMethod, applied to wall1 with wall1's host normal and
            // orientation.
            XYZ lc1s = CurveUtils.GetEndPoint(lc1Core, 0);
            XYZ lc1e = CurveUtils.GetEndPoint(lc1Core, 1);
            if (lc1Core is Arc) {
                XYZ normal = CurveUtils.GetArcNormalAtPoint(lc1Core as Arc, coreToCoreCenter);

                if (normal.IsVectorPointingToSide(Wall1.GetHostObjectNormal().Negate())) {
                    lc1Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc1Core as Arc, core1WidthX / 2);
                } else {
                    lc1Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc1Core as Arc, core1WidthX / 2, false);
                }

                XYZ testIp = ProjectionUtils.GetPointProjected(lc1Core, coreToCoreCenter);

                if (testIp is null || testIp.IsAlmostEqualTo(lc1s) || testIp.IsAlmostEqualTo(lc1e) || flipped) {
                    normal = normal.Negate();
                    lc1Core = lc1CoreOrg.Clone();
                    if (normal.IsVectorPointingToSide(Wall1.GetHostObjectNormal().Negate())) {
                        lc1Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc1Core as Arc, core1WidthX / 2, true);
                    } else {
                        lc1Core = CurveUtils.GetArcOffsetedToPlusRadiusSide(lc1Core as Arc, core1WidthX / 2, false);
                    }
                }
            } else {
                XYZ mover = Wall1.Orientation.Negate();
                lc1Core = lc1Core.CreateTransformed(Transform.CreateTranslation(mover * core1WidthX / 2));
                XYZ testIp = ProjectionUtils.GetPointProjected(lc1Core, coreToCoreCenter);

                if (testIp is null || testIp.IsAlmostEqualTo(lc1s) || testIp.IsAlmostEqualTo(lc1e) || flipped) {
                    mover = mover.Negate();
                    lc1Core = lc1CoreOrg.Clone();
                    lc1Core = lc1Core.CreateTransformed(Transform.CreateTranslation(mover * core1WidthX / 2));
                }
            }

            return lc1Core;
        }

        /// <summary>
        /// Delegates to the profile plane's offset with the last flag true. Callers in this class
        /// always pass pushOnPlane false.
        /// </summary>
        private Autodesk.Revit.DB.XYZ OffsetPointOnLayerSurface(
            HostObjectProfileInLayer wall0Profile, XYZ coreToCoreCenter, XYZ vecOnLc0ToJoin, double pushDistance, bool pushOnPlane) => wall0Profile
            .ProfilePlane.OffsetPointOnLayerSurface(coreToCoreCenter, vecOnLc0ToJoin, pushDistance, pushOnPlane, true);

        /// <summary>
        /// Direction at wall0's joined end pointing out of the wall. For an arc it is the end
        /// tangent, negated at the start. For a line it is the 2D vector from the far end to the
        /// joined end.
        /// </summary>
        private XYZ GetVectorToJoin(Curve lc0Core) {
            XYZ vecOnLc0ToJoin = XYZ.Zero;
            if (lc0Core is Arc) {
                if (Wall0End == 0) {
                    vecOnLc0ToJoin = CurveUtils.GetArcTangetVectorAtEnd(lc0Core as Arc, 0).Negate();
                } else {
                    vecOnLc0ToJoin = CurveUtils.GetArcTangetVectorAtEnd(lc0Core as Arc, 1);
                }
            } else {
                vecOnLc0ToJoin = VectorUtils.Get2DVector(
                    CurveUtils.GetEndPoint(lc0Core, (Wall0End + 1) % 2), CurveUtils.GetEndPoint(lc0Core, Wall0End));
            }

            return vecOnLc0ToJoin;
        }

        /// <summary>
        /// To get DOUBLE the angle of wall direction and exterior/external sides of walls
        /// </summary>
        private double GetAngleBetweenWallsExteriorSides2(Wall wall0, Wall wall1) {
            // Directions are the location directions, or the tangents at the joined ends for arcs,
            // each reversed for flipped walls. Because angle2 = PI − angle1, result is PI + angle1
            // and realResult is PI − angle1. rs picks realResult when the cross product's pointing
            // along +Z agrees with whether wall0's join vector matches its direction. Example:
            // perpendicular walls give 3PI/2 or PI/2. Null walls or exceptions give 0.
            try {
                if (wall0 != null && wall1 != null) {
                    Curve lc0 = LocationUtils.GetLocationCurveCurve(wall0);
                    Curve lc1 = LocationUtils.GetLocationCurveCurve(wall1);

                    XYZ vlc0 = VectorUtils.GetVectorOfCurve(lc0);
                    XYZ vlc1 = VectorUtils.GetVectorOfCurve(lc1);
                    if (wall0.Flipped) {
                        vlc0 = vlc0.Negate();
                    }

                    if (wall1.Flipped) {
                        vlc1 = vlc1.Negate();
                    }

                    if (lc0 is Arc) {
                        vlc0 = CurveUtils.GetArcTangetVectorAtEnd(lc0 as Arc, this.Wall0End);
                        if (wall0.Flipped) {
                            vlc0 = vlc0.Negate();
                        }
                    }

                    if (lc1 is Arc) {
                        vlc1 = CurveUtils.GetArcTangetVectorAtEnd(lc1 as Arc, Wall1End);
                        if (wall1.Flipped) {
                            vlc1 = vlc1.Negate();
                        }
                    }

                    bool scenario = GetVectorToJoin(lc0).IsAlmostEqualTo(vlc0);
                    bool rs = vlc0.CrossProduct(vlc1).Normalize().IsAlmostEqualTo(XYZ.BasisZ) == scenario;

                    double angle1 = vlc0.AngleTo(vlc1);
                    double angle2 = vlc1.Negate().AngleTo(vlc0);

                    double result = (angle1 * 2) + angle2;
                    double realResult = 2 * System.Math.PI - result;

                    if (rs) {
                        return realResult;
                    } else {
                        return result;
                    }
                }
            } catch {
            }
            return 0;
        }

        /// <summary>
        /// The wall angle direction
        /// </summary>
        private double GetAngleBetweenWalls(Wall wall0) {
            // Angle in [0, PI] of wall0's location line to the X axis, or 0 for null or on
            // failure.
            try {
                if (wall0 != null) {
                    return LocationUtils.GetVectorOfElementLocationLine(wall0).AngleTo(XYZ.BasisX);
                }
            } catch {
            }
            return 0;
        }

        public static bool Is90DegreeConnection(WallJoinInfo joinInfo, bool checkT = false) {
            // Standard connections are tested for perpendicular location directions. With checkT,
            // butt and separate-butted connections are tested as well. Every other connection
            // type, and any exception, returns true.
            try {
                if (joinInfo.ConnectionType == LanmeNo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.Standard) {
                    return LocationUtils.GetVectorOfElementLocationCurve(joinInfo.Wall0).IsVectorsPerpendicular(
                        LocationUtils.GetVectorOfElementLocationCurve(joinInfo.Wall1));
                } else {
                    if (checkT) {
                        if (joinInfo.ConnectionType == LanmeNo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.ButtConnection || joinInfo.ConnectionType == LanmeNo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.SeparateButted) {
                            return LocationUtils.GetVectorOfElementLocationCurve(joinInfo.Wall0).IsVectorsPerpendicular(
                        LocationUtils.GetVectorOfElementLocationCurve(joinInfo.Wall1));
                        }
                    }
                }
            } catch {
            }
            return true;
        }

        public static bool IsZeroOr180DegreeConnection(WallJoinInfo joinInfo) => IsZeroOr180DegreeConnection(
            joinInfo.Wall0, joinInfo.Wall1, joinInfo.Wall0End, joinInfo.Wall1End);

        internal static bool IsZeroOr180DegreeConnection(Wall wall, Wall neighboorWall, int wallEnd, int neighbourWallEnd) {
            // Arcs use the tangent at the given end and lines their whole direction. Returns true
            // when the smaller angle is 0 or PI, and false on exception.
            try {
                Curve lc0 = LocationUtils.GetLocationCurveCurve(wall);
                Curve lc1 = LocationUtils.GetLocationCurveCurve(neighboorWall);

                XYZ vecOnLc0ToJoin = null;
                if (lc0 is Arc) {
                    vecOnLc0ToJoin = CurveUtils.GetArcTangetVectorAtEnd(lc0 as Arc, wallEnd);
                } else {
                    vecOnLc0ToJoin = VectorUtils.GetVectorOfCurve(lc0);
                }

                XYZ vecOnLcToJoin = null;
                if (lc1 is Arc) {
                    vecOnLcToJoin = CurveUtils.GetArcTangetVectorAtEnd(lc1 as Arc, neighbourWallEnd);
                } else {
                    vecOnLcToJoin = VectorUtils.GetVectorOfCurve(lc1);
                }

                double angle = vecOnLc0ToJoin.GetMinAngle(vecOnLcToJoin);
                if (DoubleUtilities.IsDoublesEqual(angle, System.Math.PI) ||
                    DoubleUtilities.IsDoublesEqual(angle, 0)) {
                    return true;
                }
            } catch {
            }
            return false;
        }

        public bool IsVJoinAndIsMittered() {
            // Only Standard V joins can count as mitered. They do when the smaller angle between
            // the location directions is under 21°, about 0.37 rad, or when the wall0 location
            // curve's join type at this end is Miter.
            if (WallJoinTypeUtils.IsVJoin(Wall0JoinType) &&
               ConnectionType == WallConnectionType.Standard) {
                var angle = AngleUtils.GetMinAngle(LocationUtils.GetVectorOfElementLocationCurve(Wall0),
                    LocationUtils.GetVectorOfElementLocationCurve(Wall1));
                if (angle < 21.0 / (180 / System.Math.PI)) {
                    return true;
                }

                if (LocationUtils.GetLocationCurve(Wall0).get_JoinType(Wall0End) == Autodesk.Revit.DB.JoinType.Miter) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for V joins of wall0 that fail the miter test above.
        /// </summary>
        public bool IsVJoinAndNonMittered() => WallJoinTypeUtils.IsVJoin(Wall0JoinType) && !IsVJoinAndIsMittered();

        public VJoinData GetVJoinData() {
            // Returns a new VJoinData tagged Miter or NonMiter for V join types of wall0, and null
            // for every other join type.
            if (WallJoinTypeUtils.IsVJoin(Wall0JoinType)) {
                if (IsVJoinAndIsMittered()) {
                    return new VJoinData(FrameJoinMiterType.Miter);
                } else {
                    return new VJoinData(FrameJoinMiterType.NonMiter);
                }
            }

            // other joins does not support this view
            return null;
        }
    }
}
