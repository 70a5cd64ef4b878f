/*
 * Builds small framed walls in an in-memory project through ExportModel and writes frame pieces as
 * XML into the wall's storage entity, under the core layer's keys. It then runs the wall export
 * over one wall and inspects the resulting FrameLayerM. FrameOpening and Store prepare the stored
 * frame. ExportedLayer sets global export state, runs CncFrameCreatorByHostWithConfig and picks
 * the layer holding a given member. Each test checks which members that layer treats as plates,
 * opening module members or headers for nailing. The last test skips storage and passes a
 * TotalFrame straight to FrameModulesExporter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Tests.CncWood;
using LanmeNo.Utilities.SerializationUtils;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// J2: a wall's stored frame read into 007's frame model as the wall export collects its layer
    /// (LayersMembersCollector over the TotalFrame): which members are its bottom and top plates, and the
    /// members of a framed opening, whose header is nailed with the sheathing.
    /// </summary>
    [Collection("Core saw type")]
    public class WallFrameModelTests
    {
        /// <summary>An opening from x = 3 to 7 ft framed by a king stud on each side and a header at 6 ft, stored with the wall's frame.</summary>
        private static (List<FamilyInstance> Kings, FamilyInstance Header) FrameOpening(Document doc, Wall wall)
        {
            // Every member uses the same 45x145 timber and the stud section from ExportModel. The
            // kings span z = w to 8 - w, and the header is horizontal at z 6 from x 3 to x 7, with
            // its ends on the two king lines.
            var timber = ExportModel.Timber(doc, "45x145");
            double w = ExportModel.StudWidth, d = ExportModel.StudDepth;
            FamilyInstance Member(XYZ start, XYZ end) => ExportModel.Member(doc, timber, start, end, XYZ.BasisY, w, d);
            // Wraps one beam in a vertical frame segment whose profile curve is the beam's own
            // location curve and whose beam manager lists that beam, so the export can reach the
            // member from the segment.
            VerticalFrameSegment Segment(FamilyInstance beam)
            {
                var segment = new VerticalFrameSegment { ProfileCurve = new ProfileCurve((beam.Location as LocationCurve).Curve) };
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam));
                return segment;
            }

            var kings = new List<FamilyInstance> { Member(new XYZ(3, 0, w), new XYZ(3, 0, 8 - w)), Member(new XYZ(7, 0, w), new XYZ(7, 0, 8 - w)) };
            var header = Member(new XYZ(3, 0, 6), new XYZ(7, 0, 6));
            // The OpeningUID set here is the UID the exported module is expected to report. The
            // header curve is cast to Line because OpeningHeader takes a Line.
            var opening = new FrameOpening
            {
                OpeningInfo = new FrameOpeningInfo { OpeningUID = "window-1" },
                KingStudsManager = new KingStudManager(),
                OpeningHeader = new OpeningHeader((Line)(header.Location as LocationCurve).Curve),
            };
            opening.KingStudsManager.LeftStuds.Segments.Add(Segment(kings[0]));
            opening.KingStudsManager.RightStuds.Segments.Add(Segment(kings[1]));
            // The header beam is listed on the header's top segment; the first test expects it
            // both in the opening's module and among the headers for nailing.
            opening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(header));

            // The opening is stored under the FrameOpenings key of the core layer, and the created
            // members are returned for the asserts to look for.
            Store(doc, wall, names => names.FrameOpenings, new List<FrameOpening> { opening });
            return (kings, header);
        }

        /// <summary>Adds a piece to the frame stored on the wall, under the key the layer's names give it.</summary>
        private static void Store<T>(Document doc, Wall wall, System.Func<HostObjectLayerDictionaryNames, string> key, T piece)
        {
            // The key names come from the first layer inside the core boundary, so every piece
            // lands under that layer's dictionary names; First throws if the wall has no core
            // layer.
            var layer = new HostObjectLayerForConfig(doc, HostObjectProfileUtilities.GetAllLayers(wall).First(l => l.IsInCoreBoundary));
            var schema = WallFrameDataPerisistance.GetOrCreateSchema();
            var entity = wall.GetEntity(schema);
            // The stored map is copied into a new Dictionary and the key is set by indexer, so a
            // piece already under that key is replaced and other pieces stay. The whole map is
            // written back and the entity set on the wall, because changes to an Entity are kept
            // only through SetEntity.
            var map = new Dictionary<string, string>(entity.Get<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName)))
            {
                [key(layer.DicNames)] = Serializer.SerializeXml(piece),
            };
            entity.Set<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName), map);
            wall.SetEntity(entity);
        }

        /// <summary>The wall's layer as the wall export collects it, turned 90 degrees clockwise or not.</summary>
        private static FrameLayerM ExportedLayer(Document doc, Wall wall, FamilyInstance member, bool rotated90Clockwise)
        {
            // The export reads GLOBAL_STATE, so the export mode and wall host type are set before
            // the config and frame are built; they stay set after this returns.
            var docH = ExportModel.Container(doc);
            GLOBAL_STATE.WPT = WallPlusType.Export;
            GLOBAL_STATE.InitFrameHostType(HostType.WallHost);
            var config = WallExportTests.Config(docH);
            // The rotation flag is the only export setting the tests vary; the second test turns
            // it on to read plates from the frame's end segments.
            config.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise = rotated90Clockwise;

            var host = WallAndFrames.GetMainFrame(new FramingHost(wall));
            var collector = LayersMembersCollector.Create(docH).SetMaterial(StructuralMaterialType.Wood);
            // Assert.Single fails unless the one wall yields exactly one layered frame.
            var frame = Assert.Single(new CncFrameCreatorByHostWithConfig(docH, CncFrameFactory.Create(docH, collector, HostType.WallHost))
                .CreateLayeredFrame(new List<WallAndFramesWithConfig> { new WallAndFramesWithConfig(host, config) }));
            // The layer is chosen by whether it holds the given member, so callers pass a member
            // of the core layer's frame: a plate, or a stud in the rotated case.
            return frame.GetLayers().Single(l => l.LayerElements.Any(e => e.Id == member.Id));
        }

        [Fact]
        public void The_wall_export_takes_the_plates_from_the_frame_profile_and_an_opening_as_one_module_with_its_header()
        {
            var doc = ExportModel.Project();
            var (wall, plates, studs) = ExportModel.FramedWall(doc);
            var (kings, header) = FrameOpening(doc, wall);
            // The asserts expect plates[0] as the bottom plate and plates[1] as the top one, with
            // every stud, king and the header as neither.
            FrameLayerM layer = ExportedLayer(doc, wall, plates[0], false);

            Assert.True(layer.IsBottomPlate(plates[0]));
            Assert.True(layer.IsTopPlate(plates[1]));
            // Concat and Append gather every member that is not a plate, so any one of them
            // wrongly read as a plate fails the check.
            Assert.All(studs.Concat(kings).Append(header), m => Assert.False(layer.IsTopPlate(m) || layer.IsBottomPlate(m)));
            // Comparing the whole TopPlates list also catches a duplicate or an extra top plate,
            // which IsTopPlate alone would miss.
            Assert.Equal(new[] { plates[1].Id }, layer.TopPlates.Select(p => p.Id));

            var module = Assert.Single(layer.GetLayerFrameOpeningModules());
            Assert.Equal("window-1", module.UID);
            // Both id lists are sorted so the order the module lists its members does not matter;
            // it must hold the two kings and the header and nothing else.
            Assert.Equal(kings.Append(header).Select(m => m.Id).OrderBy(id => id.Value), module.Members.Select(m => m.Id).OrderBy(id => id.Value));
            Assert.Equal(new[] { header.Id }, layer.OpeningHeadersForNailing.Select(h => h.Id));
        }

        /// <summary>
        /// A frame exported turned 90 degrees clockwise (the export setting) lies on its side: its right end's
        /// members are the bottom plates and its left end's the top ones.
        /// </summary>
        [Fact]
        public void A_frame_exported_turned_90_degrees_takes_its_plates_from_its_end_segments()
        {
            var doc = ExportModel.Project();
            var (wall, plates, studs) = ExportModel.FramedWall(doc);
            // Builds an end segment on a stud's line with offset 0 and a side. studs[0] is stored
            // as the left end and studs[2] as the right.
            EndFrameSegment End(FamilyInstance stud, FrameSide side)
            {
                var end = new EndFrameSegment((stud.Location as LocationCurve).Curve, 0, side);
                end.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(stud));
                return end;
            }
            Store(doc, wall, names => names.SideSegments, new List<EndFrameSegment> { End(studs[0], FrameSide.Left), End(studs[2], FrameSide.Right) });

            // Turned 90 degrees clockwise, the right end's stud reads as the bottom plate and the
            // left end's as the top one, while the real plates and the middle stud count as
            // neither.
            FrameLayerM layer = ExportedLayer(doc, wall, studs[0], true);

            Assert.True(layer.IsBottomPlate(studs[2]));
            Assert.True(layer.IsTopPlate(studs[0]));
            Assert.All(plates.Append(studs[1]), m => Assert.False(layer.IsTopPlate(m) || layer.IsBottomPlate(m)));
        }

        /// <summary>
        /// Two windows framed as one preassembled joined opening, the windows themselves not in the model (as
        /// "window-1" above): the wall export still takes the join's kings as one module.
        /// </summary>
        [Fact]
        public void A_preassembled_joined_opening_whose_windows_are_not_in_the_model_is_exported_as_a_module()
        {
            var doc = ExportModel.Project();
            var (wall, plates, _) = ExportModel.FramedWall(doc);
            var timber = ExportModel.Timber(doc, "45x145");
            double w = ExportModel.StudWidth, d = ExportModel.StudDepth;
            // Kings stand at x 2 and x 8, spanning z = w to 8 - w. Their ids follow creation
            // order, which the final compare relies on, since it sorts only the module's ids.
            var kings = new[] { 2.0, 8.0 }.Select(x => ExportModel.Member(doc, timber, new XYZ(x, 0, w), new XYZ(x, 0, 8 - w), XYZ.BasisY, w, d)).ToList();
            VerticalFrameSegment Segment(FamilyInstance beam)
            {
                var segment = new VerticalFrameSegment { ProfileCurve = new ProfileCurve((beam.Location as LocationCurve).Curve) };
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam));
                return segment;
            }
            // The join has its own king managers: the left one lists only the left king and the
            // right one only the right king.
            var leftKings = new KingStudManagerWithCustomBlock();
            leftKings.LeftStuds.Segments.Add(Segment(kings[0]));
            var rightKings = new KingStudManagerWithCustomBlock();
            rightKings.RightStuds.Segments.Add(Segment(kings[1]));
            // The join names its two child openings by UID only, with no windows added to the
            // document, and has one in-between marked preassembled.
            var joined = new FrameOpening
            {
                JoinedOpening = new JoinedFrameOpening
                {
                    OpeningUid = "join-1",
                    OpeningsInJoin = new[] { "window-2", "window-3" }.Select(uid => new FrameOpening { OpeningInfo = new FrameOpeningInfo { OpeningUID = uid } }).ToList(),
                    InBetweens = new JoinedOpeningInBetweens { InBetweens = { new InBetweenVerticalOpeningJoin { Config = new JoinedOpeningConfig { IsPreassembled = true } } } },
                    LeftKingManager = leftKings,
                    RightKingManager = rightKings,
                },
            };
            // Besides the openings, empty side segments and common frame info with the wall's
            // frame vectors are stored, so all three keys are present on the wall.
            Store(doc, wall, names => names.FrameOpenings, new List<FrameOpening> { joined });
            Store(doc, wall, names => names.SideSegments, new List<EndFrameSegment>());
            Store(doc, wall, names => names.CommonWallFrameInfo, new CommonFrameInfo { FrameV = new FrameVectors(wall) });

            FrameLayerM layer = ExportedLayer(doc, wall, plates[0], false);

            // Contains is used rather than Single because the layer may hold other modules; the
            // test only needs one whose members are exactly the two kings.
            Assert.Contains(layer.GetLayerModules(), m => m.Members.Select(x => x.Id).OrderBy(id => id.Value).SequenceEqual(kings.Select(k => k.Id)));
        }

        /// <summary>
        /// The modules a wall's frame gives (here a preassembled joined opening) are marked with the wall's mark.
        /// </summary>
        [Fact]
        public void The_frame_modules_of_a_wall_carry_the_wall_mark()
        {
            var doc = ExportModel.Project();
            var (wall, _, _) = ExportModel.FramedWall(doc);
            // The Mark parameter is added to the wall by hand as ALL_MODEL_MARK and set to W7, the
            // value the module mark must carry.
            wall.AddParameter(new Parameter(new InternalDefinition("Mark", SpecTypeId.String.Text, BuiltInParameter.ALL_MODEL_MARK), StorageType.String)).Set("W7");
            var timber = ExportModel.Timber(doc, "45x145");
            var kings = new KingStudManagerWithCustomBlock();
            // One left king from z 1 to z 7 is enough, and the right king manager stays empty.
            var king = ExportModel.Member(doc, timber, new XYZ(2, 0, 1), new XYZ(2, 0, 7), XYZ.BasisY, ExportModel.StudWidth, ExportModel.StudDepth);
            kings.LeftStuds.Segments.Add(new VerticalFrameSegment { ProfileCurve = new ProfileCurve((king.Location as LocationCurve).Curve) });
            kings.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(king));
            var joined = new JoinedFrameOpening
            {
                OpeningUid = "join-1",
                InBetweens = new JoinedOpeningInBetweens { InBetweens = { new InBetweenVerticalOpeningJoin { Config = new JoinedOpeningConfig { IsPreassembled = true } } } },
                LeftKingManager = kings,
                RightKingManager = new KingStudManagerWithCustomBlock(),
            };
            // The frame names the wall by UniqueId in its common info and goes straight to
            // FrameModulesExporter, with nothing stored on the wall.
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { WallUID = wall.UniqueId, FrameV = new FrameVectors(wall) }, FrameOpenings = new List<FrameOpening> { new FrameOpening { JoinedOpening = joined } }, SideSegments = new List<EndFrameSegment>() };

            var module = Assert.Single(new FrameModulesExporter(frame, doc).Export());

            // The expected mark holds the module kind, the wall mark W7 and a 1, with two spaces
            // before the 1; the compare is exact, so spacing matters.
            Assert.Equal("JoinedOpening W7  1", module.Mark);
        }
    }
}
