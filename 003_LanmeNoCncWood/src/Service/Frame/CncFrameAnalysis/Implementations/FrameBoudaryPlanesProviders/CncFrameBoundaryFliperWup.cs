/*
 * Builds the bounding planes of a frame as seen from its reverse side, looking up the layer as a
 * wall, and switches the frame to the flipped vectors. The left-to-right and normal vectors are
 * negated while bottom-to-top is kept. Both layer planes are reversed before the bounding planes
 * are defined, and afterwards Front and Back are swapped. Provide changes the frame through
 * SetFrameVectors, so later steps see the flipped vectors.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Geometry.Models;
using LanmeNo.Geometry;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    public class CncFrameBoundaryFliperWup : ICncFrameBoundaryFlipProvider
    {
        private DocumentContainer _docH;
        private bool _removeBuiltInPlaceElements;
        private FrameAnalyzerConfiguration _frameAnalyzerConfig;

        public CncFrameBoundaryFliperWup(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, bool removeBuiltInPlaceElements)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _removeBuiltInPlaceElements = removeBuiltInPlaceElements;
        }

        public BoundingPlanes Provide(ICncFrame? frame)
        {
            //////////definition of analyzed frame bounding planes//////////////////////
            //Lets create fliped frame profile vector
            FrameVectorBase flipedWUPFV = new FrameVectorBase()
            {
                LeftToRight = frame.GetFrameVectors().LeftToRight.Negate(),
                Normal = frame.GetFrameVectors().Normal.Negate(),
                BottomToTop = frame.GetFrameVectors().BottomToTop
            };

            FrameVectors frameV = new FrameVectors(flipedWUPFV);
            frameV.Fliped = true;
            FrameLayerM frameLayer = ParsedFrameBoundingPlanesProvider.GetLayerForFrameBoundingPlanes(frame, HostType.Wall);
            List<Element>? elements = null;
            bool trimmTopLayer = false;
            // Host mode bounds the frame by the host element alone; every other value, including
            // unlisted ones, falls to the layer's elements.
            switch (_frameAnalyzerConfig.ExportConfig.FramesOriginPointSetup.FrameOriginPointBy)
            {
                case OriginPointCalculationType.Host:
                    {
                        elements = new List<Element> { frame.GetHostElement() };
                        break;
                    }
                case OriginPointCalculationType.ElementsBottomPoints:
                default:
                    {
                        // Top-layer trimming is requested only for roof hosts whose export config
                        // puts the origin on bottom-plane points; a null config gives false.
                        trimmTopLayer = frame.GetHostElement() is RoofBase ? (frame.FrameAnalyzerConfig?.ExportConfig?.IsOriginPointByPointsOnBottomPlane ?? false) : false;
                        elements = ParsedFrameBoundingPlanesProvider.GetElementsForFrameBoundingPlanes(frameLayer, _removeBuiltInPlaceElements);
                        break;
                    }
            }
            // PI and PE are passed with negated normals and unchanged origins so that they face
            // the same way as the flipped vectors.
            BoundingPlanes frameBoundingPlanes = CncWood.Utils.ModelParsingUtils.DefineBoundingPlanesByMainFrame(elements, PlaneUtils.NewPlane(frameLayer.PI.Normal.Negate(), frameLayer.PI.Origin), PlaneUtils.NewPlane(frameLayer.PE.Normal.Negate(), frameLayer.PE.Origin), frameV, true, trimmTopLayer); // in machine axes (X,Y,Z)
            // Corners come from where the bounding planes meet the layer's unreversed PE plane.
            // They are read by index as BLP, TLP, TRP and BRP, so the list needs at least four
            // points.
            List<XYZ> re1 = frameBoundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(frameLayer.PE);
            frameBoundingPlanes.BLP = re1[0];
            frameBoundingPlanes.TLP = re1[1];
            frameBoundingPlanes.TRP = re1[2];
            frameBoundingPlanes.BRP = re1[3];

            // Front and Back are exchanged so that they are named from the reverse side.
            Plane tempPlane = frameBoundingPlanes.Front;
            frameBoundingPlanes.Front = frameBoundingPlanes.Back;
            frameBoundingPlanes.Back = tempPlane;

            // The frame's vectors are replaced only after the planes are built, so the code above
            // still reads the unflipped vectors.
            frame.SetFrameVectors(frameV);
            return frameBoundingPlanes;
        }
    }
}
