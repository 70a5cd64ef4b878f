/*
 * Isolates elements in the active view of a window's document and puts the view back: isolating
 * hides the view's other elements (those of the isolated elements' categories only, with
 * UnhideCategoriesOnly) and remembers what it hid; unhiding shows those elements again. With
 * UnhideOnIsolate a new isolation first shows what the previous one hid. The "with task" forms go
 * through the task executor of ModelessDomainName, as a modeless window's document changes must;
 * a modeless window's changes get a transaction of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.Global;

namespace LanmeNo.Revit.Extentions.BIDGUI.ElementViewController
{
    public class ElementViewControl
    {
        private readonly DocumentContainer _docHolder;
        private readonly Dictionary<ElementId, HashSet<ElementId>> _hiddenByView = new Dictionary<ElementId, HashSet<ElementId>>();

        public FormDialogType FormDialogType = FormDialogType.Modal;
        public string ModelessDomainName;

        /// <summary>A new isolation first shows what the previous one hid.</summary>
        public bool UnhideOnIsolate = true;

        /// <summary>Isolation hides only elements of the isolated elements' categories.</summary>
        public bool UnhideCategoriesOnly;

        public ElementViewControl(DocumentContainer docHolder)
        {
            _docHolder = docHolder;
        }

        /// <summary>Isolates the elements in the active view (through the task executor).</summary>
        public void InitIsolateElements(List<Element> elements)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => IsolateElements(elements), ModelessDomainName);
        }

        public void UnhideHiddenElementsWithTask()
        {
            TaskExecutor.ExecuteTaskModalOrModless(UnhideHiddenElementsWithoutTask, ModelessDomainName);
        }

        /// <summary>Shows again, in each view, the elements the isolations hid there.</summary>
        public void UnhideHiddenElementsWithoutTask()
        {
            if (_hiddenByView.Count == 0)
            {
                return;
            }
            Change(() =>
            {
                foreach (KeyValuePair<ElementId, HashSet<ElementId>> hidden in _hiddenByView)
                {
                    View view = _docHolder.CurrentProjectDocument.GetElement(hidden.Key) as View;
                    List<ElementId> ids = hidden.Value.Where(id => _docHolder.CurrentProjectDocument.GetElement(id) != null).ToList();
                    if (view != null && ids.Count > 0)
                    {
                        view.UnhideElements(ids);
                    }
                }
                _hiddenByView.Clear();
            });
        }

        private void IsolateElements(List<Element> elements)
        {
            if (elements == null || elements.Count == 0 || _docHolder.ActiveView == null)
            {
                return;
            }
            if (UnhideOnIsolate)
            {
                UnhideHiddenElementsWithoutTask();
            }
            View view = _docHolder.ActiveView;
            HashSet<ElementId> keep = new HashSet<ElementId>(elements.Where(e => e != null).Select(e => e.Id));
            HashSet<ElementId> categories = new HashSet<ElementId>(elements.Where(e => e?.Category != null).Select(e => e.Category.Id));
            List<ElementId> toHide = new FilteredElementCollector(_docHolder.CurrentProjectDocument, view.Id).WhereElementIsNotElementType().ToElements()
                .Where(e => !keep.Contains(e.Id) && e.Category != null && e.CanBeHidden(view) && !e.IsHidden(view)
                    && (!UnhideCategoriesOnly || categories.Contains(e.Category.Id)))
                .Select(e => e.Id)
                .ToList();
            if (toHide.Count == 0)
            {
                return;
            }
            Change(() =>
            {
                view.HideElements(toHide);
                if (!_hiddenByView.TryGetValue(view.Id, out HashSet<ElementId> hidden))
                {
                    _hiddenByView[view.Id] = hidden = new HashSet<ElementId>();
                }
                hidden.UnionWith(toHide);
            });
        }

        private void Change(Action change)
        {
            bool ownTransaction = FormDialogType == FormDialogType.Modeless;
            if (ownTransaction)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }
            try
            {
                change();
                if (ownTransaction)
                {
                    _docHolder.CommitTransaction(false);
                }
            }
            catch
            {
            }
            finally
            {
                if (ownTransaction)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }
    }
}
