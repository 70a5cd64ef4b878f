/*
 * The housing outline read back as the WUP writer asks for it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class HousingCut
{
    /// <summary>The outline set by SetHousingContourOnCutPositionPlane; null when none was set.</summary>
    public List<Curve> GetHousingContourOnCutPositionPlane() => HousingContour;
}
