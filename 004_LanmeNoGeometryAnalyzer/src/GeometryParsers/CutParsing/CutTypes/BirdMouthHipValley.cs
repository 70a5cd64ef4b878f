/*
 * A bird mouth on a hip or valley rafter: two sloped seat faces meeting under the ridge line.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class BirdMouthHipValley : MachineOperation
{
    public BirdMouthHipValley(CutInfo cut) : base(cut)
    {
    }

    public double AngleLeft { get; set; }
    public double AngleRight { get; set; }
    public double CutCenterDistanceFromRightSide { get; set; }
    public double RidgeHeight { get; set; }
    public double PurlinLeft { get; set; }
    public double PurlinRight { get; set; }
    /// <summary>Only one of the two sloped faces is cut (the other side stays whole); the BTL export then writes no counterpart widths.</summary>
    public bool OneSided { get; set; }
    /// <summary>Which way the one-sided cut's main face leans: Left when it leans towards the cut side by less than a right angle.</summary>
    public VectorDirection Orientation { get; set; }
    public double BMPlumbDepth { get; set; }
}
