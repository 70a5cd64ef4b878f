// Stands in for Revit's Autodesk.Revit.UI.Events.ViewActivatedEventArgs: the view that was active and the one now active.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(View previousActiveView, View currentActiveView)
        {
            PreviousActiveView = previousActiveView;
            CurrentActiveView = currentActiveView;
        }

        public View PreviousActiveView { get; }
        public View CurrentActiveView { get; }
    }
}
