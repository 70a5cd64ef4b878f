/// <summary>
/// Positions Front, Back and Sides, valued 0 to 2.
/// </summary>
public enum DimensionElementsInViewPosition
{
    Front = 0,
    Back = 1,
    Sides = 2
}
