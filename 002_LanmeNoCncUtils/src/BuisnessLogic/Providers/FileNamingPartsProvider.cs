/*
 * Collects the parameters that can be offered as parts of a CNC file name. Parameter infos are
 * gathered from wall categories, and from project information when requested, through a provider
 * that applies the wall element filter from ConstructWallFilter. The list keeps only text
 * parameters, two specific built-in parameters and element-id parameters whose value resolves to a
 * Material. It is then sorted by source and name, and a "None" entry can be put at its head.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.BimCore.Services.ElementIdProviders;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.Common.Filtering;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Comparers;
using Ac.Mui;

#endregion

namespace LanmeNo.CncUtils.BuisnessLogic.Providers
{
	/// <summary>
	/// Предоставляет список текстовых параметров для формирования имени файла.
	/// </summary>
	public static class FileNamingPartsProvider
	{
		public static List<IParamInfo> CollectFileNamingTextParameters(DocumentContainer docH, bool includeProjectInformation, bool addNoneParameter)
		{
			var categories = new List<BuiltInCategory> { BuiltInCategory.OST_Walls };
			if (includeProjectInformation)
				categories.Add(BuiltInCategory.OST_ProjectInformation);

			// The element filter provider and the composite filter from ConstructWallFilter decide
			// which elements the parameter infos are read from.
			var ef = new CategoryNotTypeElementsFilterProvider(false);
			var paramInfos = new ParamInfosByCategoriesProvider(docH, ef, ConstructWallFilter()).Provide(categories);
			// Sorting is by source first, then by name using the alphanumeric comparer within each
			// source.
			List<IParamInfo> pInfos = paramInfos?.Where(x =>
						x.Type == SpecTypeId.String.Text ||
						(x.BiP == (BuiltInParameter)(-1002100) ||
						x.BiP == (BuiltInParameter)(-1140362)) ||
						(x.ParamStorageType == StorageType.ElementId && IsElementMaterial(x)))
				.OrderBy(x => x.Source) // инфо из проекта потом
				.ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();

			// The "None" entry is inserted after sorting, so it always stays at index 0.
			if (addNoneParameter)
				pInfos.Insert(0, CreateNoneParamInfo());

			return pInfos;
		}

		public static ParamInfo CreateNoneParamInfo() =>
			new(
				"991A5130-B7CD-4786-A564-9889F85808DD", 
				Localization.GetString("labelNone", "None"), 
				ParameterSource.Instance);

		/// <summary>
		/// Any exception while resolving the value is swallowed and returns false, so such
		/// parameters are dropped from the list.
		/// </summary>
		public static bool IsElementMaterial(IParamInfo paramInfo)
		{
			bool isMaterial = false;
			try
			{
				var y = paramInfo[paramInfo.P.Element, true, true, false];
				if (y is Material)
					isMaterial = true;
			}
			catch (Exception)
			{
			}

			return isMaterial;
		}
		
		/// <summary>
		/// Builds an AND composite holding a distinct-element filter, wrapped in a multi-composite
		/// filter.
		/// </summary>
		public static IFilter<Element> ConstructWallFilter()
		{
			ICompositionFilter<Element> ef2 = new CompositeElementAndFilter<Element>();
			var distinctElementFilter2 = new DistinctElementFilter();
			ef2.Filters.Add(distinctElementFilter2);
			var mef = new MultiCompositeElementFilter();
			((IMultiCompositionFilter<Element>)mef).Filters.Add(ef2);
			
			return mef;
		}
	}
}
