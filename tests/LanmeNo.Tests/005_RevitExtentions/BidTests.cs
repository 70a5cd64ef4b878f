/*
 * Covers several BID commands against in-memory documents. Opening areas are summed for each
 * source element, wall split data is stored on a wall and deleted again, and section boxes are
 * built around the selected elements. DirectExecutor runs queued actions at once, so the section
 * box exec's work finishes before its assert.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Revit.Extentions.BIDGUI.ElementViewController;
using LanmeNo.Revit.Extentions.BID.ModifyElementsMenuItems;
using LanmeNo.Revit.Extentions.BID.WallSplits;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class BidTests
    {
        /// <summary>
        /// A rectangle standing in the XZ plane, whose area is width × height.
        /// </summary>
        private static Polyloop Rectangle(double width, double height) =>
            new Polyloop(new[] { new XYZ(0, 0, 0), new XYZ(width, 0, 0), new XYZ(width, 0, height), new XYZ(0, 0, height) });

        [Fact]
        public void Opening_areas_are_summed_per_originating_element()
        {
            var doc = new Document("Areas");
            var wall = doc.AddElement(new Wall());
            var other = doc.AddElement(new Wall());
            // The wall gets openings of 2 × 3 = 6 and 1 × 1 = 1. The other wall's opening of 25
            // must not be counted, because only the wall is passed in.
            doc.AddElement(new EnergyAnalysisOpening { CADObjectUniqueId = wall.UniqueId, Polyloops = { Rectangle(2, 3) } });
            doc.AddElement(new EnergyAnalysisOpening { CADObjectUniqueId = wall.UniqueId, Polyloops = { Rectangle(1, 1) } });
            doc.AddElement(new EnergyAnalysisOpening { CADObjectUniqueId = other.UniqueId, Polyloops = { Rectangle(5, 5) } });

            var result = new CalculateAreas(new UIApplication { ActiveUIDocument = new UIDocument(doc) }).Calculate(new List<Element> { wall });

            Assert.Same(wall, Assert.Single(result).Element);
            // The result has one entry for the wall, whose value is 6 + 1 = 7.
            Assert.Equal(7.0, (double)result[0].Value, 6);
        }

        [Fact]
        public void Wall_split_information_is_stored_on_the_wall_and_read_back()
        {
            var doc = new Document("Splits");
            var wall = doc.AddElement(new Wall());
            var information = new WallSplitPersitInformation { SchemaVersion = 2 };
            information.WallEndsSplits[WallEndType.End] = new WallSplitPersitInfo();

            // A wall with nothing stored reads back as null. After a delete it reads back as null
            // again.
            Assert.Null(WallSplitPersistance.GetWallSplitsInformation(wall));
            WallSplitPersistance.SetWallSplitsInformation(wall, information);
            var read = WallSplitPersistance.GetWallSplitsInformation(wall);

            Assert.Equal(2, read.SchemaVersion);
            // The stored dictionary keeps only the one end key that was set.
            Assert.Equal(new[] { WallEndType.End }, read.WallEndsSplits.Keys);
            WallSplitPersistance.DeleteWallSplitsInformation(wall);
            Assert.Null(WallSplitPersistance.GetWallSplitsInformation(wall));
        }

        [Fact]
        public void Section_box_around_a_short_element_keeps_its_padding()
        {
            var doc = new Document("Box");
            doc.ActiveView = doc.AddElement(new View3D());
            // The element spans z = 10 to 12.5. The expected box goes from 9 to 13.5, one unit of
            // padding past each end.
            var element = doc.AddElement(new Wall { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 10), Max = new XYZ(4, 1, 12.5) } });
            var creator = new DynamicSectionBoxCreator(new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }));

            creator.BoxLevelsWithSelectedElement222(new List<Element> { element }, doc);

            var box = ((View3D)doc.ActiveView).GetSectionBox();
            Assert.Equal(9.0, box.Min.Z, 6);
            Assert.Equal(13.5, box.Max.Z, 6);
        }

        [Fact]
        public void Grid_rows_added_to_a_boxed_selection_are_boxed_too()
        {
            var doc = new Document("Rows");
            doc.ActiveView = doc.AddElement(new View3D());
            var first = doc.AddElement(new Wall { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 10), Max = new XYZ(4, 1, 12.5) } });
            var added = doc.AddElement(new Wall { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 20), Max = new XYZ(4, 1, 22) } });
            // The executor runs each action straight away. The status and loaded flags are
            // switched on before the selections are made.
            var creator = new DynamicSectionBoxCreatorExec(new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }))
            {
                TaskExecutor = new DirectExecutor(), DynamicSectionBoxStatus = true, _isLoaded = true
            };

            creator.PerformSelection(new List<Element> { first });
            // The second selection adds a wall spanning z = 20 to 22. The box top is expected to
            // move from around the first wall to 21.5.
            creator.PerformSelection(new List<Element> { first, added });

            Assert.Equal(21.5, ((View3D)doc.ActiveView).GetSectionBox().Max.Z, 6);
        }

        /// <summary>
        /// Runs each action on the calling thread, whether it is sent through Execute or
        /// ExecuteWithExternalEvent.
        /// </summary>
        private class DirectExecutor : IExecutor<Action>
        {
            public UIApplication UiApp { get; set; }
            public void Execute(Action action) => action();
            public void ExecuteWithExternalEvent(Action action) => action();
            public void Dispose() { }
        }
    }
}
