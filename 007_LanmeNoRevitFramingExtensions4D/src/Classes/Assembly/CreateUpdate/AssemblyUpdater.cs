/*
 * Runs framing assembly updates on the active Revit document, either for assemblies gathered from
 * the current selection or for a list the caller supplies. Every public entry point ends in the
 * private UpdateAssembly. That method shows a cancellable progress window, prepares the assembly
 * error logger and resolves each assembly's configuration. It then hands each assembly to a
 * per-assembly FrameAssemblyUpdater and folds the outcomes into one Result. The selection-based
 * entry can first send assemblies that have a main part to a separate parts updater. The trigger
 * entry wraps a single-assembly run in its own transaction.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using LanmeNo.ElementUtils;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
    using LanmeNo.Revit.FramingExtensions4D.Classes.StartUp;
    using LanmeNo.ProgressBar;

    /// <summary>
    /// Class AssemblyUpdator.
    /// </summary>
    public class AssemblyUpdater
    {
        #region Private Fields

        /// <summary>
        /// The UI application
        /// </summary>
        private readonly UIApplication _uiApp;

        /// <summary>
        /// Built once in the constructor from the document active at that moment, and shared by
        /// every assembly this instance updates.
        /// </summary>
        private readonly FramingDimensioning.DataAccess.Repositories.ISmartDimensionsAvailableParameterFilters _documentParametersProvider;

        /// <summary>
        /// The tagging manager
        /// </summary>
        private readonly ISmartTags _taggingManager;

        /// <summary>
        /// When true, the selection-based update sends assemblies that have a main part to the
        /// parts updater instead of the frame updater.
        /// </summary>
        private readonly bool _forcePartsUpdate;
        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyUpdater"/> class.
        /// </summary>
        /// <param name="uiApp">The UI application.</param>
        public AssemblyUpdater(UIApplication uiApp, ISmartTags taggingManager, bool forcePartsUpdate = false)
            : this(uiApp)
        {
            // The one-argument constructor runs first, so _uiApp and the provider are already set
            // here. An instance built with only that constructor leaves _taggingManager null and
            // _forcePartsUpdate false, as UpdateAssemblyFromTrigger does.
            _taggingManager = taggingManager;
            _forcePartsUpdate = forcePartsUpdate;
        }
        public AssemblyUpdater(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _documentParametersProvider = SmartDimensionsAvailableParametersProvider.Create(_uiApp.ActiveUIDocument.Document);
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// A null or empty list returns Succeeded without showing progress, but the finally block
        /// still asks the logger for its report. A failure in one assembly does not stop the loop:
        /// if the second of three fails, the third still runs and the result is Failed.
        /// </summary>
        private Result UpdateAssembly(List<MultiHostAssemblyInstanceInfo> assemblies,
            PartialUpdateSettingsByConfiguration updateSettings)
        {
            var result = Result.Succeeded;
            try
            {
                if (assemblies != null && assemblies.Count > 0)
                {
                    //start progress bar
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpdatingAssemblySheet"), true, false);

                    //allow user to terminate process or set false to just display information
                    Progress.ShowCancelButton();

                    //update
                    int currCount = 0;
                    // Called once before the loop; the report shown in the finally block reads
                    // what this logger holds after the run.
                    AssemblyErrorLoger.Init();

                    // One configuration system serves all assemblies in the run.
                    var assemblySystem = new FrameAssemblyConfigurationSystem(_uiApp.ActiveUIDocument.Document);

                    foreach (var ass in assemblies)
                    {
                        // Entries with a null Assembly are skipped without advancing the counter.
                        // With five entries of which one is null, the status stops at 4 of 5.
                        if (ass.Assembly != null)
                        {
                            Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), ++currCount, assemblies.Count));
                            Progress.SetTitle(
                                string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), currCount, assemblies.Count) + ". " +
                                string.Format(FramingLocalizationUtils.GetString("globalMessageWallMark"), ass.Assembly.Name));

                            try
                            {

                                var assemblyConfigSystem = assemblySystem.GetAssemblyConfigFramingTools(ass.Assembly);

                                // When updateSettings is null, as in UpdateAssembly() and the
                                // trigger path, the null-conditional leaves partialUpdateSettings
                                // null.
                                var partialUpdateSettings = updateSettings?.Get(assemblyConfigSystem.ConfigurationName);
                                Framing.Update.FrameAssemblyUpdater assemblyUpdater = new Framing.Update.FrameAssemblyUpdater(ass, _uiApp, 
                                    assemblyConfigSystem, _documentParametersProvider, _taggingManager, 
                                    partialUpdateSettings);

                                if (assemblyUpdater.Update() == Result.Failed)
                                {
                                    result = Result.Failed;
                                }
                            }
                            catch
                            {
                                // An exception here marks the run as failed, and the loop moves on
                                // to the next assembly.
                                result = Result.Failed;
                            }
                        }
                        // Cancellation is checked only after an assembly finishes. It returns
                        // Cancelled even when earlier assemblies failed, and the finally block
                        // still hides the window and shows the report.
                        if (Progress.IsShown)
                        {
                            if (Progress.WasTerminatedByUser)
                                return Result.Cancelled;
                        }
                    }
                }
            }
            catch
            {
                // Reached for exceptions outside the per-assembly try, such as during progress
                // setup or creation of the configuration system.
                return Result.Failed;
            }
            finally
            {
                // The guard is needed because an empty list never shows the window.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }

                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }
            return result;
        }


        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Updates the assembly.
        /// </summary>
        /// <returns>Result.</returns>
        public Result UpdateAssembly()
        {
            List<MultiHostAssemblyInstanceInfo> assemblies = null;
            try
            {
                // Collects frame-type assemblies from the hosts in the active UI document.
                assemblies = FramingExtensions4D.Classes.Selection.FramedHostObjectSelectionManager.GetAssembliesFromHosts(_uiApp.ActiveUIDocument, FrameAssemblyType.Frame,
                    null, new GenericModelStackAssembly.GenericStackAssembly(), null);
                // The level-then-id order sets both the processing order and the numbers shown in
                // the progress status.
                assemblies = Selection.SortUtilities.SortByLevelAndId(assemblies);

                if (_forcePartsUpdate)
                {
                    // update parts
                    var partAssemblies = assemblies.Where(x => Parts.AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(x.Assembly) != null);
                    // Each part assembly is rebuilt with a single WallAndFrames entry whose host
                    // is its main part.
                    List<MultiHostAssemblyInstanceInfo> partWallsAndFrames = new List<MultiHostAssemblyInstanceInfo>();
                    foreach (var partAssembly in partAssemblies)
                    {
                        var mainPart = Parts.AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(partAssembly.Assembly);
                        if (mainPart != null)
                        {
                            partWallsAndFrames.Add(
                                new MultiHostAssemblyInstanceInfo(partAssembly.Assembly,
                                new List<Selection.WallAndFrames>()
                                {
                                    Selection.WallAndFrames.Get(
                                        new FramingHost(mainPart))
                                }));
                        }
                    }
                    // remove main part assemblies from original list
                    assemblies.RemoveAll(x => Parts.AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(x.Assembly) != null);

                    // Part assemblies are updated here, before the frame run, and they are removed
                    // from the list so they are not updated twice.
                    Parts.PartAssemblyUpdater.UpdateAssembly(_uiApp, _taggingManager, partWallsAndFrames);
                }

                // The selection is cleared before the frame update starts.
                ElementUtils.SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);

            }
            catch
            {
                // An exception while gathering, sorting or updating parts returns Failed and skips
                // the frame update entirely.
                return Result.Failed;
            }

            // Passing null settings gives every assembly a null partial configuration.
            return UpdateAssembly(assemblies, null);
        }

        /// <summary>
        /// Updates the assemblies partially.
        /// </summary>
        /// <param name="assemblies">The assemblies.</param>
        /// <param name="updateSettings">The update settings.</param>
        /// <returns>Result.</returns>
        public Result UpdateAssembliesPartially(List<MultiHostAssemblyInstanceInfo> assemblies,
            PartialUpdateSettingsByConfiguration updateSettings)
        {
            // The caller's list is used as given, with no selection lookup, sorting or parts
            // routing.
            return UpdateAssembly(assemblies, updateSettings);
        }

        /// <summary>
        /// Updates the assembly from trigger.
        /// </summary>
        /// <param name="asssembly">The asssembly.</param>
        /// <param name="uiApp">The UI application.</param>
        /// <returns>Result.</returns>
        public static Result UpdateAssemblyFromTrigger(MultiHostAssemblyInstanceInfo asssembly, UIApplication uiApp)
        {
            // The whole single-assembly run happens inside this transaction. The commit is reached
            // for every returned Result, because the private method turns exceptions into Failed.
            Transaction transaction = TransactionUtilities.Start(uiApp.ActiveUIDocument.Document, "Framing Assembly",
                        FramingStartupUtils.InitFailureHandlingOptions);

            // The one-argument constructor is used, so this run has no tagging manager and no
            // forced parts update.
            var result = new AssemblyUpdater(uiApp).UpdateAssembly(new List<MultiHostAssemblyInstanceInfo>
            {
                asssembly
            }, null);

            TransactionUtilities.Commit(transaction);

            return result;
        }

        #endregion Public Methods
    }
}
