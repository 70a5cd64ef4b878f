/*
 * A mortise: a pocket whose length and width run along its length and width curves.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class MortiseCut : MachineOperation
{
    public MortiseCut(CutInfo cut) : base(cut)
    {
    }

    public Curve LengthCurve { get; set; }
    public Curve WidthCurve { get; set; }
    public TenonShape Shape { get; set; }
    public XYZ AngleDir { get; set; }
    public double CornerRadius { get; set; }
}
