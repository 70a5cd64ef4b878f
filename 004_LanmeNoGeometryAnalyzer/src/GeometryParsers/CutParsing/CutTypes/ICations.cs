/*
 * Defines tenon shape categories, with zero as the unset default, and the point pair and
 * orientation of a dovetail tenon base cut.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public enum TenonShape
{
    Undifiend = 0,
    Round = 1,
    Rounded = 2,
    CornerRadius = 3,
    Square = 4,
    Rectangle = 5,
    Oval = 6,
    None = 7,
    Concave = 8,
    Convex = 9
}



public interface IDovetailTenonBaseCut
{
    XYZ Point { get; set; }
    XYZ PointOposite { get; set; }

    VectorDirection Orientation { get; set; }
}
