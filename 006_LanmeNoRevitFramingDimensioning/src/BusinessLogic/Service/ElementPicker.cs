/*
 * Wraps the Revit selection interface so callers can get elements by a single click, a rectangle
 * drag, several clicks or the user's existing selection, with every interactive pick going through
 * one selection filter. Each interactive method catches the cancel exception Revit raises when the
 * user presses Escape and returns null, so callers must check for null. Reading the current
 * selection never prompts. GetSelectedOrSelect joins the two paths, and the Provide methods expose
 * the current selection as plain or wrapped elements.
 */
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Selection;

using LanmeNo.Revit.FramingDimensioning.Common.Pickers.Filters;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

using REl=Autodesk.Revit.DB.Element;
using RUiDocument = Autodesk.Revit.UI.UIDocument;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Service
{

    public class ElementPicker : IElementPicker
    {
        RUiDocument _uiDoc;
        ISelectionFilter _filter;

        /// <summary>
        /// With no filter given, picks go through DefaultSelectionFilter.
        /// </summary>
        public ElementPicker(RUiDocument uiDoc):this(uiDoc, new DefaultSelectionFilter())
        { }

        public ElementPicker(RUiDocument uiDoc, ISelectionFilter filter)
        {
            _uiDoc = uiDoc;
            _filter = filter;
        }

        public REl PickElementWithStatusPromptMessage(string statusPrompt)
        {
            Autodesk.Revit.DB.Reference element = null;
            try
            {
                // Blocks until the user clicks one element that passes the filter, with the prompt
                // shown in the status bar.
                element = _uiDoc.Selection.PickObject(ObjectType.Element, _filter, statusPrompt);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }

            // The picked reference is resolved back to an element of the active document.
            return _uiDoc.Document.GetElement(element.ElementId);
        }

        public REl PickElement()
        {
            Autodesk.Revit.DB.Reference element = null;
            try
            {
                element = _uiDoc.Selection.PickObject(ObjectType.Element, _filter);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }

            return _uiDoc.Document.GetElement(element.ElementId);
        }

        public IEnumerable<REl> PickElements()
        {
            IEnumerable<REl> elements = null;
            try
            {
                // Rectangle selection already returns elements, so no reference lookup is needed.
                elements = _uiDoc.Selection.PickElementsByRectangle(_filter);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }

            return elements;
        }

        public IEnumerable<REl> SelectByOne()
        {
            IEnumerable<Autodesk.Revit.DB.Reference> references = null;
            try
            {
                // The user clicks elements one by one and then finishes the pick; each returned
                // reference is resolved in the loop below.
                references = _uiDoc.Selection.PickObjects(ObjectType.Element, _filter);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }

            List<REl> elements = new List<REl>();
            foreach (var rElement in references)
            {
                elements.Add(_uiDoc.Document.GetElement(rElement));
            }

            return elements;
        }

        public IEnumerable<REl> GetSelectedOrSelect()
        {
            var selectedElements = GetSelected();
            // A non-empty current selection wins and no prompt appears. Only an empty selection
            // starts a rectangle pick, which itself returns null if cancelled.
            if (selectedElements.Count != 0)
            {
                return selectedElements;
            }
            return PickElements();
        }

        public ICollection<REl> GetSelected()
        {
            var elementIds = _uiDoc.Selection.GetElementIds();
            // Turned into a list so the caller can test Count without running the lookup again.
            return GetElements(elementIds).ToList();
        }

        public IEnumerable<Autodesk.Revit.DB.Element> Provide() => GetSelected();

        private IEnumerable<REl> GetElements(IEnumerable<Autodesk.Revit.DB.ElementId> elementIds)
        {
            foreach (var id in elementIds)
            {
                yield return _uiDoc.Document.GetElement(id);
            }
        }

        public IEnumerable<ElementOrLinkedElement> Provide(bool includeFromLinkedModel)
        {
            var selectedElement = Provide();
            // Each element is wrapped with the active document; an empty selection gives an empty
            // sequence, not null.
            if (selectedElement.Any())
                return selectedElement.Select(x => new ElementOrLinkedElement(x, _uiDoc.Document));
            else
                return Enumerable.Empty<ElementOrLinkedElement>();
        }
    }

}
