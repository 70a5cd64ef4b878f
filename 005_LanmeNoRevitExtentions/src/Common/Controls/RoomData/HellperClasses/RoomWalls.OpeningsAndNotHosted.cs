/*
 * Works out how much of a wall's face an opening takes up inside one room, and gathers supporting
 * tables: curtain walls, room–ceiling pairs, family instances measured against a host wall line,
 * and openings that reach into rooms they are not hosted in. The two size methods share one
 * scheme. They take the opening's own size, clip its bottom and top to the wall, the room and an
 * optional HeightMax, and then keep the width only when the opening sits near the room boundary
 * segment stored in the DataRow. Everything else reads and writes System.Data tables keyed by
 * column names such as "ElementObject", "Id", "HostId" and "LocationPointX/Y/Z".
 * SetNotHostedHolesData runs CalculateNotHostedHolesData over the door, window and generic-model
 * tables. That method probes each element in both facing directions and hands any rooms it finds
 * to AddFoundElementDataRow.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {
        #region Methods

        /// <summary>
        /// Ermittelt den tatsächlichen Flächenabzug in der OeWand
        /// (Minimum zwischen OeWand-Breite/Höhe und Öffnungs-Breite/Höhe)
        /// </summary>
        /// <param name="oWall"></param>
        /// <param name="oFamilyInstance">Öffnungs-FamilyInstance, null falls Wand-Ende Top</param>
        /// <param name="Width">Öffnungs-Breite/OeWand-Breite-Maximale[OeWand.WidthMax]/OeWand-Breite[OeWand.LineLength]/Raum-Breite-Maximale[OeRaum.WidthMax]/OeRaum-Breite[OeRaum.LineLength]</param>
        /// <param name="Height">Öffnungs-Höhe/OeWand-Höhe-Ermittelte[OeWand.HeightHatched]</param>
        public static void GetWidthAndHeightInWall(Wall oWall,
                                                    FamilyInstance oFamilyInstance,
                                                    Room oRoom,
                                                    ref double Width, ref double Height, DataRow dr, ref double? HeightMax, double WallWidthAddition = 0)
        {
            // Any exception in the whole computation sets both Width and Height to 0. Examples are
            // a wall parameter that yields null before the double cast, a room whose Location is
            // not a LocationPoint, or a missing "Line…" column in dr.
            try
            {
                #region Ermittle die Wand- und Decken-Höhe und Coordinaten
                // Wand-Entferung vom Boden (Base)
                double WallHeightFromBase = (double)ParameterUtilsAc.GetParameterValue(oWall, BuiltInParameter.WALL_BASE_OFFSET);
                // Wand-Höhe
                double WallHeightUnconnected = (double)ParameterUtilsAc.GetParameterValue(oWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);

                // Wand-Absolutehöhe vom Horizontlevel
                double WallAbsoluteHeightFromLevel = LevelUtils.Level(oWall).Elevation + WallHeightFromBase;
                // Wand Absolutehöhe
                double WallAbsoluteHeight = WallAbsoluteHeightFromLevel + WallHeightUnconnected;

                // Decken-Unterkante (= RaumAbsolutehöhe)
                double RoomAbsoluteTop = ((oRoom.Location as LocationPoint).Point).Z;
                // Decken-Oberkante
                double RoomAbsoluteHeight = RoomAbsoluteTop + oRoom.UnboundedHeight;
                #endregion

                #region Ermittle Höhe des Rechtecksausschnittes
                // These hold the absolute bottom and top Z of the cut-out; every branch below
                // assigns both before they are clipped.
                double OpeningAbsoluteHeightFromLevel = 0, OpeningAbsoluteHeight = 0;
                // The wall's location curve is fetched here once and reused by the width section
                // below to choose between the straight-wall and arc-wall handling.
                Curve LocationCurveCurve = oWall.GetLocationCurveCurve();

                // With no family instance, the height section uses the full wall span, and the
                // width section always ends in its final else, so Width becomes 0 while Height
                // keeps the clipped wall height.
                if (!(oFamilyInstance == null))
                {
                    // Overwrites the caller's Width and Height with the instance's own size, so
                    // the values passed in only matter when no instance is given. The insertion
                    // point's Z is treated as the opening's bottom.
                    oFamilyInstance.GetWidthAndHeight(ref Width, ref Height);
                    double OpeningLocationPointPointZ = ((oFamilyInstance.Location as LocationPoint).Point).Z;
                    double OpeningLocationPointPointHeight = OpeningLocationPointPointZ + Height;

                    // The bottom is the higher of wall base and opening base. For example, a wall
                    // base at 0.0 and an opening at 3.0 gives 3.0.
                    if (WallAbsoluteHeightFromLevel >= OpeningLocationPointPointZ)
                    {
                        OpeningAbsoluteHeightFromLevel = WallAbsoluteHeightFromLevel;
                    }
                    else
                    {
                        OpeningAbsoluteHeightFromLevel = OpeningLocationPointPointZ;
                    }

                    // The top is the lower of wall top and opening top. For example, an opening at
                    // 3.0 with height 7.0 reaches 10.0; a wall top of 9.0 caps it at 9.0.
                    if (WallAbsoluteHeight >= OpeningLocationPointPointHeight)
                    {
                        OpeningAbsoluteHeight = OpeningLocationPointPointHeight;
                    }
                    else
                    {
                        OpeningAbsoluteHeight = WallAbsoluteHeight;
                    }
                }
                else
                {
                    // Without an instance, the cut covers the wall from its base offset up to its
                    // unconnected height.
                    OpeningAbsoluteHeightFromLevel = WallAbsoluteHeightFromLevel;
                    OpeningAbsoluteHeight = WallAbsoluteHeight;
                }

                // Clips the bottom to the room's location point Z, so nothing below the room is
                // deducted.
                if (OpeningAbsoluteHeightFromLevel <= RoomAbsoluteTop)
                {
                    OpeningAbsoluteHeightFromLevel = RoomAbsoluteTop;
                }

                // Clips the top to the room's upper limit, its location Z plus UnboundedHeight.
                if (OpeningAbsoluteHeight >= RoomAbsoluteHeight)
                {
                    OpeningAbsoluteHeight = RoomAbsoluteHeight;
                }

                // HeightMax is an absolute Z used as an extra ceiling. It is passed by ref but
                // only read here; null skips this cap.
                if (HeightMax.HasValue)
                {
                    if (OpeningAbsoluteHeight >= HeightMax)
                    {
                        OpeningAbsoluteHeight = (double)HeightMax;
                    }
                }

                // Continuing the example, a bottom of 3.0 and a top of 9.0 give Height 6.0. If the
                // opening lies wholly outside the room or wall span, this goes negative and is
                // reset to 0 at the end.
                Height = OpeningAbsoluteHeight - OpeningAbsoluteHeightFromLevel;
                #endregion

                #region Ermittle Breite des Rechtecksausschnittes
                // Straight walls get the perpendicularity and projection check below; arc walls
                // take the next branch; anything else, or a missing instance or curve, falls to
                // Width = 0.
                Autodesk.Revit.DB.Curve oWallLocationCurve = LocationCurveCurve;

                if (!(oFamilyInstance == null) && !(oWallLocationCurve == null)
                    && !(oWallLocationCurve is Autodesk.Revit.DB.Arc))
                {
                    // If the instance has no location point, Width keeps the instance's own width
                    // from GetWidthAndHeight, since no branch below resets it.
                    XYZ oInsertPoint = oFamilyInstance.GetLocationPointPoint();
                    if (!(oInsertPoint == null))
                    {
                        // The opening's position is moved to the boundary segment's start height,
                        // so the distance tests compare plan position and not the opening's
                        // elevation.
                        XYZ oOpeningPlacementPoint = new XYZ(oInsertPoint.X, oInsertPoint.Y, (double)dr["LineStartZ"]);
                        XYZ oStart = new XYZ((double)dr["LineStartX"], (double)dr["LineStartY"], (double)dr["LineStartZ"]);
                        XYZ oEnd = new XYZ((double)dr["LineEndX"], (double)dr["LineEndY"], (double)dr["LineEndZ"]);

                        // Unit direction of the room boundary segment, built from the line columns
                        // of dr, which must hold doubles.
                        XYZ oOeRaumDirection = (oEnd - oStart).Normalize();
                        // AngleTo gives 0..π, so this is 0 when the instance faces square to the
                        // segment. For example, a segment along (1,0,0) with facing (0,1,0) or
                        // (0,-1,0) gives π/2 and a result of 0.
                        double AngleOeRaumZuOeOeInstanzAenderung = Math.Abs((Math.PI / 2) - oOeRaumDirection.AngleTo(oFamilyInstance.FacingOrientation));

                        // Angular tolerance in radians for treating the instance as facing square
                        // to the segment.
                        const double Tolerance = 0.001;

                        //WallParallel
                        if (AngleOeRaumZuOeOeInstanzAenderung < Tolerance)
                        {
                            // The bounded line limits the width to the segment; the unbound line
                            // locates the opening's foot point even when it lies beyond the
                            // segment ends.
                            Line oLine = LineUtils.NewLineBound(oStart, oEnd);
                            Line oLineUnbound = LineUtils.NewLineUnbound(oStart, oOeRaumDirection);

                            // Foot of the perpendicular from the flattened placement point onto
                            // the infinite segment line.
                            XYZ oOpeningProjection = ProjectionUtils.GetPointProjected(oLineUnbound, oOpeningPlacementPoint);

                            // Only openings closer to the segment than the wall thickness plus
                            // WallWidthAddition are counted. WallWidthAddition widens this band
                            // for callers that need slack.
                            if (oOpeningProjection.DistanceTo(oOpeningPlacementPoint) <= oWall.Width + WallWidthAddition) //Toleranced
                            {
                                // The opening's width is laid out symmetrically around its foot
                                // point. For example, a foot at x=5 with Width 4 gives ends at x=3
                                // and x=7.
                                XYZ oQualifiedPlus = oOpeningProjection + oOeRaumDirection * Width / 2;
                                XYZ oQualifiedMinus = oOpeningProjection + oOeRaumDirection * (Width / 2) * -1;

                                // The two ends are projected onto the bounded segment rather than
                                // the unbound line. The resulting distance therefore follows where
                                // GetPointProjected places ends that lie past the segment.
                                XYZ oProjectedQualifiedPlus = ProjectionUtils.GetPointProjected(oLine, oQualifiedPlus);
                                XYZ oProjectedQualifiedMinus = ProjectionUtils.GetPointProjected(oLine, oQualifiedMinus);

                                // For the example above, with a segment from x=0 to x=10, both
                                // ends already lie on the segment, so Width stays 4.
                                Width = oProjectedQualifiedPlus.DistanceTo(oProjectedQualifiedMinus);

                            }
                            else
                            {
                                // The opening is too far from this boundary segment to belong to
                                // it, so nothing is deducted in width.
                                Width = 0;
                            }
                        }
                        else
                        {
                            // The instance does not face square to the segment, for example when
                            // it sits in a wall at an angle to this boundary line, so no width is
                            // deducted.
                            Width = 0;
                            //NotWallParallel
                        }
                    }
                }
                else if (!(oFamilyInstance == null) && !(oWallLocationCurve == null)
                    && oWallLocationCurve is Autodesk.Revit.DB.Arc)
                {
                    // For arc walls the width is never recomputed. It either stays the instance's
                    // own width from GetWidthAndHeight or drops to 0.
                    XYZ oInsertPoint = oFamilyInstance.GetLocationPointPoint();
                    if (!(oInsertPoint == null))
                    {
                        Autodesk.Revit.DB.Arc oWallLocationArc = oWallLocationCurve as Autodesk.Revit.DB.Arc;
                        XYZ oOpeningPlacementPoint = new XYZ(oInsertPoint.X, oInsertPoint.Y, (double)dr["LineStartZ"]);

                        if (!(oOpeningPlacementPoint == null) && !(oWallLocationArc == null))
                        {
                            try
                            {
                                // The arc is rebuilt from its normalized start and end points and
                                // a midpoint at the segment's start height. Evaluate(0.5, true)
                                // runs twice, once per coordinate.
                                XYZ oArcMidPoint = new XYZ(oWallLocationArc.Evaluate(0.5, true).X, oWallLocationArc.Evaluate(0.5, true).Y, (double)dr["LineStartZ"]);
                                oWallLocationArc = CurveUtils.NewArc(oWallLocationArc.Evaluate(0, true), oWallLocationArc.Evaluate(1, true), oArcMidPoint);

                                if (!(oOpeningPlacementPoint == null) && !(oWallLocationArc == null))
                                {
                                    // Project returns the nearest point on the rebuilt arc, or
                                    // null, which the next test treats as not near the wall.
                                    IntersectionResult oOpeningProjection = oWallLocationArc.Project(oOpeningPlacementPoint);

                                    // The empty branch keeps Width unchanged when the opening lies
                                    // within wall thickness plus WallWidthAddition of the arc.
                                    if (!(oOpeningProjection == null)
                                        && !(oOpeningProjection.XYZPoint == null)
                                        && (oOpeningProjection.XYZPoint.DistanceTo(oOpeningPlacementPoint) <= oWall.Width + WallWidthAddition)) //Toleranced
                                    { }
                                    else
                                        Width = 0;//NotWallParallel
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while rebuilding or projecting the arc only zeroes
                                // Width; Height keeps the value already computed.
                                Width = 0;//NotWallParallel
                            }
                        }
                        else
                            Width = 0;
                    }
                    else
                        Width = 0;
                }
                else
                { Width = 0;/* NotRect */ }
                #endregion

                //Drop non-Rectangular Opening
                if (Height <= 0)
                {
                    // Negative heights come from openings that do not overlap the wall and room
                    // span, as noted above.
                    Height = 0;
                }

                // Width is never negative after the projection distance, so this mainly normalizes
                // a negative width passed in or returned by GetWidthAndHeight.
                if (Width <= 0)
                {
                    Width = 0;
                }
            }
            catch
            {
                // Same fallback as the inner failures: the opening contributes no area.
                Width = 0;
                Height = 0;
            }
        }
        /// <summary>
        /// Ermittelt den tatsächlichen Rechteckausschnittabzug in der OeWand
        /// (Minimum zwischen OeWand-Breite/Höhe und Öffnungs-Breite/Höhe)
        /// </summary>
        /// <param name="oWall"></param>
        /// <param name="Opening"></param>
        /// <param name="Width">Öffnungs-Breite/OeWand-Breite-Maximale[OeWand.WidthMax]/OeWand-Breite[OeWand.LineLength]/Raum-Breite-Maximale[OeRaum.WidthMax]/OeRaum-Breite[OeRaum.LineLength]</param>
        /// <param name="Height">Öffnungs-Höhe/OeWand-Höhe-Ermittelte[OeWand.HeightHatched]</param>
        public static void GetRectOpeningWidthAndHeightInWall(Wall oWall,
                                                    Opening opening,
                                                    Room oRoom,
                                                    ref double Width, ref double Height, DataRow dr, ref double? HeightMax, double WallWidthAddition = 0)
        {
            // This follows the same height clipping and straight/arc width rules as
            // GetWidthAndHeightInWall, but for an Opening element. Its reference point comes from
            // its boundary rectangle, and straight walls get no facing-angle test.
            try
            {
                #region Ermittle die Wand- und Decken-Höhe und Koordinaten
                // Wand-Entferung vom Boden (Base)
                double WallHeightFromBase = (double)ParameterUtilsAc.GetParameterValue(oWall, BuiltInParameter.WALL_BASE_OFFSET);
                // Wand-Höhe
                double WallHeightUnconnected = (double)ParameterUtilsAc.GetParameterValue(oWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                // Wand-Absolutehöhe vom Horizontlevel
                double WallAbsoluteHeightFromLevel = LevelUtils.Level(oWall).Elevation + WallHeightFromBase;
                // Wand Absolutehöhe
                double WallAbsoluteHeight = WallAbsoluteHeightFromLevel + WallHeightUnconnected;
                // Decken-Unterkante (= RaumAbsolutehöhe)

                double RoomAbsoluteTop = ((oRoom.Location as LocationPoint).Point).Z;

                // Decken-Oberkante
                double RoomAbsoluteHeight = RoomAbsoluteTop + oRoom.UnboundedHeight;
                #endregion

                #region Ermittle Höhe des Rechtecksausschnittes
                // The bottom and top Z of the cut-out; the following branch sets both before
                // clipping.
                double OpeningAbsoluteHeightFromLevel = 0, OpeningAbsoluteHeight = 0;
                // Stays null when no opening is given, which sends the width section to Width = 0.
                XYZ oPointAtMidX = null;

                if (!(opening == null))
                {
                    // The midpoint between the two BoundaryRect corners is taken at corner 0's Z.
                    // That gives a plan-centre point whose Z is treated as the opening's bottom.
                    XYZ minimum1 = opening.BoundaryRect[0];
                    XYZ maximum1 = new XYZ(opening.BoundaryRect[1].X, opening.BoundaryRect[1].Y, opening.BoundaryRect[0].Z);
                    oPointAtMidX = minimum1.GetMiddlePoint(maximum1);

                    // Overwrites the caller's Width and Height with the opening's own size, as in
                    // the family-instance method.
                    opening.GetWidthAndHeight(ref Width, ref Height);

                    // The bottom Z comes from the first boundary corner rather than a location
                    // point.
                    double OpeningLocationPointPointZ = oPointAtMidX.Z;
                    double OpeningLocationPointPointHeight = OpeningLocationPointPointZ + Height;

                    // The bottom is the higher of wall base and opening bottom.
                    if (WallAbsoluteHeightFromLevel >= OpeningLocationPointPointZ)
                    {
                        OpeningAbsoluteHeightFromLevel = WallAbsoluteHeightFromLevel;
                    }
                    else
                    {
                        OpeningAbsoluteHeightFromLevel = OpeningLocationPointPointZ;
                    }

                    // The top is the lower of wall top and opening top.
                    if (WallAbsoluteHeight >= OpeningLocationPointPointHeight)
                    {
                        OpeningAbsoluteHeight = OpeningLocationPointPointHeight;
                    }
                    else
                    {
                        OpeningAbsoluteHeight = WallAbsoluteHeight;
                    }
                }
                else
                {
                    // Without an opening, the whole wall span is used, and Width later becomes 0.
                    OpeningAbsoluteHeightFromLevel = WallAbsoluteHeightFromLevel;
                    OpeningAbsoluteHeight = WallAbsoluteHeight;
                }

                // Clip to the room's bottom at its location point Z.
                if (OpeningAbsoluteHeightFromLevel <= RoomAbsoluteTop)
                {
                    OpeningAbsoluteHeightFromLevel = RoomAbsoluteTop;
                }

                // Clip to the room's top, its location Z plus UnboundedHeight.
                if (OpeningAbsoluteHeight >= RoomAbsoluteHeight)
                {
                    OpeningAbsoluteHeight = RoomAbsoluteHeight;
                }

                // The optional absolute cap; HeightMax is only read.
                if (HeightMax.HasValue)
                {
                    if (OpeningAbsoluteHeight >= HeightMax)
                    {
                        OpeningAbsoluteHeight = (double)HeightMax;
                    }
                }

                // May go negative when there is no overlap; this is reset to 0 below.
                Height = OpeningAbsoluteHeight - OpeningAbsoluteHeightFromLevel;
                #endregion

                #region Ermittle Breite des Rechtecksausschnittes
                // The location curve is read here, after the height section, and decides the
                // straight or arc handling.
                Autodesk.Revit.DB.Curve oWallLocationCurve = null;
                oWallLocationCurve = oWall.GetLocationCurveCurve();

                // Unlike the family-instance method, there is no facing-orientation check: any
                // rectangular opening near a straight segment is measured.
                if (!(opening == null) && !(oWallLocationCurve == null) && !(oWallLocationCurve is Autodesk.Revit.DB.Arc))
                {
                    XYZ oOpeningMidPoint = oPointAtMidX;
                    if (!(oOpeningMidPoint == null))
                    {
                        // The opening's plan centre is moved to the segment's start height so the
                        // distance test is horizontal.
                        XYZ oOpeningPlacementPoint = new XYZ(oOpeningMidPoint.X, oOpeningMidPoint.Y, (double)dr["LineStartZ"]);
                        XYZ oStart = new XYZ((double)dr["LineStartX"], (double)dr["LineStartY"], (double)dr["LineStartZ"]);
                        XYZ oEnd = new XYZ((double)dr["LineEndX"], (double)dr["LineEndY"], (double)dr["LineEndZ"]);

                        XYZ oOeRaumDirection = (oEnd - oStart).Normalize();
                        Line oLine = LineUtils.NewLineBound(oStart, oEnd);
                        Line oLineUnbound = LineUtils.NewLineUnbound(oStart, oOeRaumDirection);

                        XYZ oOpeningProjection = ProjectionUtils.GetPointProjected(oLineUnbound, oOpeningPlacementPoint);

                        // Same proximity rule: within wall thickness plus WallWidthAddition of the
                        // infinite segment line.
                        if (oOpeningProjection.DistanceTo(oOpeningPlacementPoint) <= oWall.Width + WallWidthAddition) //Toleranced
                        {
                            // Half the opening width either side of its foot point, projected onto
                            // the bounded segment. For example, a foot at x=5 with Width 4 on a
                            // 0..10 segment keeps Width 4.
                            XYZ oQualifiedPlus = oOpeningProjection + oOeRaumDirection * Width / 2;
                            XYZ oQualifiedMinus = oOpeningProjection + oOeRaumDirection * (Width / 2) * -1;

                            XYZ oProjectedQualifiedPlus = ProjectionUtils.GetPointProjected(oLine, oQualifiedPlus);
                            XYZ oProjectedQualifiedMinus = ProjectionUtils.GetPointProjected(oLine, oQualifiedMinus);

                            Width = oProjectedQualifiedPlus.DistanceTo(oProjectedQualifiedMinus);
                        }
                        else
                        {
                            // An opening away from this boundary segment contributes no width.
                            Width = 0;
                        }
                    }
                }
                else if (!(opening == null) && !(oWallLocationCurve == null) && oWallLocationCurve is Autodesk.Revit.DB.Arc)
                {
                    // On arc walls, Width stays the opening's own width when the proximity test
                    // passes.
                    XYZ oOpeningMidPoint = oPointAtMidX;
                    if (!(oOpeningMidPoint == null))
                    {
                        Autodesk.Revit.DB.Arc oWallLocationArc = oWallLocationCurve as Autodesk.Revit.DB.Arc;
                        XYZ oOpeningPlacementPoint = new XYZ(oOpeningMidPoint.X, oOpeningMidPoint.Y, (double)dr["LineStartZ"]);

                        if (!(oOpeningPlacementPoint == null) && !(oWallLocationArc == null))
                        {
                            try
                            {
                                // The arc is rebuilt through its normalized endpoints and a
                                // midpoint at the segment start height before projecting.
                                XYZ oArcMidPoint = new XYZ(oWallLocationArc.Evaluate(0.5, true).X, oWallLocationArc.Evaluate(0.5, true).Y, (double)dr["LineStartZ"]);
                                oWallLocationArc = CurveUtils.NewArc(oWallLocationArc.Evaluate(0, true), oWallLocationArc.Evaluate(1, true), oArcMidPoint);

                                if (!(oOpeningPlacementPoint == null) && !(oWallLocationArc == null))
                                {
                                    IntersectionResult oOpeningProjection = oWallLocationArc.Project(oOpeningPlacementPoint);

                                    // The empty branch keeps Width when the opening's plan centre
                                    // lies within wall thickness plus WallWidthAddition of the
                                    // arc.
                                    if (!(oOpeningProjection == null)
                                        && !(oOpeningProjection.XYZPoint == null)
                                        && (oOpeningProjection.XYZPoint.DistanceTo(oOpeningPlacementPoint) <= oWall.Width + WallWidthAddition)) //Toleranced
                                    { }
                                    else
                                        Width = 0;//NotWallParallel
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only Width is zeroed on failure here; Height keeps its clipped
                                // value.
                                Width = 0;//NotWallParallel
                            }
                        }
                        else
                            Width = 0;
                    }
                    else
                        Width = 0;
                }
                else
                { Width = 0;/* NotRect */ }
                #endregion

                //Drop non-Rectangular Opening
                if (Height <= 0)
                {
                    // Clamp for openings that do not overlap the wall and room span.
                    Height = 0;
                }

                if (Width <= 0)
                {
                    // Normalizes any negative width to 0.
                    Width = 0;
                }
            }
            catch
            {
                // Any failure, including missing "Line…" columns in dr, makes the opening
                // contribute no area.
                Width = 0;
                Height = 0;
            }
        }
        /// <summary>
        /// Appends one row per wall of curtain kind from the active document, or from
        /// linkedDocument when one is given. The table must provide "Id" and "ElementObject"
        /// columns.
        /// </summary>
        public static void GetCurtainWalls(UIApplication oApplication, DataTable oDataTable, Document linkedDocument = null)
        {
            #region Allgemein Definitionen
            // The category filter matches all walls; curtain walls are picked out later by
            // WallKind.
            ElementCategoryFilter ewFilter_Kategorie_CurtainWall = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            FilteredElementCollector oCollector = default;
            // A null linkedDocument means the active UI document is searched.
            if (linkedDocument == null)
                oCollector = new FilteredElementCollector(oApplication.ActiveUIDocument.Document).WherePasses(ewFilter_Kategorie_CurtainWall);
            else
                oCollector = new FilteredElementCollector(linkedDocument).WherePasses(ewFilter_Kategorie_CurtainWall);
            #endregion

            // The collector is walked manually so each element gets its own try block.
            var WallEnumerator = oCollector.GetEnumerator();
            while (WallEnumerator.MoveNext())
            {
                // Any exception for one wall, such as a missing column or a wall without a curve
                // location, silently skips that wall. No partial row is added, because Rows.Add
                // comes last.
                try
                {
                    if (WallEnumerator.Current is Wall)
                    {
                        Wall oWall = WallEnumerator.Current as Wall;
                        // Only curtain-kind walls are recorded; basic and stacked walls are
                        // ignored.
                        if (oWall.WallType.Kind == WallKind.Curtain)
                        {
                            DataRow dr = oDataTable.NewRow();
                            dr["Id"] = oWall.Id.IntOrLong();
                            dr["ElementObject"] = oWall;

                            // The location columns are filled only when the table also has a
                            // "Location" column. The "LocationPointX/Y/Z" columns must then exist
                            // too.
                            if (oDataTable.Columns.Contains("Location"))
                            {
                                Curve oLine = (oWall.Location as LocationCurve).Curve;

                                // The normalized parameter 0.5 is the curve's midpoint, also for
                                // arc walls.
                                XYZ pt = oLine.Evaluate(0.5, true);

                                dr["LocationPointX"] = pt.X;
                                dr["LocationPointY"] = pt.Y;
                                dr["LocationPointZ"] = pt.Z;
                            }

                            oDataTable.Rows.Add(dr);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Builds the "NotHosted" table and adds it to dsCalculation. DataTableCollection.Add
        /// throws DuplicateNameException if a table of that name already exists, so a second call
        /// on the same DataSet fails.
        /// </summary>
        public static void SetNotHostedHolesData(UIApplication uiApp, ref DataSet dsCalculation)
        {
            // Column layout that AddFoundElementDataRow writes into. The host columns stay empty
            // for elements without a FamilyInstance host.
            DataTable dt_NotHoted = new DataTable("NotHosted");
            dt_NotHoted.Columns.Add("RoomId", typeof(int));
            dt_NotHoted.Columns.Add("RoomElement", typeof(Element));
            dt_NotHoted.Columns.Add("FamilyInstanceId", typeof(int));
            dt_NotHoted.Columns.Add("FamilyInstanceElement", typeof(Element));
            dt_NotHoted.Columns.Add("FamilyInstanceHostId", typeof(int));
            dt_NotHoted.Columns.Add("FamilyInstanceHostElement", typeof(Element));
            dt_NotHoted.Columns.Add("FaceOriented", typeof(Boolean));
            dt_NotHoted.Columns.Add("X", typeof(double));
            dt_NotHoted.Columns.Add("Y", typeof(double));
            dt_NotHoted.Columns.Add("Z", typeof(double));

            // The calculation reads Rows, which a RowFilter does not restrict. Clearing the
            // filters leaves these tables' default views showing all rows for later readers. The
            // three tables must exist, or the indexer returns null and this throws.
            dsCalculation.Tables["Doors"].DefaultView.RowFilter = "";
            dsCalculation.Tables["Windows"].DefaultView.RowFilter = "";
            dsCalculation.Tables["GenericModels"].DefaultView.RowFilter = "";

            DataTable dt_Door = dsCalculation.Tables["Doors"];
            DataTable dt_Window = dsCalculation.Tables["Windows"];
            DataTable dt_GenericModels = dsCalculation.Tables["GenericModels"];

            // Doors, then windows, then generic models are appended into the same NotHosted table,
            // so rows are grouped in that order.
            CalculateNotHostedHolesData(uiApp, ref dt_Door, ref dt_NotHoted);
            CalculateNotHostedHolesData(uiApp, ref dt_Window, ref dt_NotHoted);
            CalculateNotHostedHolesData(uiApp, ref dt_GenericModels, ref dt_NotHoted);

            dsCalculation.Tables.Add(dt_NotHoted);
        }
        /// <summary>
        /// Adds one row to dtHostedObjects for every row of dtFamilyInstances whose HostId equals
        /// oWall's id. It marks as Qualified those close enough to oLine, a boundary line of oRoom.
        /// </summary>
        public static void SetDistance2HostedObject(UIApplication uiApp, DataTable dtHostedObjects
                                                            , DataTable dtFamilyInstances
                                                            , Autodesk.Revit.DB.Line oLine
                                                            , Wall oWall
                                                            , SpatialElement oRoom
                                                            , int zaltezaId
                                                           , Wall jointToWall = null)
        {
            // The filter is set on the table's shared DefaultView and stays in place after this
            // method returns. That is why SetNotHostedHolesData clears these filters first.
            DataView DV_FamilyInstance = dtFamilyInstances.DefaultView;

            //Filter FamilyInstance in Wall and ouns FamilyInstances
            DV_FamilyInstance.RowFilter = "HostId=" + oWall.Id.IntOrLong().ToString();

            // Without a try block, a row whose "LocationPointX/Y/Z" is DBNull throws out of this
            // method on the double cast.
            foreach (DataRowView drv_FamilyInstance in DV_FamilyInstance)
            {
                XYZ point_DV_FamilyInstance = new XYZ((double)drv_FamilyInstance.Row["LocationPointX"], (double)drv_FamilyInstance.Row["LocationPointY"], (double)drv_FamilyInstance.Row["LocationPointZ"]);
                // This is the 3D distance from the instance's location point to oLine.
                double distance_DV_FamilyInstance = oLine.Distance(point_DV_FamilyInstance);

                //Filter Hosted Items
                DataRow dr2 = dtHostedObjects.NewRow();
                // The source table's name, for example "Doors", records which kind of element this
                // is.
                dr2["Type"] = dtFamilyInstances.TableName;
                dr2["zaltezaId"] = zaltezaId;
                // With jointToWall given, HostId reports that wall's id while HostElement below
                // still holds oWall.
                dr2["HostId"] = jointToWall != null ? jointToWall.Id.IntOrLong() : oWall.Id.IntOrLong();
                dr2["HostElement"] = oWall;
                dr2["HostedId"] = drv_FamilyInstance.Row["Id"];
                Element oFamilyInstance = (drv_FamilyInstance.Row["ElementObject"] as Autodesk.Revit.DB.Element);
                dr2["HostedElement"] = drv_FamilyInstance.Row["ElementObject"];

                // Near enough in 3D, or any Opening element regardless of distance, counts as
                // qualified, and no projected point is stored.
                if (oWall.Width > distance_DV_FamilyInstance || oFamilyInstance is Autodesk.Revit.DB.Opening)
                {
                    dr2["Qualified"] = true;
                }
                else if (point_DV_FamilyInstance.Z >= CurveUtils.GetEndPoint(oLine, 0).Z
                            && point_DV_FamilyInstance.Z <= CurveUtils.GetEndPoint(oLine, 0).Z + ((oRoom as Room)?.UnboundedHeight ?? SpatialElementUtils.GetUnboundedHeight(oRoom)) - 0.01)// Height
                {
                    // The point is flattened to the line's height and measured again. For example,
                    // a line along X at Z=0 and an instance at (5, 0.3, 3) give a 3D distance of
                    // about 3.02, but 0.3 when flattened; with a wall 0.5 wide the instance
                    // qualifies.
                    var xyz = new XYZ(point_DV_FamilyInstance.X, point_DV_FamilyInstance.Y, CurveUtils.GetEndPoint(oLine, 0).Z);
                    distance_DV_FamilyInstance = oLine.Distance(xyz);
                    if (oWall.Width > distance_DV_FamilyInstance)
                    {
                        dr2["Qualified"] = true;

                        if (dtHostedObjects.Columns.Contains("QualifiedX")
                                && dtHostedObjects.Columns.Contains("QualifiedY")
                                && dtHostedObjects.Columns.Contains("QualifiedZ"))
                        {
                            // Projects the original, unflattened point. Project may return null,
                            // in which case the Qualified columns stay empty.
                            var projectedPoint = oLine.Project(point_DV_FamilyInstance);
                            if (projectedPoint != null)
                            {
                                XYZ projectedPointQualified = projectedPoint.XYZPoint;
                                dr2["QualifiedX"] = projectedPointQualified.X;
                                dr2["QualifiedY"] = projectedPointQualified.Y;
                                dr2["QualifiedZ"] = projectedPointQualified.Z;
                            }
                        }
                    }
                }
                // The stored distance is the flattened one when the height branch ran, otherwise
                // the 3D one. Rows that fail both tests get no Qualified value at all.
                dr2["Distance2Host"] = distance_DV_FamilyInstance;
                dtHostedObjects.Rows.Add(dr2);
            }
        }
        /// <summary>
        /// Adds one row per room and ceiling pair, found by testing each triangulated vertex of the
        /// ceiling's solids for a containing room. The table is filled in place; the ref parameter
        /// is not reassigned.
        /// </summary>
        public static void GetRoomCeilings(UIApplication oApplication, ref DataTable oDataTable, Document linkedDocument = null)
        {
            #region Geometry-Options
            // Fine detail level; ComputeReferences is enabled for the geometry requested below.
            Autodesk.Revit.Creation.Application oCreationApplication = oApplication.Application.Create;
            Options oGeometryOption = null;
            oGeometryOption = oCreationApplication.NewGeometryOptions();
            oGeometryOption.ComputeReferences = true;
            oGeometryOption.DetailLevel = ViewDetailLevel.Fine;
            #endregion
            ElementCategoryFilter oFilter_Kategorie_Ceiling = new ElementCategoryFilter(BuiltInCategory.OST_Ceilings);
            Document oDoc = null;
            if (linkedDocument == null)
                oDoc = oApplication.ActiveUIDocument.Document;
            else
                oDoc = linkedDocument;

            // There is no try block here, so an exception from geometry, room lookup or a missing
            // column stops the whole scan.
            foreach (Element oCeiling in new FilteredElementCollector(oDoc).WherePasses(oFilter_Kategorie_Ceiling))
            {
                // Per ceiling, rooms are keyed by id so each pair is written once however many
                // vertices hit the same room.
                Dictionary<long, Autodesk.Revit.DB.Architecture.Room> foundRooms = new Dictionary<long, Autodesk.Revit.DB.Architecture.Room>();

                GeometryElement geoElement = oCeiling.get_Geometry(oGeometryOption);
                if (geoElement != null)
                {
                    foreach (GeometryObject geoObj in geoElement)
                    {
                        //check if the geometry object is a Solid
                        if (geoObj is Solid)
                        {
                            var oSolid = geoObj as Solid;
                            foreach (Face f in oSolid.Faces)
                            {
                                // Every face is triangulated and each triangle vertex tested.
                                // Shared vertices are tested repeatedly, and the dictionary below
                                // absorbs the duplicates.
                                Mesh mesh = f.Triangulate();
                                for (int i = 0; i <= mesh.NumTriangles - 1; i++)
                                {
                                    MeshTriangle triangle = mesh.get_Triangle(i);
                                    for (int v = 0; v <= 2; v++)
                                    {
                                        XYZ vertice = triangle.get_Vertex(v);
                                        // A vertex lying outside every room's volume returns null
                                        // and is ignored.
                                        Autodesk.Revit.DB.Architecture.Room oRoom = oDoc.GetRoomAtPoint(vertice);
                                        if (oRoom != null)
                                        {
                                            if (!foundRooms.ContainsKey(oRoom.Id.IntOrLong()))
                                            {
                                                foundRooms.Add(oRoom.Id.IntOrLong(), oRoom);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A ceiling with no vertex inside any room adds no rows.
                foreach (var oFoundRoom in foundRooms)
                {
                    var dr = oDataTable.NewRow();
                    dr["RoomId"] = oFoundRoom.Value.Id.IntOrLong();
                    dr["RoomElement"] = oFoundRoom.Value;
                    dr["CeilingId"] = oCeiling.Id.IntOrLong();
                    dr["CeilingElement"] = oCeiling;
                    var oParameterCeilingHeightOverFloor = ParameterUtilsAc.GetParameter(oCeiling, BuiltInParameter.CEILING_HEIGHTABOVELEVEL_PARAM);
                    // CeilingOffset is written only when the parameter exists and stores a double;
                    // otherwise the column keeps its default.
                    if (oParameterCeilingHeightOverFloor != null && oParameterCeilingHeightOverFloor.StorageType == StorageType.Double)
                        dr["CeilingOffset"] = oParameterCeilingHeightOverFloor.AsDouble();
                    oDataTable.Rows.Add(dr);
                }
            }
        }
        /// <summary>
        /// For each element row, looks for rooms in front of and behind the element using
        /// CalculateNotHosted and records them in dtNotHosted. The ref parameters are only read
        /// from and appended to, never reassigned.
        /// </summary>
        public static void CalculateNotHostedHolesData(UIApplication uiApp, ref DataTable dtFamilyInstanceData, ref DataTable dtNotHosted)
        {
            // Damit es nicht immer wieder deklariert werden muss, hier global verfügbar machen
            XYZ oInvertedVector = null;

            // Abhängig von der Kategorie
            Element oElement = null;
            // These are declared outside the loop and reassigned for each row; the vector is reset
            // at the top of each pass.
            BoundingBoxXYZ oBB = null;
            Dictionary<long, ZaltezaCheckPointRoom> oCalculatedContainments = null;

            foreach (DataRow drCalc in dtFamilyInstanceData.Rows)
            {
                try
                {
                    // Variable wieder auf Ausgangswert rücksetzen
                    oInvertedVector = null;
                    // "ElementObject" must hold a Revit Element. A failed cast or a missing column
                    // throws and is swallowed by the catch below, skipping the row.
                    oElement = (drCalc["ElementObject"] as Autodesk.Revit.DB.Element);

                    // Elements without a bounding box are skipped entirely.
                    oBB = oElement.BoundingBoxXYZ();

                    if (oBB != null)
                    {
                        // in Richtung der Öffnung-OrientierungsVektor (Front) schauen
                        if (oElement is FamilyInstance)
                        {
                            // Family instances are probed along their facing direction, walls
                            // along their Orientation. Any other element type leaves the vector
                            // null and is skipped.
                            oInvertedVector = (oElement as FamilyInstance).FacingOrientation.Normalize();
                        }
                        else if (oElement is Wall)
                        {
                            oInvertedVector = (oElement as Wall).Orientation.Normalize();
                        }

                        #region Schreibe die Räume bei Öffnungen aus
                        if (oInvertedVector != null)
                        {
                            // The first probe looks along the facing direction.
                            oCalculatedContainments = CalculateNotHosted(uiApp, oElement, oBB, oInvertedVector);

                            // A family instance needs more than one room in this direction before
                            // rows are written; a wall needs only one.
                            if (oCalculatedContainments.Count > 1 || (oElement is Wall && oCalculatedContainments.Count > 0))
                            {
                                #region Erstelle DataTable für weitere Benutzung
                                // Rows from the facing-direction probe are marked FaceOriented =
                                // true.
                                AddFoundElementDataRow(oCalculatedContainments, oElement, ref dtNotHosted, true);
                                #endregion
                            }

                            // The same element is then probed in the opposite direction, and those
                            // rows get FaceOriented = false.
                            oInvertedVector = oInvertedVector * -1;
                            oCalculatedContainments = CalculateNotHosted(uiApp, oElement, oBB, oInvertedVector);

                            if (oCalculatedContainments.Count > 1 || (oElement is Wall && oCalculatedContainments.Count > 0))
                            {
                                #region Erstelle DataTable für weitere Benutzung
                                AddFoundElementDataRow(oCalculatedContainments, oElement, ref dtNotHosted, false);
                                #endregion
                            }
                        }

                    }

                    #endregion
                }
                catch (Exception ex) { }
            }
        }
        /// <summary>
        /// Writes one dtNotHosted row for each found room, copying the element, its host where
        /// present, the probe direction flag and the check point.
        /// </summary>
        public static void AddFoundElementDataRow(Dictionary<long, ZaltezaCheckPointRoom> oRooms, Autodesk.Revit.DB.Element oElement, ref DataTable dtNotHosted, bool FaceOriented)
        {
            // The dictionary key is not used; each value supplies the room and check point.
            foreach (KeyValuePair<long, ZaltezaCheckPointRoom> pair in oRooms)
            {
                ZaltezaCheckPointRoom zaltezaCheckPointAndRoom = pair.Value;

                // Entries without a room are skipped, so a dictionary of only empty entries adds
                // nothing.
                if (zaltezaCheckPointAndRoom != null && zaltezaCheckPointAndRoom.Room != null)
                {
                    var dr = dtNotHosted.NewRow();
                    dr["RoomId"] = zaltezaCheckPointAndRoom.Room.Id.IntOrLong();
                    dr["RoomElement"] = zaltezaCheckPointAndRoom.Room;
                    dr["FamilyInstanceId"] = oElement.Id.IntOrLong();
                    dr["FamilyInstanceElement"] = oElement;
                    // Host columns are filled only for family instances that have a host. Walls
                    // and unhosted instances leave them as DBNull.
                    if (oElement is FamilyInstance)
                    {
                        FamilyInstance oElementFamilyInstance = oElement as FamilyInstance;
                        if (oElementFamilyInstance.Host != null)
                        {
                            dr["FamilyInstanceHostId"] = oElementFamilyInstance.Host.Id.IntOrLong();
                            dr["FamilyInstanceHostElement"] = oElementFamilyInstance.Host;
                        }
                    }
                    dr["FaceOriented"] = FaceOriented;

                    // Without a check point, X, Y and Z stay DBNull.
                    if (zaltezaCheckPointAndRoom.CheckPoint != null)
                    {
                        dr["X"] = zaltezaCheckPointAndRoom.CheckPoint.X;
                        dr["Y"] = zaltezaCheckPointAndRoom.CheckPoint.Y;
                        dr["Z"] = zaltezaCheckPointAndRoom.CheckPoint.Z;
                    }
                    dtNotHosted.Rows.Add(dr);
                }
            }


        }



        #endregion
    }
}
