/*
 * A seat cut (a notch with a seat face and a heel face).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class SeatCut : MachineOperation
{
    public SeatCut()
    {
    }

    public SeatCut(CutInfo cut) : base(cut)
    {
    }
}
