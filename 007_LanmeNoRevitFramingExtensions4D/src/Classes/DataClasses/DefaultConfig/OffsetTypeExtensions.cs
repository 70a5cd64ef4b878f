/*
 * Gives OffsetType two shorthand tests, one for Vertically and one for Horizontally; a value
 * matching neither makes both return false.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
  public static class OffsetTypeExtensions
  {
    public static bool IsVertical(this OffsetType offsetType)
    {
      return offsetType == OffsetType.Vertically;
    }

    public static bool IsHorizontal(this OffsetType offsetType)
    {
      return offsetType == OffsetType.Horizontally;
    }
  }
}
