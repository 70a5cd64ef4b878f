/*
 * Builds Revit element filters and narrows sets of family types for later queries. The two
 * FilterOutByFamilyHostingBehaviour overloads walk each given category in the document, look only
 * at element types that are FamilySymbol, and keep their ids by hosting behaviour. The category
 * helpers turn category ids or Category objects into ElementCategoryFilter lists, and
 * GetCategoriesFilter ORs such a list into one filter. FilterOutFamilySymbols narrows a symbol
 * list step by step: first by family material, then by name prefixes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using LanmeNo.Utilities;
using LanmeNo.ElementUtils;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
	public class ElementFilterUtils
	{
		/// <summary>
		/// Keeps every FamilySymbol whose hosting behaviour is anything but Wall. Types that are
		/// not FamilySymbol are skipped. Because the result is a HashSet, an id met under two
		/// categories is stored once.
		/// </summary>
		public static HashSet<ElementId> FilterOutByFamilyHostingBehaviour(HashSet<ElementId> categoryHash, Document doc)
		{
			HashSet<ElementId> filtered = new HashSet<ElementId>();

			foreach (ElementId platformId in categoryHash)
			{
				// WhereElementIsElementType returns types, not placed instances, so the ids
				// returned are symbol ids.
				ICollection<Element> collector = new FilteredElementCollector(doc).OfCategoryId(platformId).WhereElementIsElementType().ToElements();
				foreach (Element element in collector)
				{
					if (element is FamilySymbol)
					{
						FamilySymbol fs = (FamilySymbol)element;

						if (HostUtils.GetFamilyHostingBehavior(fs) != FamilyHostingBehavior.Wall)
						{
							filtered.Add(fs.Id);
						}
					}
				}
			}

			return filtered;
		}

		/// <summary>
		/// Unlike the first overload, this one keeps only behaviours listed in
		/// includeHostingBehaviour. An exception on one element skips just that element. An
		/// exception elsewhere ends the walk and returns the ids gathered so far.
		/// </summary>
		public static HashSet<ElementId> FilterOutByFamilyHostingBehaviour(HashSet<ElementId> categoryHash, Document doc, List<FamilyHostingBehavior> includeHostingBehaviour)
		{
			HashSet<ElementId> filtered = new HashSet<ElementId>();

			try
			{


				foreach (ElementId platformId in categoryHash)
				{
					ICollection<Element> collector = new FilteredElementCollector(doc).OfCategoryId(platformId).WhereElementIsElementType().ToElements();
					foreach (Element element in collector)
					{
						try
						{
							if (element is FamilySymbol)
							{
								FamilySymbol fs = (FamilySymbol)element;

								if (includeHostingBehaviour.Contains(HostUtils.GetFamilyHostingBehavior(fs)))
								{
									filtered.Add(fs.Id);
								}
							}
						}
						catch
						{
						}
					}
				}
			}
			catch (Exception)
			{
			}

			return filtered;
		}




		public static List<ElementFilter> GetCategoryFilter(ICollection<long> categorysIdInt)
		{
			List<ElementFilter> elementFilters = new List<ElementFilter>();

			foreach (long id in categorysIdInt)
			{
				// In the default unchecked context, a long outside the int range keeps only its
				// low 32 bits before the cast to BuiltInCategory.
				int i = (int)id;
				elementFilters.Add(new ElementCategoryFilter((BuiltInCategory)i));
			}

			return elementFilters;
		}

		public static List<ElementFilter> GetCategoriesFilters(ICollection<Category> categories)
		{
			List<ElementFilter> elementFilters = new List<ElementFilter>();

			foreach (Category category in categories)
			{
				// Null entries are skipped, so the filter list can be shorter than the input.
				if (category != null)
				{
					elementFilters.Add(new ElementCategoryFilter(category.Id));
				}
			}

			return elementFilters;
		}

		public static List<ElementFilter> GetCategoriesFilters(BuiltInCategory[] categoryIds)
		{
			List<ElementFilter> elementFilters = new List<ElementFilter>();

			foreach (BuiltInCategory id in categoryIds)
			{
				elementFilters.Add(new ElementCategoryFilter(id));
			}

			return elementFilters;
		}


		public static ElementFilter GetCategoriesFilter(ICollection<long> categoryIds)
		{
			return new LogicalOrFilter(GetCategoriesFilters(categoryIds));
		}

		public static List<ElementFilter> GetCategoriesFilters(ICollection<long> categoryIds)
		{
			List<ElementFilter> elementFilters = new List<ElementFilter>();

			foreach (long id in categoryIds)
			{
				int i = (int)id;
				elementFilters.Add(new ElementCategoryFilter((BuiltInCategory)i));
			}

			return elementFilters;
		}

		/// <summary>
		/// Keeps only the family symbols whose family has the given structural material type and, where the lists
		/// are given, whose family names and symbol names start with one of the given parts,
		/// e.g. "M_Rectangular - Concrete" or "M_Round - Concrete"
		/// </summary>
		public static List<FamilySymbol> FilterOutFamilySymbols(List<FamilySymbol> familySymbols, List<string> familyNamePartList, List<string> familySymbolPartList, StructuralMaterialType materialType)
		{

			List<FamilySymbol> filteredFamSymbols = new List<FamilySymbol>();


			// Any exception ends the narrowing and returns filteredFamSymbols as it stood at that
			// moment, which may be only partly narrowed.
			try
			{


				if (!familySymbols.IsNullOrEmpty())
				{
					// Symbols without a Family are dropped first, so the later x.Family lookups do
					// not fail on them.
					familySymbols = familySymbols.FindAll(x => x.Family != null);

					if (!familySymbols.IsNullOrEmpty())
					{
						// The material test is always applied, while the two name tests apply only
						// when their part lists have entries.
						filteredFamSymbols = familySymbols.FindAll(x => x.Family.StructuralMaterialType == materialType);

						if (!filteredFamSymbols.IsNullOrEmpty() && !familyNamePartList.IsNullOrEmpty())
						{
							// StartsWith is case-sensitive. For example, the part "M_Round" keeps
							// the family "M_Round - Concrete" but not "m_round - Concrete".
							filteredFamSymbols = filteredFamSymbols.FindAll(x => familyNamePartList.Any(f => x.Family.Name.StartsWith(f)));
						}
						if (!filteredFamSymbols.IsNullOrEmpty() && !familySymbolPartList.IsNullOrEmpty())
						{
							// This tests the symbol's own type name, not its family name.
							filteredFamSymbols = filteredFamSymbols.FindAll(x => familySymbolPartList.Any(f => x.Name.StartsWith(f)));
						}
					}
				}
			}
			catch
			{

			}

			return filteredFamSymbols;
		}


		public static LogicalOrFilter GetComplexBoundingBoxOutlineFilter(Outline outline)
		{
			var filter_intersects = new BoundingBoxIntersectsFilter(outline);

			var filter_isinside = new BoundingBoxIsInsideFilter(outline);

			// An element passes if its bounding box passes either the intersects test or the
			// is-inside test against the same outline.
			return new LogicalOrFilter(filter_intersects, filter_isinside);
		}
		/// <summary>The symbols of the material whose type name holds one of the given parts, whatever their family name.</summary>
		public static List<FamilySymbol> FilterOutFamilySymbols(List<FamilySymbol> familySymbols, List<string> typeNames, StructuralMaterialType structuralMaterialType) =>
			FilterOutFamilySymbols(familySymbols, new List<string>(), typeNames, structuralMaterialType);
	}




}
