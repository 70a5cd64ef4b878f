/*
 * Combo-box view model for choosing a SearchingRuleClass, whose value is read from and written
 * straight into the shared ConnTypeSettings. When IsMepHanges is true for the tool type, changing
 * the class or the connection direction derives a connection type from them and writes it to
 * ConnectionTypeUi with a change notice. An unset class is first rebuilt from ConnectionTypeUi.
 * Static helpers reorder and relabel connection-direction entries and tell which directions are
 * allowed.
 */
using System.Collections.ObjectModel;
using LanmeNo.CommonControls.UI.DisplayModel;
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Wpf.Extensions.Enums;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class SearchingRuleClassComboBoxVm : ComboBoxVm<SearchingRuleClass>
{
	/// <summary>
	/// Sort keys for directions. Missing directions get 99 in ModifyTranslations, so they go last,
	/// and OrderBy keeps their relative order.
	/// </summary>
	private static readonly Dictionary<ConnectionDirection, int> _order = new Dictionary<ConnectionDirection, int>
	{
		{
			ConnectionDirection.Top,
			1
		},
		{
			ConnectionDirection.Bottom,
			2
		},
		{
			ConnectionDirection.TopAndBottom,
			3
		},
		{
			ConnectionDirection.Left,
			4
		},
		{
			ConnectionDirection.Right,
			5
		},
		{
			ConnectionDirection.LeftAndRight,
			6
		}
	};

	private readonly ConnTypeSettings _model;

	public override SearchingRuleClass CurrentItem
	{
		get
		{
			return _model.SearchingRuleClass;
		}
		set
		{
			// Writes the model's field by reference, then re-derives the connection type even if
			// the value did not change.
			base.SetProperty(ref _model.SearchingRuleClass, value, "CurrentItem");
			OnSearchingRuleClassChanged();
		}
	}

	public void OnConnectionDirectionChanged()
	{
		OnSearchingRuleClassChanged();
	}

	private void OnSearchingRuleClassChanged()
	{
		if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
		{
			ConnectionType desiredConnectionType = GetDesiredConnectionType();
			// The model is written and notified only on a real difference.
			if (_model.ConnectionTypeUi != desiredConnectionType)
			{
				_model.ConnectionTypeUi = desiredConnectionType;
				_model.OnPropertyChanged("ConnectionTypeUi");
			}
		}
	}

	private ConnectionType GetDesiredConnectionType()
	{
		// The enum's zero value counts as unset and is replaced from ConnectionTypeUi before
		// choosing.
		if (CurrentItem == default(SearchingRuleClass))
		{
			MigrateWhenInvalid();
		}
		if (CurrentItem == SearchingRuleClass.VirtualIntersection)
		{
			// Example: VirtualIntersection with a full left/right direction gives Horizontal; any
			// other direction gives Vertical. Surface maps to the NoIntersection pair the same
			// way.
			if (_model.ConnectionDirection.IsLeftRightFull())
			{
				return ConnectionType.Horizontal;
			}
			return ConnectionType.Vertical;
		}
		if (CurrentItem == SearchingRuleClass.Surface)
		{
			if (_model.ConnectionDirection.IsLeftRightFull())
			{
				return ConnectionType.HorizontalNoIntersection;
			}
			return ConnectionType.VerticalNoIntersection;
		}
		return ConnectionType.none;
	}

	public void MigrateWhenInvalid()
	{
		_model.SearchingRuleClass = GetInitialValue();
	}

	private SearchingRuleClass GetInitialValue()
	{
		// Virtual intersection is tested before non-intersection; anything else maps to None.
		if (_model.ConnectionTypeUi.IsVirtualIntersectionType())
		{
			return SearchingRuleClass.VirtualIntersection;
		}
		if (_model.ConnectionTypeUi.IsNonIntersectionConnectionType())
		{
			return SearchingRuleClass.Surface;
		}
		return SearchingRuleClass.None;
	}

	public static void ModifyTranslations(ref List<EnumerationMember> items)
	{
		try
		{
			// The result is assigned only after the whole sort succeeds. If a Value cannot be
			// cast, the catch leaves the list unchanged.
			items = items.OrderBy(delegate(EnumerationMember x)
			{
				int value = 99;
				if (_order.TryGetValue((ConnectionDirection)x.Value, out var value2))
				{
					value = value2;
				}
				return value;
			}).ToList();
			foreach (EnumerationMember item in items)
			{
				// Only Top, Bottom and TopAndBottom are relabeled; the other entries keep their
				// existing descriptions.
				switch ((ConnectionDirection)item.Value)
				{
				case ConnectionDirection.Top:
					item.Description = Ac.Mui.Localization.GetString("labelUp");
					break;
				case ConnectionDirection.TopAndBottom:
					item.Description = Ac.Mui.Localization.GetString("labelUpAndDown");
					break;
				case ConnectionDirection.Bottom:
					item.Description = Ac.Mui.Localization.GetString("labelDown");
					break;
				}
			}
		}
		catch
		{
		}
	}

	public static bool IsConnectionDirectionAllowed(ConnectionDirection direction)
	{
		// True for full left/right or full top/bottom directions, false otherwise.
		if (!direction.IsLeftRightFull())
		{
			return direction.IsTopBottomFull();
		}
		return true;
	}

	public SearchingRuleClassComboBoxVm(ConnTypeSettings model)
	{
		_model = model;
		Init();
	}

	/// <summary>
	/// Leaves _model null, so CurrentItem and the migration methods need the other constructor.
	/// </summary>
	public SearchingRuleClassComboBoxVm()
	{
		Init();
	}

	private void Init()
	{
		base.AvailableItems = new ObservableCollection<DisplayModel<SearchingRuleClass>>
		{
			new DisplayModel<SearchingRuleClass>(SearchingRuleClass.None.ToString(), Ac.Mui.Localization.GetString("cNone"), SearchingRuleClass.None),
			new DisplayModel<SearchingRuleClass>(SearchingRuleClass.VirtualIntersection.ToString(), Ac.Mui.Localization.GetString("labelVirtualIntersections"), SearchingRuleClass.VirtualIntersection),
			new DisplayModel<SearchingRuleClass>(SearchingRuleClass.Surface.ToString(), Ac.Mui.Localization.GetString("labelSurfaces"), SearchingRuleClass.Surface)
		};
	}
}
