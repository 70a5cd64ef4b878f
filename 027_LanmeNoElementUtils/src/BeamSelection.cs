/*
 * Lets the user pick structural framing beams, either from the current selection or through a
 * prompt, and filters which elements count. The static BeamSelection methods build a
 * BeamSelectionFilter from a category list, a family material type and an optional predicate, then
 * pass it to SelectionUtils, which returns matching selected elements or asks the user to pick.
 * BeamSelectionFilter.AllowElement accepts an element only if it passes all three tests, and any
 * exception rejects it.
 */
using Ac.Mui;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
	public class BeamSelection
	{
		/// <summary>
		/// Returns one element. The caller supplies the predicate and may widen the categories, and
		/// the material defaults to Wood.
		/// </summary>
		public static Element GetOrPromptToSelectStructuralFramingBeam(
										Document doc,
										string promptMessage,
										Func<Element, bool> checkCondition,
										List<BuiltInCategory> allowedCategories = null,
										StructuralMaterialType beamFamilyMaterialType = StructuralMaterialType.Wood)
		{
			// A null or empty list falls back to structural framing, so the filter is never built
			// with no categories to match.
			if (allowedCategories.IsNullOrEmptyIList())
				allowedCategories = new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming };

			ISelectionFilter selFilter = new BeamSelectionFilter(
				allowedCategories,
				beamFamilyMaterialType,
				checkCondition: checkCondition);

			Element result = SelectionUtils.GetElementFromSelectionOrPrompt(
				doc,
				selFilter,
				promptMessage);

			return result;
		}

		/// <summary>
		/// Returns several elements and always uses structural framing. VolumeUtils.IsNonZeroVolume
		/// rejects beams with no volume.
		/// </summary>
		public static List<Element> GetOrPromptToSelectStructuralFramingBeams(UIDocument uIDoc, string promptMessage, StructuralMaterialType beamFamilyMaterialType = StructuralMaterialType.Wood)
		{
			ISelectionFilter selFilter = new BeamSelectionFilter(
				new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming },
				beamFamilyMaterialType,
				checkCondition: VolumeUtils.IsNonZeroVolume);

			var result = SelectionUtils.GetSelectedElementsOrPrompt(uIDoc, selFilter, promptMessage);

			return result;
		}

		/// <summary>
		/// Builds the same filter as the multi-beam method without selecting anything, for callers
		/// that run their own pick.
		/// </summary>
		public static ISelectionFilter NonEmptyBeamSelectionFilter(StructuralMaterialType materialType)
		{
			return new BeamSelectionFilter(new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming },
											materialType,
											VolumeUtils.IsNonZeroVolume);
		}
	}//class

	public class BeamSelectionFilter : ISelectionFilter
	{
		/// <summary>
		/// Set once in the constructor and only read by AllowElement. A null CheckCondition skips
		/// the predicate test.
		/// </summary>
		private List<BuiltInCategory> _predefinedCategories;
		private StructuralMaterialType _materialType;

		/// <summary>
		/// A function that is called to check whether element is allowed
		/// </summary>
		private Func<Element, bool> CheckCondition;

		/// <summary>
		/// Constructor.
		/// </summary>
		public BeamSelectionFilter(List<BuiltInCategory> prededinedCategories, StructuralMaterialType materialType, Func<Element, bool> checkCondition)
		{
			_predefinedCategories = prededinedCategories;
			_materialType = materialType;
			CheckCondition = checkCondition;
		}

		/// <summary>
		/// Check that the element is in the predefined categories
		/// </summary>
		public bool AllowElement(Element element)
		{
			// A null element, or an exception in any test, falls through to false.
			if (element is not null)
				try
				{
					bool allowBasedOnCondition = true;

					if (CheckCondition is not null)
					{
						allowBasedOnCondition = CheckCondition(element);
					}

					// The category enum is cast to long and compared with the element's category
					// id. An element without a category is compared as -1.
					bool allowBasedOnCategory = _predefinedCategories.Any(x => (long)x == (element.Category?.Id.IntOrLong() ?? -1L));

					bool materialIsCorrect = true;

					// The material test applies only to FamilyInstance elements and only when the
					// material type is nonzero. Other elements pass it, and the family's
					// StructuralMaterialType must equal the stored one.
					if (_materialType != 0 && element is FamilyInstance)
					{
						materialIsCorrect = (element as FamilyInstance).Symbol.Family.StructuralMaterialType == _materialType;
					}

					return allowBasedOnCondition && allowBasedOnCategory && materialIsCorrect;
				}
				catch
				{
				}

			return false;
		}


		#region Implementation of ISelectionFilter

		/// <summary>
		/// This function not used in current scenario,
		/// as we don't select references
		/// </summary>
		public bool AllowReference(Reference r, XYZ point)
		{
			// Every reference is accepted, so only AllowElement narrows what can be picked.
			return true;
		}

		#endregion


	}//class
}
