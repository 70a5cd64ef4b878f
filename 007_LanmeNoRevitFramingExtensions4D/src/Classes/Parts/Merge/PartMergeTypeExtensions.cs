/*
 * What a part merge type asks for.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public static class PartMergeTypeExtensions
    {
        public static bool IsMergeEnabled(this PartMergeType mergeType)
        {
            return mergeType != PartMergeType.None;
        }
    }
}
