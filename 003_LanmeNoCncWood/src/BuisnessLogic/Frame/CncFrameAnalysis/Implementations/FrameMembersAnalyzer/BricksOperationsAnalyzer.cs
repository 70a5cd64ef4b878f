/*
 * Turns every brick of a layer into a parsed brick. For each element, a parser chosen by the
 * injected provider reads its geometry in the frame's transformed coordinates. A BTLx
 * boundary-point calculator, built in the constructor from the document container, then adds the
 * corner points, and the parent frame's vectors are attached. Progress text is updated before each
 * element.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    public class BricksOperationsAnalyzer : IValueProvider<BeamsLayerAnalyzerArgs, IEnumerable<IParsedBrick>>
    {
        private IBeamParserProvider _parsedBeamsProvider { get; }

        private IParsedElementBoundaryPointsCalculatorByFrame _boundaryPointsCalculator;

        public BricksOperationsAnalyzer(DocumentContainer docH, IBeamParserProvider parsedBeamsProvider)
        {
            _parsedBeamsProvider = parsedBeamsProvider;
            _boundaryPointsCalculator = new BeamBoundaryPointsCalculatorByFrameBTLX(new PointByFrameBoundigPlanesProviderBTLx(docH));
        }

        public IEnumerable<IParsedBrick> Provide(BeamsLayerAnalyzerArgs item)
        {
            List<IParsedBrick> ret = new();
            int num = 0;
            foreach (Element e in item.Layer.Bricks)
            {
                // num is incremented before formatting, so the message shows a 1-based position,
                // such as 1 of 12, together with the element id.
                ProgressUtilities.SetComment((ProgressMessagesService.GetFormatMessageMessage("AnalyzingFrameDetailMembers", new List<object> { ++num, item.Layer.Bricks.Count, e.Id.IntOrLong() })));
                IParsedBeam parsedBeam = _parsedBeamsProvider.Provide(new BeamParserProviderArgs(item.ParsedFrame, e)).Parse(e, item.ParsedFrame.Frame.GetFrameVectors().AppliedTransform);

                // Corners are computed after parsing because the calculator takes the parsed beam.
                // The assignment replaces any corner points the parser set.
                parsedBeam.CornerPoints = _boundaryPointsCalculator.Calculate(item.ParsedFrame, parsedBeam);

                // When the layer or its parent frame is null, null is passed as the frame vectors.
                parsedBeam.FrameVectors(item.Layer?.ParentFrame?.GetFrameVectors());
                ret.Add(new ParsedBrick { ParsedBeam = parsedBeam });
            }

            return ret;
        }
    }
}
