/*
 * Builds the reverse-side bounding planes of a frame for the host type given at construction, and
 * switches the frame to flipped vectors. Left-to-right and normal are negated and bottom-to-top is
 * kept. The bounding planes are then defined from either the host element or the layer's elements.
 * Unlike the other flip provider here, PE and PI are passed as stored, without reversal, and Front
 * and Back are not swapped afterwards.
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

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
    public class CncFrameBoundaryFliperBvxCltPanels : ICncFrameBoundaryFlipProvider
    {
        private HostType _hostType;
        private DocumentContainer _docH;
        private FrameAnalyzerConfiguration _frameAnalyzerConfig;
        private bool _removeBuiltInPlaceElements;

        public CncFrameBoundaryFliperBvxCltPanels(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, HostType hostType, bool removeBuiltInPlaceElements = false)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _hostType = hostType;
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

            List<Element>? elements = null;
            FrameLayerM frameLayer = ParsedFrameBoundingPlanesProvider.GetLayerForFrameBoundingPlanes(frame, _hostType);
            // Only Host mode uses the host element; every other origin setting uses the layer's
            // elements, filtered by the removeBuiltInPlaceElements flag.
            if (_frameAnalyzerConfig.ExportConfig.FramesOriginPointSetup.FrameOriginPointBy == OriginPointCalculationType.Host)
            {
                elements = new List<Element>() { frame.GetHostElement() };
            }
            else
            {
                elements = ParsedFrameBoundingPlanesProvider.GetElementsForFrameBoundingPlanes(frameLayer, _removeBuiltInPlaceElements);
            }
            // PE and PI go in as the layer stores them, and the final false requests no top-layer
            // trimming.
            BoundingPlanes frameBoundingPlanes = CncWood.Utils.ModelParsingUtils.DefineBoundingPlanesByMainFrame(elements, frameLayer.PE, frameLayer.PI, frameV, true, false); // in machine axes (X,Y,Z)
            // Corners are taken where the bounding planes cross PE and are assigned BLP, TLP, TRP
            // and BRP in list order.
            List<XYZ> re1 = frameBoundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(frameLayer.PE);
            frameBoundingPlanes.BLP = re1[0];
            frameBoundingPlanes.TLP = re1[1];
            frameBoundingPlanes.TRP = re1[2];
            frameBoundingPlanes.BRP = re1[3];
            // The flipped set replaces the frame's vectors. Because Provide reads the current
            // vectors and negates them, a second call on the same frame flips it back.
            frame.SetFrameVectors(frameV);
            return frameBoundingPlanes;
        }
    }
}
