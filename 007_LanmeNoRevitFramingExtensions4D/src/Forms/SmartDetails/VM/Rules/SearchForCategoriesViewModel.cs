/*
 * Lists the categories a connection's settings can search near elements in, and keeps the model's
 * category list in step with which rows are checked. Refresh builds unchecked rows from the
 * categories allowed for the connection type and direction. It checks the rows already in the
 * model, drops unavailable categories from the model, and hooks each row so that a selection
 * change runs UpdateModel. SingleSelectedCategory instead checks exactly one row and unchecks the
 * rest. The value -1 cast to BuiltInCategory stands for no category.
 */
using System.ComponentModel;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class SearchForCategoriesViewModel : MultiSelectItemsWithColumnCaptions<BuiltInCategory>
{
	private readonly ConnTypeSettings _model;

	/// <summary>
	/// -1 means no category; the same value is the None row that GetAvailableNearElementCategories
	/// may add.
	/// </summary>
	private BuiltInCategory _singleSelectedCategory = (BuiltInCategory)(-1L);

	private readonly BuiltInCategory _bicOfConfiguration;

	public BuiltInCategory SingleSelectedCategory
	{
		get
		{
			return _singleSelectedCategory;
		}
		set
		{
			_singleSelectedCategory = value;
			OnPropertyChanged("SingleSelectedCategory");
			// There is no equality check, so every set raises the notice and reapplies the row
			// selection.
			OnSingleCategoryChanged(value);
		}
	}

	private void OnSingleCategoryChanged(BuiltInCategory cat)
	{
		try
		{
			// Other rows are unchecked first, then matching rows are checked. Each IsSelected
			// change on a hooked row runs UpdateModel, which rewrites the model's list.
			Items.Where((MultiSelectItemModel<BuiltInCategory> x) => x.IsSelected && x.Item != cat).ForEachExt(delegate(MultiSelectItemModel<BuiltInCategory> x)
			{
				x.IsSelected = false;
			});
			Items.Where((MultiSelectItemModel<BuiltInCategory> x) => x.Item == cat).ForEachExt(delegate(MultiSelectItemModel<BuiltInCategory> x)
			{
				x.IsSelected = true;
			});
		}
		catch
		{
		}
	}

	public BuiltInCategory BicOfConfiguration => _bicOfConfiguration;

	public SearchForCategoriesViewModel(ConnTypeSettings model, BuiltInCategory bicOfConfiguration)
	{
		_bicOfConfiguration = bicOfConfiguration;
		_model = model;
		base.DisplayColumnCaption = string.Empty;
		base.SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionAttachTo");
		// Takes the first model category, or -1 when the model has none, before any rows exist.
		SingleSelectedCategory = (_model.Categories.Any() ? _model.Categories.FirstOrDefault() : ((BuiltInCategory)(-1L)));
		Refresh();
	}

	public void Refresh()
	{
		// Every row starts unchecked and is sorted by its display label.
		List<MultiSelectItemModel<BuiltInCategory>> items = GetAvailableNearElementCategories().Select((BuiltInCategory bic) => new MultiSelectItemModel<BuiltInCategory>(isSelected: false, GetLabel(bic), bic)).OrderBy((MultiSelectItemModel<BuiltInCategory> x) => x.DisplayName).ToList();
		_model.Categories.ForEachExt(delegate(BuiltInCategory bic)
		{
			MultiSelectItemModel<BuiltInCategory> multiSelectItemModel = items.FirstOrDefault((MultiSelectItemModel<BuiltInCategory> x) => x.Item == bic);
			if (multiSelectItemModel != null)
			{
				multiSelectItemModel.IsSelected = true;
			}
		});
		// Model categories with no row are removed. Example: model {A, B} with rows {A, C} becomes
		// {A}.
		_model.Categories.RemoveAll((BuiltInCategory x) => items.All((MultiSelectItemModel<BuiltInCategory> i) => i.Item != x));
		items.ForEachExt(delegate(MultiSelectItemModel<BuiltInCategory> item)
		{
			// A weak handler is used; the second delegate unsubscribes it from the row.
			item.PropertyChanged += EventHandlerUtils.MakeWeakSpecial(IsSelectedChanged, delegate(PropertyChangedEventHandler h)
			{
				item.PropertyChanged -= h;
			});
		});
		base.Items = items;
		// If the single selection is no longer in the model, it falls back to the first model
		// category or to -1.
		if (_model.Categories.All((BuiltInCategory x) => x != SingleSelectedCategory))
		{
			if (_model.Categories.Any())
			{
				SingleSelectedCategory = _model.Categories.FirstOrDefault();
			}
			else
			{
				SingleSelectedCategory = (BuiltInCategory)(-1L);
			}
		}
		// When nothing is chosen and None is not allowed, the first row by label is checked so
		// that at least one category is selected.
		if (!_model.Categories.Any() && !IsNoneAllowed() && items.Any())
		{
			items.FirstOrDefault().IsSelected = true;
		}
		// Pushes the final checked rows back into the model.
		UpdateModel();
	}

	private static string GetLabel(BuiltInCategory bic)
	{
		if (bic == (BuiltInCategory)(-1L))
		{
			return Ac.Mui.Localization.GetString("cNone");
		}
		return LabelUtils.GetLabelFor(bic);
	}

	private void IsSelectedChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e?.PropertyName == "IsSelected")
		{
			UpdateModel();
		}
	}

	private void UpdateModel()
	{
		List<BuiltInCategory> list = Items.Where((MultiSelectItemModel<BuiltInCategory> x) => x.IsSelected).Select((MultiSelectItemModel<BuiltInCategory> x) => x.Item).ToList();
		// The list is replaced only when the count differs or a checked category is missing from
		// the model. A model of {A, B} with rows {B, A} checked is left as it is.
		if (list.Count != _model.Categories.Count || !list.All((BuiltInCategory c) => _model.Categories.Contains(c)))
		{
			_model.Categories = list;
			// Choosing more than one category forces this flag to true; this code never sets it
			// back to false.
			if (list.Count > 1 && !_model.UseOnlyIntersectionFamilyNotType)
			{
				_model.UseOnlyIntersectionFamilyNotType = true;
			}
		}
	}

	private IEnumerable<BuiltInCategory> GetAvailableNearElementCategories()
	{
		// Candidates come from the converter, based on the connection type, the direction and the
		// configuration's category.
		List<BuiltInCategory> list = SearchingCategoriesConverter.HackRefactor(_model.ConnectionType, _model.ConnectionDirection, _bicOfConfiguration);
		if (IsNoneAllowedInUI())
		{
			list.Add((BuiltInCategory)(-1L));
		}
		return list;
	}

	private bool IsNoneAllowedInUI()
	{
		if (IsNoneAllowed())
		{
			// This is the same rule as IsNoneAllowedInSearchingCategories. None is offered only
			// when the type is not IsConnectedByIntersectionPointBased and IsMepHanges is false.
			return !SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges();
		}
		return false;
	}

	private bool IsNoneAllowed()
	{
		return IsNoneAllowed(_model.ConnectionType);
	}

	private static bool IsNoneAllowed(ConnectionType connectionType)
	{
		return !connectionType.IsConnectedByIntersectionPointBased();
	}

	public static bool IsNoneAllowedInSearchingCategories(ConnectionType connectionType)
	{
		if (IsNoneAllowed(connectionType))
		{
			return !SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges();
		}
		return false;
	}
}
