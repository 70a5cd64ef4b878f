/*
 * The tree the export configuration window shows for one export configuration: a single node
 * holding its tabs (common settings, export settings, CNC command naming, advanced setup). The
 * file and folder naming tabs are added only when a file naming parts filler is given (the saw
 * types that name their files by parameters); their naming rules are then filled from the
 * document's parameters and their selection view models made before they are shown.
 */
using LanmeNo.CncUtils.BuisnessLogic.Providers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Models
{
    public class MainExportConfigTreeWindowVM : TreeWindowVM
    {
        private readonly FileNamingPartsFiller _fileNamingPartsFiller;

        public ExportConfiguration ExportConfig { get; }

        public MainExportConfigTreeWindowVM(ExportConfiguration exportConfig, FileNamingPartsFiller fileNamingPartsFiller) : base(exportConfig)
        {
            ExportConfig = exportConfig;
            _fileNamingPartsFiller = fileNamingPartsFiller;
            InitTabs();
        }

        private void InitTabs()
        {
            var commonSettingsTab = new CommonSettingsTab { Data = ExportConfig };
            var exportSettingsTab = new ExportSettingsTab { Data = ExportConfig };
            var cutsNamingTab = new CutsNamingTab { Data = ExportConfig };
            var advancedSetupTab = new AdvancedSetupConfigurationTab { Data = ExportConfig };
            commonSettingsTab.RefreshTabImages(ExportConfig);
            exportSettingsTab.RefreshTabImages(ExportConfig);
            cutsNamingTab.RefreshTabImages(ExportConfig);
            advancedSetupTab.RefreshTabImages(ExportConfig);

            var tabs = new ObservableCollectionEx<ITreeViewTabProvider> { commonSettingsTab, exportSettingsTab, cutsNamingTab };

            if (_fileNamingPartsFiller != null)
            {
                var namingConfig = ExportConfig.FileNamingConfigByParams;
                namingConfig.FileNamingByParams = _fileNamingPartsFiller.FillFileNamingParts(namingConfig.FileNamingByParams);
                namingConfig.FolderNamingByParams = _fileNamingPartsFiller.FillFileNamingParts(namingConfig.FolderNamingByParams);
                namingConfig.FileNamingByParamsVM = NamingRuleByParameter.InitNamigRulesViewModel(namingConfig.FileNamingByParams, _fileNamingPartsFiller.FileNamingParams);
                namingConfig.FolderNamingByParamsVM = NamingRuleByParameter.InitNamigRulesViewModel(namingConfig.FolderNamingByParams, _fileNamingPartsFiller.FileNamingParams);

                var fileNamingTab = new FileNamingTab("FileNamingTab", "globalCaptionFileNaming", "File Naming") { Data = namingConfig };
                var folderNamingTab = new FileNamingTab("FolderNamingTab", "globalCaptionFolderNaming", "Folder Naming") { Data = namingConfig };
                fileNamingTab.RefreshTabImages(ExportConfig);
                folderNamingTab.RefreshTabImages(ExportConfig);
                tabs.Add(fileNamingTab);
                tabs.Add(folderNamingTab);
            }

            tabs.Add(advancedSetupTab);

            TreeNodes.Add(new TreeViewNodeProvider(ExportConfig.ConfigurationName, tabs, "ExportConfiguration") { Data = ExportConfig });
        }
    }
}
