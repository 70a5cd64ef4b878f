using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The framing beam the 004 tests share, on the Revit stand-in: 10 ft long along X from x = 0,
    /// 0.5 ft wide (y from -0.25 to 0.25) and 1 ft high (z from -0.5 to 0.5), its family frame running
    /// its length along the frame's Z axis as framing families do, parsed by a plain BeamParser.
    /// </summary>
    internal static class TestBeams
    {
        /// <summary>The square side profile (x, z) of the plain beam.</summary>
        internal static readonly (double X, double Z)[] Square = { (0, -0.5), (10, -0.5), (10, 0.5), (0, 0.5) };

        /// <summary>The closed polygon through the points.</summary>
        internal static CurveLoop Loop(IList<XYZ> points) =>
            CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList());

        /// <summary>The beam from its side profile (x, z points, in the plane y = -0.25) extruded across its width, along Y.</summary>
        internal static Solid SideProfile(params (double X, double Z)[] profile) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { Loop(profile.Select(p => new XYZ(p.X, -0.25, p.Z)).ToList()) }, XYZ.BasisY, 0.5);

        /// <summary>The beam from its cross section (y, z points, in the plane x = 0) extruded along its length, along X.</summary>
        internal static Solid CrossSection(params (double Y, double Z)[] section) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { Loop(section.Select(p => new XYZ(0, p.Y, p.Z)).ToList()) }, XYZ.BasisX, 10);

        /// <summary>The solid placed in the document as a structural framing beam along X from 0 to 10.</summary>
        internal static FamilyInstance Beam(Document doc, Solid solid)
        {
            var placement = Transform.Identity;
            placement.BasisX = XYZ.BasisY.Negate();
            placement.BasisY = XYZ.BasisZ.Negate();
            placement.BasisZ = XYZ.BasisX;
            var model = new GeometryElement(new GeometryObject[] { solid });
            var beam = doc.AddElement(new FamilyInstance
            {
                Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))),
                Transform = placement,
                Geometry = model,
                OriginalGeometry = model.GetTransformed(placement.Inverse),
                StructuralType = Autodesk.Revit.DB.Structure.StructuralType.Beam,
            });
            beam.Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
            return beam;
        }

        internal static BeamParser Parser() => new BeamParser(new PositionVectorsAdjusterEmpty())
        {
            PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
            SolidsExtractor = new JoinedSolidExtractor(),
            BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
            BoundaryPlanesParser = new BoundingPlanesParser(),
            BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(null).Provide(),
        };

        /// <summary>The solid placed as a beam in the document and parsed.</summary>
        internal static IParsedBeam Parse(Document doc, Solid solid) => Parser().Parse(Beam(doc, solid), Transform.Identity);

        /// <summary>The solid placed as a beam in a document of its own and parsed.</summary>
        internal static IParsedBeam Parse(Solid solid) => Parse(new Document("Beams"), solid);

        /// <summary>The faces of the parsed beam lying on none of its bounding planes: those of its cuts.</summary>
        internal static List<FaceInfo> CutFaces(IParsedBeam parsed) =>
            parsed.Faces.FindAll(f => !parsed.BP.AllPlanes.Any(p => PlaneUtils.IsFaceOnPlane(f.F, p)));
    }
}
