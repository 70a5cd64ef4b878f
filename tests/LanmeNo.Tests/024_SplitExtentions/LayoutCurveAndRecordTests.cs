/*
 * Tests the selection filters that decide which model curves and hosts a user may pick, and the
 * schemas that store layout-curve and split records on elements and in the document. xUnit makes a
 * new class instance for each test, so every test gets its own Document and LayoutCurve schema.
 * Curves carry a LayoutCurve record saved through that schema, and each filter reads the record
 * back to decide. A curve without a record, or a filter without a schema, is refused.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.SplitExtentions.Selection;
using LanmeNo.SplitExtentions.Selection.SelectionFilters;
using Xunit;

namespace LanmeNo.Tests.SplitExtentions
{
    public class LayoutCurveAndRecordTests
    {
        private readonly Document _doc = new Document("Host");
        private readonly LayoutCurvePersistanceSchema _schema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();

        /// <summary>
        /// Adds a ModelCurve and saves the record on it through the shared schema; with null the
        /// curve gets no record, which every filter here refuses.
        /// </summary>
        private Element Curve(LayoutCurve record)
        {
            var curve = _doc.AddElement(new ModelCurve());
            if (record != null)
                _schema.SaveInfo(curve, record);
            return curve;
        }

        /// <summary>
        /// Fills a record with the given host-side guids and with that many main and side panel
        /// guids, named m0, m1 and s0, s1 and so on; only the counts matter to the filters.
        /// </summary>
        private static LayoutCurve Panel(string[] sides, int mainPanels = 0, int sidePanels = 0, LayoutCurveType type = LayoutCurveType.Panel) => new LayoutCurve
        {
            CurveType = type,
            HostSideGuids = sides.ToList(),
            MainPanelGuids = Enumerable.Range(0, mainPanels).Select(i => "m" + i).ToList(),
            SidePanelGuids = Enumerable.Range(0, sidePanels).Select(i => "s" + i).ToList()
        };

        [Fact]
        public void Joining_takes_a_curve_of_one_host_side_between_two_panels()
        {
            ISelectionFilter join = new ProfileLayoutCurveSelectionFilterForJoin(_schema);

            // The join filter takes one non-blank host side, even when it is listed twice, with
            // two panels of one kind; one main and one side panel fails, and so do two differing
            // sides or a blank side.
            Assert.True(join.AllowElement(Curve(Panel(new[] { "A", "A" }, sidePanels: 2))));
            Assert.True(join.AllowElement(Curve(Panel(new[] { "A" }, mainPanels: 2))));
            Assert.False(join.AllowElement(Curve(Panel(new[] { "A" }, mainPanels: 1, sidePanels: 1))));
            Assert.False(join.AllowElement(Curve(Panel(new[] { "A", "B" }, sidePanels: 2))));
            Assert.False(join.AllowElement(Curve(Panel(new[] { " " }, sidePanels: 2))));
            Assert.False(join.AllowElement(Curve(null)));
            // A Wall is refused, and AllowReference refuses the point pick tried here.
            Assert.False(join.AllowElement(_doc.AddElement(new Wall())));
            Assert.False(new ProfileLayoutCurveSelectionFilterForJoin(null).AllowElement(Curve(Panel(new[] { "A" }, sidePanels: 2))));
            Assert.False(join.AllowReference(null, XYZ.Zero));
        }

        [Fact]
        public void Curve_type_and_host_side_decide_panel_region_and_align_picks()
        {
            // The split filter takes the Region record and refuses a Panel record; the panel
            // filter needs at least one host side; the align filter takes one side and refuses
            // two.
            Element region = Curve(Panel(new string[0], type: LayoutCurveType.Region));
            Element panelOfTwoSides = Curve(Panel(new[] { "A", "B" }));
            Element panelOfNothing = Curve(Panel(new string[0]));

            Assert.True(new RegionLayoutCurveSelectionFilterForSplit(_schema).AllowElement(region));
            Assert.False(new RegionLayoutCurveSelectionFilterForSplit(_schema).AllowElement(panelOfTwoSides));
            Assert.True(new RegionLayoutCurveSelectionFilterForPanel(_schema).AllowElement(panelOfTwoSides));
            Assert.False(new RegionLayoutCurveSelectionFilterForPanel(_schema).AllowElement(panelOfNothing));
            Assert.False(new ProfileLayoutCurveSelectionFilterForAllign(_schema).AllowElement(panelOfTwoSides));
            Assert.True(new ProfileLayoutCurveSelectionFilterForAllign(_schema).AllowElement(Curve(Panel(new[] { "A" }))));
        }

        [Fact]
        public void The_split_direction_picks_bottom_and_top_or_left_and_right_curves()
        {
            Element OnSide(FrameSide side) => Curve(new LayoutCurve { Side = side });
            Element bottom = OnSide(FrameSide.Bottom), right = OnSide(FrameSide.Right), center = OnSide(FrameSide.Center);

            var vertical = new ProfileLayoutCurveSelectionFilterForDirectionFrom(_schema);
            var horizontal = new ProfileLayoutCurveSelectionFilterForDirectionFrom(_schema, SplitDirection.Horizontal);
            // Vertical, the default, takes Bottom and refuses Right, and Horizontal does the
            // reverse; the split filter refuses Center but takes Right.
            Assert.Equal((true, false), (vertical.AllowElement(bottom), vertical.AllowElement(right)));
            Assert.Equal((false, true), (horizontal.AllowElement(bottom), horizontal.AllowElement(right)));
            Assert.False(new ProfileLayoutCurveSelectionFilterForSplit(_schema).AllowElement(center));
            Assert.True(new ProfileLayoutCurveSelectionFilterForSplit(_schema).AllowElement(right));
        }

        [Fact]
        public void A_roof_split_record_is_stored_in_the_document_and_read_back()
        {
            // The roof-split schema stores HostInfo records in the document, each under a host
            // guid with its layer.
            var schema = HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema();
            var face = new HostFaceM(new HostM(), new FaceInfo(null)) { Guid = "face-1" };
            var mainPanel = new MainPanel { SidePanels = { new SidePanel { CreatedElementGUID = "panel-1" }, new SidePanel { CreatedElementGUID = "panel-2" } } };
            var info = new HostInfo { Schema = schema };
            // Both calls name the same face, so the second adds panel-3 to the one host side
            // instead of making a second side.
            info.AddSidePanelForHostSide(face, SplitType.Regions, mainPanel);
            info.AddSidePanelForHostSide(face, SplitType.Regions, new MainPanel { SidePanels = { new SidePanel { CreatedElementGUID = "panel-3" } } });

            info.SaveInfo(_doc, "roof-1", LayerType.Top);
            // An empty record for roof-2 is saved too, so GetAll must return both hosts, each
            // keeping its own layer.
            new HostInfo { Schema = schema }.SaveInfo(_doc, "roof-2", LayerType.Bottom);

            Assert.Equal(new[] { "roof-1", "roof-2" }, schema.GetAll(_doc).Select(x => x.HostGuid).OrderBy(x => x));
            HostInfo read = schema.GetInfo(_doc, "roof-1");
            HostSide side = Assert.Single(read.HostSides);
            Assert.Equal(("face-1", SplitType.Regions), (side.Guid, side.SplitType));
            Assert.Equal(new[] { "panel-1", "panel-2", "panel-3" }, side.SidePanels.Select(x => x.CreatedElementGUID));
            Assert.Equal(LayerType.Bottom, schema.GetInfo(_doc, "roof-2").Layer);

            // Recreated panels replace what the face held.
            read.AddSidePanelForHostSide(face, SplitType.Panels, mainPanel, true);
            Assert.Equal(2, side.SidePanels.Count);
            Assert.False(side.ContainsAnyCreatedPanel(_doc));
        }

        [Fact]
        public void A_created_panel_is_picked_by_its_record_and_category()
        {
            var roof = _doc.AddElement(new FootPrintRoof { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Roofs) });
            var plainRoof = _doc.AddElement(new FootPrintRoof { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Roofs) });
            // The record is saved on roof under its own UniqueId; plainRoof gets none.
            CreatedPanelPersistanceSchema.SaveInfo(roof, new SidePanel { CreatedElementGUID = roof.UniqueId });

            // The filter needs both the record and the given category: a roof with a record fails
            // a floor filter, and a roof without a record fails the roof filter.
            Assert.True(new HasSidePanelPersistance(BuiltInCategory.OST_Roofs).AllowElement(roof));
            Assert.False(new HasSidePanelPersistance(BuiltInCategory.OST_Floors).AllowElement(roof));
            Assert.False(new HasSidePanelPersistance(BuiltInCategory.OST_Roofs).AllowElement(plainRoof));
            // The panel guid is roof's UniqueId, an element in the document, so this is true,
            // unlike panel-1 and panel-2 above.
            Assert.True(new HostSide { SidePanels = { new SidePanel { CreatedElementGUID = roof.UniqueId } } }.ContainsAnyCreatedPanel(_doc));
        }

        [Fact]
        public void Host_picks_exclude_given_elements_before_they_look_at_the_category()
        {
            var roof = _doc.AddElement(new FootPrintRoof { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Roofs) });
            var floor = _doc.AddElement(new Floor { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Floors) });
            var filter = new HasHostInfoOrSidePanePersistance(new List<Document> { _doc }, LayerType.Top, new List<HostInfo>(), BuiltInCategory.OST_Roofs, null);

            // With no host records given, the roof passes on its category, while the floor and the
            // wall do not.
            Assert.True(filter.AllowElement(roof));
            Assert.False(filter.AllowElement(floor));
            Assert.False(filter.AllowElement(_doc.AddElement(new Wall())));
            // Once the roof's UniqueId is in ExcludedElementUids the filter refuses it, although
            // its category still matches.
            filter.ExcludedElementUids.Add(roof.UniqueId);
            Assert.False(filter.AllowElement(roof));
        }
    }
}
