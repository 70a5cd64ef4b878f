/*
 * The part's texts: the names a length, width or height parameter may go by, several separated by ';'.
 */
namespace LanmeNo.ElementUtils.Properties
{
    internal static class Resources
    {
        internal static string mlLength => "Length";

        internal static string mlWidth => "Width";

        internal static string mlHeight => "Height";
    }
}
