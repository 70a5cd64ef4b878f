/*
 * Extends a parsed element with beam data: a detail flag, three lists of related beams, centre
 * lines on named reference faces, and side centre lines built at a requested offset.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public partial interface IParsedBeam : IParsedElement
{
    bool IsDetail { get; set; }
    /// <summary>
    /// The three relation lists share one entry type and are settable, so other code fills them.
    /// </summary>
    List<ConnectedParsedBeamInfo> ConnectedBeams { get; set; }
    List<ConnectedParsedBeamInfo> IntersectingBeams { get; set; }
    List<ConnectedParsedBeamInfo> AdjacentBeams { get; set; }
    /// <summary>The details (structural connections) hosted by the beam; the CNC exporter (003) fills it.</summary>
    List<IParsedBeamWithCuts> HostedDetails { get; set; }
    Curve CenterLOnFence { get; }
    Curve CenterLOnFenceOp { get; }
    Curve CenterLOnTable { get; }
    Curve CenterLOnTop { get; }
    List<Curve> CenterLines { get; }
    List<Curve> GetSideCenterLines(double offset, bool includeLc = true);
}
