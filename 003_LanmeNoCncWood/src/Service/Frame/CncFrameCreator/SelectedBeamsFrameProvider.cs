/*
 * Builds a single CNC element frame from a set of selected beams, using the first beam both in the
 * frame's initialization and for its bounding planes. The configuration argument is ignored, so
 * both overloads behave the same.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator;

public class SelectedBeamsFrameProvider : ICncFrameStructureFactory<Element>
{
    private IValueProvider<ICncFrame, FrameVectors> _frameVectorsProvider;
    private readonly DocumentContainer _docH;
    private readonly HostType _exportedHostType;

    public SelectedBeamsFrameProvider(DocumentContainer docH, IValueProvider<ICncFrame, FrameVectors> frameVectorsProvider, HostType exportedHostType)
    {
        _docH = docH;
        _frameVectorsProvider = frameVectorsProvider;
        _exportedHostType = exportedHostType;
    }

    public List<ICncFrame> CreateLayeredFrame(List<Element> beams, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
        return CreateLayeredFrame(beams);
    }

    public List<ICncFrame> CreateLayeredFrame(List<Element> beams)
    {
        var frames = new List<ICncFrame>();
        
        // All beams, including the first, become frame elements, and no Parts are passed.
        var frame = CncElementFrame.Init(_docH, beams[0], beams.ToList(), new List<Part>()).Set(_exportedHostType);
        if (frame != null)
        {
            var frameVectors = _frameVectorsProvider.Provide(frame);

            // When no frame vectors can be provided, the frame is dropped and the result is an
            // empty list; otherwise the list holds exactly one frame.
            if (frameVectors != null)
            {
                frame.SetFrameVectors(frameVectors);
                // Bounding planes come from the first beam only, oriented by the frame vectors.
                var boundingPlanes = BoundingPlanesUtils.CreateBoundingPlanes(beams[0], frameVectors, false, null);
                // The layer thickness is the distance between the front and back bounding planes;
                // planes 0.2 apart give a thickness of 0.2.
                frame.GetLayers()[0].Thickness = boundingPlanes.Front.DistanceTo(boundingPlanes.Back);
                // PI and PE are both set to the XY plane through the origin, independent of where
                // the beams lie.
                frame.GetLayers()[0].PI = XYZ.Zero.NewPlane(XYZ.BasisZ);
                frame.GetLayers()[0].PE = XYZ.Zero.NewPlane(XYZ.BasisZ);

                frames.Add(frame);
            }
        }

        return frames;
    }
}
