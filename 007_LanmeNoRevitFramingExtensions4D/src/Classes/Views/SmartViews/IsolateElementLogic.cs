/*
 * Hides every model-category element in a view that isn't part of the chosen set, either by
 * element or by category. DoIsolationLogic picks the mode, and each mode returns early unless its
 * own flag is set. So IsolateSelected alone isolates elements, IsolateSelectedCategories alone
 * isolates categories, and with neither flag nothing is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
	public class IsolateElementLogic
	{
		public static void DoIsolationLogic(View view, SmartViewConfig viewConfig, IEnumerable<Element> viewElements, List<BuiltInCategory> selectionCategories = null)
		{
			// With both flags only category isolation runs, because its kept set already holds
			// every chosen element.
			if (viewConfig.IsolateSelected && viewConfig.IsolateSelectedCategories)
				IsolateCategoryAndHosts(view, viewConfig, viewElements, selectionCategories);

			else
			{
				IsolateElementAndHosts(view, viewConfig, viewElements);
				IsolateCategoryAndHosts(view, viewConfig, viewElements, selectionCategories);
			}
		}

		private static void IsolateElementAndHosts(View view, SmartViewConfig viewConfig, IEnumerable<Element> viewElements)
		{
			if (!viewConfig.IsolateSelected)
				return;

			// Hosted elements of each chosen element are added only when IncludeHostedElements is
			// set.
			var allViewElements = new List<Element>();
			foreach (Element element in viewElements)
			{
				if (viewConfig.IncludeHostedElements)
				{
					List<Element> hostedElements = HostUtils.GetHostedElements(element,
						ElementInfoCS.GetHostElement, false, false);
					allViewElements.AddRange(hostedElements);
				}
			}

			allViewElements.AddRange(viewElements);


			ElementMulticategoryFilter multiFilter =
			FilteredElementCollectorUtils.ModelCategoriesMultiFilter(view.Document
			);
			var filteredElement = new FilteredElementCollector(view.Document, view.Id)
				.WhereElementIsNotElementType()
				.WherePasses(multiFilter);

			var viewElementsIds = allViewElements.Select(x => x.Id).ToArray();
			ICollection<ElementId> hideElements = filteredElement.Excluding(viewElementsIds).ToElementIds();

			// The hide call is skipped when every collected element is kept.
			if (hideElements.Any())
				view.HideElements(hideElements);
		}

		private static void IsolateCategoryAndHosts(View view, SmartViewConfig viewConfig, IEnumerable<Element> viewElements,
			List<BuiltInCategory> selectionCategories = null)
		{
			// The collector created here is narrowed further down by the category filter.
			if (!viewConfig.IsolateSelectedCategories)
				return; var filteredElement = new FilteredElementCollector(view.Document, view.Id);

			// Given categories are used as they are; otherwise they are the distinct categories of
			// the chosen elements, and elements without a category add none.
			var viewCategories = new List<BuiltInCategory>();
			if (selectionCategories != null)
				viewCategories = selectionCategories;

			var allViewElements = new List<Element>();

			foreach (Element element in viewElements)
			{
				if (element.Category != null)
				{
					if (selectionCategories == null && !viewCategories.Contains((BuiltInCategory)element.Category.Id.IntOrLong()))
					{
						viewCategories.Add((BuiltInCategory)element.Category.Id.IntOrLong());
					}

					if (viewConfig.IncludeHostedElements)
					{
						List<Element> hostedElement = HostUtils.FindElementsHostetByElement(element,
							view.Document);
						allViewElements.AddRange(hostedElement);
					}
				}
			}

			var categoryFilter = new ElementMulticategoryFilter(viewCategories);

			var secondFilteredElements = filteredElement.WherePasses(categoryFilter).ToList();

			// Every element in the kept categories stays visible, and hosted elements of the
			// unchosen ones are kept too. Example: choosing one wall keeps all walls in the view,
			// plus the doors they host when IncludeHostedElements is set.
			foreach (Element element in secondFilteredElements)
				if (!viewElements.Contains(element))
					if (viewConfig.IncludeHostedElements)
					{
						List<Element> hostedElements = HostUtils.FindElementsHostetByElement(element,
							view.Document);

						allViewElements.AddRange(hostedElements);
					}

			secondFilteredElements.AddRange(allViewElements);

			// A fresh collector is needed because the first one already carries the category
			// filter, and filter calls change the collector they are applied to.
			filteredElement = new FilteredElementCollector(view.Document, view.Id);
			ElementMulticategoryFilter multiFilter =
				FilteredElementCollectorUtils.ModelCategoriesMultiFilter(view.Document);
			filteredElement = filteredElement.WherePasses(multiFilter);
			filteredElement = filteredElement.Excluding(secondFilteredElements.Select(x => x.Id).ToArray());
			if (filteredElement.Any())
				view.HideElements(filteredElement.ToElementIds());
		}
	}
}
