// Stands in for Revit's Autodesk.Revit.DB.UpdaterData: the elements added, changed and deleted in the change an updater is told about.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class UpdaterData
    {
        private readonly Document _document;
        private readonly List<ElementId> _added;
        private readonly List<ElementId> _modified;
        private readonly List<ElementId> _deleted;

        public UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            _document = document;
            _added = added.ToList();
            _modified = modified.ToList();
            _deleted = deleted.ToList();
        }

        public Document GetDocument() => _document;

        public ICollection<ElementId> GetAddedElementIds() => _added.ToList();

        public ICollection<ElementId> GetModifiedElementIds() => _modified.ToList();

        public ICollection<ElementId> GetDeletedElementIds() => _deleted.ToList();

        /// <summary>Whether the change covers the element: an addition the added ones, a deletion the deleted ones, any other kind the modified ones; Any covers all three.</summary>
        public bool IsChangeTriggered(ElementId id, ChangeType changeType)
        {
            foreach (string kind in changeType.Kinds)
            {
                if ((kind == "Any" || kind == "ElementAddition") && _added.Contains(id)) return true;
                if ((kind == "Any" || kind == "ElementDeletion") && _deleted.Contains(id)) return true;
                if (kind != "ElementAddition" && kind != "ElementDeletion" && _modified.Contains(id)) return true;
            }
            return false;
        }
    }
}
