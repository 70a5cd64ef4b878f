/*
 * Holds one wall-to-wall join seen from wall0's end and normalises the per-wall join types on
 * construction. L joins are marked internal or external and may become V for arcs or mitered
 * joints. In T joins an F wall becomes FTI, and split F and plain F joins get start/end variants
 * from each wall's framing direction. Several branches return early, so later steps run only for
 * the cases that reach them. The geometry part of the class reads these types and writes the
 * public angle, lengthening and V-join fields.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils {
    public partial class WallJoinInfo {
        /// <summary>
        /// Set by the core-to-core calculation when the analytical line is to be lengthened instead
        /// of moving the point, and 0 until then.
        /// </summary>
        public double LengthenAnalyticalLines;
        /// <summary>
        /// Written by GetAngleBetweenWalls and by several core-to-core branches, so its value
        /// depends on the last call that ran.
        /// </summary>
        public double AngleBetweenWalls { get; set; }
        public WallConnectionType ConnectionType;
        public WallJoinType WallJoinType;
        public WallJoinType Wall0JoinType;
        public WallJoinType Wall1JoinType;
        public readonly Wall Wall0;
        public readonly Wall Wall1;
        /// <summary>
        /// Ends are 0 or 1, and (end + 1) % 2 is used for the opposite end.
        /// </summary>
        public readonly int Wall0End;
        public readonly int Wall1End;
        /// <summary>
        /// Filled by FillMiterPlaneNormal. The second record holds the same joint as seen from
        /// wall1.
        /// </summary>
        public VJoinsData VJoinData = new VJoinsData();
        public VJoinsData VJoinDataFromWall1Perspective = new VJoinsData();

        /// <summary>
        /// Leaves both walls null, both ends 0 and the join types at their default values.
        /// </summary>
        public WallJoinInfo() {
        }

        public WallJoinInfo(Wall wall0, Wall wall1, WallConnectionType wct, WallJoinType wallJoinType, WallJoinType wall0Jt, WallJoinType wall1Jt, int wall0End, int wall1End) {
            VJoinData = new VJoinsData();
            VJoinDataFromWall1Perspective = new VJoinsData();

            Wall0 = wall0;
            Wall1 = wall1;
            Wall0End = wall0End;
            Wall1End = wall1End;
            ConnectionType = wct;
            WallJoinType = wallJoinType;
            Wall0JoinType = wall0Jt;
            Wall1JoinType = wall1Jt;
            // SetFExternalInternal runs after SetLExternalInternal, so it sees the LI mark when
            // choosing FLI or FLE.
            if (wallJoinType == WallJoinType.L) {
                SetLExternalInternal(wall0, wall1, wall0Jt, wall1Jt, wall0End, wall1End);

                SetFExternalInternal();

                // L is using diferrent miter normal approach, which is missing when calling IsMittered
                if (LocationUtils.GetLocationCurveCurve(this.Wall0) is Arc) {
                    // An arc wall0 in an L join becomes V, except in end-to-end joins whose end
                    // tangents are perpendicular.
                    if (wct == WallConnectionType.EndToEnd) {
                        var lc1 = LocationUtils.GetLocationCurveCurve(Wall1);
                        XYZ lc1Vector = null;
                        if (lc1 is Arc arc1) {
                            lc1Vector = CurveUtils.GetArcTangetVectorAtEnd(arc1, Wall1End);
                        } else {
                            lc1Vector = lc1.GetVectorOfCurve();
                        }
                        var vectorW0P = CurveUtils.GetArcTangetVectorAtEnd(LocationUtils.GetLocationCurveCurve(Wall0) as Arc, Wall0End);
                        if (!vectorW0P.IsVectorsPerpendicular(lc1Vector)) {
                            Wall0JoinType = ConvertLToV(Wall0JoinType);
                        }
                    } else {
                        Wall0JoinType = ConvertLToV(Wall0JoinType);
                    }
                }

                // The same rule for an arc wall1, turning Wall1JoinType into its V form.
                if (LocationUtils.GetLocationCurveCurve(this.Wall1) is Arc) {
                    if (wct == WallConnectionType.EndToEnd) {
                        var lc0 = LocationUtils.GetLocationCurveCurve(Wall0);
                        XYZ lc0Vector = null;
                        if (lc0 is Arc arc0) {
                            lc0Vector = CurveUtils.GetArcTangetVectorAtEnd(arc0, Wall0End);
                        } else {
                            lc0Vector = lc0.GetVectorOfCurve();
                        }
                        var vectorW0P = CurveUtils.GetArcTangetVectorAtEnd(LocationUtils.GetLocationCurveCurve(Wall1) as Arc, Wall1End);
                        if (!vectorW0P.IsVectorsPerpendicular(lc0Vector)) {
                            Wall1JoinType = ConvertLToV(Wall1JoinType);
                        }
                    } else {
                        Wall1JoinType = ConvertLToV(Wall1JoinType);
                    }
                }

                // A Standard L whose join at wall0's end is mitered converts both walls to V and
                // returns.
                if (wct == WallConnectionType.Standard && LocationUtils.GetLocationCurve(wall0).get_JoinType(wall0End) == Autodesk.Revit.DB.JoinType.Miter) {
                    SetV();
                    return;
                }
            } else if (wallJoinType == WallJoinType.T) {
                // Only the first F wall found is marked FTI. If wall0 is F, wall1's type is left
                // as given.
                if (wall0Jt == WallJoinType.F) {
                    Wall0JoinType = WallJoinType.FTI;
                    return;
                }
                if (wall1Jt == WallJoinType.F) {
                    Wall1JoinType = WallJoinType.FTI;
                    return;
                }
            } else if (wallJoinType == WallJoinType.FSplitted) {
                // Each wall ends up FS or FE. If its framing start-to-end direction equals its
                // location direction, end 0 gives FS and end 1 gives FE; otherwise the reverse.
                // Example: a wall framed against its location line and joined at end 0 becomes FE.
                Wall0JoinType = wall0End == 0 ? WallJoinType.FSS : WallJoinType.FSE;
                Wall1JoinType = wall1End == 0 ? WallJoinType.FSS : WallJoinType.FSE;

                if (VectorUtils.IsVectorsEqual(wall0.GetHostObjectStartToEndDirectionFraming(),
                    LocationUtils.GetVectorOfElementLocationCurve(wall0))) {
                    if (wall0End == 0) {
                        Wall0JoinType = WallJoinType.FS;
                    } else {
                        Wall0JoinType = WallJoinType.FE;
                    }
                } else {
                    if (wall0End == 0) {
                        Wall0JoinType = WallJoinType.FE;
                    } else {
                        Wall0JoinType = WallJoinType.FS;
                    }
                }
                if (VectorUtils.IsVectorsEqual(wall1.GetHostObjectStartToEndDirectionFraming(),
                    LocationUtils.GetVectorOfElementLocationCurve(wall1))) {
                    if (wall1End == 0) {
                        Wall1JoinType = WallJoinType.FS;
                        return;
                    } else {
                        Wall1JoinType = WallJoinType.FE;
                        return;
                    }
                } else {
                    if (wall1End == 0) {
                        Wall1JoinType = WallJoinType.FE;
                        return;
                    } else {
                        Wall1JoinType = WallJoinType.FS;
                        return;
                    }
                }
            } else if (wallJoinType == WallJoinType.F &&
                Wall0JoinType == WallJoinType.F && Wall1JoinType == WallJoinType.F) {
                // Both walls plain F: the same rule applies. A matching direction gives FTS at end
                // 0 and F at end 1, and the reverse otherwise.
                Wall0JoinType = wall0End == 0 ? WallJoinType.FSS : WallJoinType.FST;
                Wall1JoinType = wall1End == 0 ? WallJoinType.FSS : WallJoinType.FST;

                if (VectorUtils.IsVectorsEqual(wall0.GetHostObjectStartToEndDirectionFraming(),
                    LocationUtils.GetVectorOfElementLocationCurve(wall0))) {
                    if (wall0End == 0) {
                        Wall0JoinType = WallJoinType.FTS;
                    } else {
                        Wall0JoinType = WallJoinType.F;
                    }
                } else {
                    if (wall0End == 0) {
                        Wall0JoinType = WallJoinType.F;
                    } else {
                        Wall0JoinType = WallJoinType.FTS;
                    }
                }
                if (VectorUtils.IsVectorsEqual(wall1.GetHostObjectStartToEndDirectionFraming(),
                    LocationUtils.GetVectorOfElementLocationCurve(wall1))) {
                    if (wall1End == 0) {
                        Wall1JoinType = WallJoinType.FTS;
                        return;
                    } else {
                        Wall1JoinType = WallJoinType.F;
                        return;
                    }
                } else {
                    if (wall1End == 0) {
                        Wall1JoinType = WallJoinType.F;
                        return;
                    } else {
                        Wall1JoinType = WallJoinType.FTS;
                        return;
                    }
                }
            }
        }

        private void SetFExternalInternal() {
            // setting Internal or external from L join
            // because in F join, call do not recognize newly mitered L as valid to build from
            // a little bit problematic process, as here can advance only 2 wall joins..
            if (WallJoinTypeUtils.IsLJoin(this.Wall0JoinType)) {
                // The non-L wall becomes FLI when the L wall is internal and FLE otherwise. Only
                // the first L wall found decides.
                if (this.Wall0JoinType == WallJoinType.LI) {
                    this.Wall1JoinType = WallJoinType.FLI;
                } else {
                    this.Wall1JoinType = WallJoinType.FLE;
                }
            } else if (WallJoinTypeUtils.IsLJoin(this.Wall1JoinType)) {
                if (this.Wall1JoinType == WallJoinType.LI) {
                    this.Wall0JoinType = WallJoinType.FLI;
                } else {
                    this.Wall0JoinType = WallJoinType.FLE;
                }
            }
        }

        private void SetLExternalInternal(Wall wall0, Wall wall1, WallJoinType wall0Jt, WallJoinType wall1Jt, int wall0End, int wall1End) {
            // An L wall becomes LI when the vector from the other wall's joined end into that wall
            // lies less than PI counterclockwise from the L wall's normal crossed with Z.
            // Otherwise it keeps L. Only the first L wall is checked.
            if (wall0Jt == WallJoinType.L) {
                XYZ normal0 = wall0.GetWallNormal().CrossProduct(XYZ.BasisZ);

                Curve lc1 = LocationUtils.GetLocationCurveCurve(wall1);
                XYZ vectorW1P = VectorUtils.GetVector(
                    CurveUtils.GetEndPoint(lc1, wall1End), CurveUtils.GetEndPoint(lc1, (wall1End + 1) % 2));
                if (normal0.AngleOnPlaneTo(vectorW1P, XYZ.BasisZ) < Math.PI) {
                    Wall0JoinType = WallJoinType.LI;
                }
            } else if (wall1Jt == WallJoinType.L) {
                XYZ normal1 = wall1.GetWallNormal().CrossProduct(XYZ.BasisZ);

                Curve lc0 = LocationUtils.GetLocationCurveCurve(wall0);
                XYZ vectorW0P = VectorUtils.GetVector(
                    CurveUtils.GetEndPoint(lc0, wall0End), CurveUtils.GetEndPoint(lc0, (wall0End + 1) % 2));
                if (normal1.AngleOnPlaneTo(vectorW0P, XYZ.BasisZ) < Math.PI) {
                    Wall1JoinType = WallJoinType.LI;
                }
            }
        }

        /// <summary>
        /// Converts both walls' join types to their V forms.
        /// </summary>
        internal void SetV() {
            Wall0JoinType = ConvertLToV(Wall0JoinType);
            Wall1JoinType = ConvertLToV(Wall1JoinType);
        }

        /// <summary>
        /// Any type outside the mapped pairs, such as FTI, also becomes V.
        /// </summary>
        private WallJoinType ConvertLToV(WallJoinType joinType) => joinType switch {
            WallJoinType.L or WallJoinType.V => WallJoinType.V,
            WallJoinType.LI or WallJoinType.VI => WallJoinType.VI,
            WallJoinType.FLI or WallJoinType.VFI => WallJoinType.VFI,
            WallJoinType.FLE or WallJoinType.VFE => WallJoinType.VFE,
            _ => WallJoinType.V,
        };

        /// <summary>
        /// Result of GetDistanceToConnectingWallExterior. Each field stays 0 when its step does not
        /// run.
        /// </summary>
        public class TouchingWallsConnectionInfo {
            public double InternalCornerConnectedWallTouchingWallsWidth;
            public double ExternalCornerConnectedWallTouchingWallsWidth;
            public double DistanceToConnectingWallExterior;
            public double ConnectingLayerWidth;
        }
    }
}
