/*
 * Gathers candidate cuts for an element from its current faces. It also exposes a settable Cuts
 * list.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public interface ICutsPrecollector
{
    List<CutInfo> Cuts { get; set; }

    List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
}
