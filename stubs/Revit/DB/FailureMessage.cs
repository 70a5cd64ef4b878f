// Stands in for Revit's Autodesk.Revit.DB.FailureMessage: a failure to post to a document, with the elements it concerns.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureMessage
    {
        private readonly List<ElementId> _failingElements = new List<ElementId>();

        public FailureMessage(FailureDefinitionId id)
        {
            FailureDefinitionId = id;
        }

        public FailureDefinitionId FailureDefinitionId { get; }

        public FailureMessage SetFailingElement(ElementId id)
        {
            _failingElements.Clear();
            _failingElements.Add(id);
            return this;
        }

        public ICollection<ElementId> GetFailingElements() => _failingElements.ToArray();
    }
}
