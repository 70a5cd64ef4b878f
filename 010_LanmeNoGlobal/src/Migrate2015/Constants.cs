/*
 * Compile-time settings: a table-drawing switch fixed at false, and the number 2015.
 */
namespace LanmeNo.Global.Migrate2015
{
    public static class Constants
    {
        public const bool Visible_DrawTable = false; 
        public const int RevitVersion = 2015;
    }
}
