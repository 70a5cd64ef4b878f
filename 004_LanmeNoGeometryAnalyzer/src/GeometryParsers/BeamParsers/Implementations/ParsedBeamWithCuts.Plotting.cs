/*
 * The plotting members of a parsed beam with cuts. Nothing here splits a beam, so each is its own
 * original; its saw operations are its cuts.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public partial class ParsedBeamWithCuts
{
    public List<string> Exceptions { get; set; }
    public IParsedBeamWithCuts OriginalBeam => this;
    public List<PointByPlotting> Points { get; set; }
    public SawOperationsInfo HelperObj4 => new SawOperationsInfo(Cuts ?? new List<ICut>());
}
