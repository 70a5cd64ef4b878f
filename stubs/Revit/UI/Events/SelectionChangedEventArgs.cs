// Stands in for Revit's Autodesk.Revit.UI.Events.SelectionChangedEventArgs: the ids of the elements selected after the change.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class SelectionChangedEventArgs : EventArgs
    {
        private readonly ISet<ElementId> _selected;

        public SelectionChangedEventArgs(IEnumerable<ElementId> selected)
        {
            _selected = new HashSet<ElementId>(selected ?? Array.Empty<ElementId>());
        }

        public ISet<ElementId> GetSelectedElements() => new HashSet<ElementId>(_selected);
    }
}
