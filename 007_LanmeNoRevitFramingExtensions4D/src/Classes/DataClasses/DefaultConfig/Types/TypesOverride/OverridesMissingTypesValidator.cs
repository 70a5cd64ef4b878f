/*
 * Checks a configuration for missing element types and reports them through the shared
 * FramingMissingTypesErrorLoger. ConfigurationChanged narrows the logger's global items to those
 * of the configuration and drops the ones the user already resolved. It then either marks the
 * configuration valid or shows the report form, with its buttons wired to this validator. The
 * report's refresh callback retests validity and loops back into ConfigurationChanged, and the
 * load and build buttons act on the item list saved by the last report shown.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    /// <summary>
    /// Valid - all types of Frame Elements used on host are defined with depending on it's level's position
    /// </summary>
    public class OverridesMissingTypesValidator
    {
        private readonly System.Windows.Window _form;
        /// <summary>
        /// Created on first use, so GlobalTransaction.Transaction is read when the load button is
        /// first clicked, not when the validator is built.
        /// </summary>
        private readonly Lazy<LoadMissingTypesFromLibraryService> _familyLoader;
        private readonly BuildMissingTypesService _typesBuilder;
        /// <summary>
        /// Holds the filtered items of the last report shown; both button handlers act on this
        /// list.
        /// </summary>
        public List<AssemblyErrorLogItemFraming> _currentConfigurationLogItems = new List<AssemblyErrorLogItemFraming>();
        private readonly WeakAction _closeParentForm;
        private readonly WeakAction _closeForm;
        private readonly Document _doc;

        public OverridesMissingTypesValidator(System.Windows.Window form, Document doc, WeakAction closeParentForm = null, WeakAction closeForm = null)
        {
            _doc = doc;
            _closeForm = closeForm;
            _closeParentForm = closeParentForm;
            _form = form;
            _familyLoader = new Lazy<LoadMissingTypesFromLibraryService>(() =>
                new LoadMissingTypesFromLibraryService(doc, GlobalTransaction.Transaction));
            _typesBuilder = new BuildMissingTypesService(doc);
        }
        /// <summary>
        /// checks and report
        /// </summary>
        /// <param name="config"></param>
        public void ConfigurationChanged(IXmlConfigurationBase config)
        {
            try
            {
                // A configuration already marked valid only closes any open report.
                if (!config.IsValid)
                {
                    // Copying into a new list lets the RemoveAll calls below drop resolved items
                    // without touching the global log.
                    var logItems = FramingMissingTypesErrorLoger.LogItems
                        .Where(x => x != null && x.FramingUid == config.GUID)
                        .ToList();
                    // The count before removal decides whether the "all fixed" message appears. A
                    // configuration with no logged items at all is marked valid without a message.
                    var itemsCount = logItems.Count;

                    // An item counts as resolved when either of its two type infos has a
                    // user-selected replacement.
                    logItems.RemoveAll(x=>x.TypeInfo?.FixedByUserSelection != null);
                    logItems.RemoveAll(x=>x.TypeInfo2?.FixedByUserSelection != null);

                    if (logItems.Count == 0)
                    {
                        FramingMissingTypesErrorLoger.CloseForm();
                        config.IsValid = true;
                        // Only at this point are all of this configuration's items removed from
                        // the global log, including the resolved ones.
                        FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                        if (itemsCount > 0)
                            MessageBoxUtilities.ShowMessage1("All missing types fixed.", System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                        return;
                    }

                    // The global list is swapped for the filtered one while the form is built and
                    // shown, so the report lists only this configuration's unresolved items. The
                    // original list is put back once ShowReportFraming returns.
                    var currentLogs = FramingMissingTypesErrorLoger.LogItems;
                    FramingMissingTypesErrorLoger.LogItems = logItems;
                    _currentConfigurationLogItems = logItems;
                    var form = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form, false);

                    form.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                    form.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                    FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName, () => Refresh(config), form);

                    FramingMissingTypesErrorLoger.LogItems = currentLogs;
                }
                else
                    FramingMissingTypesErrorLoger.CloseForm();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts only on FrameTypesOverrideSettings. It clears this configuration's log items,
        /// recomputes IsValid against the document, and re-enters ConfigurationChanged, which
        /// closes the report if the configuration is now valid.
        /// </summary>
        private void Refresh(IXmlConfigurationBase config)
        {
            if (config is FrameTypesOverrideSettings types)
            {
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == config.GUID);
                types.IsValid = types.IsAllTypesValid(_doc);
                ConfigurationChanged(config);
            }
        }

        /// <summary>
        /// Loads families for the current report's items, then closes this form and the parent form
        /// when they were supplied. On error a message is shown and both forms stay open.
        /// </summary>
        private void ButtonLoadFamiliesOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                _familyLoader.Value.Load(_currentConfigurationLogItems);
                _closeForm?.Execute();
                _closeParentForm?.Execute();
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true, false);
            }
        }

        /// <summary>
        /// Same flow as the load button, but builds the missing types with the service bound to the
        /// document.
        /// </summary>
        private void ButtonBuildTypesOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                _typesBuilder.Build(_currentConfigurationLogItems);
                _closeForm?.Execute();
                _closeParentForm?.Execute();
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true, false);
            }
        }
    }
}
