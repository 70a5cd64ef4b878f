/*
 * A named paneling (part split) configuration: how the layers of a frame are cut into panels. It is kept as one XML file in the repository's folder; Persist writes it there
 * under its name. In the modify window, Visibility is built from the layer being modified, and
 * HideUnusedTabs tells the window to show only the tabs that layer uses.
 */
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public partial class PartConfigurationVM : BindableBase, IXmlConfiguration, IXmlConfigurationWithPersistance<PartConfigurationVM>
    {
        private string _configurationName;
        private bool _hideUnusedTabs;

        public string ConfigurationName
        {
            get => _configurationName;
            set => SetProperty(ref _configurationName, value);
        }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public bool HideUnusedTabs
        {
            get => _hideUnusedTabs;
            set => SetProperty(ref _hideUnusedTabs, value);
        }

        /// <summary>
        /// How the panels are split around windows, doors and other openings.
        /// </summary>
        public PanelingAdditionalOpeningOffset OpeningsSettings { get; set; } = new PanelingAdditionalOpeningOffset();

        /// <summary>How the panels are laid out and split.</summary>
        public SheathingLayout SheatingLayoutSettings { get; set; } = new SheathingLayout();

        public SheathingMarks SheatingMarkSettings { get; set; } = new SheathingMarks();

        public SheathingDimensions SheetingDimensions { get; set; } = new SheathingDimensions();

        public SheathingSplitSettings SplitSettings { get; set; } = new SheathingSplitSettings();
        /// <summary>What the panels do at L, V, T and free wall ends.</summary>
        public PanelingCornerConnectionSettings LConnectionSettings { get; set; } = new PanelingCornerConnectionSettings();

        public PanelingCornerConnectionSettings VConnectionSettings { get; set; } = new PanelingCornerConnectionSettings();

        public SheathingLayersConnectionSettings TConnectionSettings { get; set; } = new SheathingLayersConnectionSettings();

        public PanelingFreeEndConnectionSettings FreeEndConnectionSettings { get; set; } = new PanelingFreeEndConnectionSettings();

        public bool Persist(string name = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }

            try
            {
                var repository = PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(repository.GetPath(), ConfigurationName + ".xml"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A configuration saved before the opening offsets were kept by kind of opening reads without
        /// them: each missing kind gets empty settings.
        /// </summary>
        public void MigrateObsoleteOpeningOffsetsSettings()
        {
            OpeningsSettings ??= new PanelingAdditionalOpeningOffset();
            OpeningsSettings.Window ??= new SheathingOpeningLayerSettings();
            OpeningsSettings.Door ??= new SheathingOpeningLayerSettings();
            OpeningsSettings.Opening ??= new SheathingOpeningLayerSettings();
        }
    }
}
