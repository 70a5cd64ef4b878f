// Stands in for Revit's Autodesk.Revit.UI.Events.IdlingEventArgs: passed to Idling handlers.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}
