/*
 * A line of nails from StartP to EndP at the given spacing.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class NailingLineCut : MachineOperation
{
    public XYZ StartP { get; set; }
    public XYZ EndP { get; set; }
    public double Spacing { get; set; }
    public Curve NailingCurve { get; set; }
    public List<XYZ> NailingPoints { get; set; }
}
