/*
 * Parses one beam into its geometry plus a list of distinct cuts. Parse runs three injected parts
 * in a fixed order. BeamParser builds the parsed beam, InitialCutsCollector gathers candidate
 * cutouts from its faces, and CutsParser then analyses the beam with those cutouts attached. All
 * three properties must be set before Parse is called.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers
{
    public class BeamParserForCuts : IBeamParserForCuts
    {
        public IBeamParserBase BeamParser { get; set; }
        public ICutsPrecollector InitialCutsCollector { get; set; }

        public IChainedCutsParser CutsParser { get; set; }
        public IParsedBeamWithCuts Parse(Element beam, Transform t)
        {
            IParsedBeamWithCuts result = null;
            try
            {
                if (beam != null)
                {
                    IParsedBeam parsedBeam = BeamParser.Parse(beam, t);
                    if (parsedBeam != null)
                    {
                        // A null list from the collector becomes an empty one, and every cutout is
                        // linked back to the parsed beam before the cuts parser reads it.
                        parsedBeam.InitialCutouts = InitialCutsCollector.CollectPossibleCuts(parsedBeam, parsedBeam.Faces);
                        if (parsedBeam.InitialCutouts == null)
                        {
                            parsedBeam.InitialCutouts = new List<CutInfo>();
                        }
                        parsedBeam.InitialCutouts?.ForEach(x =>
                        {
                            x.HostSolidData = parsedBeam;
                        });

                        List<ICut> cuts = CutsParser.AnalyzeElementForCuts(parsedBeam);

                        List<ICut> finalcuts = new List<ICut>();

                        if (!cuts.IsNullOrEmptyIList())
                        {
                            // Keeps the first of any cuts that AreEqual reports as equal, so [A,
                            // B, A'] with A' equal to A becomes [A, B].
                            foreach (ICut cut in cuts)
                            {
                                if (!finalcuts.Any(x => x.AreEqual(cut)))
                                {
                                    finalcuts.Add(cut);
                                }
                            }
                        }
       

                          result = new ParsedBeamWithCuts
                           {
                               ParsedBeam = parsedBeam,
                               Cuts = finalcuts,

                           };
                        
                    }
                }

            }
            catch (Exception e)
            {

            }
            // Null when beam is null, when the base parser returns null, or when any step throws;
            // a beam with no cuts still gets a result with an empty list.
            return result;
        }
    }
}
