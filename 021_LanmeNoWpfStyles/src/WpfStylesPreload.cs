/*
 * Load only creates an instance of this class and discards it.
 */
namespace LanmeNo.Wpf.Styles
{
    public class WpfStylesPreload
    {
        public static void Load()
        {
            var _ = new WpfStylesPreload();
        }
    }
}
