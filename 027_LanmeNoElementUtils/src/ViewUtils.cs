/*
 * Static helpers for Revit views: bringing elements into view and selecting them, hiding and
 * unhiding elements per view, creating, duplicating and placing views on sheets, collecting views,
 * view types and templates, temporary hide/isolate, image export, and switching or closing open
 * views. Almost every method wraps its work in a try/catch that discards the exception, so callers
 * get null, false, an empty list or no effect instead of an error. The hide and unhide overloads
 * chain into each other: the element-based and ICollection-based ones turn their input into a
 * List<ElementId> and end in the overloads that call View.HideElements or View.UnhideElements.
 * Methods that change the model (hiding, duplicating, creating views, setting scale or visibility)
 * need the caller to have a Revit transaction open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Utilities.Extensions;
using Line = Autodesk.Revit.DB.Line;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Stateless extension and helper methods; the only shared data is the read-only-in-use
    /// AllowedViewTypes list.
    /// </summary>
    public static class ViewUtils
    {
        /// <summary>
        /// View types accepted by GetViewsForCropSettings; views of any other type, such as
        /// legends, schedules or drafting views, are skipped there.
        /// </summary>
        private static List<ViewType> AllowedViewTypes = new List<ViewType>
        {
            ViewType.EngineeringPlan,
            ViewType.FloorPlan,
            ViewType.CeilingPlan,
            ViewType.Detail,
            ViewType.ThreeD,
            ViewType.Elevation,
            ViewType.Section
        };


        /// <summary>
        /// Passes the set straight to UIDocument.ShowElements; any exception is discarded, so the
        /// caller cannot tell whether the view changed.
        /// </summary>
        public static void ShowElements(UIDocument document, ElementSet elementSet)
        {
            try
            {
                document.ShowElements(elementSet);
            }
            catch (Exception)
            {    
            }
        }

        /// <summary>
        /// Builds the UIDocument from the first element's document, so every element in the list is
        /// expected to belong to that same document. A null or empty list returns at once.
        /// </summary>
        public static void ShowElements(List<Element> elements)
        {
            try
            {
                if (elements == null || elements.Count == 0)
                    return;

                var document = new UIDocument(elements[0].Document);
                var eset = new ElementSet();

                foreach (var item in elements)
                {
                    eset.Insert(item);
                }

                document.ShowElements(eset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the elements and then replaces the current selection with them. For a null or
        /// empty list ShowElements returns early and the elements[0] lookup then throws, which the
        /// catch swallows, so nothing happens.
        /// </summary>
        public static void ShowAndSelectElements(this List<Element> elements)
        {
            try
            {
                ShowElements(elements);
                SelectionUtils.SelectElements(new UIDocument(elements[0].Document), elements, true);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Collects the elements that contain the point through CollectorUtils, then shows and
        /// selects them; when no element is found, the elements[0] lookup throws and the call ends
        /// silently.
        /// </summary>
        public static void ShowAndSelectElements(Document document, XYZ point)
        {
            try
            {
                var elements = CollectorUtils.GetElementsByPointContains(document, point);
                ShowElements(elements);
                SelectionUtils.SelectElements(new UIDocument(elements[0].Document), elements, true);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Single-element form of ShowAndSelectElements; a null element makes ShowElement return
        /// and the Document access then throws inside the try, so nothing is selected.
        /// </summary>
        public static void ShowAndSelectElement(this Element element)
        {
            try
            {
                ShowElement(element);
                SelectionUtils.SelectElement(new UIDocument(element.Document), element, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wraps the element in a one-item ElementSet and hands it to the UIDocument overload.
        /// </summary>
        public static void ShowElement(Element element)
        {
            try
            {
                if (element == null)
                    return;

                var document = new UIDocument(element.Document);
                var eset = new ElementSet();
                eset.Insert(element);
                ShowElements(document, eset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects unique ids of elements that can be hidden in the view and are not hidden yet,
        /// then forwards them to the List&lt;ElementId&gt; overload. For a List&lt;Element&gt;
        /// argument the non-generic overload below is chosen instead, so this one is reached for
        /// lists of a derived type such as List&lt;Wall&gt;.
        /// </summary>
        public static void HideElements<T>(View view, List<T> elementsForHide) where T : Element
        {
            try
            {
                if (view == null || elementsForHide == null)
                    return;

                var ids = new List<ElementId>();

                foreach (T el in elementsForHide)
                {
                    var item = (Element) el;

                    // Skipping ids already collected keeps duplicates out of the call to Revit.
                    if (ids.Contains(item.Id))
                        continue;

                    // Elements already hidden are left out, so the Revit call only receives ids
                    // whose state will actually change.
                    if (item.CanBeHidden(view) && !item.IsHidden(view))
                        ids.Add(item.Id);
                }

                // An empty id list is not forwarded, so View.HideElements is never called with
                // nothing to hide.
                if (!CollectionUtils.IsNullOrEmptyIList(ids))
                    HideElements(view, ids);
            }
            catch
            {
            }
        }

        /// <summary>Hides the elements in the view.</summary>
        public static void HideElements(this View view, List<Element> elementsForHide)
        {
            // Nulls are dropped and ids made distinct before hiding; unlike the generic overload,
            // no CanBeHidden or IsHidden check is done here. The cast picks the
            // ICollection<ElementId> overload rather than the List<ElementId> one.
            if (elementsForHide != null)
                HideElements(view, (ICollection<ElementId>)elementsForHide.Where(x => x != null).Select(x => x.Id).Distinct().ToList());
        }

        /// <summary>
        /// Rejects null inputs and empty collections, then copies the ids into a List so the call
        /// resolves to the List&lt;ElementId&gt; overload that does the hiding.
        /// </summary>
        public static void HideElements(View view, ICollection<ElementId> elementsForHideIds)
        {
            if (elementsForHideIds == null || view == null)
                return;

            try
            {
                if (elementsForHideIds != null && elementsForHideIds.Count > 0)
                {
                    HideElements(view, elementsForHideIds.ToList());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// End of the hide chain: calls the instance method View.HideElements, which takes
        /// precedence over these extension methods, so there is no recursion. Failures such as ids
        /// that cannot be hidden are discarded.
        /// </summary>
        public static void HideElements(View view, List<ElementId> elementsForHideIds)
        {
            if (elementsForHideIds == null || !elementsForHideIds.Any() || view == null)
                return;

            try
            {
                view.HideElements(elementsForHideIds);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chooses between hiding and unhiding one element from the flag; both branches return
        /// silently on null input.
        /// </summary>
        public static void HideUnHideElement(View view, Element element, bool hide)
        {
            if (hide)
                HideElement(view, element);
            else
                UnHideElement(view, element);
        }

        /// <summary>
        /// Hides one element through View.HideElements without a CanBeHidden check; if Revit
        /// rejects the id, the exception is swallowed and the element stays visible.
        /// </summary>
        public static void HideElement(this View view, Element elementForHide)
        {
            if (elementForHide == null || view == null)
                return;

            try
            {
                var ids = new List<ElementId> {elementForHide.Id};

                if (ids != null && ids.Count > 0)
                {
                    view.HideElements(ids);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Non-generic overload for views placed on a view; it dedupes ids and checks CanBeHidden
        /// but, unlike the generic overload, does not skip views that are already hidden.
        /// </summary>
        public static void HideElements(View view, List<View> viewsOnView)
        {
            try
            {
                if (view == null || viewsOnView == null)
                    return;

                var ids = new List<ElementId>();

                foreach (Element item in viewsOnView)
                {
                    if (ids.Contains(item.Id))
                        continue;

                    if (item.CanBeHidden(view))
                        ids.Add(item.Id);
                }
                if (!CollectionUtils.IsNullOrEmptyIList(ids))
                    HideElements(view, ids);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wraps the element in a one-item list and defers to the List&lt;Element&gt; overload.
        /// </summary>
        public static void UnHideElement(this View view, Element elementForUnHide)
        {
            if (elementForUnHide == null || view == null)
                return;

            UnHideElements(view, new List<Element> {elementForUnHide});
        }

        /// <summary>
        /// Turns the elements into ids through the GetElementIdsAsElementId extension and calls
        /// View.UnhideElements only when at least one id results.
        /// </summary>
        public static void UnHideElements(this View view, List<Element> elementsForUnHide)
        {
            if (elementsForUnHide == null || view == null)
                return;

            try
            {
                var ids = elementsForUnHide.GetElementIdsAsElementId();

                if (ids != null && ids.Count > 0)
                {
                    view.UnhideElements(ids);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Guards against null and empty input, then copies to a List so the call reaches the
        /// List&lt;ElementId&gt; overload.
        /// </summary>
        public static void UnHideElements(this View view, ICollection<ElementId> elementsForUnHideIds)
        {
            if (elementsForUnHideIds == null || view == null)
                return;

            try
            {
                if (elementsForUnHideIds != null && elementsForUnHideIds.Count > 0)
                {
                    UnHideElements(view, elementsForUnHideIds.ToList());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// End of the unhide chain; calls View.UnhideElements directly and discards any failure.
        /// </summary>
        public static void UnHideElements(View view, List<ElementId> elementsForUnHideIds)
        {
            if (elementsForUnHideIds == null || view == null)
                return;

            try
            {
                if (elementsForUnHideIds != null && elementsForUnHideIds.Count > 0)
                {
                    view.UnhideElements(elementsForUnHideIds);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The default of 100 means a 1:100 scale. A null view is ignored, and a scale Revit
        /// rejects is discarded, leaving the old scale.
        /// </summary>
        public static void SetViewScale(this View view, int scale = 100)
        {
            try
            {
                if (view != null)
                {
                    view.Scale = scale;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Делает активными в видимости категории - Пространства, Помещения
        /// </summary>
        public static void SetFullVisibilityForRoomsAndSpacesCategory(UIApplication uiApp)
        {
            // Unhides the Rooms and Spaces categories in the active view, then makes each of their
            // subcategories visible. Every set call has its own try so one failure does not stop
            // the rest; if there is no active document or view, the outer catch ends the method.
            try
            {
                // GetCategoryHidden is checked first so SetCategoryHidden is only called when the
                // category is actually hidden.
                if (uiApp.ActiveUIDocument.ActiveView.GetCategoryHidden(uiApp.ActiveUIDocument.Document.Settings
                    .Categories[BuiltInCategory.OST_Rooms].Id))
                {
                    try
                    {
                        uiApp.ActiveUIDocument.ActiveView.SetCategoryHidden(uiApp.ActiveUIDocument.Document.Settings
                            .Categories[BuiltInCategory.OST_Rooms].Id, false);
                    }
                    catch
                    {
                    }
                }

                if (uiApp.ActiveUIDocument.ActiveView.GetCategoryHidden(uiApp.ActiveUIDocument.Document.Settings
                    .Categories[BuiltInCategory.OST_MEPSpaces].Id))
                {
                    try
                    {
                        uiApp.ActiveUIDocument.ActiveView.SetCategoryHidden(uiApp.ActiveUIDocument.Document.Settings
                            .Categories[BuiltInCategory.OST_MEPSpaces].Id, false);
                    }
                    catch
                    {
                    }
                }

                // Subcategories (such as the interior and reference lines of rooms) are switched
                // separately because showing the parent category does not change them.
                var categoryRooms =
                    uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Rooms];

                if (categoryRooms != null && categoryRooms.SubCategories != null && categoryRooms.SubCategories.Size > 0)
                    foreach (Category cat in categoryRooms.SubCategories)
                    {
                        if (cat != null)
                        {
                            if (!cat.get_Visible(uiApp.ActiveUIDocument.ActiveView))
                            {
                                try
                                {
                                    cat.set_Visible(uiApp.ActiveUIDocument.ActiveView, true);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                var categorySpaces =
                    uiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_MEPSpaces];

                // Same subcategory pass as above, for the Spaces category.
                if (categorySpaces != null && categorySpaces.SubCategories != null &&
                    categorySpaces.SubCategories.Size > 0)
                    foreach (Category cat in categorySpaces.SubCategories)
                    {
                        if (cat != null)
                        {
                            if (!cat.get_Visible(uiApp.ActiveUIDocument.ActiveView))
                            {
                                try
                                {
                                    cat.set_Visible(uiApp.ActiveUIDocument.ActiveView, true);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Duplicates the view together with its detail elements and returns the new View, or null
        /// if duplication fails. The document is regenerated before the new id is looked up and
        /// again after renaming.
        /// </summary>
        public static View DuplicateWithDetailing(View view, string newName = null)
        {
            try
            {
                ElementId viewId = view.Duplicate(ViewDuplicateOption.WithDetailing);
                view.Document.RegenerateDocument();
                var viewDuplicate = CollectorUtils.GetElement(view.Document, viewId) as View;

                // A null name keeps the name Revit generates; if the requested name is rejected,
                // for example because another view already uses it, the copy is still returned
                // under its generated name.
                if (newName != null)
                {
                    try
                    {
                        viewDuplicate.Name = newName;
                    }
                    catch
                    {
                    }
                }

                view.Document.RegenerateDocument();
                return viewDuplicate;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Copies the template-controlled parameter values of original onto view; true means Revit
        /// accepted the call, false that it threw.
        /// </summary>
        public static bool ApplyTemplate(View view, View original)
        {
            try
            {
                view.ApplyViewTemplateParameters(original);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Creates an isometric 3D view and turns it to look along viewDirection, keeping the
        /// default eye position. On any failure after creation, the view is still returned with its
        /// default isometric orientation; null only if creation itself fails.
        /// </summary>
        public static View3D NewView3D(Document doc, XYZ viewDirection)
        {
            View3D view3D = null;
            try
            {
                view3D = View3D.CreateIsometric(doc,
                    CollectorUtils.GetViewFamilyType(doc, ViewFamily.ThreeDimensional).Id);
                var forward = viewDirection.Normalize();
                var up = view3D.GetOrientation().UpDirection;
                // Removes from the up vector its component along forward so that up is
                // perpendicular to the view direction, as ViewOrientation3D requires. Example: up
                // (0.6, 0, 0.8) and forward (1, 0, 0) give dot 0.6, so up − 0.6·forward = (0, 0,
                // 0.8), normalized to (0, 0, 1). If viewDirection is parallel to up, the result is
                // a zero vector and the orientation step throws and is skipped.
                up = up.Subtract(forward.Multiply(up.DotProduct(forward))).Normalize();
                var vo3d = new ViewOrientation3D(view3D.GetOrientation().EyePosition,
                    up, forward);
                view3D.SetOrientation(vo3d);
            }
            catch (Exception)
            {
            }

            return view3D;
        }

        /// <summary>
        /// Creates a plan of the first view family type of the given family on the level, then
        /// names it. If naming fails, the plan is still returned under its default name; a null
        /// level or missing type returns null.
        /// </summary>
        public static ViewPlan NewViewPlan(Document document, string name, Level lev, ViewFamily viewPlanType)
        {
            ViewPlan viewPlan = null;
            try
            {
                viewPlan = ViewPlan.Create(document, CollectorUtils.GetViewFamilyType(document, viewPlanType).Id, lev.Id);
                viewPlan.Name = name;
            }
            catch (Exception)
            {
            }

            return viewPlan;
        }

        /// <summary>
        /// Unlike the other helpers, this has no try/catch, so Revit exceptions, such as an invalid
        /// title block type id, reach the caller.
        /// </summary>
        public static ViewSheet NewViewSheet(Document document, ElementId titleBlockTypeId)
        {
            return ViewSheet.Create(document, titleBlockTypeId);
        }

        /// <summary>
        /// Places the view on the sheet with its center at (U, V) in sheet coordinates, Z fixed at
        /// 0. Returns false when Revit reports the view cannot be added to this sheet or when
        /// creation throws.
        /// </summary>
        public static bool AddView(ViewSheet viewSheet, View viewToAddOnSheet, UV newLocCenter)
        {
            try
            {
                if (Viewport.CanAddViewToSheet(viewSheet.Document, viewSheet.Id, viewToAddOnSheet.Id))
                {
                    Viewport.Create(viewSheet.Document, viewSheet.Id, viewToAddOnSheet.Id,
                        new XYZ(newLocCenter.U, newLocCenter.V, 0));
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Finds the viewport on the sheet whose view-name parameter matches the one read from the
        /// view and whose sheet number equals the sheet's. Returns the first match or null; without
        /// a try/catch, missing parameters raise to the caller.
        /// </summary>
        public static Element GetViewport(View view, ViewSheet sheet)
        {
            Element result = null;
            var elems = new FilteredElementCollector(sheet.Document, sheet.Id);
            elems.OwnedByView(sheet.Id);
            var listViewports = elems.ToElements();
            Parameter viewName = view.GetParameter(BuiltInParameter.VIEWPORT_VIEW_NAME);

            foreach (Element el in listViewports)
            {
                // Elements owned by a sheet include title blocks and annotations, so only elements
                // of the Viewports category are compared.
                if (el.Category.Id.IntOrLong() == (long) BuiltInCategory.OST_Viewports)
                {
                    Parameter sheetNumberParam = el.GetParameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER);   
                    Parameter sheetViewName = el.GetParameter(BuiltInParameter.VIEWPORT_VIEW_NAME);
                    if (viewName.AsString() == sheetViewName.AsString() &&
                        sheetNumberParam.AsString() == sheet.SheetNumber)
                    {
                        result = el;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every ViewPlan whose ViewType is FloorPlan; ceiling, structural and area plans,
        /// which share the ViewPlan class, are left out. An empty document gives an empty list.
        /// </summary>
        public static List<ViewPlan> GetFloorPlanViewsFromDocument(Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            IList<Element> elements = collector.OfCategory(BuiltInCategory.OST_Views).OfClass(typeof(ViewPlan))
              .ToElements();

            var result = new List<ViewPlan>();
            if (elements != null && elements.Count > 0)
            {
                foreach (Element el in elements)
                {
                    if (el != null && el is ViewPlan && el is ViewPlan && (el as ViewPlan).ViewType == ViewType.FloorPlan)
                    {
                        var val = el as ViewPlan;
                        if (val != null)
                        {
                            try
                            {
                                result.Add(val);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the viewport of the placed view on the sheet and moves it so its center lands on
        /// desiredLocation. If no viewport is found, the next call fails on the null element, and
        /// the exception reaches the caller.
        /// </summary>
        public static void CorrectPosition(UV desiredLocation, View placedView, ViewSheet sheet)
        {
            // Get the element for the instance
            Element placedElement = GetViewport(placedView, sheet);

            // Correct the position
            CorrectPosition(desiredLocation, placedElement, sheet);
        }

        public static void CorrectPosition(UV desiredLocation, Element placedElement, View view)
        {
            // Calculate how far away the center is from where we want it to be
            UV placedLocation = placedElement.get_BoundingBox(view).GetCenterPoint();
            // Only U and V are used, so the move stays in the sheet plane. Example: desired (0.5,
            // 0.3) and current center (0.4, 0.35) give a move of (0.1, −0.05, 0).
            var differenceVec =
              new XYZ(
                desiredLocation.U - placedLocation.U,
                desiredLocation.V - placedLocation.V,
                0);

            // Calculate a new location
            placedElement.Location.Move(differenceVec);
        }

        /// <summary>
        /// Uses the first ViewFamilyType of the Drafting family; returns null if the document has
        /// none or creation fails.
        /// </summary>
        public static ViewDrafting NewViewDrafting(Document document)
        {
            ViewDrafting result = null;
            try
            {
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.OfClass(typeof(ViewFamilyType));

                var viewFamilyType = collector.Cast<ViewFamilyType>().FirstOrDefault(vft =>
                    vft.ViewFamily == ViewFamily.Drafting);

                if (viewFamilyType != null)
                {
                    result = ViewDrafting.Create(document, viewFamilyType.Id);
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Resolves the ids of views placed on the sheet to View objects, skipping invalid ids and
        /// ids that do not resolve to a View. A failure returns whatever was collected up to that
        /// point.
        /// </summary>
        public static List<View> GetViewsOnSheet(this ViewSheet sheet)
        {
            var res = new List<View>();
            try
            {
                var list = sheet.GetAllPlacedViews();
                foreach (ElementId elementId in list)
                {
                    if (elementId != ElementId.InvalidElementId)
                    {
                        var itemView = CollectorUtils.GetElement(sheet.Document, elementId) as View;
                        if (itemView != null)
                            res.Add(itemView);
                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// ViewType.Undefined acts as a wildcard for type; views whose type is in typeFilter are
        /// then excluded. Example: type Undefined with typeFilter {Legend} returns every placed
        /// view except legends. A null typeFilter throws on the first matching view, giving an
        /// empty list.
        /// </summary>
        public static List<View> GetViewsOnSheet(this ViewSheet sheet, ViewType type, List<ViewType> typeFilter)
        {
            var res = new List<View>();
            try
            {
                var list = GetViewsOnSheet(sheet);
                if (!CollectionUtils.IsNullOrEmptyIList(list))
                {
                    foreach (View item in list)
                    {
                        if (item != null)
                        {
                            if (type == ViewType.Undefined || type == item.ViewType)
                            {
                                if (!typeFilter.Contains(item.ViewType))
                                    res.Add(item);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Clears any active temporary hide/isolate first, so afterwards only the given elements
        /// are temporarily hidden. A null view throws on the first call and is swallowed; nothing
        /// is hidden.
        /// </summary>
        public static void HideElementsTemporary(View view, List<Element> elements)
        {
            try
            {
                if (view.IsTemporaryHideIsolateActive())
                {
                    view.TemporaryViewModes?.DeactivateMode(TemporaryViewMode.TemporaryHideIsolate);
                }

                if (view != null && !CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    view.HideElementsTemporary(GeneralUtils.GetElementIdsAsElementId(elements));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same order as HideElementsTemporary: the existing temporary mode is cleared, then only
        /// the given elements stay visible.
        /// </summary>
        public static void IsolateElements(View view, List<Element> elements)
        {
            try
            {
                if (view.IsTemporaryHideIsolateActive())
                {
                    view.TemporaryViewModes.DeactivateMode(TemporaryViewMode.TemporaryHideIsolate);
                }

                if (view != null && !CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    view.IsolateElementsTemporary(GeneralUtils.GetElementIdsAsElementId(elements));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps view family types that are not view-specific and belong to the Section or Detail
        /// family; any failure returns what was gathered so far.
        /// </summary>
        public static List<ViewFamilyType> GetAllViewTypesDetailAndSection(Document doc, bool diableteTemplates = false)
        {
            var result = new List<ViewFamilyType>();
            try
            {
                var viewFamilyTypesAll =
                    CollectorUtils.GetElementTypesOfClass(doc, typeof(ViewFamilyType)).Cast<ViewFamilyType>().ToList();

                if (viewFamilyTypesAll.Any())
                {
                    foreach (ViewFamilyType item in viewFamilyTypesAll)
                    {
                        if (!item.ViewSpecific)
                        {
                            if (item.ViewFamily == ViewFamily.Section || item.ViewFamily == ViewFamily.Detail)
                            {
                                result.Add(item);
                            }
                        }
                    }
                }
            }
            catch
            {
               
            }

            return result;
        }

        /// <summary>
        /// Keeps only objects of exactly LineAndTextAttrSymbol, not subclasses, that carry both the
        /// section line extension and bubble offset parameters, which marks them as section head
        /// and line styles.
        /// </summary>
        public static List<LineAndTextAttrSymbol> GetAllSectionHeadTypes(Document doc)
        {
            var  result = new List<LineAndTextAttrSymbol>();
            try
            {
                var viewFamilyTypesAll =
                    CollectorUtils.GetElementTypesOfClass(doc, typeof(LineAndTextAttrSymbol)).Cast<LineAndTextAttrSymbol>().ToList();

                if (viewFamilyTypesAll.Any())
                {
                    foreach (LineAndTextAttrSymbol item in viewFamilyTypesAll)
                    {
                        if (item.GetType() == typeof(LineAndTextAttrSymbol) && item.HasParameter(BuiltInParameter.SECTION_LINE_EXTENSION) &&  item.HasParameter(BuiltInParameter.SECTION_BUBBLE_OFFSET))
                        {
                            result.Add(item);
                        }
                    }
                }
            }
            catch
            {
               
            }

            return result;
        }

        /// <summary>
        /// Returns all drafting views except drafting view templates.
        /// </summary>
        public static List<ViewDrafting> GetAllDraftingViews(Document doc)
        {
            var result = new List<ViewDrafting>();
            try
            {
                var elems =
                    CollectorUtils.GetElementsOfClass(doc, typeof(ViewDrafting)).Cast<ViewDrafting>().ToList();

                if (elems.Any())
                {
                    foreach (var item in elems)
                    {
                        if (!item.IsTemplate)
                        {
                            result.Add(item);
                        }
                    }
                }
            }
            catch
            {
                
            }

            return result;
        }

        /// <summary>
        /// Returns templates of every view class, since the collector is filtered on the base View
        /// class.
        /// </summary>
        public static List<View> GetViewTemplatesInDocument(Document doc)
        {
            var result = new List<View>();

            try
            {
                FilteredElementCollector viewCollector = new FilteredElementCollector(doc);

                foreach (View view in viewCollector.OfClass(typeof(View)))
                {
                    if (view != null && view.IsTemplate)
                        result.Add(view);
                }
            }
            catch
            {
               
            }

            return result;
        }

        /// <summary>
        /// Takes only the first viewport instance found (the loop breaks after one pass), merges
        /// its valid viewport types with its own type, removes duplicates and resolves the ids to
        /// elements. Example: an instance of type A whose valid types are {A, B} gives [A, B]. A
        /// document without viewports gives an empty list.
        /// </summary>
        public static List<Element> GetViewPortTypes(this Document doc)
        {
            var res = new List<ElementId>();
            try
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                ICollection<Element> elements = collector.OfCategory(BuiltInCategory.OST_Viewports)
                  .WhereElementIsNotElementType()
                  .ToElements();

                foreach (var item in elements)
                {
                    ElementId typeId = item.GetTypeId();
                    res.AddRange(item.GetValidTypes());
                    if (typeId != ElementId.InvalidElementId)
                    {
                        res.Add(typeId);
                    }

                    break;
                }

                return res.Distinct().ToList().ToList().Select(x => CollectorUtils.GetElement(doc, x)).ToList();
            }
            catch
            {
                
            }

            return new List<Element>();
        }

        /// <summary>
        /// Returns the view template assigned to the view, or null when the view is null, has no
        /// template or the lookup fails.
        /// </summary>
        public static View GetViewTemplate(View view)
        {
            try
            {
                if (view != null && view.ViewTemplateId != ElementId.InvalidElementId)
                {
                    return CollectorUtils.GetElement(view.Document, view.ViewTemplateId) as View;
                }
            }
            catch
            {
              
            }

            return null;
        }

        /// <summary>
        /// Tells whether the view's template controls the given built-in parameter. Built-in
        /// parameters have negative ids, so only negative template parameter ids are kept before
        /// comparing them with the enum value. A view without a template gives false.
        /// </summary>
        public static bool IsParameterControlledByViewsViewTemplate(View view, BuiltInParameter bic)
        {
            try
            {
                View viewTemplate = GetViewTemplate(view);
                if (viewTemplate == null)
                    return false;

                return viewTemplate.GetTemplateParameterIds().ToList()
                    .Where(x => x.IntOrLong() < 0).Any(x => x.IntOrLong() == (int) bic);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Finds the crop region element of the view by comparing the elements owned by the view
        /// with the crop box hidden and then shown; the first element that only appears when it is
        /// shown is returned. The original crop box visibility is restored before returning; null
        /// if nothing new appears or a step fails.
        /// </summary>
        public static Element GetViewer(View view)
        {
            try
            {
                var cropVis = view.CropBoxVisible;
                view.CropBoxVisible = false;
                view.Document.RegenerateDocument();
                var idsBeforeCropVisible =
                    new FilteredElementCollector(view.Document, view.Id).ToElementIds();

                view.CropBoxVisible = true;
                view.Document.RegenerateDocument();
                
                var collectorByOwnerId = new FilteredElementCollector(view.Document, view.Id);
                collectorByOwnerId.Excluding(idsBeforeCropVisible);
                Element res = collectorByOwnerId.FirstElement();
                view.CropBoxVisible = cropVis;
                view.Document.RegenerateDocument();
                return res;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Collects View elements through CollectorUtils and keeps those whose ViewType is Legend;
        /// an empty collection gives an empty list.
        /// </summary>
        public static List<Element> GetLegendViews(Document doc)
        {
            List<Element> elemstypes = CollectorUtils.GetElementsOfCategoryClass(doc, typeof(View));
            if (!CollectionUtils.IsNullOrEmptyIList(elemstypes))
                return elemstypes.FindAll(x => (x as View).ViewType == ViewType.Legend);

            return new List<Element>();
        }

        /// <summary>
        /// A view counts as a callout when it is a Detail or EngineeringPlan view that exposes the
        /// built-in VIEWER_ANNOTATION_CROP_ACTIVE parameter; every other view type gives false.
        /// </summary>
        public static bool IsViewCallout(View view)
        {
            if (view.ViewType == ViewType.Detail || view.ViewType == ViewType.EngineeringPlan)
            {
                if (view.GetElementParameters(new ForgeTypeId()).Any(x =>
                    {
                        var v = x.Definition as InternalDefinition;
                        return v != null && v.BuiltInParameter == BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE;
                    }))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lazily yields views whose title contains a colon, whose type is in AllowedViewTypes and
        /// that are not title-block revision schedules, sorted by orderKeySelector (Title by
        /// default). The collector runs only when the result is enumerated, so the document must
        /// still be open then.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<View> GetViewsForCropSettings(
            Document document,
            Func<Element, string> orderKeySelector = null)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);

            collector.OfClass(typeof(View));

            if (orderKeySelector == null)
            {
                orderKeySelector = x => (x as View).Title;
            }

            foreach (Element orderedElement in
                collector.OrderBy(orderKeySelector))
            {
                View view = (View) orderedElement;
                if (view.Title.Contains(":") && ViewUtils.AllowedViewTypes.Any(x => x == view.ViewType) &&
                    !(view is ViewSchedule viewSchedule &&
                      viewSchedule.IsTitleblockRevisionSchedule))
                {
                    yield return view;
                }
            }
        }

        /// <summary>
        /// Finds viewport element types by category name: first with the singular form of the
        /// localized Viewports label, then with each given fallback name in turn, returning the
        /// first non-empty result. Only objects of exactly ElementType are kept. If no name
        /// matches, the last empty query result is returned.
        /// </summary>
        public static IEnumerable<Element> GetAllViewportsByElementTypeCategoryName(Document doc,
            params string[] viewportElementTypeFamilyName)
        {
            IEnumerable<Element> result = new List<Element>();
            string label = LabelUtils.GetLabelFor(BuiltInCategory.OST_Viewports);
            label = CategoryNamesMakeSingularFromPlural(label);
            ElementParameterFilter paramFilter =
                ParameterFilterUtils.CreateEqualsFilter(BuiltInParameter.ELEM_CATEGORY_PARAM, label);
            result = doc.GetFilteredElementCollectorByElementFilter(paramFilter, true)
                .Where(x => x.GetType() == typeof(ElementType));
            if (result.Count() > 0)
            {
                return result;
            }

            foreach (string viewportElement in viewportElementTypeFamilyName)
            {
                paramFilter =
                    ParameterFilterUtils.CreateEqualsFilter(BuiltInParameter.ELEM_CATEGORY_PARAM, viewportElement);
                result = doc.GetFilteredElementCollectorByElementFilter(paramFilter, true)
                    .Where(x => x.GetType() == typeof(ElementType));
                if (result.Count() > 0)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Trims one trailing space, drops one trailing "s" from each word and joins the words
        /// again with single spaces. Example: "Detail Items " becomes "Detail Items", splits into
        /// "Detail" and "Items", then rebuilds as "Detail Item". An empty string stays empty.
        /// </summary>
        private static string CategoryNamesMakeSingularFromPlural(string cn)
        {
            if (cn.EndsWith(" "))
                cn = cn.Substring(0, cn.Length - 1);

            string[] wordSplit = cn.Split(' ');
            cn = "";
            foreach (string item in wordSplit)
            {
                string t = item;
                if (t.EndsWith("s"))
                    t = t.Substring(0, t.Length - 1);
                cn += t + " ";
            }

            if (cn.EndsWith(" "))
                cn = cn.Substring(0, cn.Length - 1);
            return cn;
        }

        /// <summary>
        /// Exports the one view as a PNG at 600 DPI, fitted to imgSize pixels, under imgPath, and
        /// returns the file name Revit reports for that view. Any failure returns an empty string.
        /// </summary>
        public static string SaveViewImg(Document doc, ElementId viewId, string imgPath, int imgSize)
        {
            try
            {
                ImageExportOptions option = new ImageExportOptions
                {
                    ExportRange = ExportRange.SetOfViews,
                    ImageResolution = ImageResolution.DPI_600,
                    HLRandWFViewsFileType = ImageFileType.PNG,
                    ShadowViewsFileType = ImageFileType.PNG,
                    FilePath = imgPath,
                    ZoomType = ZoomFitType.FitToPage,
                    PixelSize = imgSize
                };

                option.SetViewsAndSheets(new List<ElementId>() {viewId});
                doc.ExportImage(option);

                return ImageExportOptions.GetFileName(doc, viewId);
            }
            catch
            {
               
            }

            return "";
        }

        /// <summary>
        /// Switches the active view only when it differs and returns the view that was active
        /// before, so the caller can switch back; null means the switch or the lookup failed.
        /// </summary>
        public static View SetActiveView(this UIDocument uiDoc, View viewToActivate)
        {
            try
            {
                var cachedView = uiDoc.ActiveView;

                // Skipping the assignment when the ids match avoids a needless activation of the
                // view already shown.
                if (cachedView.Id != viewToActivate.Id)
                {
                    uiDoc.ActiveView = viewToActivate;
                }

                return cachedView;
            }
            catch
            {
               
            }

            return null;
        }

        public static void CloseView(this UIDocument uiDoc, View viewToClose)
        {
            try
            {
                // Closes the open UI window showing the view; if the view is not open, nothing
                // happens, and a failure from Close is swallowed.
                var view = uiDoc.GetOpenUIViews().FirstOrDefault(x => x.ViewId == viewToClose.Id);
                view?.Close();
            }
            catch
            {
              
            }
        }

        /// <summary>
        /// For a dependent view, returns the id of its primary view; for any other view, or an id
        /// that does not resolve to a View, returns the given viewId unchanged.
        /// </summary>
        public static ElementId GetPrimaryViewId(UIDocument doc, ElementId viewId)
        {
            var result = (CollectorUtils.GetElement(doc, viewId) as View)?.GetPrimaryViewId() ?? ElementId.InvalidElementId;
            if (result == ElementId.InvalidElementId)
            {
                result = viewId;
            }

            return result;
        }

        /// <summary>
        /// A collector scoped to the view yields only elements visible in it, so the result is the
        /// given elements that are visible, in collector order rather than input order.
        /// </summary>
        public static List<Element> GetElementsVisibleInView(Document document, ElementId viewId, IList<Element> elements)
        {
            return new FilteredElementCollector(document, viewId).Where(w => elements.Select(s => s.Id).Contains(w.Id)).ToList();
        }

        /// <summary>Sets the view's "Hide at scales coarser than" to the scale (1:scale).</summary>
        public static void SetHideAtScalesCoarserThatParameter(this View view, int scale)
        {
            // The parameter is found by its display name; when no such parameter exists or it is
            // read-only, nothing is set. Example: scale 200 hides the view's annotation at scales
            // coarser than 1:200.
            Parameter parameter = view?.LookupParameter("Hide at scales coarser than");
            if (parameter != null && !parameter.IsReadOnly)
                parameter.Set(scale);
        }
    }
}
