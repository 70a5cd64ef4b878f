/*
 * Reacts to configuration changes reported by the main window by checking whether a framing,
 * opening or details configuration is invalid, gathering the shared missing-type log entries whose
 * FramingUid equals that configuration's GUID, and showing them in a missing-types report. Before
 * the report is shown, each entry gets a LocationOnForm naming the tree tab and rule-parameter
 * provider whose properties hold its type info. The report's buttons pass the most recently
 * gathered entries to a family loader or a type builder and then close the main window. Its
 * refresh callback clears the entries, re-runs the validity check, and either closes the report or
 * shows it again. FramingMissingTypesErrorLoger.LogItems is global shared state: each report swaps
 * in the filtered list and restores the full list once the show call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils.Utils;
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using Autodesk.Revit.DB;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation
{
    /// <summary>
    /// Holds no validation logic of its own; the validity checks live on the configuration objects
    /// and utilities it calls, and this class routes their results into the report window and its
    /// buttons.
    /// </summary>
    public class FrameCongihurationMissingTypesValidator
    {
        #region Private fields

        /// <summary>
        /// Main window that raises the change callbacks, supplies the tree tabs used to locate
        /// entries, and is reloaded or closed once types are fixed.
        /// </summary>
        private readonly MainWindow _form;
        /// <summary>
        /// Built on first click of the load-families button, so GlobalTransaction.Transaction is
        /// read at that moment rather than when this validator is constructed.
        /// </summary>
        private readonly Lazy<LoadMissingTypesFromLibraryService> _familyLoader;
        /// <summary>
        /// Created eagerly for the same document; used only by the build-types button.
        /// </summary>
        private readonly BuildMissingTypesService _typesBuilder;
        /// <summary>
        /// Entries of the report most recently shown by any of the three change handlers. Both
        /// button handlers act on this list, so a later report replaces what an earlier report's
        /// buttons would process.
        /// </summary>
        public List<AssemblyErrorLogItemFraming> _currentConfigurationLogItems = new List<AssemblyErrorLogItemFraming>();
        /// <summary>
        /// Optional action run after the main window is closed by either button; when it is null,
        /// the null-conditional call skips it.
        /// </summary>
        private readonly WeakAction _closeParentForm;

        #endregion

        #region Constructors

        /// <summary>
        /// Construction has a side effect: it plugs this instance into the form, so the form's
        /// change notifications flow here from then on.
        /// </summary>
        public FrameCongihurationMissingTypesValidator(MainWindow form, Document doc, WeakAction closeParentForm = null)
        {
            _closeParentForm = closeParentForm;
            _form = form;
            // Plain assignment, not +=, so any handler previously set on these form members is
            // replaced. Details changes are not wired here and reach this class only through
            // DetailsConfigurationChanged being called directly.
            _form.ConfigurationChanged = FrameConfigurationChanged;
            _form.OpenningConfigurationChanged = OpeningConfigurationChanged;
            // The document is captured by the closure; the loader is instantiated only when
            // _familyLoader.Value is first read.
            _familyLoader = new Lazy<LoadMissingTypesFromLibraryService>(() =>
            {
                return new LoadMissingTypesFromLibraryService(doc, GlobalTransaction.Transaction);
            });
            _typesBuilder = new BuildMissingTypesService(doc);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows or closes the framing missing-types report for one framing configuration. A null
        /// or valid config only closes the report. Any exception is swallowed by the empty catch,
        /// so failures leave the UI as it was.
        /// </summary>
        private void FrameConfigurationChanged(FrameConfigurationInfo config)
        {
            try
            {
                // Only a non-null, invalid configuration gets a report; otherwise the else branch
                // closes any open report.
                if (config != null && !config.IsValid)
                {
                    // Null entries are dropped before the GUID comparison so the lambda never
                    // dereferences null. The result is a new list, which is later swapped into the
                    // global logger.
                    List<AssemblyErrorLogItemFraming> logitems = FramingMissingTypesErrorLoger.LogItems.Where(x => x != null).Where(x => x.FramingUid == config.GUID).ToList();
                    // An invalid configuration with no logged entries is treated as fixed: the
                    // report closes, the flag is set back to true, and the UI reloads. This is
                    // also how Refresh ends when the re-check fails without logging anything.
                    if (logitems.Count == 0)
                    {
                        FramingMissingTypesErrorLoger.CloseForm();
                        config.IsValid = true;
                        // Clears any entries for this GUID from the shared list so a later report
                        // cannot show them again.
                        FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                        _form.ReloadConfigurationInUI();
                        return;
                    }

                    // Walks every tab and every rule-parameter provider inside it to find which
                    // one references each entry's type info. When several providers match, the
                    // last one visited sets LocationOnForm.
                    foreach (NameIRuleParameterProviderExtended nameIRuleParameterProviderExtended in _form.WPF.TreeTabs)
                    {
                        foreach (IRuleParameterExtendedProvider ruleParameterExtendedProvider in nameIRuleParameterProviderExtended.RuleParamProvider)
                        {
                            // Both property kinds are collected per provider. An entry's TypeInfo
                            // or TypeInfo2 is looked up in each list independently.
                            List<CommonTypeInfoBase> commonTypeInfos = ruleParameterExtendedProvider.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>();
                            List<SerializedType> serializedTypes = ruleParameterExtendedProvider.FindPropertiesOfTypeFramingMissingTypesReport<SerializedType>();
                            if (commonTypeInfos.Count > 0)
                            {
                                foreach (AssemblyErrorLogItemFraming logItem in logitems)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        // A location is set only when one element of the list
                                        // matches by Equals and one (not necessarily the same)
                                        // matches by the == operator. For class types without an
                                        // overloaded ==, the second test is reference identity.
                                        CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo));
                                        CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo);
                                        if ((t != null) && (t2 != null))
                                        {
                                            // Text shown to the user, e.g. tab "Walls" and
                                            // provider "Studs" give "Walls -> Studs".
                                            logItem.LocationOnForm= nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                        }
                                    }

                                    if (logItem.TypeInfo2 != null)
                                    {
                                        CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo2));
                                        CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo2);
                                        if ((t != null) && (t2 != null))
                                        {
                                            logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                        }
                                    }
                                }
                            }

                            // Same matching as above, applied to SerializedType properties, so an
                            // entry found in both lists takes the location from whichever match is
                            // evaluated last.
                            if (serializedTypes.Count > 0)
                            {
                                foreach (AssemblyErrorLogItemFraming logItem in logitems)
                                {
                                    if (logItem.TypeInfo != null)
                                    {
                                        SerializedType t = serializedTypes.Find(x => x.Equals(logItem.TypeInfo));
                                        SerializedType t2 = serializedTypes.Find(x => x == logItem.TypeInfo);
                                        if ((t != null) && (t2 != null))
                                        {
                                            logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                        }
                                    }

                                    if (logItem.TypeInfo2 != null)
                                    {
                                        SerializedType t = serializedTypes.Find(x => x.Equals(logItem.TypeInfo2));
                                        SerializedType t2 = serializedTypes.Find(x => x == logItem.TypeInfo2);
                                        if ((t != null) && (t2 != null))
                                        {
                                            logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Keeps the full shared list so it can be restored once the report has been
                    // shown.
                    List<AssemblyErrorLogItemFraming> tmpLogItemFraming = FramingMissingTypesErrorLoger.LogItems;

                    // The report reads the global LogItems, so only this configuration's entries
                    // are swapped in while it is built and shown.
                    FramingMissingTypesErrorLoger.LogItems = logitems;
                    this._currentConfigurationLogItems = logitems;

                    // The configuration name is passed to the report, and the main window is
                    // passed as its owner.
                    FramingMissingTypesReport formReport = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form);

                    // The buttons are bound to this instance, so they act on
                    // _currentConfigurationLogItems as set just above.
                    formReport.buttonLoadFamilies.Click += this.ButtonLoadFamiliesOnClick;
                    formReport.buttonBuildTypes.Click += this.ButtonBuildTypesOnClick;

                    // The callback re-validates the same config object when the report asks for a
                    // refresh.
                    FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () =>
                    {
                        this.Refresh(config);
                    }, formReport);

                    // Restores the full list after ShowReportFraming returns. Entries removed from
                    // the filtered list meanwhile do not affect the restored one.
                    FramingMissingTypesErrorLoger.LogItems = tmpLogItemFraming;
                }
                else
                {
                    // Reached for a null or valid configuration, so a stale framing report does
                    // not stay open.
                    FramingMissingTypesErrorLoger.CloseForm();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Re-checks one framing configuration after the user has acted in the report. Its log
        /// entries are cleared first, so whatever entries the re-check leaves under this GUID are
        /// what FrameConfigurationChanged reports next.
        /// </summary>
        public void Refresh(FrameConfigurationInfo config)
        {
            try
            {

                // No null check on x here, unlike the change handlers; the lambda relies on the
                // shared list holding no null entries.
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == config.GUID);
                // The validity check uses the static document, beams cache and details held in
                // GLOBAL_SETTINGS rather than the document passed to the constructor.
                config.IsValid = config.IsAllTypesValid(GLOBAL_SETTINGS.DocumentStatic, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
                if (config.IsValid)
                {
                    FramingMissingTypesErrorLoger.CloseForm();
                    _form.ReloadConfigurationInUI();
                }
                else
                {
                    // Rebuilds and reshows the report for the still-invalid configuration. If the
                    // re-check logged no entries, that call instead marks the config valid and
                    // closes the report.
                    FrameConfigurationChanged(config);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads the families for the entries of the last report shown, then closes the main window
        /// and runs the optional parent-close action. Any failure is shown in an error message box,
        /// and both windows stay open.
        /// </summary>
        private void ButtonLoadFamiliesOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // First access to Value constructs the loader; an exception from that construction
                // is caught below as well.
                this._familyLoader.Value.Load(this._currentConfigurationLogItems);
                // Runs only after a successful load, so a failed load leaves the main window open
                // for another attempt.
                this._form.Close();
                this._closeParentForm?.Execute();
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1("Failed to load families: " + ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true, false);
            }
        }

        /// <summary>
        /// Same flow as the load button, but builds the missing types in the document instead of
        /// loading families.
        /// </summary>
        private void ButtonBuildTypesOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this._typesBuilder.Build(this._currentConfigurationLogItems);
                this._form.Close();
                this._closeParentForm?.Execute();
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1("Failed to build types: " + ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true, false);
            }
        }

        /// <summary>
        /// Opening-configuration counterpart of FrameConfigurationChanged, using the separate
        /// opening report window. Only FrameInfoOpeningConfig and JoinedOpeningConfig are handled;
        /// any other type, including null, does nothing and leaves any open report as it is.
        /// openingConfData is used only to hand on to Refresh.
        /// </summary>
        public void OpeningConfigurationChanged(IXmlConfigurationBase configBase, FrameConfigurationData openingConfData)
        {
            try
            {
                IXmlConfigurationBase openingConfig = null;
                // Type filter. A null configBase fails both tests, so openingConfig stays null.
                if (configBase is FrameInfoOpeningConfig || configBase is JoinedOpeningConfig)
                {
                    openingConfig = configBase;
                }

                if (openingConfig != null)
                {
                    // A configuration with a blank or whitespace name is treated like a valid one
                    // and only closes the opening report.
                    if (!openingConfig.IsValid && !string.IsNullOrWhiteSpace(openingConfig.ConfigurationName))
                    {
                        // Filtered by GUID exactly as for framing configurations; null entries are
                        // skipped first.
                        List<AssemblyErrorLogItemFraming> logItems = FramingMissingTypesErrorLoger.LogItems.Where(x => x != null).Where(x => x.FramingUid == openingConfig.GUID).ToList();
                        if (logItems.Count == 0)
                        {
                            FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
                            openingConfig.IsValid = true;
                            FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == openingConfig.GUID);
                            _form.ReloadConfigurationInUI();
                            return;
                        }

                        // The location search mirrors the framing handler, with one extra slot,
                        // TypeInfo3, checked below.
                        foreach (NameIRuleParameterProviderExtended nameIRuleParameterProviderExtended in _form.WPF.TreeTabs)
                        {
                            foreach (IRuleParameterExtendedProvider ruleParameterExtendedProvider in nameIRuleParameterProviderExtended.RuleParamProvider)
                            {
                                List<CommonTypeInfoBase> commonTypeInfos = ruleParameterExtendedProvider.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>();
                                List<SerializedType> serializedTypes = ruleParameterExtendedProvider.FindPropertiesOfTypeFramingMissingTypesReport<SerializedType>();
                                if (commonTypeInfos.Count > 0)
                                {
                                    foreach (AssemblyErrorLogItemFraming logItem in logItems)
                                    {
                                        if (logItem.TypeInfo != null)
                                        {
                                            CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo));
                                            CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }

                                        if (logItem.TypeInfo2 != null)
                                        {
                                            CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo2));
                                            CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo2);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }

                                        // TypeInfo3 is checked only against CommonTypeInfoBase
                                        // properties; the SerializedType pass below looks at
                                        // TypeInfo and TypeInfo2 only.
                                        if (logItem.TypeInfo3 != null)
                                        {
                                            CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo3));
                                            CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo3);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }
                                    }
                                }

                                // Serialized-type matching, as in the framing handler. A match
                                // here overrides a location set by the common-type pass above.
                                if (serializedTypes.Count > 0)
                                {
                                    foreach (AssemblyErrorLogItemFraming logItem in logItems)
                                    {
                                        if (logItem.TypeInfo != null)
                                        {
                                            SerializedType t = serializedTypes.Find(x => x.Equals(logItem.TypeInfo));
                                            SerializedType t2 = serializedTypes.Find(x => x == logItem.TypeInfo);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }

                                        if (logItem.TypeInfo2 != null)
                                        {
                                            SerializedType t = serializedTypes.Find(x => x.Equals(logItem.TypeInfo2));
                                            SerializedType t2 = serializedTypes.Find(x => x == logItem.TypeInfo2);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Swap-and-restore of the shared list, as in the framing handler, so the
                        // report sees only this configuration's entries.
                        List<AssemblyErrorLogItemFraming> tmpLogItemFraming = FramingMissingTypesErrorLoger.LogItems;

                        FramingMissingTypesErrorLoger.LogItems = logItems;
                        this._currentConfigurationLogItems = logItems;

                        // Uses the opening-specific report window, which is also the one closed by
                        // CloseFormOpeningConfigurations.
                        FramingMissingTypesReport formReport = FramingMissingTypesErrorLoger.GetFormOpeningConfigurations(openingConfig.ConfigurationName, _form);

                        formReport.buttonLoadFamilies.Click += this.ButtonLoadFamiliesOnClick;
                        formReport.buttonBuildTypes.Click += this.ButtonBuildTypesOnClick;

                        // The refresh closure captures openingConfData so the re-check can rebuild
                        // the configuration's full path.
                        FramingMissingTypesErrorLoger.ShowReportFraming(_form, openingConfig.ConfigurationName, () =>
                        {
                            this.Refresh(openingConfig, openingConfData);
                        }, formReport);

                        FramingMissingTypesErrorLoger.LogItems = tmpLogItemFraming;
                    }
                    else
                    {
                        // Reached for a valid configuration or one with a blank name.
                        FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Re-checks an opening configuration and either closes the opening report or shows it
        /// again.
        /// </summary>
        public void Refresh(IXmlConfigurationBase config, FrameConfigurationData openingConfData)
        {
            try
            {
                // Cleared before the check so the reshown report lists only entries present after
                // re-validation.
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == config.GUID);

                // A FrameInfoOpeningConfig is validated against the current structural material,
                // the beams cache, and its full path inside openingConfData, built with an empty
                // string as the second argument.
                if (config is FrameInfoOpeningConfig frameInfoOpeningConfig)
                {
                    config.IsValid = frameInfoOpeningConfig.IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache,
                        frameInfoOpeningConfig.GetFullPath(openingConfData, ""));
                }
                // A JoinedOpeningConfig uses the beams cache's last seen types filter; the
                // null-conditional yields null when the cache itself is null.
                if (config is JoinedOpeningConfig joinedOpeningConfig)
                {
                    config.IsValid = joinedOpeningConfig.IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache?.LastSeenTypesFilter);
                }
                // For a config of any other type, IsValid is left unchanged and only its current
                // value decides the branch.
                if (config.IsValid)
                {
                    FramingMissingTypesErrorLoger.CloseFormOpeningConfigurations();
                    _form.ReloadConfigurationInUI();
                }
                else
                {
                    // Loops back to the change handler, which closes the report and marks the
                    // config valid if no entries were logged.
                    OpeningConfigurationChanged(config, openingConfData);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Details-configuration counterpart. It differs from the framing handler in two ways:
        /// entries already fixed by a user selection are dropped, and a message reports when every
        /// logged entry was fixed that way. Only CommonTypeInfoBase properties are searched for
        /// locations. A valid config closes the report; exceptions are swallowed.
        /// </summary>
        public void DetailsConfigurationChanged(IXmlConfigurationBase config)
        {
            try
            {
                if (!config.IsValid)
                {
                    if (config != null)
                    {
                        // Filtered by GUID with null entries skipped, like the other handlers.
                        List<AssemblyErrorLogItemFraming> logItems = FramingMissingTypesErrorLoger.LogItems.Where(x => x != null).Where(x => x.FramingUid == config.GUID).ToList();
                        // The count before fixed entries are dropped decides whether the "all
                        // fixed" message is shown.
                        int count = logItems.Count;

                        // An entry is dropped when either its TypeInfo or its TypeInfo2 carries a
                        // user selection. These removals affect only the local list, not the
                        // shared one.
                        logItems.RemoveAll(x => x.TypeInfo != null && x.TypeInfo.FixedByUserSelection != null);
                        logItems.RemoveAll(x => x.TypeInfo2 != null && x.TypeInfo2.FixedByUserSelection != null);

                        // Example: 3 logged entries, all fixed by selection, give count 3 and an
                        // empty list, so the report closes and the message appears. With 0 logged
                        // entries, the config is also marked valid, but no message appears.
                        if (logItems.Count == 0)
                        {
                            FramingMissingTypesErrorLoger.CloseForm();
                            config.IsValid = true;
                            FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                            // Shown only when there had been entries and every one was fixed by
                            // the user's selection.
                            if (count > 0)
                            {
                                MessageBoxUtilities.ShowMessage1("All missing types fixed.", System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                            }

                            _form.ReloadConfigurationInUI();
                            return;
                        }

                        foreach (NameIRuleParameterProviderExtended nameIRuleParameterProviderExtended in _form.WPF.TreeTabs)
                        {
                            foreach (IRuleParameterExtendedProvider ruleParameterExtendedProvider in nameIRuleParameterProviderExtended.RuleParamProvider)
                            {
                                List<CommonTypeInfoBase> commonTypeInfos = ruleParameterExtendedProvider.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>();
                                // Unlike the framing and opening handlers, no SerializedType
                                // lookup is done here.
                                if (commonTypeInfos.Count > 0)
                                {
                                    foreach (AssemblyErrorLogItemFraming logItem in logItems)
                                    {
                                        if (logItem.TypeInfo != null)
                                        {
                                            CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo));
                                            CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }

                                        if (logItem.TypeInfo2 != null)
                                        {
                                            CommonTypeInfoBase t = commonTypeInfos.Find(x => x.Equals(logItem.TypeInfo2));
                                            CommonTypeInfoBase t2 = commonTypeInfos.Find(x => x == logItem.TypeInfo2);
                                            if ((t != null) && (t2 != null))
                                            {
                                                logItem.LocationOnForm = nameIRuleParameterProviderExtended.Name + " -> " + ruleParameterExtendedProvider.DisplayName;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Swap-and-restore as elsewhere. The report shows only the entries still
                        // unfixed for this configuration.
                        List<AssemblyErrorLogItemFraming> tmpLogItemFraming = FramingMissingTypesErrorLoger.LogItems;

                        FramingMissingTypesErrorLoger.LogItems = logItems;
                        this._currentConfigurationLogItems = logItems;

                        // The extra true argument asks GetForm for the details variant of the
                        // report. The framing close and show calls are reused.
                        FramingMissingTypesReport formReport = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form, true);

                        formReport.buttonLoadFamilies.Click += this.ButtonLoadFamiliesOnClick;
                        formReport.buttonBuildTypes.Click += this.ButtonBuildTypesOnClick;

                        // The refresh callback re-validates through RefreshDetails rather than
                        // Refresh.
                        FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () =>
                        {
                            this.RefreshDetails(config);
                        }, formReport);

                        FramingMissingTypesErrorLoger.LogItems = tmpLogItemFraming;
                    }
                }
                else
                {
                    // Valid details configuration: closes the framing report window that GetForm
                    // also supplies for details.
                    FramingMissingTypesErrorLoger.CloseForm();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Re-checks a details configuration and hands the result back to
        /// DetailsConfigurationChanged. Configurations that are not FrameDetailsConfiguration are
        /// ignored. There is no try/catch here; errors from the removal or the validity check
        /// propagate to the caller.
        /// </summary>
        public void RefreshDetails(IXmlConfigurationBase config)
        {
            // The pattern test also excludes null, so the GUID access below only runs on a details
            // configuration.
            if (config is FrameDetailsConfiguration detailsConfig)
            {
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == config.GUID);
                // Validity comes from the static details held in GLOBAL_SETTINGS and replaces the
                // previous flag.
                detailsConfig.IsValid = FrameDetailsConfigurationUtils.IsAllTypesValid(detailsConfig, GLOBAL_SETTINGS.GlobalDetailsStatic);
                // Called whether or not the re-check passed: a valid result closes the report, and
                // an invalid one rebuilds it from the remaining entries.
                DetailsConfigurationChanged(config);

            }
        }

        #endregion
    }
}
