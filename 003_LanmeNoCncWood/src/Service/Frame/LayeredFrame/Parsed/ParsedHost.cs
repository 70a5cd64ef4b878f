/*
 * Holds the parsed state of one host frame: document container, CNC frame, bounding planes, frame
 * vectors and parsed layers, all assigned from outside after construction. Sizes are measured
 * between pairs of opposite bounding planes. The overall thickness can be widened to cover every
 * layer by merging the host planes with each layer's planes. Cuts, transform and export flag pass
 * through to the frame, and beam orientation is checked against the main framing layer's parsed
 * beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Repository;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.Extentions;
using LanmeNo.SplitExtentions;
using LanmeNo.Utilities;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Geometry.Models;
namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedHost : IParsedHost
    {

        public DocumentContainer DocH { get; set; }
        public ICncFrame Frame { get; set; }
        public BoundingPlanes BP { get; set; }
        public FrameVectors FrameVectors { get; set; }
        /// <summary>
        /// Reads Frame directly, so Frame must be assigned first or this throws
        /// NullReferenceException.
        /// </summary>
        public bool ExportFlipped => Frame.ExportFlipped;
        public List<XYZ> CornerPoints { get; set; }
        /// <summary>
        /// Length is the perpendicular gap between Left and Right: Left's origin is projected onto
        /// Right and the distance measured, so Left through x=0 and Right through x=3.5, both
        /// normal to X, give 3.5. Height and thickness use Bottom/Top and Back/Front the same way,
        /// and all three setters throw.
        /// </summary>
        public double BoundingL
        {
            get => BP.Left.Origin.DistanceTo(BP.Right.PointProjectionOnPlane(BP.Left.Origin));
            set => throw new NotImplementedException();
        }
        public double BoundingH
        {
            get => BP.Bottom.Origin.DistanceTo(BP.Top.PointProjectionOnPlane(BP.Bottom.Origin));
            set => throw new NotImplementedException();
        }
        public double BoundingThickness
        {
            get => BP.Back.Origin.DistanceTo(BP.Front.PointProjectionOnPlane(BP.Back.Origin));
            set => throw new NotImplementedException();
        }

        public Transform RotationToXYZTransform
        {
            get => Frame.GetAppliedTransform();
            set => Frame.SetFrameTransform(value);
        }
        public List<ICut> HostedCuts => Frame?.GetFrameCuts();

        public List<ICut> LayersHostedCuts
        {
            get
            {
                // Built fresh on each call and stays empty when ParsedLayers is null. Each layer's
                // HostedCuts must be non-null because AddRange rejects null.
                var cuts = new List<ICut>();
                ParsedLayers?.ForEach(layer => cuts.AddRange(layer.HostedCuts));
                return cuts;
            }
        }
        public bool IsRotated(FamilyInstance fi)
        {
            try
            {
                // Takes only the first framing layer that has a main layer and parsed beams, so
                // beams in other layers are never checked.
                var layer = ParsedLayers
                    .Find(l => l.GetLayers()?.Any(x => x.IsMain) is true
                     && l is ParsedFaramingLayer { } pfl && !CollectionUtils.IsNullOrEmptyIList(pfl.ParsedBeams))
                    as ParsedFaramingLayer;
                if (layer is { })
                {
                    var beamParsed = layer.ParsedBeams.Find(x => x.ParsedBeam.E.UniqueId
                        == fi.UniqueId);
                    if (beamParsed is { })
                    {
                        // Compares the beam's Back plane normal with the frame normal through
                        // IsVectorsEqualAnySide. No matching layer or beam, or any exception,
                        // gives false.
                        return VectorUtils.IsVectorsEqualAnySide(beamParsed.ParsedBeam.BP.Back.Normal,
                            FrameVectors.Normal);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return false;
        }
        public int GetRoundingPrecision()
        {
            // Falls back to 2 when any link from Frame down to the assembly station config is
            // null.
            return Frame?.FrameAnalyzerConfig?.ExportConfig?.AssemblyStationConfig?.RoundingPrecision ?? 2;
        }
        public List<IParsedLayer> ParsedLayers { get; set; } = new();
        public double GetAllLayersThickness( bool getBpByLayers)
        {
            try
            {
                // False, a null merged boundary or an exception all fall back to the host's own
                // BoundingThickness.
                if (getBpByLayers)
                {
                    var bp = GetBoundaryByAllLayers();
                    if (bp is { })
                        return bp.Back.Origin.DistanceTo(bp.Front.PointProjectionOnPlane(bp.Back.Origin));
                }
            }
            catch (Exception ex)
            {

            }
            return BoundingThickness;
        }
        public BoundingPlanes GetBoundaryByAllLayers()
        {
            // The host planes are always included, so with no layer planes the merge covers just
            // the host frame.
            var bps = new List<BoundingPlanes>() { BP };
            bps.AddRange(ParsedLayers
                .Where(layer => layer.BP is { })
                .Select(layer => layer.BP));
            return bps.CreateBoundingPlanes(FrameVectors);
        }
    }
}
