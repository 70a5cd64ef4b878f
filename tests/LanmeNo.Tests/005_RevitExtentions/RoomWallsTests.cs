/*
 * Covers room boundary geometry. RoomWalls.GetRoomsWalls turns each room in a selection table into
 * rows for its bounding walls, with length and gross area. InsertedRadiatorDataPersistence finds a
 * radiator's check point under a window when the room boundary has no wall. GetCurtainWalls adds a
 * row for each curtain wall placed at the middle of its curve. Results come back in DataSets and
 * DataTables through the column names the assertions read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Calculate.Heating;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class RoomWallsTests
    {
        [Fact]
        public void GetRoomsWalls_GivesEachBoundingWallItsAreaByRoomHeight()
        {
            var doc = new Document("Rooms");
            doc.GetUnits().SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Meters));
            doc.GetUnits().SetFormatOptions(SpecTypeId.Area, new FormatOptions(UnitTypeId.SquareMeters));
            var corners = new[] { new XYZ(0, 0, 0), new XYZ(20, 0, 0), new XYZ(20, 10, 0), new XYZ(0, 10, 0) };
            var room = new Room { Area = 200, UnboundedHeight = 8, Number = "1", Location = new LocationPoint(new XYZ(10, 5, 0)) };
            var loop = new List<BoundarySegment>();
            // Four walls, one per side of a 20 by 10 rectangle; (i + 1) % 4 joins the last corner
            // back to the first to close the loop.
            for (int i = 0; i < 4; i++)
            {
                var wall = doc.AddElement(new Wall());
                loop.Add(new BoundarySegment(Line.CreateBound(corners[i], corners[(i + 1) % 4]), wall.Id));
            }
            room.Boundary.Add(loop);
            doc.AddElement(room);
            var uiApp = new UIApplication { ActiveUIDocument = new UIDocument(doc) };
            var display = new DataSet();
            var selection = new DataTable();
            // The room goes into the ElementObject column of the selection table, the column the
            // rooms are read from.
            selection.Columns.Add("ElementObject", typeof(Element));
            selection.Rows.Add(room);

            Assert.True(RoomWalls.GetRoomsWalls(uiApp, ref display, ref selection, WallCalculationMetod.Room));

            // Only rows with a WallId describe walls; the other RoomCurves rows are skipped.
            var rows = display.Tables["RoomCurves"].Rows.Cast<DataRow>().Where(r => r["WallId"] != DBNull.Value).ToList();
            Assert.Equal(4, rows.Count);
            foreach (DataRow row in rows)
                Assert.Equal((double)row["Length"] * (double)row["RoomUnboundedHeight"], (double)row["AreaBrutto"], 2);
        }

        [Fact]
        public void A_radiator_under_a_window_hosted_by_no_wall_gets_its_check_point_on_the_room_boundary()
        {
            var doc = new Document("Heating");
            var corners = new[] { new XYZ(0, 0, 0), new XYZ(10, 0, 0), new XYZ(10, 8, 0), new XYZ(0, 8, 0) };
            var room = new Room { Number = "1", Location = new LocationPoint(new XYZ(5, 4, 0)) };
            var loop = new List<BoundarySegment>();
            for (int i = 0; i < 4; i++)
                loop.Add(new BoundarySegment(Line.CreateBound(corners[i], corners[(i + 1) % 4]), ElementId.InvalidElementId));
            room.Boundary.Add(loop);
            doc.AddElement(room);
            var type = doc.AddElement(new FamilySymbol { Name = "Skylight", Family = doc.AddElement(new Family { Name = "Window" }) });
            // The window sits at (4, 0, 3) on the y = 0 side, and the radiator stands at (3, 1, 1)
            // inside the room.
            var window = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_Windows), Symbol = type, Location = new LocationPoint(new XYZ(4, 0, 3)), Room = room });
            var radiator = doc.AddElement(new FamilyInstance { Location = new LocationPoint(new XYZ(3, 1, 1)) });
            XYZ checkPoint = null, lpRadiator = null;

            new InsertedRadiatorDataPersistence().GetInsertedRadiatorData(window, radiator, ref checkPoint, ref lpRadiator);

            Assert.NotNull(checkPoint);
            // The expected point (4, 0, 1) takes the window's x and y on the boundary and the
            // radiator's height.
            Assert.True(checkPoint.IsAlmostEqualTo(new XYZ(4, 0, 1)));
        }

        [Fact]
        public void GetCurtainWalls_ListsACurvedCurtainWallAtTheMiddleOfItsArc()
        {
            var doc = new Document("Curtain walls");
            var type = doc.AddElement(new WallType { Name = "Curtain", Kind = WallKind.Curtain });
            // The arc runs from (0, 0) to (10, 0) through (5, 5). That is a half circle of radius
            // 5 centred at (5, 0), so the middle of the arc is (5, 5).
            Wall.Create(doc, Arc.Create(new XYZ(0, 0, 0), new XYZ(10, 0, 0), new XYZ(5, 5, 0)), type.Id, ElementId.InvalidElementId, 10, 0, false, false);
            var windows = new DataTable();
            windows.Columns.Add("Id", typeof(long));
            windows.Columns.Add("ElementObject", typeof(Element));
            windows.Columns.Add("Location", typeof(string));
            // The windows table is given the columns the call fills, including the three location
            // coordinates.
            foreach (string column in new[] { "LocationPointX", "LocationPointY", "LocationPointZ" })
                windows.Columns.Add(column, typeof(double));

            RoomWalls.GetCurtainWalls(new UIApplication { ActiveUIDocument = new UIDocument(doc) }, windows);

            var row = Assert.Single(windows.Rows.Cast<DataRow>());
            Assert.Equal(5, (double)row["LocationPointX"], 6);
            Assert.Equal(5, (double)row["LocationPointY"], 6);
        }
    }
}
