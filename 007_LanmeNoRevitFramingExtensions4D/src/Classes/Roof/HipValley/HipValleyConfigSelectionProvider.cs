/*
 * Lets the user pick a hip/valley configuration in a modal combobox dialog. On confirmation it
 * returns the chosen configuration paired with the mark configuration for the repository's frame
 * layer filter; on cancel it returns null.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley {
    using LanmeNo.Common.Model;
    using LanmeNo.Common.ValueProviders.Interfaces;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
    using LanmeNo.Revit.FramingExtensions4D.Forms;
    using System.Linq;

    /// <summary>
    /// Provide hip valley configs
    /// </summary>
    public class HipValleyConfigSelectionProvider : IProvider<RafterInsertionConfig> {
        private string _formCaption;
        private HipValleyConfigRepository _hipValleyConfigRepository;

        public HipValleyConfigSelectionProvider(string formCaption, HipValleyConfigRepository hipValleyConfigRepository) {
            _formCaption = formCaption;
            _hipValleyConfigRepository = hipValleyConfigRepository;
        }

        public RafterInsertionConfig Provide() {
            // Each configuration becomes a GUID/name item, and the repository's default
            // configuration is preselected by its GUID.
            var vm = new SelectItemVm() { Items = _hipValleyConfigRepository.Configurations.Select(x => new DisplayModel(x.Item.GUID, x.Item.ConfigurationName)).ToList(), SelectedId = _hipValleyConfigRepository.GetDefaultConfiggg().GUID };
            var selectValueWithCombobox = new SelectValueWithCombobox {
                Title = _formCaption,
                DataContext = vm,
                Width = 300
            };
            var dialogResult = selectValueWithCombobox.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true proceeds; null or false
            // falls through to return null.
            if (dialogResult is not null and true) {
                // If no configuration matches the selected id, Config is null, but a result is
                // still returned with its MarkConfig.
                var config = _hipValleyConfigRepository.Configurations.FirstOrDefault(x => x.Item.GUID == vm.SelectedId)?.Item;
                // The mark configuration is chosen by the repository's FrameLayerFilter, not by
                // the configuration the user picked.
                var markConfig = HipValleyMarkRepository.GetRepository().GetConfiguration(_hipValleyConfigRepository.FrameLayerFilter);
                return new RafterInsertionConfig() { Config = config, MarkConfig = markConfig };
            }

            return null;
        }
    }
}
