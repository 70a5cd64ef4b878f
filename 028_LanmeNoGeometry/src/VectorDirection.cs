/*
 * Which way a vector points against another one or against a reference side: left or right of it
 * (as VectorUtils.GetVectorDirection tells), along or against it, on the first or second side, or
 * opposite. None and Undefined mean no side could be told.
 */
namespace LanmeNo.Geometry
{
    public enum VectorDirection
    {
        None,
        Undefined,
        Left,
        Right,
        Positive,
        Negative,
        FirstSide,
        SecondSide,
        Oposite
    }
}
