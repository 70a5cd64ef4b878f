/*
 * Wraps the cached filter for an editing UI as a single rule parameter that holds a two-column
 * multi-select list, then copies the user's choices back into the model and saves them. Get builds
 * the list from the filter entries that the global settings do not disable for the tool. Update
 * must run after editing. It matches list items back to model entries by configuration type, puts
 * the model in the global cache under the key the provider reads, and persists it.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Model;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
	public class FrameConfigurationsFilterVm : SimpleModelWrapper<FrameConfigurationsFilter>, IRuleParameterExtendedProvider
	{
		public string TAG { get; set; } = "CustomDisplayName";
		public string DisplayName { get; set; } = Ac.Mui.Localization.GetString("labelConfigurationVisibility");
		public bool IsVisible { get; set; } = true;

		private FrameConfigurationsFilterVm(FrameConfigurationsFilter model) : base(model)
		{
		}

		public static FrameConfigurationsFilterVm Get()
		{
			var filter = FrameConfigurationsFilterProvider.GetCached();
			var notVisibleToTool = GLOBAL_SETTINGS.GetDisabledFrameTypesForTool();
			var vm = new FrameConfigurationsFilterVm(filter);
			vm.RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
			{
				new RuleParameterExtended
				{
					ToolTipDescription = "MultiSelectItemsTemplateSimple",
					ValueObject = new MultiSelectItemsWithColumnCaptions<ConfigurationType>()
					{
						Items = vm.Model.Filter
							.Where(x => notVisibleToTool.All(y => x.Item != y))
							.Select(f => new MultiSelectItemModel<ConfigurationType>(f.IsSelected, f.Item.GetDescription(), f.Item))
							.ToList(),
						DisplayColumnCaption = FramingLocalizationUtils.GetString("labelConfigurationType", ""),
						SelectColumnCaption =
							FramingLocalizationUtils.GetString("labelVisible", "")
					}
				}
			};
			return vm;
		}

		public void Update()
		{
			try
			{
				// A failure while reading the list back, such as a missing first rule parameter or
				// a value object of another type, is swallowed. The cache and the file are still
				// written with the model as it stands.
				foreach (var multiSelectItemModel in (RuleParameters.FirstOrDefault()
					         .ValueObject as MultiSelectItemsWithColumnCaptions<ConfigurationType>)
					.Items)
				{
					Model.Filter.Where(st => st.Item == multiSelectItemModel.Item)
						.ForEachExt(x => x.IsSelected = multiSelectItemModel.IsSelected);
				}
			}
			catch
			{
				//
			}

			if (Model != null)
			{
				GlobalCache.CacheManager.Set("FrameConfigurationsFilter", Model);
			}

			FrameConfigurationsFilterProvider.Persist(Model);
		}


		public string GroupName { get; set; }
		public StudType StudsType { get; set; }

		public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }
	}
}
