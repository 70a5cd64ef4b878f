// Stands in for Revit's Autodesk.Revit.DB.Events.DocumentClosingEventArgs: passed to DocumentClosing handlers with the document being closed.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
