/*
 * A view model that lets the user choose one configuration of type T in the configuration
 * selection window: the window tells it when it has loaded, asks it before closing, and closes
 * itself with the dialog result when the view model raises Close.
 */
using System;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public interface IConfigurationSelectionViewModel<T>
    {
        event Action<bool> Close;

        void ViewLoaded();

        bool CanClose(object parameter);

        void CloseView(bool result);
    }
}
