/*
 * Builds the view model for the smart details configuration tree window. Before building it, each
 * rule of the configuration gets a new category search view model tied to the configuration's
 * built-in category. The tab callbacks and the modify flag are then passed into the constructor.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM {
    public static class DetailsConfigurationTreeWindowVMFactory {

        public static DetailsConfigurationTreeWindowVM Create(SmartDetailsConfiguration sas, FilterSmartDetailsTreeViewModel filterTreeViewSettings, WeakAction<TreeViewTabProviderWithAddRemove> addTabAction, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, WeakFunc<bool> canAddTab, WeakFunc<bool> canRemoveTab, bool isModifyCommand) {
            // Replaces any CategoriesVm a rule already had, so this changes the configuration
            // object passed in.
            sas.Rules.ForEach(r => r.ConnTypeSettings.CategoriesVm = new SearchForCategoriesViewModel(r.ConnTypeSettings, sas.GetBuiltInCategoryOfConfiguration()));

            // The Mep window view model is returned for any configuration.
            return new MepDetailsConfigurationTreeWindowVm(sas, filterTreeViewSettings, addTabAction, removeTabAction, canAddTab, canRemoveTab, isModifyCommand);
        }

    }

}
