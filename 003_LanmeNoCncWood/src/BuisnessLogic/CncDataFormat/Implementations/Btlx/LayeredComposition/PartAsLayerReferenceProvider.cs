/*
 * Turns one part of a layer into a reference for that layer's part list. The reference takes its
 * GUID from the part's first transformation, its UID and description from the part, and a
 * reference point from the boundary-plane point provider. The provider works from the parsed
 * frame, the layer's BP and the part's BLP corner point, and the result is converted to
 * millimetres with the frame's rounding precision. The args class carries the frame, parsed layer,
 * composite layer and part for a single call.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using BTLxXml;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.Models;
using static LanmeNo.CncWood.Utils.HelperUtils;
using LanmeNo.CncWood.Utils;
using PartType = BTLxXml.PartType;

using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.LayeredComposition
{
    /// <summary>
    /// Part alone has a public setter. Frame, ParsedLayer and CompositionLayer are fixed at
    /// construction.
    /// </summary>
    public class PartAsLayerReferenceProviderArgs 
    {
        public BTLx Frame { get; private set; }
        public IParsedLayer ParsedLayer { get; private set; }
        public CompositeLayerType CompositionLayer { get; private set; }
        public PartType Part { get; set; }

        public PartAsLayerReferenceProviderArgs(BTLx frame, IParsedLayer parsedLayer, CompositeLayerType compositionLayer, PartType part)
        {
            Frame = frame;
            this.ParsedLayer = parsedLayer;
            this.CompositionLayer = compositionLayer;
            this.Part = part;
        }
    }
    public class PartAsLayerReferenceProvider
    {
        DocumentContainer _docH;
        IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;

        public PartAsLayerReferenceProvider(DocumentContainer docH, IPointByFrameBoundigPlanesProvider pointByFrameBoundigPlanesProvider)
        {
            _docH = docH;
            _pointByFrameBoundigPlanesProvider = pointByFrameBoundigPlanesProvider;
        }

        /// <summary>
        /// Returns either a one-item list or an empty list. The list stays empty if any step
        /// throws, for example when the part has no transformation or its CornerPoints is not a
        /// BoundaryPoints. The caller skips empty results.
        /// </summary>
        public List<ReferenceType> Provide(PartAsLayerReferenceProviderArgs item)
        {
            var list = new List<ReferenceType>();
            try
            {
               
                var frame = item.Frame;
                var frameLayer = item.ParsedLayer;
                var comLayer = item.CompositionLayer;
                var part = item.Part;
                var lr = new ReferenceType();
                lr.GUID = part.Transformations.Transformation[0].GUID;

                
                lr.UID = part.UID;
                lr.Description = part.Designation;
                lr.Position = new CoordinateSystemType();
                lr.Position.ReferencePoint = new CoordinateType();
                // The reference point is worked out by the point provider from the frame and the
                // layer's boundary points, not taken from the part's own transformation.
                var pt = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(
                        frame.ParsedFrame,
                        comLayer.BP,
                        ((BoundaryPoints)part.CornerPoints).BLP));
                // All three coordinates use the parsed frame's rounding precision, which matches
                // the millimetre values used elsewhere in the file.
                lr.Position.ReferencePoint.X = HelperUtils.ConvertToMillimetersWithRounding(pt.X, frame.ParsedFrame.GetRoundingPrecision());
                lr.Position.ReferencePoint.Y = HelperUtils.ConvertToMillimetersWithRounding(pt.Y, frame.ParsedFrame.GetRoundingPrecision());
                lr.Position.ReferencePoint.Z = HelperUtils.ConvertToMillimetersWithRounding(pt.Z, frame.ParsedFrame.GetRoundingPrecision());

                // The axis directions come from the part's first transformation, the same one that
                // supplied the GUID.
                lr.Position.XVector = part.Transformations.Transformation[0].Position.XVector;
                lr.Position.YVector = part.Transformations.Transformation[0].Position.YVector;
                
                list.Add(lr);
            }
            catch (Exception)
            {
               
            }
            return list;
        }

        
    }
}
