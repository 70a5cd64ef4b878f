/*
 * Supplies the list of family types offered for a selected category in the smart details form, as
 * a WPF multi-value converter that can be used directly as a markup extension. Convert parses the
 * first bound value into a SelectCategory, then builds either the smart-details list or the
 * point-based list, chosen by the global tool type. Both lists start with a localized none entry
 * and add types from the current document's cache, filtered by family placement type.
 * GetDetailPlacementType separately maps a type to line-based, point-based or undefined.
 */
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;


public class StaticSmartDetailsCacheConverter : MarkupExtension, IMultiValueConverter
{
	public object? Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		try
		{
			// Only values[0] is read, and Enum.TryParse also accepts numeric text. A null or
			// missing first value throws, and the catch below turns that into a null result.
			if (Enum.TryParse(values[0].ToString(), out SelectCategory selectedCategory))
			{
				if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
				{
					return GetValidTypes(selectedCategory);
				}
				else
				{
					return GetPointBasedTypes(selectedCategory);
				}
			}
		}
		catch
		{
		}

		return null;
	}

	private List<ElementAndIdAndName> GetValidTypes(SelectCategory selectedCategory)
	{
		var rtn = SmartDetailsCacheController.GetNonFilteredElementsByCategory(DetailSettings.doc
			, selectedCategory.ToBuiltinCategories()
			, onlyFromCurrentDocument: true);

		// The none entry has no element and uses InvalidElementId; it always comes first, so the
		// list is never empty even when no type matches.
		var noneHost = new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone")) };

		// Only family symbols whose family is work-plane-based or curve-based remain; the extended
		// property pattern also rejects symbols whose Family is null.
		noneHost.AddRange(rtn.Where((fs) => fs.Elem is FamilySymbol { Family.FamilyPlacementType: FamilyPlacementType.WorkPlaneBased } or FamilySymbol { Family.FamilyPlacementType: FamilyPlacementType.CurveBased }));

		return noneHost;
	}

	private List<ElementAndIdAndName> GetPointBasedTypes(SelectCategory selectedCategory)
	{ 
		var rtn = SmartDetailsCacheController.GetNonFilteredElementsByCategory(DetailSettings.doc
			, selectedCategory.ToBuiltinCategories()
			, onlyFromCurrentDocument: true);
		// The default filter keeps only work-plane-based family symbols; the two checks below may
		// replace it.
		Func<ElementAndIdAndName, bool> filter = (fs) => fs.Elem is FamilySymbol { Family.FamilyPlacementType : FamilyPlacementType.WorkPlaneBased};

		if(selectedCategory == SelectCategory.FabricationDuctwork)
		{
			filter = (fs) => true;
		}
		// This check runs after the ductwork check, so a category that is both would get the
		// fitting filter. Fittings need a one-level-based family and a part type accepted by
		// IsValidFittingPartType; the cast is non-null there because the && short-circuits.
		if (selectedCategory.IsFitting())
		{
			filter = (fs) => fs.Elem is FamilySymbol { Family.FamilyPlacementType: FamilyPlacementType.OneLevelBased } 
				&& SmartDetailSupportedCategories.IsValidFittingPartType(PartTypeUtils.GetPartType(fs.Elem as FamilySymbol));
		}

		var noneHost = new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone")) };

		noneHost.AddRange(rtn.Where(filter));

		return noneHost;
	}


	public static DetailPlacementType GetDetailPlacementType(ElementType fs)
	{
		// A null argument, a type that is not a FamilySymbol, or a missing Family all give null
		// here and fall through to Undefined, as do other placement types such as OneLevelBased.
		switch ((fs as FamilySymbol)?.Family?.FamilyPlacementType)
		{
			case FamilyPlacementType.CurveBased:
				return DetailPlacementType.LineBased;
			case FamilyPlacementType.WorkPlaneBased:
				return DetailPlacementType.PointBased;
		}

		return DetailPlacementType.Undefined;
	}


    public object? [] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // Conversion back is not supported, so the binding gets null for every target.
        return null;
    }

	public override object? ProvideValue(IServiceProvider serviceProvider)
	{
		// Returning this instance lets XAML use the converter inline without declaring it as a
		// resource.
		return this;
	}
}
