/*
 * Applies setup to a given WPF Window.
 */
using System.Windows;

namespace LanmeNo.Common.UI.ViewInitialization {
    public interface IViewInitializer {
        void InitializeView(Window view);
    }
}
