/*
 * The radius of the drilled hole, half its diameter.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class DrillCut
{
    public double Radius => Diameter / 2;
}
