// Stands in for Revit's Autodesk.Revit.UI.Selection.Selection: the selected element ids. There is no user to pick here: every pick ends as if cancelled.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private List<ElementId> _ids = new List<ElementId>();

        public ICollection<ElementId> GetElementIds() => _ids.ToList();

        /// <summary>
        /// A null collection fails inside ToList with System.ArgumentNullException rather than
        /// Revit's own exception type, and the ids are stored without being checked against any
        /// document.
        /// </summary>
        public void SetElementIds(ICollection<ElementId> elementIds) => _ids = elementIds.ToList();

        public Reference PickObject(ObjectType objectType) => throw Cancelled();

        public Reference PickObject(ObjectType objectType, string statusPrompt) => throw Cancelled();

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => throw Cancelled();

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) => throw Cancelled();

        public IList<Reference> PickObjects(ObjectType objectType) => throw Cancelled();

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => throw Cancelled();

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => throw Cancelled();

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) => throw Cancelled();

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt) => throw Cancelled();

        public XYZ PickPoint(string statusPrompt) => throw Cancelled();

        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) => throw Cancelled();

        private static OperationCanceledException Cancelled() => new OperationCanceledException("No user to pick in the stand-in.");

        public IList<Element> PickElementsByRectangle(string statusPrompt) => throw Cancelled();

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter) => throw Cancelled();

        public IList<Element> PickElementsByRectangle() => throw Cancelled();
    }
}
