/*
 * Collects the types of framing configurations that were not found in the current project, one
 * log item each (by the configuration's GUID), and shows them in the missing-types report: one
 * report window for frame configurations and one for opening configurations, each closed again
 * when its configuration is valid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    public static class FramingMissingTypesErrorLoger
    {
        public static List<AssemblyErrorLogItemFraming> LogItems = new List<AssemblyErrorLogItemFraming>();

        private static FramingMissingTypesReport _form;
        private static FramingMissingTypesReport _formOpeningConfigurations;

        public static void Log(SerializedType typeInfo, string framingUid, string message, string configurationPath = "", string locationOnForm = "")
        {
            try
            {
                LogItems.Add(new AssemblyErrorLogItemFraming(typeInfo, framingUid, message, configurationPath, locationOnForm));
            }
            catch
            {
            }
        }

        /// <summary>
        /// A new report window for a frame configuration (the one shown before is closed, so the
        /// caller's button handlers are set on this one only).
        /// </summary>
        public static FramingMissingTypesReport GetForm(string configurationName, Window owner, bool isDetailsConfiguration = false)
        {
            CloseForm();
            _form = CreateForm(configurationName, owner, isDetailsConfiguration);
            return _form;
        }

        /// <summary>A new report window for an opening configuration.</summary>
        public static FramingMissingTypesReport GetFormOpeningConfigurations(string configurationName, Window owner)
        {
            CloseFormOpeningConfigurations();
            _formOpeningConfigurations = CreateForm(configurationName, owner, false);
            return _formOpeningConfigurations;
        }

        private static FramingMissingTypesReport CreateForm(string configurationName, Window owner, bool isDetailsConfiguration)
        {
            var name = isDetailsConfiguration
                ? Ac.Mui.Localization.GetString("globalCaptionDetails", "Details") + ": " + configurationName
                : configurationName;
            var form = new FramingMissingTypesReport(name);
            try
            {
                if (owner != null && owner.IsLoaded)
                    form.Owner = owner;
            }
            catch
            {
            }
            return form;
        }

        /// <summary>
        /// Shows the report with the log items now in LogItems; refresh checks the configuration
        /// again (Refresh button). The window stays open beside the configuration form.
        /// </summary>
        public static void ShowReportFraming(Window owner, string configurationName, Action refresh, FramingMissingTypesReport form)
        {
            if (form == null)
                form = GetForm(configurationName, owner);
            form.SetItems(LogItems);
            form.RefreshAction = refresh;
            if (!form.IsVisible)
                form.Show();
            form.Activate();
        }

        public static void CloseForm()
        {
            Close(_form);
            _form = null;
        }

        public static void CloseFormOpeningConfigurations()
        {
            Close(_formOpeningConfigurations);
            _formOpeningConfigurations = null;
        }

        private static void Close(Window form)
        {
            try
            {
                form?.Close();
            }
            catch
            {
            }
        }
    }
}
