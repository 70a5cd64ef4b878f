/*
 * One machining operation found on a beam, as the CNC exporters read it: the cut it came from,
 * its type and side, where it starts (insertion point, distance from the beam's start), its
 * angles and sizes, and the planes that bound it. The more special cuts derive from it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class MachineOperation : ICut
{
    public MachineOperation()
    {
    }

    public MachineOperation(CutInfo cut)
    {
        CutData = cut;
        if (cut != null)
        {
            Type = cut.Type;
            Position = cut.Position;
        }
    }

    public string GUID { get; set; } = Guid.NewGuid().ToString();
    public CutInfo CutData { get; set; }
    public CutType Type { get; set; }
    public CutPosition Position { get; set; }
    /// <summary>The side the machine actually works from, where it differs from Position.</summary>
    public CutPosition ActualPosition { get; set; }
    public PositionSide CutFaceSide { get; set; }
    public int Order { get; set; }

    public double DistanceFromStart1 { get; set; }
    public double DistanceFromEnd1 { get; set; }
    public double DistanceFromStartOnOposideSide { get; set; }
    public double DistanceFromReferenceSide { get; set; }

    public XYZ InsertionPoint { get; set; }
    public XYZ InsertionPointTopSide { get; set; }
    public XYZ InsertionPointOnOpositeSide { get; set; }
    public XYZ InsertionPointOnOpositeSideTopSide { get; set; }
    public XYZ DepthPoint { get; set; }

    public double Angle { get; set; }
    public double Bevel { get; set; }
    public double CutAngleInRespectToRightSide { get; set; }
    public double CutDepth { get; set; }
    public double DepthByOppositeSide { get; set; }
    public double DepthV { get; set; }
    public double CutWidth { get; set; }
    public double CutWidthByOppositeSide { get; set; }
    public double CutLenght { get; set; }
    public double CrossMeas1 { get; set; }
    public double CrossMeas2 { get; set; }

    public Plane CutPositionPlane { get; set; }
    public Plane LeftSidePlane { get; set; }
    public Plane RightSidePlane { get; set; }

    public ICut AlternativeCut { get; set; }
    /// <summary>The along-side cut on the same side that meets this one, exported with it as one cut.</summary>
    public MachineOperation CombinedCut { get; set; }

    /// <summary>Same kind of cut on the same side, starting at the same distance.</summary>
    public virtual bool AreEqual(ICut other) =>
        other != null && other.Type == Type && other.Position == Position && other.DistanceFromStart1.IsDoubleEqual(DistanceFromStart1)
        && (other.InsertionPoint == null || InsertionPoint == null || other.InsertionPoint.IsAlmostEqualTo(InsertionPoint));

    public bool Equals(ICut other) => other != null && (other.GUID == GUID || AreEqual(other));

    public override string ToString() => $"{Type} {Position} {DistanceFromStart1}";
}
