/*
 * Collects the frame assemblies behind the user's current host selection, reads partial-update
 * settings from their workshop configurations, and hands both to an AssemblyUpdater. All gathering
 * happens once, in the constructor through Init. Init records Failed when nothing is selected and
 * Cancelled when the settings cannot be collected. Update checks that recorded status before doing
 * anything and calls the updater only when it is neither. The selection is cleared right after it
 * is read, so the service must be constructed while the user's selection is still in place.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.PartialUpdate
{
    public class FrameAssemblyPartialUpdateService
    {
        #region Fields

        private readonly UIApplication _uiApp;

        private readonly AssemblyUpdater _assemblyUpdater;

        /// <summary>
        /// Filled only by the TryCollect call in Init; when collection fails it is left unusable
        /// and Update never reaches the updater.
        /// </summary>
        private PartialUpdateSettingsByConfiguration _partialUpdateSettings;

        /// <summary>
        /// Starts at the enum's default value; Init only ever sets Failed or Cancelled, so any
        /// other value lets Update proceed.
        /// </summary>
        private Result _updateStatus;

        private System.Collections.Generic.List<MultiHostAssemblyInstanceInfo> _selectedAssemblies = new();

        private readonly Autodesk.Revit.UI.Selection.ISelectionFilter _assemblySelectionFilter;

        #endregion

        public FrameAssemblyPartialUpdateService(UIApplication uiApp, AssemblyUpdater assemblyUpdater, Autodesk.Revit.UI.Selection.ISelectionFilter assemblySelectionFilter = null)
        {
            _uiApp = uiApp;
            _assemblyUpdater = assemblyUpdater;
            _assemblySelectionFilter = assemblySelectionFilter;
            Init();
        }

        /// <summary>
        /// Returns early with the stored status when it is Cancelled or Failed; otherwise stores
        /// and returns the updater's result, so a later call after a failed run also returns early
        /// without updating.
        /// </summary>
        public Result Update()
        {
            if (_updateStatus == Result.Cancelled || _updateStatus == Result.Failed)
            {
                return _updateStatus;
            }

            _updateStatus = _assemblyUpdater.UpdateAssembliesPartially(_selectedAssemblies, _partialUpdateSettings);

            return _updateStatus;
        }

        private void Init()
        {
            // Reads Frame-type assemblies from the active document's selection, narrowed by the
            // optional filter given to the constructor, which is null when none was passed.
            _selectedAssemblies = FramedHostObjectSelectionManager.GetAssembliesFromHosts(_uiApp.ActiveUIDocument
                       , FrameAssemblyType.Frame, null, new GenericStackAssembly(), _assemblySelectionFilter);

            SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);

            // An empty result marks the service Failed and skips loading any configuration.
            if (_selectedAssemblies.Count == 0)
            {
                _updateStatus = Result.Failed;
                return;
            }

            var assemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(_uiApp.ActiveUIDocument.Document);
            // Configurations that are not DefaultWorkShopmanager instances are dropped by OfType
            // before collection; a false return marks the run Cancelled.
            if (!AssemblyPartialUpdateSettingsCollector.TryCollect(_selectedAssemblies.Select(s => assemblyConfigurationSystem.GetAssemblyConfigFramingTools(s.Assembly)).OfType<DefaultWorkShopmanager>().ToList(), out _partialUpdateSettings))
            {
                _updateStatus = Result.Cancelled;
            }
        }
    }
}
