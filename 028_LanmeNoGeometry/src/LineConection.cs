/*
 * Where one line meets another: at its start, at its end, start to start, end to end, at both
 * ends, or not at all (None from the member analysis, Undefined from the end-point checks).
 */
namespace LanmeNo.Geometry
{
    public enum LineConection
    {
        None,
        Undefined,
        Start,
        End,
        StartToStart,
        EndToEnd,
        Both
    }
}
