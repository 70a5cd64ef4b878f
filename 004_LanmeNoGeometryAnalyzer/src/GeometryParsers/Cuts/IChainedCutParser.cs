/*
 * One link in a chain of cut parsers: each node holds a predicate over element and cut candidate,
 * a concrete cut parser and the next node, and Calculate returns the cuts found.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

public interface IChainedCutParser
{
    Func<IParsedElement, CutInfo, bool> Predicate { get; set; }

    IChainedCutParser Next { get; set; }
    ICutParser CutParser { get; set; }

    List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo);
}
