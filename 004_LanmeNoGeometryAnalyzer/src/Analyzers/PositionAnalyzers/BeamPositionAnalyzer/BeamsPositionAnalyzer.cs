/*
 * Computes marking positions for rafters and writes them to a parameter. Beams come from
 * BeamsProvider, those failing MultiFilter are dropped, and the rest are parsed with BeamsParser,
 * skipping any that give null. Connected beams are then collected for each parsed beam against the
 * whole parsed list before markings are computed. The markings reach the writer through each
 * beam's cached properties under the key Markings. All properties must be set before
 * CalculatePositions, which returns false on any exception.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.BeamPositionAnalyzer;

public class BeamsPositionAnalyzer : IBeamsPositionAnalyzer {
    public IValueProvider<Document, List<Element>> BeamsProvider { get; set; }
    public IFilter<Element> MultiFilter { get; set;}
    public IConnectedParsedBeamsCollector ConnectedBeamsCollector { get; set; }
    public IBeamParserWithMarkingCollector BeamsParser { get; set; }
    public IValueGeterAndSetter<Element,Parameter,object> PostionParameterProvider { get;set;}
    public Document Doc { get; set; }

    public BeamsPositionAnalyzer(Document doc) {
        Doc = doc;
    }
    public bool CalculatePositions() {
        try {

            var beams = BeamsProvider.Provide(Doc);
            if(!beams.IsNullOrEmptyIList()) {
                // Removes the failing beams from the provider's list in place.
                beams.RemoveAll(x=>!MultiFilter.Belongs(x));
                if(!beams.IsNullOrEmptyIList()) {
                    var parsedBeams = ParseElements(beams);
                    if(!beams.IsNullOrEmptyIList()) {
                        // Connections are assigned for every beam first, so each marking
                        // calculation runs after all beams have their ConnectedBeams set.
                        parsedBeams.ForEach(x=>x.ConnectedBeams = ConnectedBeamsCollector.CollectConnectedBeams(x,parsedBeams));
                        parsedBeams.ForEach(x=> {
                            x.AdditionalCachedProperties["Markings"] = BeamsParser.MarkingCollector.CalculateBeamMarkings(x);
                        });
                        return WritePositions(parsedBeams);
                    }
                }
            }
        } catch {

        }
        return false;
    }

    private List<IParsedBeam> ParseElements(List<Element> beams) {

        List<IParsedBeam> parsedBeams = new();
        foreach(var beam in beams) {
            var pb = BeamsParser.Parse(beam as FamilyInstance, Transform.Identity);
            if(pb is not null) {
                parsedBeams.Add(pb);
            }
        }
        return parsedBeams;
    }

    private bool WritePositions(List<IParsedBeam> parsedBeams) {
        bool writeStatus = false;
        foreach(var beam in parsedBeams) {
            // Beams without a Markings entry are skipped and write nothing.
            if(beam.AdditionalCachedProperties?.ContainsKey("Markings")??false) {
                var markings = beam.AdditionalCachedProperties["Markings"] as List<MarkingInfo>;
                if(!markings.IsNullOrEmptyIList()) {
                    List<Tuple<int,double>> pointSideInfoss = [];
                    foreach(var m in markings) {
                        // Each marking becomes a pair of its reference side, taken from its
                        // position, and its signed distance from the Left plane of BP.
                        pointSideInfoss.Add(new(CutParsingHelperUtils.GetRederenceSide(m.Position), PlaneUtils.GetDistanceToPlaneWithRegardOfPlaneNormal(m.Point,beam.BP.Left,1,-1)));
                    }
                    // Pairs are grouped by side in ascending order and sorted by distance within
                    // each side. For example, side 2 with 0.5 and 0.2 and side 1 with 1.0 yield
                    // 1;a; 2;b;c, where a, b and c are the display strings for 1.0, 0.2 and 0.5 in
                    // the document's units.
                    var grs = pointSideInfoss.GroupBy(x=>x.Item1).OrderBy(x=>x.Key);
                    List<string> res = [];
                    foreach(var g in grs) {
                        var gr = g.ToList().Select(x=>x.Item2).OrderBy(x=>x).ToList();
                        List<object> result = [g.Key];
                        gr.ForEach(x=>result.Add(Revit.UnitUtilities.MyUnit.ConvertLengthFromApiToVisibleStringValue(x,beam.E.Document)));
                        res.Add(string.Join(";",result));
                    }
                    var posstring = string.Join("; ",res);
                    // The returned status is that of the last beam written.
                    writeStatus = PostionParameterProvider.SetValue(beam.E,posstring);
                }
            }
        }
        return writeStatus;
    }
}
