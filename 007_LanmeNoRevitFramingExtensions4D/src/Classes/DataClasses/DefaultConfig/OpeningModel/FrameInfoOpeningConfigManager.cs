/*
 * The opening configurations (window, door, ... framing) of one framing configuration, as the
 * framing window edits them: the configuration named (else the folder's default, else a new one)
 * is bound to the window; a change of material reads the folder again for that material, and Save
 * writes the configuration to its file. Written from MainWindow.
 */
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class FrameInfoOpeningConfigManager : ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        private readonly FrameConfigurationData _confData;
        private readonly IBindCondigurationToFramingWindow _bindConfiguration;
        private readonly FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> _repository;
        private FrameInfoOpeningConfig _current;

        public FrameInfoOpeningConfigManager(FrameConfigurationData confData, FrameConfigurationInfo config,
            IBindCondigurationToFramingWindow bindConfiguration, Document doc, string activateConfguration,
            StructuralMaterialType mt, BeamTypesCahce globalBeams)
        {
            _confData = confData;
            _bindConfiguration = bindConfiguration;
            _repository = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(confData),
                config?.GetStudBlock(), mt, globalBeams, confData.OpeningType);
            _current = Pick(activateConfguration);
            _bindConfiguration?.BindCurrentConfig(_current, mt, confData.CT);
        }

        public void RefreshControls(StructuralMaterialType mt)
        {
            _repository.CurrentMaterialType = mt;
            _repository.ReLoad();
            _current = Pick(_current?.ConfigurationName);
            _bindConfiguration?.BindCurrentConfig(_current, mt, _confData.CT);
        }

        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            _current?.Persist(_confData, _current.ConfigurationName);
        }

        private FrameInfoOpeningConfig Pick(string name)
        {
            return (string.IsNullOrEmpty(name) ? null : _repository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item)
                   ?? _repository.GetDefaultConfig()?.Item
                   ?? new FrameInfoOpeningConfig { ConfigurationName = "Default", OpeningType = _confData.OpeningType };
        }
    }
}
