using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {
        /// <summary>The room's boundary loops, taken at the finish faces of its bounding elements.</summary>
        public static List<List<BoundarySegment>> GetBoundarySegmentArrayArray(SpatialElement oRoom) =>
            (oRoom.GetBoundarySegments(new SpatialElementBoundaryOptions { SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish })
            ?? new List<IList<BoundarySegment>>()).Select(loop => loop.ToList()).ToList();

        /// <summary>The segments of all of the room's or space's boundary loops, in loop order.</summary>
        public static IList<BoundarySegment> GetBoundarySegments(SpatialElement spatialElement) =>
            GetBoundarySegmentArrayArray(spatialElement).SelectMany(loop => loop).ToList();

        /// <summary>The boundary curves that the wall bounds, or all boundary curves without a wall.</summary>
        public static List<Curve> GetBoundaryCurves(SpatialElement spatialElement, Wall wall = null) =>
            GetBoundarySegments(spatialElement).Where(segment => wall == null || segment.ElementId == wall.Id).Select(segment => segment.GetCurve()).ToList();

        /// <summary>The boundary curve nearest to the point, or null without a room or boundary.</summary>
        public static Curve GetBoundaryCurveAtPointNearest(SpatialElement spatialElement, XYZ point) =>
            spatialElement == null ? null : GetBoundaryCurves(spatialElement).OrderBy(curve => curve.Distance(point)).FirstOrDefault();

        /// <summary>
        /// The ceiling of the room's or space's document met first going up from the point: the ceiling
        /// as host, the point where a vertical line through the point crosses its face, and that face.
        /// The ref arguments stay as they were where no ceiling lies above the point.
        /// </summary>
        public static void GetCeilingAtPoint(UIApplication uiApp, SpatialElement spatialElement, XYZ point, ref Element host, ref XYZ pointOnCeiling, ref Face face)
        {
            Line vertical = Line.CreateUnbound(point, XYZ.BasisZ);
            double lowest = double.MaxValue;
            foreach (Element ceiling in CollectorUtils.GetElementsOfCategory(spatialElement.Document, BuiltInCategory.OST_Ceilings))
            {
                List<Face> faces = null;
                List<XYZ> points = LanmeNo.Geometry.IntersectionUtils.GetIntersections(vertical, ceiling, ref faces);
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i].Z >= point.Z && points[i].Z < lowest)
                    {
                        lowest = points[i].Z;
                        host = ceiling;
                        pointOnCeiling = points[i];
                        face = faces[i];
                    }
                }
            }
        }

        /// <summary>
        /// The whole stretch of boundary along the wall: one line between the two farthest ends of the
        /// wall's boundary pieces, running as the first piece does; null where the wall bounds nothing.
        /// </summary>
        public static Line GetBoundaryLineFull(SpatialElement spatialElement, Wall wall)
        {
            List<Curve> curves = GetBoundaryCurves(spatialElement, wall);
            if (curves.Count < 2)
            {
                return curves.FirstOrDefault() as Line;
            }
            List<XYZ> ends = curves.SelectMany(curve => new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) }).ToList();
            XYZ start = ends[0], end = ends[1];
            foreach (XYZ a in ends)
            {
                foreach (XYZ b in ends)
                {
                    if (a.DistanceTo(b) > start.DistanceTo(end))
                    {
                        start = a;
                        end = b;
                    }
                }
            }
            XYZ direction = curves[0].GetEndPoint(1) - curves[0].GetEndPoint(0);
            return (end - start).DotProduct(direction) < 0 ? Line.CreateBound(end, start) : Line.CreateBound(start, end);
        }

        /// <summary>
        /// The rooms (of the document and its links) met looking from the element along the vector: at the
        /// centre of its bounding box, just past the box's face (0.1 ft) and a foot past it. Each room once,
        /// with the first point it was met at.
        /// </summary>
        public static Dictionary<long, ZaltezaCheckPointRoom> CalculateNotHosted(UIApplication uiApp, Element oElement, BoundingBoxXYZ oBB, XYZ oVector)
        {
            var result = new Dictionary<long, ZaltezaCheckPointRoom>();
            XYZ centre = (oBB.Min + oBB.Max) / 2;
            XYZ size = oBB.Max - oBB.Min;
            double halfDepth = (Math.Abs(oVector.X * size.X) + Math.Abs(oVector.Y * size.Y) + Math.Abs(oVector.Z * size.Z)) / 2;
            var documents = uiApp.ActiveUIDocument.Document.GetAllDocuments();

            foreach (XYZ checkPoint in new[] { centre, centre + oVector * (halfDepth + 0.1), centre + oVector * (halfDepth + 1.0) })
            {
                foreach (Document document in documents)
                {
                    Room room = document.GetRoomAtPoint(checkPoint);
                    if (room != null && !result.ContainsKey(room.Id.IntOrLong()))
                        result.Add(room.Id.IntOrLong(), new ZaltezaCheckPointRoom(room, checkPoint));
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the row of a floor or ceiling face over or under the room: its element, type and material,
        /// with the room's area as its area.
        /// </summary>
        private static void AddRoomsWallsRowFloor(UIApplication uiApp, ElementFace elementFace, ref DataTable dtDisplyData, ref DataTable dtRoomsWalls, ref int zaltezaId, ref Room oRoom)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            Element element = elementFace.element;
            DataRow drRwd = dtDisplyData.NewRow();
            DataRow drRW = dtRoomsWalls.NewRow();

            drRwd["zaltezaId"] = zaltezaId;
            drRW["zaltezaId"] = zaltezaId;
            drRwd["RoomId"] = oRoom.Id.IntOrLong();
            drRwd["RoomElement"] = oRoom;
            drRwd["RoomNumber"] = oRoom.Number;
            drRW["RoomId"] = oRoom.Id.IntOrLong();
            drRW["RoomElement"] = oRoom;

            drRwd["ElementType"] = element.ToString();
            drRwd["WallId"] = element.Id.IntOrLong();
            drRwd["WallElement"] = element;
            drRW["WallId"] = element.Id.IntOrLong();
            drRW["WallElement"] = element;
            if (element.Document.GetElement(element.GetTypeId()) is ElementType elementType)
            {
                drRW["WallTypeId"] = elementType.Id.IntOrLong();
                drRW["WallTypeElement"] = elementType;
                drRW["WallTypeName"] = elementType.Name;
                drRwd["WallTypeName"] = elementType.Name;
                drRwd["WallTypeElement"] = elementType;
            }

            drRW["AreaBrutto"] = oRoom.Area;
            drRW["AreaNetto"] = oRoom.Area;
            drRW["AreaBruttoDisplay"] = oRoom.Area.Document_Area_DUT_FromApi(document);
            drRW["AreaNettoDisplay"] = oRoom.Area.Document_Area_DUT_FromApi(document);
            drRW["Material"] = elementFace.materialName;

            dtDisplyData.Rows.Add(drRwd);
            dtRoomsWalls.Rows.Add(drRW);
            zaltezaId++;
        }

        /// <summary>
        /// Boundary rows that no element makes (no WallId) take the wall of the room's boundary line that
        /// ends where they start, in the walls table and in their display row.
        /// </summary>
        public static void SetWallData(UIApplication app, DataTable dtRoomsWalls, DataTable dtDisplyData)
        {
            List<DataRow> rows = dtRoomsWalls.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            foreach (DataRow dr in rows.Where(r => r["WallId"] is DBNull && !(r["LineStartX"] is DBNull)))
            {
                XYZ start = new XYZ((double)dr["LineStartX"], (double)dr["LineStartY"], (double)dr["LineStartZ"]);
                List<DataRow> found = rows.Where(r => r["WallElement"] is Wall && r["BoundaryCurve"] is Line && Equals(r["RoomId"], dr["RoomId"])
                    && new XYZ((double)r["LineEndX"], (double)r["LineEndY"], (double)r["LineEndZ"]).DistanceTo(start) < 0.001).ToList();
                if (found.Count != 1)
                    continue;

                foreach (string column in new[] { "WallId", "WallElement", "WallHeight", "WallTypeId", "WallTypeElement", "WallTypeName" })
                    dr[column] = found[0][column];
                foreach (DataRowView display in new DataView(dtDisplyData, "zaltezaId=" + dr["zaltezaId"], "", DataViewRowState.CurrentRows))
                {
                    display["WallId"] = dr["WallId"];
                    display["WallElement"] = dr["WallElement"];
                    display["WallTypeName"] = dr["WallTypeName"];
                    display["WallTypeElement"] = dr["WallTypeElement"];
                }
            }
        }
    }
}
