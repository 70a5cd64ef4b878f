// Stands in for Revit's Autodesk.Revit.DB.Events.DocumentChangedEventArgs: the document and the ids of the elements a transaction added, deleted and modified.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Events
{
    /// <summary>
    /// Unlike Revit's class, it has no GetTransactionNames and no filter-taking overloads of the
    /// added and modified id getters.
    /// </summary>
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document _document;
        private readonly ICollection<ElementId> _added;
        private readonly ICollection<ElementId> _deleted;
        private readonly ICollection<ElementId> _modified;

        public DocumentChangedEventArgs(Document document, ICollection<ElementId> added, ICollection<ElementId> deleted, ICollection<ElementId> modified)
        {
            _document = document;
            _added = added ?? new List<ElementId>();
            _deleted = deleted ?? new List<ElementId>();
            _modified = modified ?? new List<ElementId>();
        }

        public Document GetDocument() => _document;

        public ICollection<ElementId> GetAddedElementIds() => new List<ElementId>(_added);

        public ICollection<ElementId> GetDeletedElementIds() => new List<ElementId>(_deleted);

        public ICollection<ElementId> GetModifiedElementIds() => new List<ElementId>(_modified);
    }
}
