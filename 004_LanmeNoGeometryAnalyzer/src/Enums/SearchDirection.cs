/*
 * Search direction, with Undifiend as the zero default before Left and Right.
 */
namespace LanmeNo.GeometryAnalyzer.Enums;

public enum SearchDirection {
    Undifiend = 0,
    Left = 1,
    Right = 2
}
