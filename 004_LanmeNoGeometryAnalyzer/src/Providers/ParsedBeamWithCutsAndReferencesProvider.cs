/*
 * Pairs a parsed beam with a lazily produced sequence of point-and-reference records. Provide
 * returns null when the beam has no faces. Otherwise GetReferences yields two edge records per
 * edge of every face, one per endpoint. When the element exposes a Front reference, it adds two
 * start-plane records that share that reference and point but carry different directions. Because
 * GetReferences is an iterator, nothing is computed until AllReferences is enumerated. Each
 * enumeration walks the faces and queries the references again.
 */
using System.Collections.Generic;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.ReferencePlanesUtilities;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Edge = Autodesk.Revit.DB.Edge;

namespace LanmeNo.GeometryAnalyzer.Providers
{
    public class ParsedBeamWithCutsAndReferencesProvider :
        IValueProvider<IParsedBeamWithCuts, ParsedBeamWithCutsAndReferences>
    {
        private DocumentContainer _docH;

        public ParsedBeamWithCutsAndReferencesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public ParsedBeamWithCutsAndReferences? Provide(IParsedBeamWithCuts parsedBeam)
        {
            // A null or empty face list produces null rather than a wrapper with an empty
            // reference sequence.
            if (!CollectionUtils.IsNullOrEmptyIList(parsedBeam.ParsedBeam.Faces))
            {
                return new ParsedBeamWithCutsAndReferences()
                {
                    ParsedBeam = parsedBeam,
                    AllReferences = GetReferences(parsedBeam.ParsedBeam),
                };
            }

            return null;
        }

        /// <summary>
        /// Lazy iterator: a face with 4 edges contributes 8 edge records, and the two start-plane
        /// records come last, after all faces.
        /// </summary>
        private IEnumerable<PointAndReferenceEdgeFaceInfo> GetReferences(IParsedBeam parsedBeam)
        {
            foreach (LanmeNo.GeometryAnalyzer.Models.FaceInfo fi in parsedBeam.Faces)
            {
                foreach (Edge e in fi.EdgesAll)
                {
                    // Endpoint index 0 of the edge curve is paired with the edge's own endpoint
                    // reference at the same index, so the point and the reference describe the
                    // same vertex.
                    yield return new PointAndReferenceEdgeFaceInfo()
                    {
                        ReferenceType = ReferenceLocation.Edge,
                        FI = fi,
                        E = e,
                        PointReference = 
                            new PointAndReference(CurveUtils.GetEndPoint(e.AsCurve(), 0), e.GetEndPointReference(0))
                    };
                    // Same as above for endpoint index 1, the other end of the edge.
                    yield return new PointAndReferenceEdgeFaceInfo()
                    {
                        ReferenceType = ReferenceLocation.Edge,
                        FI = fi,
                        E = e,
                        PointReference = 
                            new PointAndReference(CurveUtils.GetEndPoint(e.AsCurve(), 1), e.GetEndPointReference(1))
                    };
                }
            }

            // The Front reference of the family instance marks the start plane; when it is absent,
            // no start-plane records are produced.
            Reference? start = ReferencePlaneUtils.GetReferenceFromInstanceByType(parsedBeam.E as FamilyInstance,
                FamilyInstanceReferenceType.Front);

            if (start != null)
            {
                // Both start-plane records use the same point and reference and differ only in
                // Dir: the top side normal here, the opposite fence side normal below.
                yield return new PointAndReferenceEdgeFaceInfo()
                {
                    ReferenceType = ReferenceLocation.StartPlane,
                    R = start,
                    PointReference =
                        new PointAndReference(parsedBeam.Start_P_by_Solids(), start),
                    Dir = parsedBeam.BP.TopSide.Normal
                };
                yield return new PointAndReferenceEdgeFaceInfo()
                {
                    ReferenceType = ReferenceLocation.StartPlane,
                    R = start,
                    PointReference =
                        new PointAndReference(parsedBeam.Start_P_by_Solids(), start),
                    Dir = parsedBeam.BP.FenceSideOp.Normal
                };
            }
        }
    }
}
