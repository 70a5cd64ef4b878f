using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider.Implementations;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The frame data providers a job's exporter takes from FrameAnalyzerFactoryUtils (what it exports:
    /// the selected element, a schedule's rows) and the frame creators that turn what they give into
    /// export frames, on the Revit stand-in. The stand-in has no user: a prompt to pick ends as cancelled.
    /// </summary>
    [Collection("Core saw type")]
    public class FrameDataProviderTests
    {
        /// <summary>J6 (cExportBeam): the selected wooden beam is what is exported.</summary>
        [Fact]
        public void A_selected_wooden_beam_is_exported()
        {
            var doc = new Document("Beams");
            var beam = ProviderModel.Beam(doc, StructuralMaterialType.Wood, 0);
            var docH = ProviderModel.Container(doc, beam);

            var provider = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<Element>(docH, HostType.Beam, false);
            var beams = provider.Provide(docH);
            Assert.Same(beam, Assert.Single(beams));
        }

        /// <summary>
        /// A steel beam is no wooden member to export: it is passed over in the selection, the user is asked
        /// to pick one, and a cancelled pick exports nothing.
        /// </summary>
        [Fact]
        public void A_selection_with_no_member_of_the_material_exports_nothing()
        {
            var doc = new Document("Beams");
            var steel = ProviderModel.Beam(doc, StructuralMaterialType.Steel, 0);

            Assert.Empty(new SelectedBeamDataProvider(StructuralMaterialType.Wood).Provide(ProviderModel.Container(doc, steel)));
            Assert.Empty(new SelectedBeamDataProvider(StructuralMaterialType.Wood).Provide(ProviderModel.Container(doc)));
        }

        /// <summary>A view that is no schedule, or a schedule with no member to export, gives no frame.</summary>
        [Fact]
        public void A_view_that_is_no_schedule_or_lists_no_member_gives_no_frame()
        {
            var doc = new Document("Schedule");
            ProviderModel.Beam(doc, StructuralMaterialType.Steel, 0);
            var docH = ProviderModel.Container(doc);
            var creator = new ScheduleViewCncFrameProvider(docH, new ScheduleElementsProvider(docH),
                new LanmeNo.BimCore.Filtering.ElementFilters.FamilyInstanceStructuralMaterialFilter(new List<StructuralMaterialType> { StructuralMaterialType.Wood }),
                new EmptyElementsProviderFactory(), HostType.BeamSchedule);

            Assert.Empty(creator.CreateLayeredFrame(new List<View> { doc.AddElement(new ViewPlan()) }));
            Assert.Empty(creator.CreateLayeredFrame(new List<View> { ViewSchedule.CreateSchedule(doc, ElementId.InvalidElementId) }));
        }

        /// <summary>J2 (cExportWallBeams): a selected stud brings its wall, with the frame the stud is in.</summary>
        [Fact]
        public void A_selected_stud_exports_its_walls_frame()
        {
            var doc = new Document("Walls");
            var (wall, studs) = ProviderModel.FramedWall(doc);
            var docH = ProviderModel.Container(doc, studs[0]);

            var selected = Assert.Single(new WallAndFrameMultiPanelSelect().Provide(docH));
            Assert.Equal(wall.Id, selected.FrameHost.DirectFrameHost.Id);
            Assert.Single(selected.Frames);
            Assert.Empty(docH.ActiveUiDocument.Selection.GetElementIds());
        }

        /// <summary>J2: a selected window of a framed wall brings the wall with all its frames.</summary>
        [Fact]
        public void A_selected_opening_exports_its_framed_walls_frames()
        {
            var doc = new Document("Walls");
            var (wall, _) = ProviderModel.FramedWall(doc);
            var window = doc.AddElement(new FamilyInstance { Host = wall, Category = Category.GetCategory(doc, BuiltInCategory.OST_Windows) });

            var selected = Assert.Single(new WallAndFrameMultiPanelSelect().Provide(ProviderModel.Container(doc, window)));
            Assert.Equal(wall.Id, selected.FrameHost.DirectFrameHost.Id);
            Assert.Single(selected.Frames);
        }

        /// <summary>
        /// J2-J4, "export all" (AllFrameDataProvider, whose "nothing to export" message names WinForms): of the
        /// walls it collects, a framed one gives its main frame; a wall without a frame gives none and has no
        /// frame info, so it adds nothing.
        /// </summary>
        [Fact]
        public void Of_all_walls_only_a_framed_one_gives_a_frame_to_export()
        {
            var doc = new Document("Walls");
            var (wall, _) = ProviderModel.FramedWall(doc);
            var bare = Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(0, 10, 0)), wall.GetTypeId(), ElementId.InvalidElementId, 8, 0, false, true);

            Assert.Equal(2, LanmeNo.ElementUtils.CollectorUtils.GetElementsOfCategory(doc, BuiltInCategory.OST_Walls).Count);
            Assert.Single(WallAndFrames.GetMainFrame(new FramingHost(wall)).Frames);
            Assert.Null(WallAndFrames.GetMainFrame(new FramingHost(bare)));
            Assert.False(TotalFrameUtils.HasFrameInfo(new FramingHost(bare)));
        }

        /// <summary>J2-J4 (cExportWallBeams ...): with nothing selected and the pick cancelled, no frame is exported.</summary>
        [Fact]
        public void Selected_frames_with_an_empty_selection_and_a_cancelled_pick_export_nothing()
        {
            var doc = new Document("Walls");
            var docH = ProviderModel.Container(doc);
            var provider = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<WallAndFrames>(docH, HostType.Wall, false);

            Assert.IsType<WallAndFrameMultiPanelSelect>(provider);
            Assert.Empty(provider.Provide(docH));
        }
    }
}
