/*
 * The group of angles an intersection record falls in. No member is named by the code that keeps
 * it (IntersectionInfo.AngleGroup), so none is written.
 */
namespace LanmeNo.Revit.SortAndCope.Classes
{
    public enum AngleGroup
    {
    }
}
