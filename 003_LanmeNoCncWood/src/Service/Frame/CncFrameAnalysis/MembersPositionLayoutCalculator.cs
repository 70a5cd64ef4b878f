/*
 * Walks every layer of a parsed host and attaches a MemberPositionOutline to each framing member
 * and each sheet. It changes the layers in place and returns the same host object. A framing
 * member's outline is made from the boundary curves of the beam side whose plane matches the
 * normal of the layer's curve-parsing plane. A sheet reuses the profile contour that the panel
 * analysis already computed. For a combined layer, its framing sub-layer is handled.
 */
using System.Linq;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class MembersPositionLayoutCalculator
    {
        private readonly ElementExtentions.DocumentContainer _docH;

        private MembersPositionLayoutCalculator(ElementExtentions.DocumentContainer docH)
        {
            _docH = docH;
        }

        public static MembersPositionLayoutCalculator Create(ElementExtentions.DocumentContainer docH)
        {
            return new MembersPositionLayoutCalculator(docH);
        }

        public IParsedHost Calculate(IParsedHost parsedFrame)
        {
            foreach (var layer in parsedFrame.ParsedLayers)
            {
                // The three checks are separate ifs, not else-ifs, so a layer that matches more
                // than one of these types is processed by each matching branch.
                if(layer is ParsedLayerCombined)
                    if(((ParsedLayerCombined)layer).Framings != null && ((ParsedLayerCombined)layer).Framings.ParsedBeams.IsNotEmpty())
                        CalculateLayoutPositions(parsedFrame, ((ParsedLayerCombined)layer).Framings);;
                
                if(layer is IParsedFramingLayer)
                    if(((IParsedFramingLayer)layer).ParsedBeams.IsNotEmpty())
                        CalculateLayoutPositions(parsedFrame, (IParsedFramingLayer)layer);
                
                if(layer is IParsedPanelingLayer)
                    if(((IParsedPanelingLayer)layer).Sheets.IsNotEmpty())
                        CalculateLayoutPositions(parsedFrame, (IParsedPanelingLayer)layer);
            }

            return parsedFrame;
        }

        private void CalculateLayoutPositions(IParsedHost parsedFrame, IParsedFramingLayer layer)
        {
            foreach (var layerParsedBeam in layer.ParsedBeams)
            {
                // A failure on one beam is written to the debug output, and the loop goes on to
                // the next beam.
                try
                {
                    var planes = layerParsedBeam.ParsedBeam.BP.CalculateBoundaryCurvesOnSide(layerParsedBeam.ParsedBeam.BP.FindPlaneByNormal(layer.CurvesParsingPlane.Normal, false));
                    var boundaryCurves = planes?.ToList();
                    
                    // A null or empty curve result gets no outline, so that member is left out of
                    // the layout.
                    if (boundaryCurves.IsNotEmpty())
                    {
                        layer.AddMemberPositionOutline(MemberPositionOutline.CreateByCurves(layerParsedBeam.ParsedBeam, boundaryCurves));
                    }
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e);
                }
            }
        }
        
        private void CalculateLayoutPositions(IParsedHost parsedFrame, IParsedPanelingLayer layer)
        {
            // The try wraps the whole loop. An exception on one sheet therefore leaves the later
            // sheets without outlines, and the exception is discarded.
            try
            {
                foreach (var layerParsedBeam in layer.Sheets)
                {
                    layer.AddMemberPositionOutline(
                        MemberPositionOutline.CreateByProfile(layerParsedBeam, layerParsedBeam.ProfileContour));
                }
            }
            catch (System.Exception e)
            { }
        }
    }
}
