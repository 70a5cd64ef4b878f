/*
 * Holds a slope angle and a set of named double values, with no behavior of its own. Every
 * property defaults to zero until it is set, so a stored zero cannot be told apart from an unset
 * value.
 */
namespace LanmeNo.GeometryAnalyzer.ValueObjects;

public class CurveInfo
{
    public double SlopeAngle { get; set; }
    public double RLTA { get; set; }
    public double RTA { get; set; }
    public double LTA { get; set; }
    public double RSAO { get; set; }
    public double LSAO { get; set; }
    public double REAO { get; set; }
    public double LEAO { get; set; }
    public double RSAHO { get; set; }
    public double LSAHO { get; set; }
    public double REAHO { get; set; }
    public double LEAHO { get; set; }
    public double RSA { get; set; }
    public double LSA { get; set; }
    public double REA { get; set; }
    public double LEA { get; set; }
    public double RSAH { get; set; }
    public double LSAH { get; set; }
    public double REAH { get; set; }
    public double LEAH { get; set; }
    public double SSA { get; set; }
    public double ESA { get; set; }
}
