/*
 * What is joined to a beam at its start and at its end.
 */
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.BIM.Beams;

public class BeamPluses
{
    public List<PlusInfo> StartPlusInfos { get; } = new List<PlusInfo>();
    public List<PlusInfo> EndPlusInfo { get; } = new List<PlusInfo>();
}
