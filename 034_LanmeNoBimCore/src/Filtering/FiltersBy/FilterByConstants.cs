/*
 * Shared fixed identifier string. The field is static but not readonly, so it can be reassigned.
 */
namespace LanmeNo.BimCore.Filtering.FiltersBy
{
    public static class FilterByConstants
    {
        public static string EmptyFilterByGuid = "3B4F5008-E173-4FDD-9692-78D87FF0E2C5";
    }
}
