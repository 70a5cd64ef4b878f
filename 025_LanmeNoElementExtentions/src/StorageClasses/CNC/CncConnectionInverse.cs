/*
 * Holds two label strings for inverse start and end connections as public static fields.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public class CncConnectionInverse
    {
        public static string InverseStartConnection = "Inverse Start Connection";
        public static string InverseEndConnection = "Inverse End Connection";
    }
}
