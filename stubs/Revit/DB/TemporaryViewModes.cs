// Stands in for Revit's Autodesk.Revit.DB.TemporaryViewModes: which temporary modes of a view are on.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TemporaryViewModes
    {
        private readonly HashSet<TemporaryViewMode> _active = new HashSet<TemporaryViewMode>();

        public bool IsModeActive(TemporaryViewMode mode) => _active.Contains(mode);

        internal void Activate(TemporaryViewMode mode) => _active.Add(mode);

        public void DeactivateMode(TemporaryViewMode mode) => _active.Remove(mode);

        public void DeactivateAllModes() => _active.Clear();
    }
}
