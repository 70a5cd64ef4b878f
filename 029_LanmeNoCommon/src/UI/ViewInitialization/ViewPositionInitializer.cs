/*
 * Places a dialog over the window the user works in: it becomes that window's child, centred on
 * it; with no such window it is centred on the screen.
 */
using System.Linq;
using System.Windows;

namespace LanmeNo.Common.UI.ViewInitialization {
    public class ViewPositionInitializer : IViewInitializer {
        public void InitializeView(Window view) {
            if (view == null)
                return;

            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != view);
            if (owner != null) {
                view.Owner = owner;
                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else {
                view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }
    }
}
