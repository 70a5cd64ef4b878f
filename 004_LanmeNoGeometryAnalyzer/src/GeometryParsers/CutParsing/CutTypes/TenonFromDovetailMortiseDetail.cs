/*
 * A dovetail tenon read from the dovetail mortise detail of the beam it joins.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class TenonFromDovetailMortiseDetail : DovetailTenon
{
    public double CutLength { get; set; }
}
