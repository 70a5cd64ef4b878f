using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.UI;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// The small model the export tests share, on the Revit stand-in: a project whose information
    /// holds a name and number, wooden framing members with their solids, and a wall 10 ft long and
    /// 8 ft high whose wood frame (two plates, three studs) is stored on it as the framing tool stores it.
    /// </summary>
    internal static class ExportModel
    {
        internal const double StudWidth = 0.125, StudDepth = 0.5;

        internal static Document Project()
        {
            var doc = new Document("Project");
            var info = doc.AddElement(new ProjectInfo());
            info.AddParameter(new Parameter(new InternalDefinition("Project Name", SpecTypeId.String.Text), StorageType.String)).Set("House 12");
            info.AddParameter(new Parameter(new InternalDefinition("Project Number", SpecTypeId.String.Text), StorageType.String)).Set("2026-04");
            return doc;
        }

        /// <summary>
        /// The saw the add-in is built for (Core.SawType, which nothing in the add-in sets), set until the
        /// returned scope is disposed.
        /// </summary>
        internal static System.IDisposable Saw(CncType sawType)
        {
            var field = typeof(LanmeNo.CncWood.BuisnessLogic.Export.FrameCncExporterByConfigInHost).Assembly.GetType("LanmeNo.CncWood.Core").GetField("SawType");
            var before = field.GetValue(null);
            field.SetValue(null, sawType);
            return new Restore(() => field.SetValue(null, before));
        }

        private sealed class Restore(System.Action undo) : System.IDisposable
        {
            public void Dispose() => undo();
        }

        internal static DocumentContainer Container(Document doc) =>
            new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });

        /// <summary>A wooden framing type of the stand-in.</summary>
        internal static FamilySymbol Timber(Document doc, string name)
        {
            var family = doc.AddElement(new Family { Name = name, StructuralMaterialType = StructuralMaterialType.Wood });
            family.FamilyCategory = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
            var symbol = doc.AddElement(new FamilySymbol { Family = family, Name = name });
            symbol.Category = family.FamilyCategory;
            return symbol;
        }

        /// <summary>
        /// A member from start to end, its cross section width x depth (depth along <paramref name="across"/>),
        /// its family frame running its length along Z as framing families do.
        /// </summary>
        internal static FamilyInstance Member(Document doc, FamilySymbol symbol, XYZ start, XYZ end, XYZ across, double width, double depth)
        {
            XYZ along = (end - start).Normalize();
            XYZ side = along.CrossProduct(across).Normalize();
            var placement = Transform.Identity;
            placement.Origin = start;
            placement.BasisX = side;
            placement.BasisY = across;
            placement.BasisZ = along;
            XYZ corner = start - side * (width / 2) - across * (depth / 2);
            var section = new List<XYZ> { corner, corner + side * width, corner + side * width + across * depth, corner + across * depth };
            var loop = CurveLoop.Create(section.Select((p, i) => (Curve)Line.CreateBound(p, section[(i + 1) % section.Count])).ToList());
            var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, along, start.DistanceTo(end));
            var model = new GeometryElement(new GeometryObject[] { solid });
            var member = doc.AddElement(new FamilyInstance
            {
                Location = new LocationCurve(Line.CreateBound(start, end)),
                Transform = placement,
                Geometry = model,
                OriginalGeometry = model.GetTransformed(placement.Inverse),
                StructuralType = StructuralType.Beam,
                BoundingBox = Bounds(section.Concat(section.Select(p => p + end - start))),
            });
            // The volume Revit computes for a member (its solid's)
            member.AddParameter(new Parameter(new InternalDefinition("Volume", SpecTypeId.Volume, BuiltInParameter.HOST_VOLUME_COMPUTED), StorageType.Double)).Set(width * depth * start.DistanceTo(end));
            member.ChangeTypeId(symbol.Id);
            member.Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
            return member;
        }

        /// <summary>
        /// A wall along X from 0 to 10 ft, 8 ft high, one wood structure layer 0.5 ft thick, framed by a
        /// bottom and a top plate over its length and studs at both ends and in the middle.
        /// </summary>
        internal static (Wall Wall, List<FamilyInstance> Plates, List<FamilyInstance> Studs) FramedWall(Document doc)
        {
            var wood = doc.AddElement(new Material { Name = "Timber" });
            var wallType = doc.AddElement(new WallType { Name = "Timber frame" });
            wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(StudDepth, MaterialFunctionAssignment.Structure, wood.Id),
            }));
            var wall = Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), wallType.Id, ElementId.InvalidElementId, 8, 0, false, true);
            wall.Geometry = Box(new XYZ(0, -StudDepth / 2, 0), new XYZ(10, StudDepth / 2, 8));
            wall.BoundingBox = Bounds(new[] { new XYZ(0, -StudDepth / 2, 0), new XYZ(10, StudDepth / 2, 8) });

            var timber = Timber(doc, "45x145");
            double h = StudWidth / 2;
            var plates = new List<FamilyInstance>
            {
                Member(doc, timber, new XYZ(0, 0, h), new XYZ(10, 0, h), XYZ.BasisY, StudWidth, StudDepth),
                Member(doc, timber, new XYZ(0, 0, 8 - h), new XYZ(10, 0, 8 - h), XYZ.BasisY, StudWidth, StudDepth),
            };
            var studs = new[] { h, 5.0, 10 - h }
                .Select(x => Member(doc, timber, new XYZ(x, 0, StudWidth), new XYZ(x, 0, 8 - StudWidth), XYZ.BasisY, StudWidth, StudDepth))
                .ToList();

            // Stored as FramesToLayersAndPanelsPersistance stores a frame, less its default frame info:
            // that info's getters (and TotalFrameUtils.SaveLayerFramesToStringMap) go through 005's Serializer,
            // which names WinForms and so can't run here;
            // read back without it, the frame is a wood frame (ConfigurationType's first value).
            var bottom = new BottomLeftProfileSegmentGroup();
            bottom.Segments.Add(Segment(new BottomProfileSegment(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), 0, FrameSide.Left), plates[0]));
            var top = new TopLeftProfileSegmentGroup();
            top.Segments.Add(Segment(new TopProfileSegment(Line.CreateBound(new XYZ(0, 0, 8), new XYZ(10, 0, 8)), 0, FrameSide.Left), plates[1]));
            var group = new VerticalFrameSegmentGroup(FrameSide.Left);
            foreach (var stud in studs)
            {
                var segment = new VerticalFrameSegment { ProfileCurve = new ProfileCurve((stud.Location as LocationCurve).Curve) };
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(stud));
                group.Segments.Add(segment);
            }

            var layer = new HostObjectLayerForConfig(doc, wall.GetCoreLayer(true, true));
            var map = new Dictionary<string, string>
            {
                [layer.DicNames.BottomLeftProfileSegmentGroup] = Serializer.SerializeXml(bottom),
                [layer.DicNames.TopLeftProfileSegmentGroup] = Serializer.SerializeXml(top),
                [layer.DicNames.VerticalFrameSegmentGroups] = Serializer.SerializeXml(new List<VerticalFrameSegmentGroup> { group }),
            };
            var layers = new LayerFrames();
            layers.Add(layer);
            map["WallLayerFrames"] = Serializer.SerializeXml(layers); // as SaveLayerFramesToStringMap, whose 005 serializer names WinForms
            var schema = WallFrameDataPerisistance.GetOrCreateSchema();
            var entity = new Entity(schema);
            entity.Set<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName), map);
            wall.SetEntity(entity);
            return (wall, plates, studs);
        }

        /// <summary>The solid of an axis-aligned box between two corners, as Revit gives a host's geometry.</summary>
        internal static GeometryElement Box(XYZ min, XYZ max)
        {
            var section = new List<XYZ> { min, new XYZ(max.X, min.Y, min.Z), new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z) };
            var loop = CurveLoop.Create(section.Select((p, i) => (Curve)Line.CreateBound(p, section[(i + 1) % section.Count])).ToList());
            return new GeometryElement(new GeometryObject[] { GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, max.Z - min.Z) });
        }

        /// <summary>The box Revit gives an element around its points.</summary>
        internal static BoundingBoxXYZ Bounds(IEnumerable<XYZ> points) => new BoundingBoxXYZ
        {
            Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
            Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
        };

        private static T Segment<T>(T segment, FamilyInstance member) where T : ProfileSegment
        {
            segment.ProfileCurve ??= new ProfileCurve((member.Location as LocationCurve).Curve);
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(member));
            return segment;
        }
    }
}
