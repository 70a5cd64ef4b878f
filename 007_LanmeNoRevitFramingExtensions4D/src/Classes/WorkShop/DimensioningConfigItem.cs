/*
 * The dimensioning chosen for the smart details being inserted; the insert dialog keeps one, and
 * nothing sets anything on it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class DimensioningConfigItem
    {
    }
}
