/*
 * Parses the opening sill members of one frame layer into beams with corner points. For each sill
 * it reads two size parameters and parses the sill with a parser chosen for the frame. It then
 * stores the sizes in the beam's cached properties and computes corner points from the frame.
 * Sills that fail a step are left out.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;


namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations
{
    public class OpeningSillsAnalyzer
    {
        private ElementExtentions.DocumentContainer _docH;
        private readonly BeamParserProviderByMemberWithHostFrameVectors _beamParserProvider;
        private readonly BeamBoundaryPointsCalculatorByFrame _beamBoundaryPointsCalculatorByFrame;

        public OpeningSillsAnalyzer(ElementExtentions.DocumentContainer docH, BeamParserProviderByMemberWithHostFrameVectors beamParserProvider,
            BeamBoundaryPointsCalculatorByFrame beamBoundaryPointsCalculatorByFrame)
        {
            _docH = docH;
            _beamParserProvider = beamParserProvider;
            _beamBoundaryPointsCalculatorByFrame = beamBoundaryPointsCalculatorByFrame;
        }

        public List<IParsedElement> Analyze(BeamsLayerAnalyzerArgs args)
        {
            var result = new List<IParsedElement>();

            try
            {
                // A null or empty sill list gives an empty result.
                if (!CollectionUtils.IsNullOrEmptyIList(args.Layer.LayerOpeningSills))
                {
                    foreach (var opening in args.Layer.LayerOpeningSills)
                    {
                        try
                        {
                        var ochistThickness = ParameterUtilsAc.GetParameter_InstanceOrType(opening, "b").GetParameterValueAsDoubleNotNullable();
                        var ochistH = ParameterUtilsAc.GetParameter_InstanceOrType(opening, "d").GetParameterValueAsDoubleNotNullable();
                        // A sill with zero width or zero height is skipped before parsing; for
                        // example, b = 0.12 and d = 0 produces no beam.
                        if (ochistThickness.IsDoubleEqual(.0) || ochistH.IsDoubleEqual(.0))
                        {
                            continue;
                        }

                        var parser = _beamParserProvider.Provide(new BeamParserProviderArgs(args.ParsedFrame, opening));
                        var parsedOpeningSillBeam = parser.Parse(opening, args.ParsedFrame.Frame.GetFrameVectors().AppliedTransform);

                        // A parser that returns null drops only that sill.
                        if (parsedOpeningSillBeam == null) continue;

                        // The sizes are cached under WisThickness and WisH. Add needs both keys to
                        // be absent; a duplicate throws, and the catch then drops only that sill.
                        parsedOpeningSillBeam.AdditionalCachedProperties ??= new Dictionary<string, object>();
                        parsedOpeningSillBeam.AdditionalCachedProperties.Add("WisThickness", ochistThickness);
                        parsedOpeningSillBeam.AdditionalCachedProperties.Add("WisH", ochistH);

                        // Corner points are computed last because the calculator takes the
                        // finished parsed beam together with the frame.
                        parsedOpeningSillBeam.CornerPoints = _beamBoundaryPointsCalculatorByFrame.Calculate(args.ParsedFrame, parsedOpeningSillBeam);
                        result.Add(parsedOpeningSillBeam);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
