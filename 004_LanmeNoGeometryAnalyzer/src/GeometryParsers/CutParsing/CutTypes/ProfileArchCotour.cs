/*
 * An arched profile contour set by a detail: number and start of its arches, heels, depths, length, step and pitch.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class ProfileArchCotour : MachineOperation
{
    public VectorDirection Orientation { get; set; }
    public int NumberArches { get; set; }
    public string StartArch { get; set; }
    public double BeginHeel { get; set; }
    public double EndHeel { get; set; }
    public double StartingDepth { get; set; }
    public double EndDepth { get; set; }
    public double ContourLegth { get; set; }
    public double MiddleStep { get; set; }
    public double Pitch { get; set; }
    public double OffsetDepth { get; set; }
}
