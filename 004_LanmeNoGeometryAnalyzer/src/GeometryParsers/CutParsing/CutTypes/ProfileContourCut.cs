/*
 * A cut following a profile outline across a beam, measured from three distance planes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class ProfileContourCut : MachineOperation
{
    public ProfileContourCut()
    {
    }

    public ProfileContourCut(CutInfo cut) : base(cut)
    {
    }

    /// <summary>The outline the tool follows.</summary>
    public List<Curve> ProfileCurves { get; set; }
    /// <summary>On which side of the outline the tool runs.</summary>
    public VectorDirection ToolSideOrientation { get; set; }
    public bool GoesThrough { get; set; }
    /// <summary>The planes the outline's x, y and z coordinates are measured from.</summary>
    public Plane XDistancePlane { get; set; }
    public Plane YDistancePlane { get; set; }
    public Plane ZDistancePlane { get; set; }
    public BoundingPlanes BP { get; set; }
}
