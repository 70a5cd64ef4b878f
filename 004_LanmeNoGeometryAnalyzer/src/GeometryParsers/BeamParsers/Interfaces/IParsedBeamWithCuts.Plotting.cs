/*
 * What EasyFrame (003) reads and sets for a beam its saw can't take whole: the reasons its cuts
 * could not be made, the beam it was parsed from, the points plotted instead, and its saw
 * operations.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public partial interface IParsedBeamWithCuts
{
    /// <summary>The names of the CutParsingException values that apply to the beam.</summary>
    List<string> Exceptions { get; set; }
    IParsedBeamWithCuts OriginalBeam { get; }
    List<PointByPlotting> Points { get; set; }
    SawOperationsInfo HelperObj4 { get; }
}
