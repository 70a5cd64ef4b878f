/*
 * Hides every other element in a view so a chosen set stands out, keeps a record of what it hid so
 * that a later call can unhide it, and selects elements in the model by Element or by integer id.
 * Each isolation first unhides whatever the previous one hid, then hides inside a SubTransaction,
 * so only the latest isolation is ever undone. Every public method catches and drops all
 * exceptions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.VB
{

    public class ElementVisibilityControler
    {
        UIDocument _document;

        /// <summary>
        /// Elements this instance hid during its latest isolation. The list is emptied when they
        /// are unhidden, because UnhideElements clears the list it is given.
        /// </summary>
        List<Element> _hiddenElements;
        public int HiddenElementCount
        {
            get
            {
                return _hiddenElements.Count;
            }
        }
        public ElementVisibilityControler(UIDocument doc)
        {
            _hiddenElements = new List<Element>();
            _document = doc;
        }

        public void UnhideHiddenElements()
        {
            try
            {
                UnhideElements(_hiddenElements);
            }
            catch
            {
                // Ignored
            }
        }


        public void UnhideElements(List<Element> elements)
        {
            try
            {
                if (elements.Count > 0)
                {
                    SubTransaction subTransaction = new SubTransaction(_document.Document);
                    // A SubTransaction needs a transaction already open on the document; if Start
                    // does not report Started, nothing is unhidden and the list keeps its
                    // contents.
                    if (subTransaction.Start() == TransactionStatus.Started)
                    {
                        foreach (Element element in elements)
                        {
                            if (element != null)
                                if (element.IsHidden(_document.Document.ActiveView))
                                    ViewUtils.UnHideElement(_document.Document.ActiveView, element);
                        }

                        // Null entries and entries that were not hidden are cleared as well, so
                        // when this is called with _hiddenElements the record of the last
                        // isolation is wiped.
                        elements.Clear();

                        subTransaction.Commit();
                        DocumentRefreshUtils.RegenerateDocument(_document.Document);
                        _document.RefreshActiveView();
                    }
                }
            }
            catch
            {
                // Ignored
            }
        }


        public void IsolateElements(List<Element> elementsToIsolate)
        {
            try
            {
                View activeView = _document.Document.ActiveView;
                IsolateElements(elementsToIsolate, activeView);
            }
            catch
            {
                // Ignored
            }
        }


        public void IsolateElements(List<Element> elementsToIsolate, View view)
        {
            try
            {
                // Earlier hidden elements must be visible again before collecting, because the
                // check below records only elements that are not already hidden and would
                // otherwise miss them.
                if (_hiddenElements.Count > 0)
                {
                    UnhideHiddenElements();
                }

                SubTransaction subTransaction = new SubTransaction(_document.Document);
                if (subTransaction.Start() == TransactionStatus.Started)
                {
                    var collector = new FilteredElementCollector(view.Document, view.Id)
                                    .WhereElementIsNotElementType();

                    var coll = collector.ToElements();

                    foreach (var element in coll)
                    {
                        // Records only elements outside the chosen set that the view allows hiding
                        // and that are still visible, so a later unhide restores exactly what this
                        // call hid.
                        if (!elementsToIsolate.Contains(element) && element.CanBeHidden(view))
                        {
                            if (!element.IsHidden(view)) _hiddenElements.Add(element);
                        }
                    }

                    // A failure while hiding is swallowed; the RemoveAll calls below then bring
                    // the lists in line with what really ended up hidden.
                    try
                    {
                        ViewUtils.HideElements(view, _hiddenElements);
                    }
                    catch
                    {
                        // Ignored
                    }

                    // Keeps only what actually became hidden; for example, if 10 elements were
                    // recorded but 3 failed to hide, 7 remain for the next unhide.
                    _hiddenElements.RemoveAll(x => !x.IsHidden(view));
                    // The caller's list is trimmed in place to those members that are visible in
                    // the view.
                    elementsToIsolate.RemoveAll(x => x.IsHidden(view));

                    subTransaction.Commit();
                    LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(_document.Document);
                    _document.RefreshActiveView();
                }
            }
            catch
            {
                // Ignored
            }
        }


        /// <summary>
        /// Looks the ids up in the document this instance was built with.
        /// </summary>
        public void SelectElementInModel(IEnumerable<int> ids)
        {
            try
            {
                SelectElementInModel(ids, _document.Document);
            }
            catch
            {
                // Ignored
            }
        }



        public void SelectElementInModel(IEnumerable<Element> elementsToSelect)
        {
            try
            {
                SelectElementInModel(elementsToSelect, _document);
            }
            catch
            {
                // Ignored
            }
        }



        public static void SelectElementInModel(IEnumerable<int> ids, Document doc)
        {
            try
            {
                var elementsToSelect = new ElementSet();
                foreach (int id in ids)
                {
                    // Each id is widened to long for the lookup, and each found element is
                    // inserted into an ElementSet that is later turned into a list.
                    var element = CollectorUtils.GetElement(doc, (long)id);
                    elementsToSelect.Insert(element);
                }
                // A new UIDocument is wrapped around the document so that the UI overload can
                // select the elements and refresh the view.
                SelectElementInModel(elementsToSelect.Cast<Element>().ToList(), new UIDocument(doc));
            }
            catch
            {
                // Ignored
            }
        }
        public static void SelectElementInModel(IEnumerable<Element> elementsToSelect, UIDocument doc)
        {
            try
            {
                // The cast to IList throws for a sequence that is not a list, and the catch then
                // skips the selection; an empty list also selects nothing.
                if (!CollectionUtils.IsNullOrEmptyIList((IList<Element>)elementsToSelect))
                {
                    SelectionUtils.SelectElements(doc, elementsToSelect.ToList(), true);
                    doc.RefreshActiveView();
                }
            }
            catch
            {
                // Ignored
            }
        }
    }
}
