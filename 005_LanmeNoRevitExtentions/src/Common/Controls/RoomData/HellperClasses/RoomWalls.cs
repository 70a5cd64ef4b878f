/*
 * Works over DataTable rows that describe room boundary segments, and uses Revit's model to decide
 * whether an element lies on a segment, to measure family instances and walls, to clip a curtain
 * wall's extent to its host wall and room, and to record segments. AddRoomsWallsRowEmptyElement
 * writes the rooms-walls rows: boundary endpoints in the LineStart/LineEnd X/Y/Z columns, RoomId,
 * and a running zaltezaId. IsNotHostedInWall, GetWidthAndHeightInWallForCurtain and Check4Gap read
 * those columns back. Size lookups go through the GetWidthAndHeight overloads, which fall back
 * from instance to type parameters and then to lookups by parameter name. Geometry stays in Revit
 * internal units, except the rounded copies written to the display table.
 */
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {

        /// <summary>
        /// Returns true only when the host is a wall with a straight location line, a room probe
        /// near the boundary segment in dr matches dr's RoomId, and the element in drNotHosted lies
        /// within half its own width (or half its length, for a wall) of that segment. Every other
        /// path returns false.
        /// </summary>
        private static bool IsNotHostedInWall(IEnumerable<Document> documents, DataRow drNotHosted, DataRow dr)
        {
            Element FamilyInstanceHostElement = null;
            // A DBNull host means the row has no separate host, so the element itself is tested as
            // the host.
            if (drNotHosted["FamilyInstanceHostElement"] is DBNull)
            {
                FamilyInstanceHostElement = drNotHosted["FamilyInstanceElement"] as Element;
            }
            else
            {
                FamilyInstanceHostElement = drNotHosted["FamilyInstanceHostElement"] as Element;
            }

            if (FamilyInstanceHostElement is Wall)
            {
                Wall oWall = FamilyInstanceHostElement as Wall;

                Wall BoundaryWall = dr["WallElement"] as Wall;
                if (oWall.Location != null)
                    if (oWall.Location is LocationCurve)
                    {
                        LocationCurve LocationCurveWall = oWall.Location as LocationCurve;
                        if (LocationCurveWall.Curve != null)
                            if (LocationCurveWall.Curve is Line)
                            {
                                Line LineWall = LocationCurveWall.Curve as Line;
                                // The boundary segment is rebuilt from the row's text values with
                                // double.Parse, so these columns must hold numbers that parse
                                // back.
                                XYZ LineStartPoint = new XYZ(double.Parse(dr["LineStartX"].ToString()), double.Parse(dr["LineStartY"].ToString()), double.Parse(dr["LineStartZ"].ToString()));
                                XYZ LineStartEnd = new XYZ(double.Parse(dr["LineEndX"].ToString()), double.Parse(dr["LineEndY"].ToString()), double.Parse(dr["LineEndZ"].ToString()));

                                XYZ EmptyPoint = new XYZ(double.Parse(drNotHosted["X"].ToString()), double.Parse(drNotHosted["Y"].ToString()), double.Parse(drNotHosted["Z"].ToString()));
                                double Expension = 1;
                                // The probe point is the segment midpoint pushed one wall width
                                // along the wall's orientation. Example: segment (0,0,0)-(10,0,0),
                                // orientation (0,1,0), width 0.5 gives probe (5,0.5,0).
                                XYZ CurveMidPoint = ((LineStartEnd + LineStartPoint) / 2) + (oWall.Orientation.Normalize() * Expension * oWall.Width);

                                //check if the boundary curve room id is it or it is inside 
                                Autodesk.Revit.DB.Architecture.Room oRoom = null;
                                Document dFound = null;
                                // The documents are tried in order and the first one with a room
                                // at the probe wins. If none has a room, dFound ends as the last
                                // document.
                                foreach (Document d in documents)
                                {
                                    oRoom = d.GetRoomAtPoint(CurveMidPoint);
                                    dFound = d;
                                    if (oRoom != null)
                                        break;
                                }
                                if (oRoom != null)
                                {
                                    // A room is found on the first side, but it is not the row's
                                    // room, so the opposite side (-1) is probed. When the rooms
                                    // match, Expension stays 1.
                                    if (oRoom.Id.IntOrLong() != int.Parse(dr["RoomId"].ToString()))
                                    {
                                        Expension = -1;
                                        CurveMidPoint = ((LineStartEnd + LineStartPoint) / 2) + (oWall.Orientation.Normalize() * Expension * oWall.Width);
                                        foreach (Document d in documents)
                                        {
                                            oRoom = d.GetRoomAtPoint(CurveMidPoint);
                                            dFound = d;
                                            if (oRoom != null)
                                                break;
                                        }
                                        if (oRoom != null)
                                        {
                                            // On the flipped side, a different room rejects the
                                            // element only if the element's own X/Y/Z point,
                                            // checked in dFound, is also outside the row's room. A
                                            // null room there makes the ?. comparison unequal, so
                                            // it counts as outside.
                                            if (oRoom.Id.IntOrLong() != int.Parse(dr["RoomId"].ToString()) && dFound.GetRoomAtPoint(EmptyPoint)?.Id.IntOrLong() != int.Parse(dr["RoomId"].ToString()))
                                            {
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            // No room on the flipped side either, so the element
                                            // is not treated as being on this segment.
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    // No room was found on the first side, so the same
                                    // flipped-side test runs with Expension = -1.
                                    Expension = -1;
                                    CurveMidPoint = ((LineStartEnd + LineStartPoint) / 2) + (oWall.Orientation.Normalize() * Expension * oWall.Width);
                                    foreach (Document d in documents)
                                    {
                                        oRoom = d.GetRoomAtPoint(CurveMidPoint);
                                        dFound = d;
                                        if (oRoom != null)
                                            break;
                                    }
                                    if (oRoom != null)
                                    {
                                        if (oRoom.Id.IntOrLong() != int.Parse(dr["RoomId"].ToString()) && dFound.GetRoomAtPoint(EmptyPoint)?.Id.IntOrLong() != int.Parse(dr["RoomId"].ToString()))
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }

                                XYZ CurveStartPointBound = new XYZ(LineWall.GetEndPoint(0).X + oWall.Orientation.Normalize().X * Expension * BoundaryWall.Width / 2, LineWall.GetEndPoint(0).Y + oWall.Orientation.Normalize().Y * Expension * BoundaryWall.Width / 2, double.Parse(dr["LineStartZ"].ToString()));
                                XYZ CurveEndPointBound = new XYZ(LineWall.GetEndPoint(1).X + oWall.Orientation.Normalize().X * Expension * BoundaryWall.Width / 2, LineWall.GetEndPoint(1).Y + oWall.Orientation.Normalize().Y * Expension * BoundaryWall.Width / 2, double.Parse(dr["LineStartZ"].ToString()));

                                // This bounded line along the boundary segment is the target for
                                // the projections below.
                                var oWallLine = LineUtils.NewLine(LineStartPoint, LineStartEnd);
                                var oBoundaryLine = LineUtils.NewLine(CurveStartPointBound, CurveEndPointBound);


                                // check if the proj point on wall location curve
                                XYZ PointLocation = null;
                                // The element measured here is always the FamilyInstanceElement
                                // column, not the host resolved above.
                                var oEmptyElement = drNotHosted["FamilyInstanceElement"] as Element;
                                if (oEmptyElement != null)
                                    if (oEmptyElement.Location != null)
                                    {
                                        if (oEmptyElement.Location is LocationPoint)
                                        {
                                            LocationPoint PointLocationPoint = oEmptyElement.Location as LocationPoint;
                                            // The Z is set to the segment's start height so that a
                                            // height difference does not add to the projected
                                            // distance.
                                            PointLocation = new XYZ(PointLocationPoint.Point.X, PointLocationPoint.Point.Y, double.Parse(dr["LineStartZ"].ToString()));
                                            // Project returns the closest point on the bounded
                                            // segment, or null if it cannot project.
                                            IntersectionResult proj = oWallLine.Project(PointLocation);
                                            if (proj != null)
                                            {
                                                if (proj.XYZPoint != null)
                                                {
                                                    double Width = 0;
                                                    double Height = 0;
                                                    if (oEmptyElement is FamilyInstance)
                                                    {
                                                        // Width falls back from instance to type to named
                                                        // parameters and stays 0 if none is found. With
                                                        // width 0, only a point lying exactly on the segment
                                                        // passes.
                                                        GetWidthAndHeight(oEmptyElement as FamilyInstance, ref Width, ref Height);

                                                        // Example: width 3 and the point 1.2 from the
                                                        // segment gives 1.2 <= 1.5, so the element counts as
                                                        // on the segment.
                                                        if (proj.XYZPoint.DistanceTo(PointLocation) <= Width / 2)
                                                        {
                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (oEmptyElement.Location is LocationCurve)
                                        {
                                            LocationCurve PointLocationCurve = oEmptyElement.Location as LocationCurve;
                                            if (PointLocationCurve.Curve is Line)
                                            {
                                                Line LinePoint = PointLocationCurve.Curve as Line;
                                                // Line-located elements must run parallel or
                                                // antiparallel to the segment within 0.001 rad. Any
                                                // other angle returns false.
                                                XYZ dir1 = (oWallLine.GetEndPoint(1) - oWallLine.GetEndPoint(0)).Normalize();
                                                XYZ dir2 = (LinePoint.GetEndPoint(1) - LinePoint.GetEndPoint(0)).Normalize();
                                                if (!(Math.Abs(dir1.AngleTo(dir2)) < 0.001 || Math.Abs(Math.PI - dir1.AngleTo(dir2)) < 0.001))
                                                {
                                                    return false;
                                                }
                                                // Normalized parameter 0.5 is the midpoint of the
                                                // element's line.
                                                XYZ PointLocation2 = LinePoint.Evaluate(0.5, true);
                                                PointLocation = new XYZ(PointLocation2.X, PointLocation2.Y, double.Parse(dr["LineStartZ"].ToString()));
                                                IntersectionResult proj = oWallLine.Project(PointLocation);
                                                if (proj != null)
                                                {
                                                    if (proj.XYZPoint != null)
                                                    {
                                                        double Width = 0;
                                                        // Only walls are measured here. Other line-based
                                                        // elements fall through to false.
                                                        if (oEmptyElement is Wall)
                                                        {
                                                            Width = LinePoint.Length;
                                                            // Example: a wall 8 long whose midpoint is 3 from
                                                            // the segment gives 3 <= 4, so it returns true.
                                                            if (proj.XYZPoint.DistanceTo(PointLocation) <= Width / 2)
                                                            {
                                                                return true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                            }
                    }
            }

            return false;
        }

        /// <summary>
        /// Fills Width and Height from the instance's built-in family width and height. A value
        /// under 0.001 is retried on the type, and a parameter that stays null falls back to a
        /// lookup by name. A ref value is left untouched when nothing usable is found.
        /// </summary>
        public static void GetWidthAndHeight(
            FamilyInstance oFamilyInstance,
            ref double Width,
            ref double Height)
        {
            Autodesk.Revit.DB.Parameter oParameterWidth = oFamilyInstance.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM);
            Autodesk.Revit.DB.Parameter oParameterHeight = oFamilyInstance.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM);
            // Only double-valued parameters are read, so a parameter stored as another type is
            // ignored.
            if (oParameterWidth != null && oParameterWidth.StorageType == StorageType.Double)
            {
                Width = oParameterWidth.AsDouble();
            }
            if (oParameterHeight != null && oParameterHeight.StorageType == StorageType.Double)
            {
                Height = oParameterHeight.AsDouble();
            }

            if (oFamilyInstance.Symbol != null)
            {
                // The type is consulted only when the instance gave a near-zero value. A nonzero
                // instance value keeps oParameterWidth non-null and skips the name lookup.
                if (Math.Abs(Width) < 0.001)
                {
                    oParameterWidth = oFamilyInstance.Symbol.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM);
                    if (oParameterWidth != null && oParameterWidth.StorageType == StorageType.Double)
                    {
                        Width = oParameterWidth.AsDouble();
                    }
                }
                if (Math.Abs(Height) < 0.001)
                {
                    oParameterHeight = oFamilyInstance.Symbol.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM);
                    if (oParameterHeight != null && oParameterHeight.StorageType == StorageType.Double)
                    {
                        Height = oParameterHeight.AsDouble();
                    }
                }
            }

            // oParameterWidth is null here only when the last built-in lookup tried, on the
            // instance or the type, found nothing. In that case the name lookup overwrites Width,
            // possibly with 0.
            if (oParameterWidth == null)
            {
                Width = GetWidthByName(oFamilyInstance);
            }
            if (oParameterHeight == null)
            {
                Height = GetHeightByName(oFamilyInstance);
            }
        }

        /// <summary>
        /// Returns the first double parameter named in the search list, checking the instance
        /// before its type, or 0 when none matches.
        /// </summary>
        private static double GetWidthByName(FamilyInstance oFamilyInstance)
        {
            // Splitting on ';' lets the search list hold several names. Here it holds one.
            string[] seachWords = "Width".Split(';');
            Autodesk.Revit.DB.Parameter oParameter = null;
            foreach (string s in seachWords)
            {
                oParameter = oFamilyInstance.GetParameter(s);
                if (oParameter != null && oParameter.StorageType == StorageType.Double)
                {
                    return oParameter.AsDouble();
                }
            }
            // The type is searched only after every name failed on the instance.
            foreach (string s in seachWords)
            {
                oParameter = oFamilyInstance.Symbol.GetParameter(s);
                if (oParameter != null && oParameter.StorageType == StorageType.Double)
                {
                    return oParameter.AsDouble();
                }
            }
            return 0;
        }
        /// <summary>
        /// Same search as GetWidthByName, for height.
        /// </summary>
        private static double GetHeightByName(FamilyInstance oFamilyInstance)
        {
            string[] seachWords = "Height".Split(';');
            Autodesk.Revit.DB.Parameter oParameter = null;
            foreach (string s in seachWords)
            {
                oParameter = oFamilyInstance.GetParameter(s);
                if (oParameter != null && oParameter.StorageType == StorageType.Double)
                {
                    return oParameter.AsDouble();
                }
            }
            foreach (string s in seachWords)
            {
                oParameter = oFamilyInstance.Symbol.GetParameter(s);
                if (oParameter != null && oParameter.StorageType == StorageType.Double)
                {
                    return oParameter.AsDouble();
                }
            }
            return 0;
        }


        /// <summary>
        /// Appends one row to dtFoundHosted. The table must already have the zaltezaId,
        /// ElementObject, Width and Height columns, or the assignments throw.
        /// </summary>
        private static void AddFoundHostedRow(
           ref DataTable dtFoundHosted,
           int zaltezaId, Element ElementObject,
           double Width, double Height)
        {
            DataRow Row = dtFoundHosted.NewRow();
            Row["zaltezaId"] = zaltezaId;
            Row["ElementObject"] = ElementObject;
            Row["Width"] = Width;
            Row["Height"] = Height;
            dtFoundHosted.Rows.Add(Row);
        }

        /// <summary>
        /// Computes the height and width of a curtain wall's opening, clipped to the host wall, the
        /// room and an optional HeightMax. With no curtain wall, Height becomes the wall's extent
        /// clipped to the room and HeightMax, and Width is only floored at 0. Both results are
        /// floored at 0.
        /// </summary>
        internal static void GetWidthAndHeightInWallForCurtain(
         Wall oWall, Wall oCurtainWall, 
            Autodesk.Revit.DB.Architecture.Room oRoom
            , ref double Width, ref double Height, DataRow dr,
            ref double? HeightMax)
        {
            double CurtainHeightStart = 0;
            double CurtainHeightEnd = 0;

            // The host wall spans from its level elevation plus base offset, up by its user
            // height. The casts assume both parameters return doubles.
            var LevelOffsetWall = (double)oWall.GetParameterValue(BuiltInParameter.WALL_BASE_OFFSET);
            var HeightWall = (double)oWall.GetParameterValue(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            double LevelHeightWallStart = oWall.Level().Elevation + LevelOffsetWall;
            double LevelHeightWallEnd = LevelHeightWallStart + HeightWall;

            // The room spans from its location point Z up by its unbounded height.
            double LevelHeightRoomStart = ((oRoom.Location as LocationPoint).Point.Z);
            double LevelHeightRoomEnd = LevelHeightRoomStart + oRoom.UnboundedHeight;

            XYZ ptCurtainMid = null;
            if (oCurtainWall != null)
            {
                // The wall overload sets Width to the curtain wall's curve length and Height to
                // its user height. These are the starting values clipped below.
                GetWidthAndHeight(oCurtainWall, ref Width, ref Height);

                LocationCurve oCurtainWallLocationCurve = oCurtainWall.Location as LocationCurve;
                // For a non-line curtain wall, the method returns with the unclipped length and
                // height from GetWidthAndHeight.
                if (!(oCurtainWallLocationCurve.Curve is Line))
                {
                    return;
                }
                double TopOffsetCUrtain = (double)oCurtainWall.GetParameterValue(BuiltInParameter.WALL_BASE_OFFSET);
                Line oCurtainWallLine = (oCurtainWallLocationCurve.Curve as Line);
                // The curtain base is the midpoint of its location line, raised by its base-offset
                // parameter. Height is added on top of that base.
                ptCurtainMid = LineUtils.NewLineBound(
                    new XYZ(oCurtainWallLine.GetEndPoint(0).X, oCurtainWallLine.GetEndPoint(0).Y, oCurtainWallLine.GetEndPoint(0).Z + TopOffsetCUrtain),
                    new XYZ(oCurtainWallLine.GetEndPoint(1).X, oCurtainWallLine.GetEndPoint(1).Y, oCurtainWallLine.GetEndPoint(1).Z + TopOffsetCUrtain)).Evaluate(0.5, true);
                double LevelHeightCurtainWallStart = ptCurtainMid.Z;
                double LevelHeightCurtainWallEnd = LevelHeightCurtainWallStart + Height;

                // Start = higher of the two bases and end = lower of the two tops, which is the
                // vertical overlap of the wall and the curtain.
                if (LevelHeightWallStart >= LevelHeightCurtainWallStart)
                {
                    CurtainHeightStart = LevelHeightWallStart;
                }
                else
                {
                    CurtainHeightStart = LevelHeightCurtainWallStart;
                }

                if (LevelHeightWallEnd >= LevelHeightCurtainWallEnd)
                {
                    CurtainHeightEnd = LevelHeightCurtainWallEnd;
                }
                else
                {
                    CurtainHeightEnd = LevelHeightWallEnd;
                }
            }
            else
            {
                CurtainHeightStart = LevelHeightWallStart;
                CurtainHeightEnd = LevelHeightWallEnd;
            }
            // Then clip to the room. Example: wall 0..10, curtain 2..9 and room 0..8 give start 2
            // and end 8.
            if (CurtainHeightStart <= LevelHeightRoomStart)
            {
                CurtainHeightStart = LevelHeightRoomStart;
            }
            if (CurtainHeightEnd >= LevelHeightRoomEnd)
            {
                CurtainHeightEnd = LevelHeightRoomEnd;
            }
            // An optional cap lowers the top further. In the example, HeightMax 7 gives end 7.
            if (HeightMax != null)
            {
                if (CurtainHeightEnd >= HeightMax)
                {
                    CurtainHeightEnd = (double)HeightMax;
                }
            }
            // In the example the height is 8 - 2 = 6, or 5 with the cap of 7. Non-overlapping
            // ranges give a negative value, which is floored below.
            Height = CurtainHeightEnd - CurtainHeightStart;

            if (oCurtainWall != null)
            {
                if (ptCurtainMid != null)
                {

                    XYZ PointInDoc = new XYZ(ptCurtainMid.X, ptCurtainMid.Y, double.Parse(dr["LineStartZ"].ToString()));
                    XYZ LineStartPoint = new XYZ(double.Parse(dr["LineStartX"].ToString()), double.Parse(dr["LineStartY"].ToString()), double.Parse(dr["LineStartZ"].ToString()));
                    XYZ LineStartEnd = new XYZ(double.Parse(dr["LineEndX"].ToString()), double.Parse(dr["LineEndY"].ToString()), double.Parse(dr["LineEndZ"].ToString()));
                    XYZ NormalLineStartEnd = (LineStartEnd - LineStartPoint).Normalize();
                    // The orientation is a wall's facing normal, so a right angle to the segment
                    // direction means the curtain runs along the segment. Any other angle zeroes
                    // Width.
                    if (Math.Abs(Math.PI / 2 - NormalLineStartEnd.AngleTo(oCurtainWall.Orientation)) < 0.001)
                    {
                        var NewWall = oWall.Document.Application.Create;
                        Line LineIsoWall = LineUtils.NewLineBound(LineStartPoint, LineStartEnd);
                        // This is the curtain midpoint's foot on the infinite line through the
                        // boundary segment.
                        XYZ ProjPointInIsoWallLine = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(LineStartPoint, NormalLineStartEnd), PointInDoc);
                        // The curtain counts as sitting in this boundary only when its midpoint is
                        // within one host wall width of the segment line. Otherwise Width stays
                        // the curtain length.
                        if (ProjPointInIsoWallLine.DistanceTo(PointInDoc) <= oWall.Width)
                        {
                            // Two points half the curtain width either side of the foot, along the
                            // segment direction, are projected onto the bounded segment. The
                            // trimmed width depends on how GetPointProjected treats points beyond
                            // the segment's ends.
                            XYZ PointNew1 = ProjPointInIsoWallLine + (NormalLineStartEnd * Width / 2);
                            XYZ PointNew2 = ProjPointInIsoWallLine + ((NormalLineStartEnd * Width / 2) * -1);
                            XYZ oPointNew1 = ProjectionUtils.GetPointProjected(LineIsoWall, PointNew1);
                            XYZ oPointNew2 = ProjectionUtils.GetPointProjected(LineIsoWall, PointNew2);

                            Width = oPointNew1.DistanceTo(oPointNew2);
                        }
                    }
                    else
                    {
                        Width = 0;
                    }
                }


            }
            // Negative results from non-overlapping ranges become 0.
            if (Height <= 0)
            {
                Height = 0;
            }
            if (Width <= 0)
            {
                Width = 0;
            }
        }

        /// <summary>
        /// Wall overload: Width is the wall's curve length and Height its user height. Either ref
        /// value is left unchanged if its parameter is missing or not a double.
        /// </summary>
        public static void GetWidthAndHeight(
            Wall oWall,
            ref double Width,
            ref double Height)
        {
            Autodesk.Revit.DB.Parameter oParameterWidth = oWall.GetParameter(BuiltInParameter.CURVE_ELEM_LENGTH);
            Autodesk.Revit.DB.Parameter oParameterHeight = oWall.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            if (oParameterWidth != null && oParameterWidth.StorageType == StorageType.Double)
            {
                Width = oParameterWidth.AsDouble();
            }
            if (oParameterHeight != null && oParameterHeight.StorageType == StorageType.Double)
            {
                Height = oParameterHeight.AsDouble();
            }
        }

        /// <summary>
        /// Returns true when the boundary rows just before and just after the given zaltezaId,
        /// within the same room, belong to the same wall. Lookups wrap around the room's id range
        /// like a closed loop.
        /// </summary>
        private static bool Check4Gap(DataTable dtRoomsWalls, int zaltezaId)
        {
            try
            {
                // Exactly one row must carry the id. Zero rows or duplicates give false.
                DataView dvCurent = new DataView(dtRoomsWalls, "zaltezaId=" + zaltezaId.ToString(), "", DataViewRowState.CurrentRows);
                if (dvCurent.Count != 1)
                {
                    return false;
                }
                var RoomId = int.Parse(dvCurent[0]["RoomId"].ToString());
                // The room's rows are sorted by zaltezaId, so the first and last rows give the
                // smallest and largest ids in that room.
                DataView dvRoom = new DataView(dtRoomsWalls, "RoomId=" + RoomId.ToString(), "zaltezaId", DataViewRowState.CurrentRows);
                var RoomRowCount = dvRoom.Count;
                if (RoomRowCount == 0)
                    return false;
                var RoomMin = int.Parse(dvRoom[0]["zaltezaId"].ToString());
                var RoomMax = int.Parse(dvRoom[RoomRowCount - 1]["zaltezaId"].ToString());
                DataView dvNext = null;
                DataView dvPerv = null;
                // Neighbours are found by id arithmetic, so each room's rows are expected to carry
                // consecutive ids. Example: a room holding 10..13 and id 10 gives previous 13 and
                // next 11.
                if (zaltezaId - 1 >= RoomMin)
                {
                    dvPerv = new DataView(dtRoomsWalls, "zaltezaId=" + (zaltezaId - 1).ToString(), "", DataViewRowState.CurrentRows);
                }
                else
                {
                    dvPerv = new DataView(dtRoomsWalls, "zaltezaId=" + RoomMax.ToString(), "", DataViewRowState.CurrentRows);
                }

                if (zaltezaId + 1 <= RoomMax)
                {
                    dvNext = new DataView(dtRoomsWalls, "zaltezaId=" + (zaltezaId + 1).ToString(), "", DataViewRowState.CurrentRows);
                }
                else
                {
                    dvNext = new DataView(dtRoomsWalls, "zaltezaId=" + RoomMin.ToString(), "", DataViewRowState.CurrentRows);
                }
                // The variable names are swapped relative to the views, but the comparison is
                // symmetric, so the result does not depend on them.
                int NextWallId = int.Parse(dvPerv[0]["WallId"].ToString());
                int PervWallId = int.Parse(dvNext[0]["WallId"].ToString());
                if (NextWallId == PervWallId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {

            }
            // Reached after any exception, such as a missing neighbour row or an unparsable value,
            // so failures read as no gap.
            return false;
        }

        /// <summary>
        /// Adds one matching row to the display table and one to the rooms-walls table, both under
        /// the current zaltezaId, then advances the id. Only these two tables are written, although
        /// the doors, windows, hosted-object and generic-model tables are passed in.
        /// </summary>
        private static void AddRoomsWallsRowEmptyElement(
            UIApplication uiApp, 
            ref DataTable dtDisplyData,
         ref DataTable dtRoomsWalls,
         ref DataTable dtHostedObjects,
         ref DataTable dtDoors,
         ref DataTable dtWindows,
         ref DataTable dtGenericModels,
         BoundarySegment oBoundarySegment,
         ref int zaltezaId,
         ref Autodesk.Revit.DB.Architecture.Room oRoom)
        {
            DataRow DrDisplay = dtDisplyData.NewRow();
            DataRow DrRoomsWalls = dtRoomsWalls.NewRow();
            DrDisplay["zaltezaId"] = zaltezaId;
            DrRoomsWalls["zaltezaId"] = zaltezaId;

            // With a null segment, both rows are still added with just the id, so the numbering
            // stays continuous.
            if (oBoundarySegment != null)
            {
                DrDisplay["RoomId"] = oRoom.Id.IntOrLong();
                DrDisplay["RoomElement"] = oRoom;

                DrRoomsWalls["RoomId"] = oRoom.Id.IntOrLong();
                DrRoomsWalls["RoomElement"] = oRoom;

                DrDisplay["RoomNumber"] = oRoom.Number;

                var oCurve = oBoundarySegment.GetCurve();
                if (oCurve != null)
                {
                    // The curve's ToString text is stored as its type label in the display table.
                    DrDisplay["CurveType"] = oCurve.ToString();
                    if (oCurve is Line)
                    {
                        Line oLine = oCurve as Line;
                        // The display copies are converted with the active document's length
                        // settings and rounded to 3 decimals. The rooms-walls copies keep raw
                        // values for the geometry code above.
                        DrDisplay["ApproximateLength"] = Math.Round(oLine.ApproximateLength.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                        DrDisplay["Length"] = Math.Round(oLine.Length.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                        DrDisplay["RoomUnboundedHeight"] = Math.Round(oRoom.UnboundedHeight.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

                        // The endpoint columns written here are the ones IsNotHostedInWall and
                        // GetWidthAndHeightInWallForCurtain parse back.
                        DrRoomsWalls["Length"] = oLine.Length;
                        DrRoomsWalls["RoomUnboundedHeight"] = oRoom.UnboundedHeight;
                        DrRoomsWalls["LineStartX"] = oLine.GetEndPoint(0).X;
                        DrRoomsWalls["LineStartY"] = oLine.GetEndPoint(0).Y;
                        DrRoomsWalls["LineStartZ"] = oLine.GetEndPoint(0).Z;
                        DrRoomsWalls["LineEndX"] = oLine.GetEndPoint(1).X;
                        DrRoomsWalls["LineEndY"] = oLine.GetEndPoint(1).Y;
                        DrRoomsWalls["LineEndZ"] = oLine.GetEndPoint(1).Z;
                    }
                    else if (oCurve is Arc)
                    {
                        // An arc stores only its two endpoints, so code reading these columns back
                        // sees a straight chord.
                        Arc oArc = oCurve as Arc;

                        DrDisplay["ApproximateLength"] = Math.Round(oArc.ApproximateLength.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                        DrDisplay["Length"] = Math.Round(oArc.Length.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                        DrDisplay["RoomUnboundedHeight"] = Math.Round(oRoom.UnboundedHeight.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);


                        DrRoomsWalls["Length"] = oArc.Length;
                        DrRoomsWalls["RoomUnboundedHeight"] = oRoom.UnboundedHeight;
                        DrRoomsWalls["LineStartX"] = oArc.GetEndPoint(0).X;
                        DrRoomsWalls["LineStartY"] = oArc.GetEndPoint(0).Y;
                        DrRoomsWalls["LineStartZ"] = oArc.GetEndPoint(0).Z;
                        DrRoomsWalls["LineEndX"] = oArc.GetEndPoint(1).X;
                        DrRoomsWalls["LineEndY"] = oArc.GetEndPoint(1).Y;
                        DrRoomsWalls["LineEndZ"] = oArc.GetEndPoint(1).Z;

                    }


                    // Curves other than lines and arcs get only CurveType and BoundaryCurve,
                    // leaving the length and endpoint columns empty.
                    DrRoomsWalls["BoundaryCurve"] = oCurve;
                }
            }
            dtDisplyData.Rows.Add(DrDisplay);
            dtRoomsWalls.Rows.Add(DrRoomsWalls);
            // The id is advanced after both rows are added, so consecutive calls give consecutive
            // ids within a room, which Check4Gap relies on.
            zaltezaId += 1;
        }
    }
}
