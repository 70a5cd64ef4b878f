/*
 * Opens the marking configuration dialog once per window key. It turns per-category filter lists
 * into filtering view models, builds a MarkingConfigConfigManager over the form, binds the
 * manager's current configuration and shows the form modally. Data flows from the arguments into
 * the manager and the form. The manager must exist before BindCurrentConfig, which asks it for the
 * configuration to show. The dialog result is returned, or null when the window under this fixed
 * key is already open.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Repository.Configuration;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Repositories;
using LanmeNo.Repository.Repositories.Interfaces;
using System.Collections.Generic;
using LanmeNo.Utilities;
using LanmeNo.Repository.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.Common.UI;
using LanmeNo.Common;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using LanmeNo.BimCore.Models.Parameters;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigTMainWindowShower : TMainWindow2Shower<MarkingConfigTreeWindowVM>
    {
        /// <summary>
        /// Registers under its own fixed key, which differs from the key ShowForm uses.
        /// </summary>
        public MarkingConfigTMainWindowShower(Document doc, string activateConfiguration = "") : base("3C9BA0AE-3C01-463D-809C-CFEBAA947C9B")
        {

        }

        public static bool? ShowForm(string title, DocumentContainer docH, string helpURl, MarkingConfigUISettings visibilitySettings,
            string parentConfigDirectory, Dictionary<MarkingUiCategory, List<IFilterBy<Element, Parameter, object>>> filtersByCategories, 
            Dictionary<MarkingUiCategory, List<IParamInfo>> availableNamingPartsByCategories, List<IFilterBy<Element, Parameter, object>> sidingMarkingOnNailerSidingsFilter, List<IFilterBy<Element, Parameter, object>> sidingMarkingOnNailerNailersFilter)
        {
            var fitterManager = new TMainWindow2Shower<MarkingConfigTreeWindowVM>("CEC6D986-4261-4343-AC1C-1C3CD3D5552F");
            // When a window under this key is already open, nothing is built and null is returned
            // instead of opening a second dialog.
            if (!fitterManager.WasAlreadyOpened)
            {
                var availableFilters = new Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>>();
                // A category whose filter list is null or empty gets no entry, so the manager sees
                // only categories that have filters.
                foreach (var filtersByCategory in filtersByCategories)
                {
                    if (!CollectionUtils.IsNullOrEmptyIList(filtersByCategory.Value))
                    {
                        availableFilters.Add(filtersByCategory.Key, FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(filtersByCategory.Value));
                    }
                }

                // The manager gets an empty view model, rather than one built from the list, when
                // the list is null or empty; the nailer filter below works the same way.
                FilteringBy3ViewModel<Element, Parameter, object> sidingMarkingOnNailerSidingsFilterVM = new FilteringBy3ViewModel<Element, Parameter, object>();
                if (!CollectionUtils.IsNullOrEmptyIList(sidingMarkingOnNailerSidingsFilter))
                {
                    sidingMarkingOnNailerSidingsFilterVM = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(sidingMarkingOnNailerSidingsFilter);
                }

                FilteringBy3ViewModel<Element, Parameter, object> sidingMarkingOnNailerNailersFilterVM = new FilteringBy3ViewModel<Element, Parameter, object>();
                if (!CollectionUtils.IsNullOrEmptyIList(sidingMarkingOnNailerNailersFilter))
                {
                    sidingMarkingOnNailerNailersFilterVM = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(sidingMarkingOnNailerNailersFilter);
                }

                // Sets up the form's template dictionaries before the manager is constructed over
                // the same form.
                TreeConfigWindowHelper.SetTemplateDictionaries(fitterManager.Form);
                fitterManager.ConfigManager = new MarkingConfigConfigManager(fitterManager.Form, docH,
                     visibilitySettings, parentConfigDirectory, availableFilters, availableNamingPartsByCategories,
                     sidingMarkingOnNailerSidingsFilterVM, sidingMarkingOnNailerNailersFilterVM);


                fitterManager.Form.DocHolder = docH;
                fitterManager.Form.VisibilitySettings = visibilitySettings;
                // Runs after ConfigManager is assigned, because the configuration to bind comes
                // from the manager.
                fitterManager.Form.BindCurrentConfig(fitterManager.ConfigManager.GetCurentConfigVM());

                fitterManager.Form.Width = 1000;
                fitterManager.Form.Height = 750;
                fitterManager.Form.HelpUrl = helpURl;
                fitterManager.Form.Title = title;
                // Binds the window settings to the named file after the size, help URL and title
                // have been set.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(fitterManager.Form, "NamingConfigWindowSettings.xml", true, true);

                // Blocks until the dialog closes and returns its result.
                return fitterManager.Form.ShowDialog();
            }
            return null;
        }

       


    }
}
