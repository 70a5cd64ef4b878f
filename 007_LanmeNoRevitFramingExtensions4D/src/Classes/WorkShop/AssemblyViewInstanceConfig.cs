/*
 * The workshop configuration of one assembly instance: the views that instance is made with,
 * edited in the assembly view window without the configuration commands (save, rename, ...).
 * Written from MainWindow, which opens the window on one.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class AssemblyViewInstanceConfig : DefaultWorkShopmanager
    {
    }
}
