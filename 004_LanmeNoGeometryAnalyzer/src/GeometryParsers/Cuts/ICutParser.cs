/*
 * Turns one candidate cut on a parsed element into a list of concrete cut objects.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

public interface ICutParser
{
    List<ICut> Calculate(IParsedElement element, CutInfo cutInfo);
}
