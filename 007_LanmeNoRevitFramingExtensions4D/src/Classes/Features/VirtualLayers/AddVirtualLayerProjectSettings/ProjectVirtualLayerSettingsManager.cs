/*
 * Keeps the virtual layer options (a virtual external layer for external walls, both virtual
 * layers for internal walls) in the project (ProjectVirtualLayerSettingsRepository) instead of in
 * the tool settings, which held them before: the project's options are read where there are any,
 * else the tool settings' ones; a change in the tool settings is written to the project.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    public class ProjectVirtualLayerSettingsManager
    {
        private readonly ProjectVirtualLayerSettingsRepository _repository;

        public ProjectVirtualLayerSettingsManager(Document doc)
        {
            _repository = ProjectVirtualLayerSettingsRepository.Create(doc);
        }

        /// <summary>The project's options, or else those of the tool settings.</summary>
        public VirtualLayerSettings Get(ToolSettings toolSettings)
        {
            VirtualLayerSettings result = null;
            _repository.Get().Do(x => result = x);
            return result ?? FromToolSettings(toolSettings);
        }

        /// <summary>Writes the tool settings' options to the project.</summary>
        public void ToolSettingsChangedSyncWithProjectSettings(ToolSettings toolSettings)
        {
            _repository.Save(FromToolSettings(toolSettings));
        }

        /// <summary>Takes the tool settings' options into a project that has none yet.</summary>
        public void MigrateSettingsFromDepricatedToolSettings(ToolSettings toolSettings)
        {
            bool hasSettings = false;
            _repository.Get().Do(x => hasSettings = true);
            if (!hasSettings)
                _repository.Save(FromToolSettings(toolSettings));
        }

        private static VirtualLayerSettings FromToolSettings(ToolSettings toolSettings) => new VirtualLayerSettings
        {
            AddVirtualExternalLayerToExternalWalls = toolSettings?.AddVirtualExternalLayerToFrameHostLink ?? false,
            AddBothVirtualLayersForInternalWalls = toolSettings?.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink ?? false
        };
    }
}
