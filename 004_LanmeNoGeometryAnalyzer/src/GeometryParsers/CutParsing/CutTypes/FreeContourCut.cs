/*
 * A cut following a free outline (its profile contour) to a depth.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class FreeContourCut : MachineOperation
{
    public FreeContourCut(CutInfo cut) : base(cut)
    {
    }

    public ProfileByVectors ProfileContour { get; set; }
}
