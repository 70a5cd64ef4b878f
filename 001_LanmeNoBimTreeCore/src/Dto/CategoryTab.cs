/*
 * Category groups offered as tabs, with None as the zero default.
 */
namespace LanmeNo.BimTreeCore.Dto
{
    public enum CategoryTab
    {
        None = 0,
        ModelCategories = 1,
        AnnotationCategories = 2,
        AnalyticalCategories = 3,
    }
}
