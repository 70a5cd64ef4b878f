/*
 * Builds the elements that the frame data provider tests work on: beams of a chosen structural
 * material that carry geometry, a bounding box and a volume; a wall whose wood frame is stored as
 * entities on the wall and on its studs; and a document container whose active UI document holds a
 * given selection.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// What the frame data provider tests build on the Revit stand-in: beams of a structural material
    /// (the member idea of ExportModel, cut down) and the document as the user sees it, with a selection.
    /// </summary>
    internal static class ProviderModel
    {
        /// <summary>
        /// The ids of the given elements become the selection; when no element is passed the
        /// selection is empty, which is the case the empty-selection tests use.
        /// </summary>
        internal static DocumentContainer Container(Document doc, params Element[] selected)
        {
            var uiDoc = new UIDocument(doc);
            uiDoc.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            return new DocumentContainer(new UIApplication { ActiveUIDocument = uiDoc });
        }

        /// <summary>A structural framing member along X, 0.5 ft wide (Y) and 0.25 ft deep (Z), with its solid and volume.</summary>
        internal static FamilyInstance Beam(Document doc, StructuralMaterialType material, double y, double length = 10)
        {
            // The family and its symbol are named after the material, and the family holds the
            // material type that the tests switch between wood and steel.
            var family = doc.AddElement(new Family { Name = material.ToString(), StructuralMaterialType = material });
            family.FamilyCategory = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
            var symbol = doc.AddElement(new FamilySymbol { Family = family, Name = material.ToString() });
            symbol.Category = family.FamilyCategory;

            // The placement maps local X to world Y, local Y to world Z and local Z to world X, so
            // the instance's local Z axis runs along the beam from its start point.
            XYZ start = new XYZ(0, y, 0), end = new XYZ(length, y, 0);
            var placement = Transform.Identity;
            placement.Origin = start;
            placement.BasisX = XYZ.BasisY;
            placement.BasisY = XYZ.BasisZ;
            placement.BasisZ = XYZ.BasisX;
            // The cross-section lies in the plane x 0: it is 0.5 ft across Y, centred on y, and
            // 0.25 ft across Z, centred on 0. Each corner is joined to the next, with the modulo
            // joining the last back to the first, and the loop is extruded for the full length
            // along X.
            var min = new XYZ(0, y - 0.25, -0.125);
            var section = new List<XYZ> { min, min + XYZ.BasisY * 0.5, min + new XYZ(0, 0.5, 0.25), min + XYZ.BasisZ * 0.25 };
            var loop = CurveLoop.Create(section.Select((p, i) => (Curve)Line.CreateBound(p, section[(i + 1) % section.Count])).ToList());
            var model = new GeometryElement(new GeometryObject[] { GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisX, length) });
            // OriginalGeometry is the model solid carried back through the inverse placement, so
            // it is given in the instance's own axes; the box spans the extrusion up to (length, y
            // + 0.25, 0.125).
            var beam = doc.AddElement(new FamilyInstance
            {
                Location = new LocationCurve(Line.CreateBound(start, end)),
                Transform = placement,
                Geometry = model,
                OriginalGeometry = model.GetTransformed(placement.Inverse),
                StructuralType = StructuralType.Beam,
                BoundingBox = new BoundingBoxXYZ { Min = min, Max = new XYZ(length, y + 0.25, 0.125) },
            });
            // Volume is the section area 0.5 × 0.25 = 0.125 ft² times the length: 1.25 ft³ for the
            // default 10 ft.
            beam.AddParameter(new Parameter(new InternalDefinition("Volume", SpecTypeId.Volume, BuiltInParameter.HOST_VOLUME_COMPUTED), StorageType.Double)).Set(0.125 * length);
            beam.ChangeTypeId(symbol.Id);
            beam.Category = family.FamilyCategory;
            return beam;
        }

        /// <summary>
        /// A wall along X, 10 ft long, whose wood frame (two studs, each knowing its wall as StudInfo stores it) is stored on it as ExportModel.FramedWall stores one, less its plates.
        /// </summary>
        internal static (Wall Wall, List<FamilyInstance> Studs) FramedWall(Document doc)
        {
            // The type has a single structural layer 0.5 ft thick, which is the core layer that
            // the layer frames below are built from.
            var wallType = doc.AddElement(new WallType { Name = "Timber frame" });
            wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, doc.AddElement(new Material { Name = "Timber" }).Id),
            }));
            // The wall runs 10 ft along X and is 8 ft high, with no offset, unflipped and
            // structural.
            var wall = Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), wallType.Id, ElementId.InvalidElementId, 8, 0, false, true);
            // Two vertical studs, 0.1 ft in from each end of the wall and 8 ft tall; they come
            // back in this order, so studs[0] is the stud nearest the wall's start.
            var studs = new[] { 0.1, 9.9 }.Select(x => doc.AddElement(new FamilyInstance
            {
                Location = new LocationCurve(Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, 0, 8))),
                Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming),
            })).ToList();
            // The studs go into one left-side group, each as a segment whose profile curve is the
            // stud's location line and which holds the stud as its framing beam.
            var group = new VerticalFrameSegmentGroup(FrameSide.Left);
            foreach (var stud in studs)
            {
                var segment = new VerticalFrameSegment { ProfileCurve = new ProfileCurve((stud.Location as LocationCurve).Curve) };
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(stud));
                group.Segments.Add(segment);
                // As StudInfo.PersistOn stores it; PersistOn's 005 serializer names WinForms
                var studSchema = StudDataPersistance.GetOrCreateSchema();
                var studEntity = new Entity(studSchema);
                // The key StudInfo holds, as XML, the wall's UniqueId together with the stud's own
                // UniqueId, so each stud names the wall it belongs to.
                studEntity.Set<IDictionary<string, string>>(studSchema.GetField(StudDataPersistance.FieldName),
                    new Dictionary<string, string> { ["StudInfo"] = Serializer.SerializeXml(new StudInfo(wall.UniqueId, "") { StudUid = stud.UniqueId }) });
                stud.SetEntity(studEntity);
            }
            var layer = new HostObjectLayerForConfig(doc, wall.GetCoreLayer(true, true));
            var layers = new LayerFrames();
            layers.Add(layer);
            // The segment groups, under the key the layer's DicNames gives, and the layer list are
            // both stored as XML strings in one dictionary, which is set on the wall as a single
            // entity of the wall frame schema.
            var map = new Dictionary<string, string>
            {
                [layer.DicNames.VerticalFrameSegmentGroups] = Serializer.SerializeXml(new List<VerticalFrameSegmentGroup> { group }),
                ["WallLayerFrames"] = Serializer.SerializeXml(layers),
            };
            var schema = WallFrameDataPerisistance.GetOrCreateSchema();
            var entity = new Entity(schema);
            entity.Set<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName), map);
            wall.SetEntity(entity);
            return (wall, studs);
        }
    }
}
