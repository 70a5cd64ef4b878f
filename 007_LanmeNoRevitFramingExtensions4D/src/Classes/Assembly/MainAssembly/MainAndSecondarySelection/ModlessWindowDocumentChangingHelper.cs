/*
 * Keeps a modeless window with the document it was opened on: while the user works in another
 * document the window is hidden, and it shows again when a view of its own document is activated.
 * It stops following the views when the window closes.
 */
using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    public class ModlessWindowDocumentChangingHelper
    {
        private readonly Window _window;
        private readonly UIApplication _uiApp;
        private readonly Document _document;

        public ModlessWindowDocumentChangingHelper(Window window, UIApplication uiApp)
        {
            _window = window;
            _uiApp = uiApp;
            _document = uiApp?.ActiveUIDocument?.Document;
            if (_window == null || _uiApp == null || _document == null)
                return;

            _uiApp.ViewActivated += UiApp_ViewActivated;
            _window.Closed += Window_Closed;
        }

        private void UiApp_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            var activeDocument = e?.CurrentActiveView?.Document;
            if (activeDocument == null)
                return;

            if (activeDocument.Equals(_document))
            {
                if (!_window.IsVisible)
                    _window.Show();
            }
            else if (_window.IsVisible)
            {
                _window.Hide();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _uiApp.ViewActivated -= UiApp_ViewActivated;
            _window.Closed -= Window_Closed;
        }
    }
}
