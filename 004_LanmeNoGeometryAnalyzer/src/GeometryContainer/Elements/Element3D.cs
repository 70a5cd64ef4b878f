/*
 * A parsed beam seen as a beam of the plotting geometry model: its centre line and body taken
 * from its solids, its length from the line it was drawn on, and the beams it is connected to
 * sorted to the end they are nearer.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.BIM.Beams;
using LanmeNo.GeometryAnalyzer.GeometryContainer.Sequences;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using Point = LanmeNo.GeometryAnalyzer.GeometryContainer.Ray.Point;

namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Elements;

public class Element3D : IBeam
{
    private readonly IParsedBeam _beam;

    public SolidInfo SoidInfo { get; }
    public Sequence CenterLineSequence { get; }

    public Element3D(IParsedBeam beam)
    {
        _beam = beam;
        var lc = beam.LC_by_Solids;
        if (lc != null)
        {
            CenterLineSequence = new Sequence(ToPoint(lc.GetEndPoint(0)), ToPoint(lc.GetEndPoint(1)));
        }
        var bp = beam.BPOriginal ?? beam.BP;
        SoidInfo = new SolidInfo(new BodyParams(lc?.Length, bp?.Top != null && bp.Bottom != null ? beam.H_by_Solids : null));
    }

    /// <summary>Worked out on each call: the connected beams' own Element3D are made here.</summary>
    public BeamPluses Pluses
    {
        get
        {
            var pluses = new BeamPluses();
            var lc = _beam.LC_by_Solids;
            foreach (var connected in _beam.ConnectedBeams ?? new List<ConnectedParsedBeamInfo>())
            {
                var otherLc = connected?.Beam?.LC_by_Solids;
                if (lc == null || otherLc == null)
                {
                    continue;
                }
                var plus = new PlusInfo(new Element3D(connected.Beam));
                if (otherLc.Distance(lc.GetEndPoint(0)) <= otherLc.Distance(lc.GetEndPoint(1)))
                {
                    pluses.StartPlusInfos.Add(plus);
                }
                else
                {
                    pluses.EndPlusInfo.Add(plus);
                }
            }
            return pluses;
        }
    }

    public Sequence GetCenterLine() => CenterLineSequence;

    /// <summary>The length of the line the beam was drawn on; without one, its centre line's.</summary>
    public LengthValue GetLength()
    {
        var drawn = _beam.E?.GetLocationCurveCurve() ?? _beam.LC_by_Solids;
        return new LengthValue(drawn?.Length ?? 0);
    }

    private static Point ToPoint(XYZ p) => new Point(p.X, p.Y, p.Z);
}
