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
            CncType before = LanmeNo.CncWood.Core.SawType;
            LanmeNo.CncWood.Core.SawType = sawType;
            return new Restore(() => LanmeNo.CncWood.Core.SawType = before);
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
                FacingOrientation = placement.BasisY,
                HandOrientation = placement.BasisX,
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

            Store(wall, plates, studs, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), Line.CreateBound(new XYZ(0, 0, 8), new XYZ(10, 0, 8)));
            return (wall, plates, studs);
        }

        /// <summary>
        /// The host's frame on its core layer: the plates on the bottom and top profile curves, the studs
        /// (or joists) between them.
        /// </summary>
        private static void Store(HostObject host, List<FamilyInstance> plates, List<FamilyInstance> studs, Curve bottomCurve, Curve topCurve)
        {
            // Stored as FramesToLayersAndPanelsPersistance stores a frame, less its default frame info:
            // that info's getters (and TotalFrameUtils.SaveLayerFramesToStringMap) go through 005's Serializer,
            // which names WinForms and so can't run here;
            // read back without it, the frame is a wood frame (ConfigurationType's first value).
            var bottom = new BottomLeftProfileSegmentGroup();
            bottom.Segments.Add(Segment(new BottomProfileSegment(bottomCurve, 0, FrameSide.Left), plates[0]));
            var top = new TopLeftProfileSegmentGroup();
            top.Segments.Add(Segment(new TopProfileSegment(topCurve, 0, FrameSide.Left), plates[1]));
            var group = new VerticalFrameSegmentGroup(FrameSide.Left);
            foreach (var stud in studs)
            {
                var segment = new VerticalFrameSegment { ProfileCurve = new ProfileCurve((stud.Location as LocationCurve).Curve) };
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(stud));
                group.Segments.Add(segment);
            }

            var layer = new HostObjectLayerForConfig(host.Document, HostObjectProfileUtilities.GetAllLayers(host).First(l => l.IsInCoreBoundary));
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
            host.SetEntity(entity);
        }

        /// <summary>
        /// A floor 10 ft by 8 ft, its top at 0, one wood structure layer 0.5 ft thick, framed by rim
        /// joists along its 10 ft edges and joists across at both ends and in the middle.
        /// </summary>
        internal static (Floor Floor, List<FamilyInstance> Rims, List<FamilyInstance> Joists) FramedFloor(Document doc)
        {
            var floorType = doc.AddElement(new FloorType { Name = "Timber joists" });
            floorType.SetCompoundStructure(WoodLayer(doc));
            var corners = new List<XYZ> { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 8, 0), new XYZ(0, 8, 0) };
            var outline = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Count])).ToList());
            var floor = Floor.Create(doc, new List<CurveLoop> { outline }, floorType.Id, ElementId.InvalidElementId);
            var (rims, joists) = FrameSlab(doc, floor, XYZ.Zero, XYZ.BasisY, XYZ.BasisZ);
            return (floor, rims, joists);
        }

        /// <summary>
        /// A roof 10 ft wide rising 8 ft along its slope of 30 degrees from its eave at 8 ft, one wood
        /// structure layer 0.5 ft thick, framed by an eave and a ridge member and rafters up the slope at
        /// both ends and in the middle.
        /// </summary>
        internal static (RoofBase Roof, List<FamilyInstance> EaveAndRidge, List<FamilyInstance> Rafters) FramedRoof(Document doc)
        {
            var roofType = doc.AddElement(new RoofType { Name = "Timber rafters" });
            roofType.SetCompoundStructure(WoodLayer(doc));
            var footprint = new CurveArray();
            var roof = doc.Create.NewFootPrintRoof(footprint, null, roofType, out _);
            double angle = System.Math.PI / 6;
            var up = new XYZ(0, System.Math.Cos(angle), System.Math.Sin(angle));
            var (eaveAndRidge, rafters) = FrameSlab(doc, roof, new XYZ(0, 0, 8), up, XYZ.BasisX.CrossProduct(up));
            return (roof, eaveAndRidge, rafters);
        }

        private static CompoundStructure WoodLayer(Document doc) => CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
        {
            new CompoundStructureLayer(StudDepth, MaterialFunctionAssignment.Structure, doc.AddElement(new Material { Name = "Timber" }).Id),
        });

        /// <summary>
        /// The solid of a slab 10 ft along X and 8 ft along <paramref name="v"/> from <paramref name="origin"/>,
        /// its top there and its wood layer below it against <paramref name="n"/>, framed by members along X at
        /// both edges and across them at both ends and in the middle.
        /// </summary>
        private static (List<FamilyInstance> Edges, List<FamilyInstance> Across) FrameSlab(Document doc, HostObject host, XYZ origin, XYZ v, XYZ n)
        {
            XYZ u = XYZ.BasisX;
            var corners = new List<XYZ> { origin, origin + u * 10, origin + u * 10 + v * 8, origin + v * 8 };
            var below = corners.Select(p => p - n * StudDepth).ToList();
            var loop = CurveLoop.Create(below.Select((p, i) => (Curve)Line.CreateBound(p, below[(i + 1) % below.Count])).ToList());
            var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, n, StudDepth);
            host.Geometry = new GeometryElement(new GeometryObject[] { solid });
            // the faces Revit answers for the host's top and bottom
            foreach (var (side, normal) in new[] { ("Top", n), ("Bottom", n.Negate()) })
                HostObjectUtils.SetFaces(host, side, solid.Faces.Cast<Face>().OfType<PlanarFace>().Where(f => f.FaceNormal.IsAlmostEqualTo(normal))
                    .Select(f => new Reference(host) { GeometryObject = f }).ToList<Reference>());
            host.BoundingBox = Bounds(corners.Concat(corners.Select(p => p - n * StudDepth)));

            var timber = Timber(doc, "45x145");
            double h = StudWidth / 2;
            XYZ mid = origin - n * (StudDepth / 2);
            var edges = new List<FamilyInstance>
            {
                Member(doc, timber, mid + v * h, mid + v * h + u * 10, n, StudWidth, StudDepth),
                Member(doc, timber, mid + v * (8 - h), mid + v * (8 - h) + u * 10, n, StudWidth, StudDepth),
            };
            var across = new[] { h, 5.0, 10 - h }
                .Select(x => Member(doc, timber, mid + u * x + v * StudWidth, mid + u * x + v * (8 - StudWidth), n, StudWidth, StudDepth))
                .ToList();
            Store(host, edges, across, Line.CreateBound(origin, origin + u * 10), Line.CreateBound(origin + v * 8, origin + v * 8 + u * 10));
            return (edges, across);
        }

        /// <summary>
        /// Revit's Create Parts on the framed wall: its core layer, 10 ft by 8 ft and 0.5 ft thick, as a part
        /// with its solid and the layer's material.
        /// </summary>
        internal static (Wall Wall, Part Panel) CltPart(Document doc)
        {
            var wall = FramedWall(doc).Wall;
            PartUtils.CreateParts(doc, new List<ElementId> { wall.Id });
            var panel = (Part)doc.GetElement(PartUtils.GetAssociatedParts(doc, wall.Id, false, false).Single());
            var min = new XYZ(0, -StudDepth / 2, 0);
            var max = new XYZ(10, StudDepth / 2, 8);
            panel.Geometry = Box(min, max);
            panel.BoundingBox = Bounds(new[] { min, max });
            var layerMaterial = ((WallType)doc.GetElement(wall.GetTypeId())).GetCompoundStructure().GetLayers()[0].MaterialId;
            panel.AddParameter(new Parameter(new InternalDefinition("Material", SpecTypeId.Reference.Material, BuiltInParameter.MATERIAL_ID_PARAM), StorageType.ElementId)).Set(layerMaterial);
            return (wall, panel);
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
