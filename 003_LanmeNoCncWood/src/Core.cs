/*
 * Runs one Revit add-in command, chosen by its action string, inside a single Revit transaction.
 * Start runs StartProtected only through a license check. StartProtected sets culture, language
 * and app-domain settings, opens the transaction, and switches on action to show a configuration
 * window, generate sheathing nailing lines or run a CNC export. The Result left by the chosen
 * branch decides whether the transaction is committed or rolled back, and an exception rolls it
 * back and shows a message box. Callers set uiApp, action and TransactionName before Start, while
 * the static SawType and Material shape the export settings window and the choice of exporter.
 */
#region Imports
#region Imports
using System;
using System.IO;

using LanmeNo.CncWood.BuisnessLogic.Export;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.Commands;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Properties;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.CncWood.UI.Configuration.MainExportConfiguration;

using LanmeNo.CommonControls;
using LanmeNo.CommonControls.Services;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;

using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;

using LanmeNo.ElementExtentions;

using System.Linq;
using System.Windows.Forms;

using LanmeNo.Geometry;

using LanmeNo.Licensing;

using LanmeNo.Repository.Common;

using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;

using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Wpf.Preload;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using LanmeNo.Revit.Extentions.Utilities;

using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Autodesk.Revit.DB.Structure;

using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.Exceptions;

#endregion
#endregion

namespace LanmeNo.CncWood
{
    class Core
    {
        #region Fields
        /// <summary>
        /// Outcome of the current command. StartProtected sets it to Failed first and each switch
        /// branch may overwrite it; only Succeeded leads to a commit, so a branch that never
        /// assigns it, or an unmatched action, ends in a rollback.
        /// </summary>
        public Result Result;
        /// <summary>
        /// Must be set before Start, because StartProtected and the windows it opens read
        /// ActiveUIDocument.Document from it.
        /// </summary>
        public UIApplication uiApp;
        /// <summary>
        /// Used as the name of the Revit transaction and copied into the static CommandName when
        /// StartProtected begins.
        /// </summary>
        public string TransactionName;
        /// <summary>
        /// Static, so one value is shared by every Core instance;
        /// ConstructAdvancedExportSettingsVisibility and ExportFrame read it each time they run.
        /// </summary>
        public static CncType SawType = CncType.CmsSaw;
        /// <summary>
        /// Static frame material passed into the advanced settings visibility object as
        /// FrameMaterial.
        /// </summary>
        public static StructuralMaterialType Material = StructuralMaterialType.Wood;
        /// <summary>
        /// Receives TransactionName at the start of StartProtected.
        /// </summary>
        public static string CommandName;
        /// <summary>
        /// Assigned in StartProtected before the switch runs;
        /// ConfigureExportParametersForFileStructure reads its ProjectInformation and so only works
        /// after that assignment.
        /// </summary>
        Document _doc;
        public string actionParam;
        /// <summary>
        /// Compared with the names of resource properties produced by nameof, for example
        /// "cExportBeam", not with localized text.
        /// </summary>
        public string action;
        #endregion

        #region Transaction



        /// <summary>
        /// The single transaction opened per StartProtected run; its status is checked before any
        /// commit or rollback.
        /// </summary>
        Transaction _transaction;
        #endregion

        #region Shared functions
        /// <summary>
        /// Builds the filter view models, shows the advanced configuration dialog and returns
        /// Succeeded only when the dialog reports true. Any exception is swallowed, and it then
        /// returns Cancelled like a cancelled dialog.
        /// </summary>
        public static Result ShowAdvancedExportConfigWindow(DocumentContainer docH)
        {
            Result retVal = Result.Cancelled;
            try
            {

                // The global frame host type is set before the filter collections below are
                // gathered.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.HostType;
                // Element-level filters are collected once and reused. Each view model gets its
                // own list through Select(x => x).ToList(), so the lists are separate objects
                // while the filter items in them are shared.
                var availableFilteringProperties =
                        FiltersProvider.CollectFrameElementAvailableFilters(docH, true);


                var exteriorSheatingNailersFilteringVmP =
                    FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilteringProperties.Select(x => x).ToList());
                var interiorSheatingNailersFilteringVmP =
                    FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilteringProperties.Select(x => x).ToList());

                // Part-level filters feed only the exterior and interior sheathing view models;
                // the nailer and rotated-plate view models use the element-level list.
                var availableFilteringPropertiesFC = FiltersProvider.CollectFramePartAvailableFilters(docH);
                var exteriorSheatingFilteringVmP =
                    FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilteringPropertiesFC.Select(x => x).ToList());
                var interiorSheatingFilteringVmP =
                    FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilteringPropertiesFC.Select(x => x).ToList());
                var rotatedPlatesNailingFilteringVmP =
                    FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilteringProperties.Select(x => x).ToList());
                var rotatedPlatesStudsNailingFilteringVmP =
                    FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilteringProperties.Select(x => x).ToList());


                // Bundles the six filtering view models with the material parameters and the raw
                // element filter list for the dialog.
                var advancedExportSettingsFiltersVms = new AdvancedExportSettingsFiltersVms
                {
                    SheathingNestingByMaterialParameters =
                        MaterialsProvider.CollectPartsTextAndMaterialParameters(docH),
                    AvailableStructuralFramingFilters = availableFilteringProperties,
                    ExteriorSheatingNailersFilteringVm = exteriorSheatingNailersFilteringVmP,
                    InteriorSheatingNailersFilteringVm = interiorSheatingNailersFilteringVmP,
                    ExteriorSheatingFilteringVm = exteriorSheatingFilteringVmP,
                    InteriorSheatingFilteringVm = interiorSheatingFilteringVmP,
                    RotatedPlatesStudsNailingFilteringVm = rotatedPlatesStudsNailingFilteringVmP,
                    RotatedPlatesNailingFilteringVm = rotatedPlatesNailingFilteringVmP
                };


                // The title is the component display name, ". ", and the localized caption.
                // Configurations are stored in a "CNC Configurations" subfolder of the active
                // configuration location.
                var result =
                   AdvancedConfigTMainWindowShower.ShowForm(AcCoreAddinLibraryDataPackage.CurrentPackage.Component.DisplayName + ". " + Ac.Mui.Localization.GetString("cAdvancedConfiguration"), docH,
                       cEHelp.GetHelpURL(), Path.Combine(GetActiveConfigurationsLocation(), "CNC Configurations"), advancedExportSettingsFiltersVms, ConstructAdvancedExportSettingsVisibility());

                // A null result or false both leave retVal at Cancelled.
                if (result.HasValue && result.Value)
                {
                    retVal= Result.Succeeded;
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Every visibility flag is computed from the current static SawType, so setting SawType
        /// before this call changes which tree nodes and tabs the advanced dialog offers.
        /// </summary>
        public static AdvancedExportSettingsVisibility ConstructAdvancedExportSettingsVisibility()
        {
            return new AdvancedExportSettingsVisibility
            {
                ElementIdentificationTreeNodeVisible=
                    LanmeNo.CncWood.Utils.CncTypeExtensions.ElementIdentificationTreeNodeVisibleAvailable(SawType),
                ElementIdNameConfigTabVisibleWup =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.ElementIdNameConfigTabVisibleWupAvailable(SawType),
                PanelsUserAttributesTabVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.PanelsUserAttributesTabVisibleAvailable(SawType),
                ElementsUserAttributesTabVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.ElementsUserAttributesTabVisibleAvailable(SawType),
                SheathingUserAttributesTabVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheathingUserAttributesTabVisibleAvailable(SawType),
                MainFrameTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.MainFrameTreeNodeVisibleAvailable(SawType),
                AdditionalFramesTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.AdditionalFramesTreeNodeVisibleAvailable(SawType),
                AddRotatedPlatesNailingTab =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.AddRotatedPlatesNailingTabAvailable(SawType),
                AddPadsNailingTab =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.AddPadsNailingTabAvailable(SawType),
                AddPlatesSettingsTab =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.AddPlatesElementTypeSelectionTabAvailable(SawType),
                AddBottomPlatesNailingTab =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.AddBottomPlatesNailingTabAvailable(SawType),
                AddTopPlatesNailingTab =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.AddTopPlatesNailingTabAvailable(SawType),
                MembraneNailingConfigTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.MembraneNailingConfigTreeNodeAvailable(SawType),
                InteriorSheatingNailingTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.InteriorSheatingNailingTreeNodeAvailable(SawType),
                ExteriorSheatingNailingTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.ExteriorSheatingNailingTreeNodeAvailable(SawType),
                SheathingNestingTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheathingNestingTreeNodeAvailable(SawType),
                SheetingTrimmingConfigTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingConfigTreeNodeAvailable(SawType),
                SheetingTrimmingConfigTabControlCodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingConfigTabControlCodeAvailable(SawType),
                SheetingTrimmingConfigTabCommandCodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingConfigTabCommandCodeAvailable(SawType),
                SheetingTrimmingCombineLayersVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingCombineLayersAvailable(SawType),
                SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeAvailable(SawType),
                NailersMarkingConfigTabProviderVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.NailersMarkingConfigTabProviderAvailable(SawType),
                SidingTrimmingConfigTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingTrimmingConfigTreeNodeAvailable(SawType),
                SidingTrimmingConfigTabControlCodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingTrimmingConfigTabControlCodeAvailable(SawType),
                SidingTrimmingConfigTabCommandCodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingTrimmingConfigTabCommandCodeAvailable(SawType),
                SidingTrimmingConfigTabSawPositionVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingTrimmingConfigTabSawPositionAvailable(SawType),
                SidingNailingConfigTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingNailingConfigTreeNodeAvailable(SawType),
                SheetingTrimmingConfigTabBlockedAreaVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingConfigTabBlockedAreaAvailable(SawType),
                SheetingTrimmingTreatRoundEdgeHolesAsInnerVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingTreatRoundEdgeHolesAsInnerVisibleAvailable(SawType),
                SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisibleAvailable(SawType),
                SheetingTrimmingOverlapingRoundHolesCommandTypeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingOverlapingRoundHolesCommandTypeVisibleAvailable(SawType),
                SheetingTrimmingRoundHolesCommandTypeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingRoundHolesCommandTypeVisibleAvailable(SawType),
                SheetingNominalSheathingWidthVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingNominalSheathingWidthVisibleAvailable(SawType),
                SidingNailingDeviceIndexVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingNailingDeviceIndexVisibleAvailable(SawType),
                SidingNailingNailsInBlockedAreaVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingNailingNailsInBlockedAreaVisibleAvailable(SawType),
                SidingNailingCommandTypeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SidingNailingCommandTypeVisibleAvailable(SawType),
                SheetingTrimmingRectangularHoleTrimOverrideSizeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.SheetingTrimmingRectangularHoleTrimOverrideSizeVisibleAvailable(SawType),
                CncSawType = SawType,
                FrameMaterial = Material,
                BlockedAreaTreeNodeVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.BlockedAreaTreeNodeVisible(SawType),
                BlockedAreaSheathingTabVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.BlockedAreaSheathingTabVisible(SawType),
                BlockedAreaSidingTabVisible =
                    LanmeNo.CncWood.Utils.CncTypeExtensions.BlockedAreaSidingTabVisible(SawType)
            };

        }

        /// <summary>
        /// Seeds the nailing configuration view model with the stored config and the active project
        /// document, then shows the window. There is no try/catch, so exceptions reach the caller.
        /// </summary>
        Result ShowCncNailingConfigurationWindow()
        {

            var config = new CncNailingConfigurationTreeWindowVM(CncNailingConfigurationVM.GetConfig())
            {
                ProjectDocument = uiApp.ActiveUIDocument.Document
            };

            var result =
                TMainWindow2CncNailingConfigurationShower.ShowForm(AcCoreAddinLibraryDataPackage.CurrentPackage.Component.DisplayName + ". " + Ac.Mui.Localization.GetString("cCncNailingConfiguration"), config,
                    uiApp,
                    cEHelp.GetHelpURL());

            // Only an explicit true from the window counts as success; null or false gives
            // Cancelled.
            if (result.HasValue && result.Value)
            {
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Shows the main export configuration window when the document has project information,
        /// and otherwise shows an error and returns Cancelled. Exceptions are swallowed and also
        /// give Cancelled.
        /// </summary>
        Result ConfigureExportParametersForFileStructure()
        {
            Result retVal = Result.Cancelled;

            try
            {

                // The global frame host type is set before the window collects any document data.
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.HostType;
                if (_doc.ProjectInformation != null)
                {
                    var preloader = new WpfStylesPreload();
                    var commonControlsHack = new CommonControlsHack();

                    var docH = new DocumentContainer(uiApp);
                    // The comparison == true maps both null and false from the window to
                    // Cancelled.
                    retVal = MainExportConfigurationWindowShower.ShowForm(AcCoreAddinLibraryDataPackage.CurrentPackage.Component.DisplayName + ". " + Ac.Mui.Localization.GetString("cConfigureExportParameters"),
                        docH, cEHelp.GetHelpURL()) == true ? Result.Succeeded : Result.Cancelled;
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageProjectInformationIsNotAvailable"), MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including after a swallowed exception, so no progress
                // display is left open.
                ProgressUtilities.Hide();
            }
            return retVal;
        }

        /// <summary>
        /// Shows the dialog for the configuration storage paths, starting from the personal export
        /// configuration folder. It returns no Result, so in StartProtected this action leaves
        /// Result at Failed and the transaction is rolled back.
        /// </summary>
        void ConfigureConfigurationPaths()
        {
            try
            {


                new ConfigurePathsShower().SetInitialPersonalPath(GetInitialPersonalPath()).SetHelpUrl(cEHelp.GetHelpURL()).ShowDialog();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the configuration folder in use. The controller starts from the personal path
        /// and picks the active location from it; the export configuration checks and the advanced
        /// dialog both rely on this value.
        /// </summary>
        public static string GetActiveConfigurationsLocation()
        {
            var path = GetInitialPersonalPath();

            return ConfigurePathsController.Create().SetInitialPersonalPath(path).GetActiveLocation();
        }

        private static string GetInitialPersonalPath()
        {
            // The personal path is the application data and tool folder with "Export
            // Configuration" appended.
            return Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Export Configuration");
        }

		/// <summary>
		/// Joins the installed component library folder with a library name that depends on the
		/// document's display unit system, so metric and imperial documents can resolve to
		/// different libraries.
		/// </summary>
		public static string GetLibraryLocation(Document doc)
        {
            return Path.Combine(LibraryUtilities.GetInstalledLibraryLocation(ConfigAppDomain.GetComponentLibaryPath())
                , LibraryUtilities.GetLibraryName(doc.DisplayUnitSystem));
        }
        #endregion

        #region External Event handler and UI poke
        public void Start()
        {
            // StartProtected runs only when the license check passes; otherwise nothing here runs
            // and Result keeps its previous value.
            LicencingValidation.StartIfValid(this.StartProtected, Licenses.CheckForLormenixEhxExporterLicense);
        }


        public void StartProtected()
        {
            // The static CommandName is updated from this instance, so the most recent command's
            // name is what other code sees.
            CommandName = TransactionName;


            // The culture is reset first, then the language is chosen, and the English decimal
            // number format is applied last so it is not undone by the reset.
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage();
            Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();

            // App-domain settings (language, product identifiers, help URL and display name) are
            // initialized before any window or export that reads them.
            ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Resources.ApplicationData_ProductG15,
                 Resources.ApplicationData_SubProductG15, cEHelp.GetHelpURL(), AcCoreAddinLibraryDataPackage.CurrentPackage.Component.DisplayName);

            ConfigAppDomain.SetComponentName(AcCoreAddinLibraryDataPackage.CurrentPackage.Component.DisplayName);

            // Set to Failed before the global error check, so an early return reports failure.
            Result = Result.Failed;

            // Returns before the transaction is opened and before ProgressUtilities.Hide at the
            // end, so nothing needs to be rolled back here.
            if (GlobalErrorHandler.HaveGlobalErrors())
            {
                return;
            }
            // The component library path is stored before any command runs, because
            // GetLibraryLocation reads it back through ConfigAppDomain.GetComponentLibaryPath.
            ConfigAppDomain.SetComponentLibaryPath(
                LibraryUtilities.GetInstalledLibraryLocation(
                    AcCoreAddinLibraryDataPackage.CurrentPackage.ComponentLibraryLocation));

            // Copies Revit's short curve tolerance into LineUtils before any geometry work in the
            // exporters.
            InitializeGlobalVariables(uiApp.Application);
            _doc = uiApp.ActiveUIDocument.Document;
            // One transaction covers the whole command, so everything a branch changes in the
            // document is kept or discarded together.
            _transaction = new Transaction(uiApp.ActiveUIDocument.Document);

            _transaction.Start(TransactionName);
            try
            {
                switch (action)
                {

                    // Case labels are resource property names produced by nameof, so renaming a
                    // resource property changes the action string that has to be sent.
                    case $@"{nameof(Resources.cGenerateSheathingNailingLines)}":
                        Result = GenerateSheathingNailingLinesFromNailingLineFamily(new DocumentContainer(uiApp));
                        break;
                    case $@"{nameof(Resources.cConfigureConfigurationPaths)}":
                        // The preloader is loaded only for the paths dialog; the export
                        // configuration window creates its own WPF style preloader.
                        Preloader.Load();
                        ConfigureConfigurationPaths();
                        break;
                    case $@"{nameof(Resources.cConfigureExportParameters)}":
                        Result = ConfigureExportParametersForFileStructure();
                        break;
                    case $@"{nameof(Resources.cAdvancedConfiguration)}":
                        Result = ShowAdvancedExportConfigWindow(new DocumentContainer(uiApp));

                        break;
                    case $@"{nameof(Resources.cExportBeam)}":
                        // The type argument and HostType choose what is exported, and false limits
                        // the export to the current selection rather than all frames.
                        Result = ExportFrame<Element>(HostType.StructuralFraming, false);
                        break;
                    case $@"{nameof(Resources.cExportCltPanel)}":
                        Result = ExportFrame<Element>(HostType.StructuralPanel, false);
                        break;
                    case $@"{nameof(Resources.cExportHostCltPanels)}":
                        Result = ExportFrame<WallAndFrames>(HostType.WallHostSingle, false);
                        break;
                    case $@"{nameof(Resources.cExportHostSheetingPanels)}":
                        Result = ExportFrame<WallAndFrames>(HostType.WallHostSingleFloor, false);
                        break;
                    case $@"{nameof(Resources.cExportHostPanelingPanels)}":
                        Result = ExportFrame<WallAndFrames>(HostType.WallHostSingleRoof, false);
                        break;
                    case $@"{nameof(Resources.cExportWallBeams)}":
                        Result = ExportFrame<WallAndFrames>(HostType.WallHost, false);
                        break;
                    case $@"{nameof(Resources.cExportFloorBeams)}":
                        Result = ExportFrame<WallAndFrames>(HostType.FloorHost, false);
                        break;
                    case $@"{nameof(Resources.cExportRoofBeams)}":
                        Result = ExportFrame<WallAndFrames>(HostType.RoofHost, false);
                        break;
                    case $@"{nameof(Resources.cExportScheduleBeams)}":
                        // Schedule exports use Revit View as the element type.
                        Result = ExportFrame<Autodesk.Revit.DB.View>(HostType.Schedule, false);
                        break;
                    case $@"{nameof(Resources.cExportSchedulePanels)}":
                        Result = ExportFrame<Autodesk.Revit.DB.View>(HostType.SchedulePanel, false);
                        break;
                    case $@"{nameof(Resources.cExportScheduleWallFrames)}":
                        Result = ExportFrame<WallAndFrames>(HostType.ScheduleSingleWall, false);
                        break;
                    case $@"{nameof(Resources.cExportScheduleFloorFrames)}":
                        Result = ExportFrame<WallAndFrames>(HostType.ScheduleSingleFloor, false);
                        break;
                    case $@"{nameof(Resources.cExportScheduleRoofFrames)}":
                        Result = ExportFrame<WallAndFrames>(HostType.ScheduleSingleRoof, false);
                        break;
                    case $@"{nameof(Resources.cExportTrussBeams)}":
                        // Trusses use the Truss type with the Truss host type.
                        Result = ExportFrame<Truss>(HostType.Truss, false);
                        break;

                    case $@"{nameof(Resources.cExportAllWalls)}":
                        // The "All" variants reuse the same host types as the single exports, with
                        // allFrames set to true.
                        Result = ExportFrame<WallAndFrames>(HostType.WallHost, true);
                        break;
                    case $@"{nameof(Resources.cExportAllFloors)}":
                        Result = ExportFrame<WallAndFrames>(HostType.FloorHost, true);
                        break;
                    case $@"{nameof(Resources.cExportAllRoofs)}":
                        Result = ExportFrame<WallAndFrames>(HostType.RoofHost, true);
                        break;
                    case $@"{nameof(Resources.cExportAllTrusses)}":
                        Result = ExportFrame<Truss>(HostType.Truss, true);
                        break;
                }


                // Commit or rollback is attempted only while the transaction is still Started, so
                // a transaction that is no longer started is not ended a second time.
                if (_transaction.GetStatus() == TransactionStatus.Started)
                {
                    if (Result == Result.Succeeded)
                    {
                        _transaction.Commit();
                    }
                    else
                    {
                        _transaction.RollBack();
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception the transaction is rolled back if still open, and the full
                // exception text is shown with the component name as the caption.
                if (_transaction.GetStatus() == TransactionStatus.Started)
                {
                    _transaction.RollBack();
                }
                MessageBox.Show(e.ToString(), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after both normal completion and a caught exception, but not after the early
            // return on global errors.
            ProgressUtilities.Hide();
        }

        /// <summary>
        /// Copies application-level settings into static helpers; at present only the short curve
        /// tolerance.
        /// </summary>
        private void InitializeGlobalVariables(Autodesk.Revit.ApplicationServices.Application app)
        {
            LineUtils.ShortCurveTolerance = app.ShortCurveTolerance;
        }

        #endregion



        #region Export
        //Run export to CNC Wood
        Result ExportFrame<T>(HostType hostType, bool allFrames)
        {
            // Marks the global state as an export run before the configurations are checked.
            GLOBAL_STATE.WPT = WallPlusType.Export;

            // Stays Cancelled when the configuration check fails, so nothing is exported and the
            // transaction is rolled back.
            var result = Result.Cancelled;
            var docH = new DocumentContainer(uiApp);


            if (CheckConfigsForProjectInformation(docH))
            {

                // Progress messages and the global frame host type are prepared for this host type
                // before an exporter is built.
                ProgressMessagesService.FillProgressStatusMessages(hostType);

                GLOBAL_STATE.InitFrameHostType(hostType);

                // The current value of the disabled-type-creation error flag is saved and forced
                // to true for the export, then put back afterwards. The restore runs only when the
                // exporter returns normally.
                var errorMessageShownDisabledTypeCreation =
                    FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation;
                FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = true;
                // Conditions to export with or without flagging
                if ((SawType == CncType.AnglesLabeling || SawType == CncType.AnglesStorage)
                    && (hostType == HostType.StructuralPanel || hostType == HostType.WallHostSingle || hostType == HostType.WallHostSingleFloor || hostType == HostType.WallHostSingleRoof))
                {
                    // Angle labeling or storage saws with a structural panel or a single wall,
                    // floor or roof host use the per-part exporter. For example, AnglesLabeling
                    // with WallHostSingle lands here, while CmsSaw with WallHostSingle falls to
                    // the next branch.
                    result = new FramePartsCncExporterByConfigInParts<T>(docH, hostType, allFrames, null).Export();
                }
                else if (hostType == HostType.WallHost || hostType == HostType.FloorHost || hostType == HostType.RoofHost || hostType == HostType.WallHostSingle || hostType == HostType.WallHostSingleFloor || hostType == HostType.WallHostSingleRoof || hostType == HostType.ScheduleSingleWall || hostType == HostType.ScheduleSingleFloor || hostType == HostType.ScheduleSingleRoof)
                {
                    // Host-based and single-schedule frames use the host exporter. Its last
                    // argument is true only when SawType is Angles.
                    result = new FrameCncExporterByConfigInHost(docH, hostType, allFrames, null, SawType == CncType.Angles).Export();
                }
                else
                {
                    // All remaining host types (structural framing, schedules, schedule panels,
                    // trusses, and structural panels on saws not handled above) use the generic
                    // exporter's ExportData.
                    result = new FrameCncExporter<T>(docH, hostType, allFrames).ExportData();
                }
                FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = errorMessageShownDisabledTypeCreation;
            }
            return result;
        }
        #endregion
        #region Check Configs

        /// <summary>
        /// merges configs and ensures that there ia a minimum of project information
        /// </summary>
        /// <param name="docH"></param>
        bool CheckConfigsForProjectInformation(DocumentContainer docH)
        {
            // Any exception in loading or checking configurations is swallowed and reported as
            // false, which cancels the export.
            try
            {

                // The repository reads from the same active configuration location that the
                // advanced dialog writes to.
                ExportConfigRepository configRepository =
                   new ExportConfigRepository(GetActiveConfigurationsLocation());

                var configs = configRepository.GetConfigBaseInfo(false);

                // When the repository reports zero configurations, a predefined "Default
                // Configuration" is persisted and added. If Configurations is null, the comparison
                // is false and no default is created.
                if (configRepository.Configurations?.Count() == 0)
                {
                    var defaultConfig = new ExportConfiguration { IsPredefinedConfig = true, ConfigurationName = "Default Configuration" };
                    defaultConfig.Persist("Default Configuration");
                    configs.Add(defaultConfig);
                }

                // Each configuration gets the document container and default project info where
                // empty. The first configuration that still lacks project information or required
                // parameters makes the whole check return false.
                foreach (var config in configs)
                {
                    config.DocH = docH;
                    ExportConfiguration.AssignDefaultProjectInfoForConfigIfEmpty(config);
                    if (!config.CheckIfProjectInformationAvailableAndParametersAreSetAndExist())
                    {
                        return false;
                    }
                }


                // Also reached when there are no configurations to check, for example when
                // Configurations is null and the base info list is empty.
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
        #endregion

        #region RCS Export
        Result ExportBeamRCS()
        {

            return Result.Succeeded;
        }
        #endregion

        #region Sheathing Exporter
        /// <summary>
        /// A false result from the generator becomes Cancelled, so the transaction is rolled back;
        /// true becomes Succeeded and the generated lines are committed.
        /// </summary>
        Result GenerateSheathingNailingLinesFromNailingLineFamily(DocumentContainer docH)
        {
            if (!SheathingNailingLinesFromFamilyGenerator.Create(docH).Generate())
            {
                return Result.Cancelled;
            }
            return Result.Succeeded;
        }
        #endregion



    }
}
