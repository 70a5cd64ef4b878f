/*
 * Opens the dimensioning configuration window through a view model supplied by the static
 * GetDimensioningViewModel factory. It preselects a configuration by name and reports which one is
 * selected when the window closes. SetMeasureRuleTranslationProvider installs the translation
 * provider used by the dimensioning UI.
 */
using LanmeNo.Common.UI;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using LanmeNo.Revit.FramingExtensions4D.Translation;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Utilities.AppDomainUtils;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
	public class FramingAssemblyDimensionConfigurationsShower
	{
		public static void SetMeasureRuleTranslationProvider()
		{
			FramingDimensioningTranslationProvider.TranslationProvider = new FramingExtensions4DResxTranslationProvider();
		}
	
		public static Func<LanmeNo.Common.ValueProviders.Interfaces.IProvider<MainTreeViewModel>> GetDimensioningViewModel; 

		public bool? ShowDimensioningConfigWindow(bool modeless, object activateConfiguration)
		{
			return ShowDimensioningConfigWindow(modeless, activateConfiguration, out _);
		}

		/// <returns>Returns true if successfully closed (clicked return checkmark) and false if window is cancelled with Cross.</returns>
		public bool? ShowDimensioningConfigWindow(bool modeless, object activateConfiguration, out string lastSelectedConfigurationName)
		{
			// Callers get "-1" when no named configuration ends up selected. When the factory is
			// unset, no window is shown and false is returned.
			lastSelectedConfigurationName = "-1";
			if (GetDimensioningViewModel != null)
			{
				var configSelect = "";
				// The object's ToString is used as the configuration name, and null gives an empty
				// name.
				if (activateConfiguration != null) configSelect = activateConfiguration.ToString();
		
				var viewModel = GetDimensioningViewModel().Provide();
				viewModel.ConfigurationSelectionViewModel.ChangeInitialConfigProvider(new MeasureConfigCollectionProviderByName(configSelect));

				if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
				{
					// Window size and placement persist to this file only in the app domains this
					// check accepts.
					ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(viewModel.View, "DimensioningConfig.xml");
				}

				var result = viewModel.ShowView();
		
				if (viewModel is { ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Name: not null })
				{
					lastSelectedConfigurationName = viewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Name;
				}

				return result;
			}

			return false;
		}
	}
}
