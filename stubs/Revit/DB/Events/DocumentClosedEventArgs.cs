// Stands in for Revit's Autodesk.Revit.DB.Events.DocumentClosedEventArgs: passed to DocumentClosed handlers.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : EventArgs
    {
    }
}
