// Stands in for Revit's Autodesk.Revit.UI.DockablePaneId: the Guid a dockable pane is known by.
using System;

namespace Autodesk.Revit.UI
{
    public class DockablePaneId : IEquatable<DockablePaneId>
    {
        public DockablePaneId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public bool Equals(DockablePaneId other) => other is not null && other.Guid == Guid;

        public override bool Equals(object obj) => Equals(obj as DockablePaneId);

        public override int GetHashCode() => Guid.GetHashCode();
    }
}
