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
    }
}
