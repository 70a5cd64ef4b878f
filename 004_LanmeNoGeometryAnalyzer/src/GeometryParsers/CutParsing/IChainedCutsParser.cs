/*
 * Finds all cuts on a parsed element. ParserRules is the head of an IChainedCutParser chain, whose
 * links decide which cut parser handles each candidate.
 */
using LanmeNo.GeometryAnalyzer.Models;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;

public interface IChainedCutsParser
{
    IChainedCutParser ParserRules { get; set; }

    List<ICut> AnalyzeElementForCuts(IParsedElement parsedElement);
}
