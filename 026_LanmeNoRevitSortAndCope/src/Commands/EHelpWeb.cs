/*
 * The tool's online help.
 */
namespace LanmeNo.Revit.SortAndCope.Commands
{
    public static class EHelpWeb
    {
        public static string GetHelpURL() => "http://www.vendor.example/Sort-and-Cope-E-Help";
    }
}
