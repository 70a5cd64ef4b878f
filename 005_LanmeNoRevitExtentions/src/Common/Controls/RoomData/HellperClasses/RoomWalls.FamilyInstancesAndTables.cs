/*
 * Collects Revit elements and geometry into System.Data tables that describe rooms, their boundary
 * segments, doors and openings, hosted objects and ceilings or floors. The Get*DTStructure methods
 * build the empty schemas, GetFamilyInstances fills a door-style table, and
 * AddRoomsWallsRowEmptyElement appends boundary-segment rows numbered by a zaltezaId counter
 * passed by ref and shared with AddCeilingsAndFloors. SetWallData runs after those rows exist: it
 * links rows that have no wall to the wall row whose line ends where they start, and it derives a
 * direction vector for them. AddCeilingsAndFloors and GetElements pick floor, roof and ceiling
 * faces by intersecting lines with solids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Resources;
using System.Windows;
using System.Data;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Analysis;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {
        /// <summary>
        /// Fills oDataTable with one row per FamilyInstance or Opening of the given category, read
        /// from linkedDocument when one is supplied and otherwise from the active document. The
        /// table must have "Id" and "ElementObject" columns, because these are written without a
        /// check. Every other column is filled only if the table contains it, so a narrower schema
        /// than GetDoorsDTStructure is accepted.
        /// </summary>
        public static void GetFamilyInstances(UIApplication oApplication, BuiltInCategory oCategory, System.Data.DataTable oDataTable, Document linkedDocument = null)
        {
            ElementCategoryFilter doorsFilter = new ElementCategoryFilter(oCategory);

            IEnumerator<Element> eFamilyInstanceEnumerator = null;

            if (linkedDocument != null)
            {
                eFamilyInstanceEnumerator = new FilteredElementCollector(linkedDocument).WherePasses(doorsFilter).GetEnumerator();
            }
            else
            {
                eFamilyInstanceEnumerator = new FilteredElementCollector(oApplication.ActiveUIDocument.Document).WherePasses(doorsFilter).GetEnumerator();
            }

            while (eFamilyInstanceEnumerator.MoveNext())
            {
                // Elements of the category that are neither FamilyInstance nor Opening are passed
                // over without adding a row.
                if (eFamilyInstanceEnumerator.Current is FamilyInstance)
                {
                    FamilyInstance fi = eFamilyInstanceEnumerator.Current as FamilyInstance;

                    //убираем из выборки дверные блоки не принадлежащие стене
                    if (fi.Location == null
                        || !(fi.Location is LocationPoint)
                        )
                    {
                        // A row is added to the table only by Rows.Add at the end of the branch,
                        // so a continue before that point drops the element without leaving a
                        // half-filled row.
                        continue;
                    }

                    DataRow dr = oDataTable.NewRow();
                    dr["Id"] = fi.Id.IntOrLong();
                    dr["ElementObject"] = fi;

                    //получаем информацию о положении объекта
                    if (oDataTable.Columns.Contains("Location"))
                    {
                        Location oLocation = null;
                        if (fi.Location != null)
                        {
                            oLocation = fi.Location;

                            // The Location text is written whenever a "Location" column exists,
                            // but the X/Y/Z coordinates are written only when all three coordinate
                            // columns are also present.
                            dr["Location"] = oLocation.ToString();

                            if (oDataTable.Columns.Contains("LocationPointX")
                             && oDataTable.Columns.Contains("LocationPointY")
                             && oDataTable.Columns.Contains("LocationPointZ")
                             && oLocation is LocationPoint)
                            {
                                LocationPoint lp = oLocation as LocationPoint;
                                dr["LocationPointX"] = lp.Point.X;
                                dr["LocationPointY"] = lp.Point.Y;
                                dr["LocationPointZ"] = lp.Point.Z;
                            }
                        }
                        else
                        {
                            BoundingBoxXYZ bbXYZ = fi.get_BoundingBox(null);
                            if (bbXYZ == null)
                            {
                                continue;
                            }
                            else
                            {
                                dr["LocationPointX"] = bbXYZ.Min.X;
                                dr["LocationPointY"] = bbXYZ.Min.Y;
                                dr["LocationPointZ"] = bbXYZ.Min.Z;
                            }
                        }
                    }

                    if (oDataTable.Columns.Contains("HostId") && fi.Host != null)
                    {
                        dr["HostId"] = fi.Host.Id.IntOrLong();
                    }

                    // The same phase is passed to the three room lookups below, so FromRoom,
                    // ToRoom and Room are all resolved in the instance's own phase.
                    var phase = fi.GetPhase();

                    //пытаемся получить информацию о принадлежности помещениям
                    if (oDataTable.Columns.Contains("FromRoom"))
                    {
                        // Any exception from the room lookup is swallowed, so FromRoom and
                        // FromRoomUid stay DBNull. The Uid column must exist whenever FromRoom
                        // exists, because it is written without its own check.
                        try
                        {
                            var el = fi.get_FromRoom(phase);
                            if (el != null)
                            {
                                dr["FromRoom"] = el;
                                dr["FromRoomUid"] = el.UniqueId;
                            }
                        }
                        catch (Exception)
                        {
                            //не обрабатываемое исключение, если отсутствуют Rooms
                        }
                    }

                    // Same pattern as FromRoom: on an exception or a null room, ToRoom and
                    // ToRoomUid are left DBNull.
                    if (oDataTable.Columns.Contains("ToRoom"))
                    {
                        try
                        {
                            var el = fi.get_ToRoom(phase);
                            if (el != null)
                            {
                                dr["ToRoom"] = el;
                                dr["ToRoomUid"] = el.UniqueId;
                            }
                        }
                        catch (Exception)
                        {
                            //не обрабатываемое исключение, если отсутствуют Rooms
                        }
                    }

                    // Same pattern again for the room the instance stands in.
                    if (oDataTable.Columns.Contains("Room"))
                    {
                        try
                        {
                            var el = fi.get_Room(phase);
                            if (el != null)
                            {
                                dr["Room"] = el;
                                dr["RoomUid"] = el.UniqueId;
                            }
                        }
                        catch (Exception)
                        {
                            //не обрабатываемое исключение, если отсутствуют Rooms
                        }
                    }

                    oDataTable.Rows.Add(dr);

                }
                else if (eFamilyInstanceEnumerator.Current is Opening)
                {
                    Opening oOpening = eFamilyInstanceEnumerator.Current as Opening;
                    DataRow dr = oDataTable.NewRow();
                    dr["Id"] = oOpening.Id.IntOrLong();
                    dr["ElementObject"] = oOpening;
                    if (oDataTable.Columns.Contains("Location"))
                    {
                        // For openings, the point comes first from the GetLocationPoint extension.
                        // When that gives null, a point computed by SystemOpeningUtilities is used
                        // instead.
                        LocationPoint lp = oOpening.GetLocationPoint();

                        if (lp != null)
                        {
                            Location oLocation = oOpening.Location;

                            dr["Location"] = oLocation.ToString();

                            if (oDataTable.Columns.Contains("LocationPointX")
                             && oDataTable.Columns.Contains("LocationPointY")
                             && oDataTable.Columns.Contains("LocationPointZ"))
                            {
                                dr["LocationPointX"] = lp.Point.X;
                                dr["LocationPointY"] = lp.Point.Y;
                                dr["LocationPointZ"] = lp.Point.Z;
                            }
                        }
                        else
                        {
                            // If this fallback also gives null, the opening gets no row. In the
                            // fallback the "Location" text is not written, and the coordinate
                            // columns are written without checking that they exist.
                            XYZ xyz = LanmeNo.ElementUtils.SystemOpeningUtils.SystemOpeningUtilities.GetLocationPoint(oOpening, null, null);

                            if (xyz == null)
                            {
                                continue;
                            }
                            else
                            {
                                dr["LocationPointX"] = xyz.X;
                                dr["LocationPointY"] = xyz.Y;
                                dr["LocationPointZ"] = xyz.Z;
                            }
                        }
                    }

                    if (oDataTable.Columns.Contains("HostId") && oOpening.Host != null)
                    {
                        dr["HostId"] = oOpening.Host.Id.IntOrLong();
                    }

                    oDataTable.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Must run after the boundary rows have been added with their zaltezaId values and line
        /// coordinates, because both passes sort and match on them. Adds a "Vector" column of type
        /// XYZ when it is missing. The table also needs the WallId, CurveType,
        /// BoundarySegmentElementTypeName and BoundarySegmentCurve columns.
        /// </summary>
        public static void SetWallData(UIApplication app, System.Data.DataTable dtRoomsWalls)
        {
            if (!dtRoomsWalls.Columns.Contains("Vector"))
                dtRoomsWalls.Columns.Add("Vector", typeof(Autodesk.Revit.DB.XYZ));

            //записываем в строки данных по границам помещений данные по ассоциированным стенам (в том числе - толщина)
            foreach (DataRowView drv in new DataView(dtRoomsWalls, "WallId is null", "zaltezaId", DataViewRowState.CurrentRows))
            {
                // Each row here has no WallId yet. A matching wall row is looked up by endpoint,
                // and its wall and room data are copied into this row.
                DataRow dr = drv.Row;

                // The invariant culture makes the numbers print with a '.' decimal separator. The
                // DataView filter grammar needs that, whatever the user's locale.
                string sStartX = Convert.ToString(dr["LineStartX"], CultureInfo.InvariantCulture);
                string sStartY = Convert.ToString(dr["LineStartY"], CultureInfo.InvariantCulture);
                string sStartZ = Convert.ToString(dr["LineStartZ"], CultureInfo.InvariantCulture);

                // Matches rows that have a wall and whose line end lies within 0.001 of this row's
                // line start on each axis. For example, a start of (2, 0, 0) matches an end of
                // (2.0004, 0, 0) but not (2.002, 0, 0).
                string sFilter = "WallId is not null AND (LineEndX - " + sStartX
                    + ") > (-0.001)  AND (LineEndX - " + sStartX + ") < (0.001) "
                    + " AND (LineEndY - " + sStartY + ") > (-0.001)  AND (LineEndY - " + sStartY + ") < (0.001) "
                    + " AND (LineEndZ - " + sStartZ + ") > (-0.001)  AND (LineEndZ - " + sStartZ + ") < (0.001) ";

                var drView = new DataView(dtRoomsWalls, sFilter, "", DataViewRowState.CurrentRows);

                // Data is copied only when exactly one wall row matches and that wall's boundary
                // is a straight line. No match or several matches leave the row unchanged.
                if (drView.Count == 1 && (drView[0]["CurveType"] as string) == "Autodesk.Revit.DB.Line")
                {
                    dr["WallId"] = drView[0]["WallId"];
                    dr["WallElement"] = drView[0]["WallElement"];
                    dr["WallHeight"] = drView[0]["WallHeight"];
                    dr["RoomId"] = drView[0]["RoomId"];
                    dr["RoomElement"] = drView[0]["RoomElement"];

                    // The zaltezaId cast needs int values. The six line coordinates of the matched
                    // row below must be set, because they are unboxed straight to double.
                    int iWall = (int)dr["zaltezaId"];
                    int iDoor = (int)drView[0]["zaltezaId"];

                    XYZ v1 = new XYZ((double)drView[0]["LineStartX"]
                            , (double)drView[0]["LineStartY"]
                            , (double)drView[0]["LineStartZ"]);
                    XYZ v2 = new XYZ((double)drView[0]["LineEndX"]
                            , (double)drView[0]["LineEndY"]
                            , (double)drView[0]["LineEndZ"]);

                    // The vector runs along the matched wall line, oriented by which row was
                    // numbered first. For a wall line from (0,0,0) to (2,0,0), a higher zaltezaId
                    // on this row gives (1,0,0) and a lower one gives (-1,0,0). Equal ids leave
                    // Vector unset.
                    if (iWall > iDoor)
                    {
                        dr["Vector"] = (v2 - v1).Normalize();
                    }
                    else if (iWall < iDoor)
                    {
                        dr["Vector"] = (v1 - v2).Normalize();
                    }
                }
            }
            // this part is experimental and unstable - the doors (generic) must be placed outside the room, but inside the wall,
            // doesn't work fine if there is wall with other room on the other side
            // тоже экспериментальная и нестабильная часть - двери (Generic) должны быть расположены за пределами помещения
            // но внутри стены, при условии наличия смежного помещения находящегося за спрятанной в стене дверью - работает с ошибками
            DataView dtvDoors = new DataView(dtRoomsWalls, "BoundarySegmentElementTypeName='Autodesk.Revit.DB.FamilyInstance' ", "zaltezaId", DataViewRowState.CurrentRows);
            // ToTable with distinct=true reduces the family-instance segments to one row per
            // WallId/RoomId pair, so each wall-and-room group is handled once.
            foreach (DataRow drWall in dtvDoors.ToTable(true, new string[] { "WallId", "RoomId" }).Rows)
            {
                if (drWall["WallId"] == DBNull.Value)
                    continue;
                // Takes every boundary row, of any element type, that lies on this wall in this
                // room, in zaltezaId order. The segment order therefore follows the order in which
                // the rows were added.
                DataView drvDoors = new DataView(dtRoomsWalls, "WallId=" + drWall["WallId"].ToString() + " AND RoomId=" + drWall["RoomId"].ToString()
                    , "zaltezaId", DataViewRowState.CurrentRows);
                if (drvDoors.Count > 0)
                {
                    int iCountBoundarySegment = drvDoors.Count;
                    // Only groups of 3 or 4 segments get vectors. Groups of any other size are
                    // left as they are.
                    if (iCountBoundarySegment == 4 || iCountBoundarySegment == 3)
                    {
                        // Each segment's Vector is set to the direction of the segment that
                        // follows it.
                        for (int i = 0; i <= drvDoors.Count - 1; i++)
                        {
                            Curve crvCurrent = drvDoors[i]["BoundarySegmentCurve"] as Curve;
                            Curve crvNext = null;
                            // With 4 segments the last one wraps to the first, which treats the
                            // group as a closed loop. With 3, it takes the previous segment
                            // reversed instead. For segments A, B and C, C's vector is therefore
                            // the negated direction of B.
                            if (i == drvDoors.Count - 1)
                            {
                                if (iCountBoundarySegment == 4)
                                {
                                    crvNext = drvDoors[0]["BoundarySegmentCurve"] as Curve;
                                }
                                else if (iCountBoundarySegment == 3)
                                {
                                    crvNext = drvDoors[i - 1]["BoundarySegmentCurve"] as Curve;
                                    crvNext = LanmeNo.Geometry.LineUtils.NewLineBound(LanmeNo.Geometry.CurveUtils.GetEndPoint(crvNext, 1), LanmeNo.Geometry.CurveUtils.GetEndPoint(crvNext, 0));
                                }
                            }
                            else
                            {
                                crvNext = drvDoors[i + 1]["BoundarySegmentCurve"] as Curve;
                            }

                            // Arcs or other curves on either side leave Vector unset for that
                            // segment.
                            if (crvCurrent is Line && crvNext is Line)
                            {
                                Line lineNext = crvNext as Line;
                                drvDoors[i]["Vector"] = (LanmeNo.Geometry.CurveUtils.GetEndPoint(lineNext, 1) - LanmeNo.Geometry.CurveUtils.GetEndPoint(lineNext, 0)).Normalize();
                            }
                        }
                    }
                }
            }
            // AcceptChanges commits every edit above, so all rows end with state Unchanged. Code
            // that runs afterwards cannot find these edits by RowState.
            dtRoomsWalls.AcceptChanges();
        }

        /// <summary>
        /// Appends one row to dtRoomsWalls for a room boundary segment and stores the current
        /// zaltezaId in it. When oBoundarySegment is null, the row holds only that id. When it is
        /// not null, oRoom must not be null, because its Id and UnboundedHeight are read.
        /// </summary>
        private static void AddRoomsWallsRowEmptyElement(UIApplication uiApp, ref System.Data.DataTable dtRoomsWalls,
ref System.Data.DataTable dtHostedObjects, ref System.Data.DataTable dtDoors, ref System.Data.DataTable dtWindows, ref System.Data.DataTable dtGenericModels,
BoundarySegment oBoundarySegment, ref int zaltezaId, ref Autodesk.Revit.DB.Architecture.Room oRoom)
        {
            System.Data.DataRow dr = dtRoomsWalls.NewRow();

            dr["zaltezaId"] = zaltezaId;

            if (oBoundarySegment != null)
            {
                dr["RoomId"] = oRoom.Id.IntOrLong();
                dr["RoomElement"] = oRoom;

                Autodesk.Revit.DB.Curve oCurve = oBoundarySegment.GetCurve();

                if (oCurve != null)
                {
                    dr["BoundarySegmentCurve"] = oCurve;

                    // Lines and arcs fill the same fields: length, room height, and the
                    // coordinates of endpoints 0 and 1. Any other curve type keeps only the curve
                    // object, and its coordinate columns stay DBNull.
                    if (oCurve is Autodesk.Revit.DB.Line)
                    {
                        Autodesk.Revit.DB.Line oLine = oCurve as Autodesk.Revit.DB.Line;
                        dr["Length"] = oLine.Length;
                        dr["RoomUnboundedHeight"] = oRoom.UnboundedHeight;
                        dr["LineStartX"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 0).X;
                        dr["LineStartY"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 0).Y;
                        dr["LineStartZ"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 0).Z;
                        dr["LineEndX"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 1).X;
                        dr["LineEndY"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 1).Y;
                        dr["LineEndZ"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 1).Z;
                    }
                    else if (oCurve is Autodesk.Revit.DB.Arc)
                    {
                        Autodesk.Revit.DB.Arc oLine = oCurve as Autodesk.Revit.DB.Arc;
                        dr["Length"] = oLine.Length;
                        dr["RoomUnboundedHeight"] = oRoom.UnboundedHeight;
                        dr["LineStartX"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 0).X;
                        dr["LineStartY"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 0).Y;
                        dr["LineStartZ"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 0).Z;
                        dr["LineEndX"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 1).X;
                        dr["LineEndY"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 1).Y;
                        dr["LineEndZ"] = LanmeNo.Geometry.CurveUtils.GetEndPoint(oLine, 1).Z;
                    }
                }
            }

            dtRoomsWalls.Rows.Add(dr);

            // The counter rises only after the row is added, so rows get consecutive ids. If the
            // counter is 5 on entry, this row gets 5 and the caller sees 6. That ordering is what
            // SetWallData sorts and compares on.
            zaltezaId = zaltezaId + 1;
        }

        /// <summary>
        /// Schema for the room boundary and wall table. Entries given without a type use the
        /// Add(string) overload and become string columns, such as WallTypeName, CurveType and
        /// Material. Id columns are int, so the values written to them must fit that type.
        /// </summary>
        public static System.Data.DataTable GetWallsDTStructure()
        {
            var dtAdditionalWalls = new System.Data.DataTable("Walls")
            {
                Columns =
                {
                    {"zaltezaId", typeof(int)},
                    {"RoomId", typeof(int)},
                    {"RoomElement", typeof(Element)},
                    {"RoomUnboundedHeight", typeof(double)},

                    {"WallId", typeof(int)},
                    {"WallElement", typeof(Element)},
                    {"WallTypeId", typeof(int)},
                    {"WallTypeElement", typeof(Element)},
                    {"WallTypeName"},
                    {"CurveType"},
                    {"WallHeight", typeof(double)},
                    {"Length", typeof(double)}, //длина кривой ограничивающей помещение имеет смысл, 
                    //только в том случае, если BoundarySegmentElementType= "Autodesk.Revit.DB.Wall"
                {"CalculatingHeigth", typeof(double) },
                {"CalculatingHeigthDisplay", typeof(double) },
                {"AreaBrutto", typeof(double)},
                {"AreaNetto", typeof(double)},

                {"AreaBruttoDisplay", typeof(double)},
                {"AreaNettoDisplay", typeof(double)},

                {"LineStartX", typeof(double)},
                {"LineStartY", typeof(double)},
                {"LineStartZ", typeof(double)},
                {"LineEndX", typeof(double)},
                {"LineEndY", typeof(double)},
                {"LineEndZ", typeof(double)},

                {"Material"},
                    { "BoundaryCurve", typeof(Curve) }
                }
            };
            return dtAdditionalWalls;
        }

        /// <summary>
        /// Schema that matches the columns GetFamilyInstances writes. The room columns are typed as
        /// Room, and the Uid columns hold the rooms' UniqueId strings.
        /// </summary>
        public static System.Data.DataTable GetDoorsDTStructure()
        {
            var dtAdditionalDoors = new System.Data.DataTable("Doors")
            {
                Columns =
                    {
                        {"Id", typeof(int)},
                        {"ElementObject", typeof(Element)},
                        {"Location"},
                        {"LocationPointX", typeof(double)},
                        {"LocationPointY", typeof(double)},
                        {"LocationPointZ", typeof(double)},
                        {"HostId", typeof(int)},
                        {"FromRoom", typeof(Autodesk.Revit.DB.Architecture.Room)},
                        {"ToRoom", typeof(Autodesk.Revit.DB.Architecture.Room)},
                        {"Room", typeof(Autodesk.Revit.DB.Architecture.Room)},
                        {"FromRoomUid"},
                        {"ToRoomUid"},
                        {"RoomUid"}
                    }
            };

            return dtAdditionalDoors;
        }

        /// <summary>
        /// Schema for links between host and hosted elements. Type is a string column, and
        /// Qualified is a bool with three coordinate columns alongside it.
        /// </summary>
        public static System.Data.DataTable GetHostedObjectsDTStructure()
        {
            var dtHostedObjects = new System.Data.DataTable("HostedObjects")
            {
                Columns =
                {
                    {"zaltezaId", typeof(int)},
                    {"Type"},
                    {"HostId", typeof(int)},
                    {"HostElement", typeof(Element)},
                    {"HostedId", typeof(int)},
                    {"HostedElement", typeof(Element)},
                    {"Distance2Host", typeof(double)},
                    {"Qualified", typeof(bool)},
                    {"QualifiedX", typeof(double)},
                    {"QualifiedY", typeof(double)},
                    {"QualifiedZ", typeof(double)}
                }
            };

            return dtHostedObjects;
        }

        /// <summary>
        /// Schema that pairs each room with a ceiling element and an offset value.
        /// </summary>
        public static System.Data.DataTable GetRoomCeilingsDTStructure()
        {
            var dtRoomCeilings = new System.Data.DataTable("RoomCeilings")
            {
                Columns =
                {
                        {"RoomId", typeof(int)},
                        {"RoomElement", typeof(Element)},
                        {"CeilingId", typeof(int)},
                        {"CeilingElement", typeof(Element)},
                        {"CeilingOffset", typeof(double)}
                }
            };
            return dtRoomCeilings;
        }

        /// <summary>
        /// Finds the floor face nearest below the room's location point and the roof, floor or
        /// ceiling face nearest above it, then passes each one found to AddRoomsWallsRowFloor. The
        /// upper face goes first, so it receives the lower zaltezaId if that method numbers rows
        /// from the shared counter.
        /// </summary>
        private static void AddCeilingsAndFloors(UIApplication uiApp, Autodesk.Revit.DB.Architecture.Room room, ref System.Data.DataTable dtDisplyData, ref System.Data.DataTable dtRoomsWalls, ref int zaltezaId)
        {
            XYZ roomPoint = room.GetLocationPointPoint();

            // The 0.001 tolerance counts a face lying exactly at the room point's height as below
            // the room, so a floor surface at the room's level becomes the lower face.
            double roomLocationPointPlusPEps = roomPoint.Z + 0.001;
            Line line = LanmeNo.Geometry.LineUtils.NewLineUnbound(roomPoint, XYZ.BasisZ);
            // p1 and p2 share X and Y, so the outline is a vertical segment from 2 units below the
            // room point to 2 units above its unbounded height. Only elements whose bounding box
            // crosses that segment are collected.
            XYZ p1 = new XYZ(roomPoint.X
                , roomPoint.Y
                , roomPoint.Z - 2.0);

            XYZ p2 = new XYZ(roomPoint.X
                , roomPoint.Y
                , roomPoint.Z + room.UnboundedHeight + 2.0);

            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(p1, p2));
            FilteredElementCollector elFilter = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
            elFilter.WherePasses(filter);

            ElementFace outFace = null;
            ElementFace inFace = null;

            foreach (Element el in elFilter)
            {
                if (el is RoofBase || el is Floor || el is CeilingAndFloor)
                {

                    foreach (var solid in SolidUtilities.GetSolids(el, false))
                    {
                        List<Face> faces = null;
                        // faces must line up with intersections index by index, because faces[i]
                        // is taken as the face hit at intersections[i].
                        List<Autodesk.Revit.DB.XYZ> intersections = IntersectionUtils.FindIntersectionsMethod(line, solid, out faces, uiApp.Application);

                        for (int i = 0; i < intersections.Count; i++)
                        {
                            // Below the threshold the highest hit is kept, and above it the lowest
                            // hit is kept. With the room point at Z=0, a slab with faces at 0 and
                            // -0.5 gives the lower face at 0, and a ceiling at 9 gives the upper
                            // face.
                            if (intersections[i].Z < roomLocationPointPlusPEps)
                            {
                                if (inFace == null)
                                    inFace = new ElementFace(el, faces[i], GetMaterialName(el, faces[i] as PlanarFace), intersections[i]);
                                else
                                {
                                    if (inFace.pointOnFace.Z < intersections[i].Z)
                                    {
                                        inFace = new ElementFace(el, faces[i], GetMaterialName(el, faces[i] as PlanarFace), intersections[i]);
                                    }
                                }
                            }
                            else
                            {
                                if (outFace == null)
                                    outFace = new ElementFace(el, faces[i], GetMaterialName(el, faces[i] as PlanarFace), intersections[i]);
                                else
                                {
                                    if (outFace.pointOnFace.Z > intersections[i].Z)
                                    {
                                        outFace = new ElementFace(el, faces[i], GetMaterialName(el, faces[i] as PlanarFace), intersections[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            ElementFaceList eFL = new ElementFaceList();

            if (outFace != null)
            {
                eFL.Add(outFace);
            }
            if (inFace != null)
            {
                eFL.Add(inFace);
            }

            foreach (ElementFace ef in eFL.ElementFaces)
            {
                AddRoomsWallsRowFloor(uiApp, ef, ref dtDisplyData, ref dtRoomsWalls, ref zaltezaId, ref room);
            }
        }

        /// <summary>
        /// Returns the name of the compound-structure material chosen for the face direction. It
        /// returns "" for a null or non-planar face, for no material, and for any exception.
        /// </summary>
        private static string GetMaterialName(Element el, PlanarFace pf)
        {
            try
            {
                if (pf == null)
                {
                    return "";
                }

                string result = "";
                Material material = null;
                bool isHorizontal = false;

                // A face counts as horizontal when its normal has any upward part. A normal of
                // (0,0,1) is at angle 0 and counts, while a downward (0,0,-1) at π or a vertical
                // normal at exactly π/2 does not.
                if (pf.FaceNormal.AngleTo(XYZ.BasisZ) < (Math.PI * 0.5))
                {
                    isHorizontal = true;
                }
                material = LanmeNo.ElementUtils.ElementInfoUtils.GetMaterialFromCompoundStructure(el, isHorizontal);

                if (material != null)
                {
                    result = material.Name;
                }

                return result;
            }
            catch (Exception)
            {
            }

            return "";
        }

        /// <summary>
        /// Flips the normal so that it points down when origin lies below roomLocationPoint, and up
        /// otherwise. For example, (0,0,1) below the room makes an angle of π with -Z, so it
        /// becomes (0,0,-1). A normal at exactly 90° is returned unchanged.
        /// </summary>
        private static XYZ GetNormal4VerticalFace(double roomLocationPoint, XYZ normal, XYZ origin)
        {
            XYZ normalFace = normal;

            if (origin.Z < roomLocationPoint)
            {
                if (normal.AngleTo(XYZ.BasisZ * -1) > (Math.PI * 0.5))
                {
                    normalFace = normal * -1;
                }
            }
            else
            {
                if (normal.AngleTo(XYZ.BasisZ) > (Math.PI * 0.5))
                {
                    normalFace = normal * -1;
                }
            }

            return normalFace;
        }

        /// <summary>
        /// Adds face to es, with its material name, when the face lies on the room's closed shell.
        /// Every exception is swallowed, including the one raised when the face yields no points,
        /// so a failure simply adds nothing.
        /// </summary>
        private static void GetElements(ref ElementFaceList es, Document doc, Autodesk.Revit.DB.Face face, Element el, Autodesk.Revit.DB.Solid roomClosedShellSolid, bool drawFoundFace = false)
        {
            try
            {
                List<Autodesk.Revit.DB.XYZ> lstPoints = LanmeNo.Geometry.CurveArrayUtils.GetPointsAll(LanmeNo.Geometry.FaceUtils.GetCurveArray(doc, face));

                var firstPoint = lstPoints[0];

                // The point farthest from the first point gives a diagonal across the face. For a
                // rectangle with corners (0,0), (4,0), (4,2) and (0,2), the diagonal runs from
                // (0,0) to (4,2), and its midpoint (2,1) is the face centre.
                Autodesk.Revit.DB.XYZ cornerPoint = lstPoints.Select(item => new { item, dist = firstPoint.DistanceTo(item) }).OrderByDescending(a => a.dist).Select(a => new { a.dist, a.item }).FirstOrDefault().item;

                Autodesk.Revit.DB.Line foundFaceBound = LanmeNo.Geometry.LineUtils.NewLineBound(firstPoint, cornerPoint);
                XYZ foundFaceBoundMiddlePoint = foundFaceBound.GetMiddlePointOfCurve();
                PlanarFace pf = face as PlanarFace;

                if (pf == null)
                {
                    return;
                }

                //Если нормаль к грани перпендикулярна оси Z - пропускаем
                if (Math.Abs(pf.FaceNormal.AngleTo(XYZ.BasisZ) - Math.PI * 0.5) < 0.01)
                {
                    return;
                }

                Line faceNormalLine = LanmeNo.Geometry.LineUtils.NewLineUnbound(foundFaceBoundMiddlePoint, pf.FaceNormal);

                List<Autodesk.Revit.DB.Face> faces = null;

                // The unbound line through the midpoint along the normal is intersected with the
                // room solid. The hits are then sorted by their distance from the midpoint.
                var findIntersectionsMethod =
                    IntersectionUtils.FindIntersectionsMethod(faceNormalLine, roomClosedShellSolid, out faces, doc.Application)
                    .Select(item => new { item, dist = foundFaceBoundMiddlePoint.DistanceTo(item) }).OrderBy(a => a.dist)
                    .Select(a => new { a.dist, a.item });

                // The face is kept only if the nearest hit lies within 0.001 of its midpoint,
                // which means the face touches the room shell. The material lookup after that uses
                // the same upward-normal rule as GetMaterialName.
                if (findIntersectionsMethod.Count() > 0 &&
                    findIntersectionsMethod.First().dist < 0.001)
                {
                    string result = "";
                    Material material = null;
                    bool isHorizontal = false;

                    if (pf.FaceNormal.AngleTo(XYZ.BasisZ) < (Math.PI * 0.5))
                    {
                        isHorizontal = true;
                    }

                    material = LanmeNo.ElementUtils.ElementInfoUtils.GetMaterialFromCompoundStructure(el, isHorizontal);

                    if (material != null)
                    {
                        result = material.Name;
                    }

                    es.Add(el, face, result);

                    // When drawFoundFace is set, the edges of each face that was kept are drawn in
                    // doc.
                    if (drawFoundFace)
                    {
                        LanmeNo.Geometry.DrawUtils.DrawFaceEadges(doc, face);
                    }
                }
            }
            catch { }
        }
    }
}
