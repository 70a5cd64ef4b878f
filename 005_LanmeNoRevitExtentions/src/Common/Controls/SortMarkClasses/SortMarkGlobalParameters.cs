/*
 * Holds the group name under which sort mark shared parameters are created.
 */
namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public static class SortMarkGlobalParameters
    {
        public static string SortMarkSharedParameterGroup = "SortMark";
    }
}
