/*
 * A rectangular hole or pocket.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class RectHoleCut : MachineOperation
{
    public RectHoleCut(CutInfo cut) : base(cut)
    {
    }
}
