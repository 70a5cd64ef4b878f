/*
 * An arched cut along one side of a beam.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class ArcCut : MachineOperation
{
    public ArcCut(CutInfo cut) : base(cut)
    {
    }
}
