/*
 * The configurations of openings joined to openings (window to window, door to window) of one
 * framing configuration, as the framing window edits them: the configuration named (else the
 * folder's default, else a new one of the join type) is bound to the window; a change of material
 * reads the folder again, and Save writes the configuration to its file. Written from MainWindow.
 */
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class JoinedOpeningConfigManager : ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        private readonly FrameConfigurationData _confData;
        private readonly BeamTypesCahce _globalBeams;
        private readonly IBindCondigurationToFramingWindow _bindConfiguration;
        private JoinedOpeningConfigRepository<JoinedOpeningConfig> _repository;
        private JoinedOpeningConfig _current;

        public JoinedOpeningConfigManager(FrameConfigurationData confData, MainWindow window, Document doc, string activateConfguration,
            StructuralMaterialType mt, BeamTypesCahce globalBeams, IBindCondigurationToFramingWindow bindConfiguration)
        {
            _confData = confData;
            _globalBeams = globalBeams;
            _bindConfiguration = bindConfiguration;
            _repository = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, mt, globalBeams);
            _current = Pick(activateConfguration);
            _bindConfiguration?.BindCurrentConfig(_current, mt, confData.CT);
        }

        public void RefreshControls(StructuralMaterialType mt)
        {
            _repository = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(_confData, mt, _globalBeams);
            _current = Pick(_current?.ConfigurationName);
            _bindConfiguration?.BindCurrentConfig(_current, mt, _confData.CT);
        }

        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            _current?.Persist(_confData, _current.ConfigurationName);
        }

        private JoinedOpeningConfig Pick(string name)
        {
            return (string.IsNullOrEmpty(name) ? null : _repository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item)
                   ?? _repository.GetDefaultConfig()?.Item
                   ?? new JoinedOpeningConfig { ConfigurationName = "Default", JoinType = _confData.OpeningToOpeningJoinType };
        }
    }
}
