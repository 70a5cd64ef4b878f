/*
 * An element body's length (along its centre line) and height, in feet; null where the solid
 * gives none.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryContainer.Elements;

public class BodyParams
{
    public double? Length { get; }
    public double? Height { get; }

    public BodyParams(double? length, double? height)
    {
        Length = length;
        Height = height;
    }
}
