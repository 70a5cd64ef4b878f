// Stands in for Revit's Autodesk.Revit.UI.Events.ViewActivatingEventArgs: the view now active and the one about to become active.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatingEventArgs : EventArgs
    {
        public ViewActivatingEventArgs(View currentActiveView, View newActiveView)
        {
            CurrentActiveView = currentActiveView;
            NewActiveView = newActiveView;
        }

        public View CurrentActiveView { get; }
        public View NewActiveView { get; }
    }
}
