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
}
