/*
 * Collects gravity point report entries in static, process-wide state and shows them in a report
 * dialog. A run calls Init to reset state, InitCurrent to set the element that later Log calls
 * attach to, and InitCurrentSDCName for each name used. Each Log overload builds a message from
 * the item type and an optional sub-message, wraps it in an AssemblyErrorLogItem and appends it.
 * Exceptions are swallowed, so a failed log is dropped silently. The show methods sort items by
 * view name, size the dialog from stored window settings, and save them again when the dialog
 * closes.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public static class GravityPointErrorLoger
    {
        /// <summary>
        /// Shared list that all Log calls append to; a view model that reads it while the report is
        /// open sees these same items.
        /// </summary>
        public static List<AssemblyErrorLogItem> LogItems = new List<AssemblyErrorLogItem>();

        public static string SDCName = "-Various-";

        public static List<string> SDCNames = new List<string>();

        public static void Init()
        {
            // Replaces the objects rather than clearing them, so a view model or any other holder
            // of the old list keeps the previous run's items.
            LogItems = new List<AssemblyErrorLogItem>();
            SDCName = "-Various-";
            SDCNames = new List<string>();
        }

        public static void InitCurrent(Element mainElement)
        {
            // Every Log overload except the tuple one attaches items to this element; a Log call
            // before this one gives items with no element, an id of -1 and no project name.
            MainElement = mainElement;
        }

        public static void InitCurrentSDCName(string sdcName)
        {
            SDCName = sdcName;
            // Every name is kept, including repeats; the view model removes duplicates and shows
            // "-Various-" when more than one distinct name remains.
            SDCNames.Add(sdcName);
        }

        public static Element MainElement;

        public static bool ShowReportIfHasAnyItems()
        {
            if (LogItems.Count > 0)
            {
                // When only success entries exist, no dialog is shown and the result counts as
                // accepted, the same as for an empty list.
                if (LogItems.All(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated))
                {
                    return true;
                }

                // Reassigns LogItems to a new sorted list, so the items must be sorted before the
                // dialog is built.
                GravityPointErrorLoger.PrepareForReport2();

                GravityPointReport f = new GravityPointReport("");

                f.Title = Ac.Mui.Localization.GetString("globalGravityPointCreateReport", "Gravity Point Create Report");
                f.groupboxInfo.Visibility = Visibility.Visible;

                // Settings from the last closed report, read from the file form_Closing writes; a
                // missing or unreadable file returns null and the dialog keeps its default size.
                ConfigurableWindowSettings s = ConfigurableWindowSettings.Get("ReportWindowSettings.xml");
                if (s != null)
                {
                    s.ApplySettings(f);
                }

                if (LogItems.Count == 0 || LogItems.Select(x => x.ElementIdLong).Distinct().Count() == 0)
                {
                    f.Width = 366;
                    f.Height = 205;
                }
                else
                {
                    // These limits are set after the stored size, so WPF clamps a stored width
                    // outside 800–1000 and forces the height to 400.
                    f.MinWidth = 800;
                    f.MaxWidth = 1000;
                    f.MinHeight = 400;
                    f.MaxHeight = 400;
                }

                // Subscribed before ShowDialog so the size and position are saved on every close,
                // whatever the result.
                f.Closing += new System.ComponentModel.CancelEventHandler(form_Closing);

                f.ShowDialog();

                // A dialog closed without a result counts as false.
                return f.DialogResult.GetValueOrDefault();
            }

            return true;
        }

        private static void PrepareForReport2()
        {
            try
            {
                LogItems = LogItems.OrderBy(x => x.ViewName).ToList();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the dialog even when nothing was logged. It uses a fixed English title and a
        /// slightly larger compact size than ShowReportIfHasAnyItems.
        /// </summary>
        public static bool ShowReport()
        {
            GravityPointErrorLoger.PrepareForReport2();

            GravityPointReport f = new GravityPointReport("");
            f.Title = "Gravity Point Create Report";

            ConfigurableWindowSettings s = ConfigurableWindowSettings.Get("ReportWindowSettings.xml");
            if (s != null)
            {
                s.ApplySettings(f);
            }

            if (LogItems.Count == 0 || LogItems.Select(x => x.ElementIdLong).Distinct().Count() == 0)
            {
                f.Width = 380;
                f.Height = 240;
            }
            else
            {
                f.MinWidth = 800;
                f.MaxWidth = 1000;
                f.MinHeight = 400;
                f.MaxHeight = 400;
            }

            f.Closing += new System.ComponentModel.CancelEventHandler(form_Closing);

            f.ShowDialog();

            return f.DialogResult.GetValueOrDefault();
        }

        /// <summary>
        /// Writes the window's current size and top-left corner to the same file the show methods
        /// read, so the next report opens where this one was closed; ApplySettings falls back to
        /// centring if that spot is off screen.
        /// </summary>
        public static void form_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Window myForm = (Window)sender;
                ConfigurableWindowSettings c = new ConfigurableWindowSettings();
                c.WindowSize = new System.Windows.Size(myForm.Width, myForm.Height);
                c.WindowLocation = new System.Windows.Point(myForm.Left, myForm.Top);
                c.Pesisit("ReportWindowSettings.xml");
            }
            catch
            {
            }
        }

        private static void PrepareForReport()
        {
            try
            {
                LogItems = LogItems.Distinct(new AssemblyErrorLogItemComparer()).ToList();
                LogItems = LogItems.OrderBy(x => x.ViewName).ToList();
            }
            catch
            {
            }
        }

        public static void Log(ReportItemType typeOfLogItem)
        {
            try
            {
                // No sub-message, so the text is only the type's fixed message, which is empty for
                // several types.
                string message = GetMessage(typeOfLogItem, "");
                LogItems.Add(new AssemblyErrorLogItem(MainElement, message, typeOfLogItem));
            }
            catch
            {
            }
        }

        public static void Log(ReportItemType typeOfLogItem, View v, string subMessage)
        {
            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);
                // The view's name becomes the item's ViewName, which the report sorts on.
                LogItems.Add(new AssemblyErrorLogItem(MainElement, message, v, typeOfLogItem));
            }
            catch
            {
            }
        }

        public static void Log(ReportItemType typeOfLogItem, string subMessage)
        {
            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);
                LogItems.Add(new AssemblyErrorLogItem(MainElement, message, typeOfLogItem));
            }
            catch
            {
            }
        }

        private static string GetMessage(ReportItemType typeOfLogItem, string subMessage)
        {
            string message = GetString(typeOfLogItem);
            // Adds the line break only when both parts have text. For example, "A" and "B" give
            // "A\nB", while "" and "B" give just "B".
            if (!string.IsNullOrWhiteSpace(message) && !string.IsNullOrWhiteSpace(subMessage)) { message += "\n"; }
            message += subMessage;
            return message;
        }

        private static string GetString(ReportItemType typeOfLogItem)
        {
            try
            {
                // Types with no case here, such as AssemblyCreated, fall through to the empty
                // string at the end; the types that return "" rely on the sub-message alone.
                switch (typeOfLogItem)
                {
                    case ReportItemType.NoAssemblyRotationTransformSet:
                        {
                            return Ac.Mui.Localization.GetString("warnNoAssemblyRotationTransformSet");
                        }

                    case ReportItemType.AssemblyTypeNameWasNotUnque:
                        {
                            return "";
                        }

                    case ReportItemType.AssemblyNameAlreadyExisted:
                        {
                            return "";
                        }

                    case ReportItemType.AssemblyViewCreationNotAllowed:
                        {
                            return Ac.Mui.Localization.GetString("warnAssemblyViewCreationNotAllowed");
                        }

                    case ReportItemType.CalculateAssemblyWeightFailed:
                        {
                            // The only hard-coded English text; the other non-empty cases go
                            // through localization.
                            return "Calculate assembly weight warnings.";
                        }

                    case ReportItemType.MainElementHasNoMaterial:
                        {
                            return Ac.Mui.Localization.GetString("warnMainElementHasNoMaterial");
                        }

                    case ReportItemType.MainElementMaterialDoesNotMatchAnyFaceMaterial:
                        {
                            return Ac.Mui.Localization.GetString("warnMainElementMaterialDoesNotMatchAnyFaceMaterial");
                        }

                    case ReportItemType.SettingAssemblyViewNameFailed:
                        {
                            return "";
                        }

                    case ReportItemType.TitleBlockNotFoundInCurentProject:
                        {
                            return "";
                        }

                    case ReportItemType.SheetNumberWasNotUnique:
                        {
                            return "";
                        }

                    case ReportItemType.CannotFindViewConfigurationInAssemblyConfig:
                        {
                            return "";
                        }

                    case ReportItemType.ViewTemplateNotFoundInCurrentProject:
                        {
                            return "";
                        }

                    case ReportItemType.SheetTemplatesContainsSameView:
                        {
                            return "";
                        }

                    case ReportItemType.DimensonTypeNotFoundnCurrentProject:
                        {
                            return "";
                        }

                    case ReportItemType.TagElementsFailed:
                        {
                            return "";
                        }
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// The item is tied to parentElement, not to the tuple's element. When the tuple's element
        /// is a family instance, its symbol is stored as well; otherwise no symbol is attached.
        /// </summary>
        public static void Log(ReportItemType reportItemType, Tuple<ElementId, Element, LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager.GravityPointMissinCommponent, LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager.GravityPointErroLogItemTextData> elementWhichDoNotHaveUnitWeightOrMaterial, Element parentElement)
        {
            try
            {
                // A failure building the message throws here and is caught below, so no item is
                // added for that tuple.
                string message = GetMessage(elementWhichDoNotHaveUnitWeightOrMaterial, parentElement);

                FamilyInstance f = null;
                if (elementWhichDoNotHaveUnitWeightOrMaterial.Item2 is FamilyInstance)
                {
                    f = elementWhichDoNotHaveUnitWeightOrMaterial.Item2 as FamilyInstance;
                    LogItems.Add(new AssemblyErrorLogItem(parentElement, message, f.Symbol, reportItemType));
                }
                else
                {
                    LogItems.Add(new AssemblyErrorLogItem(parentElement, message, reportItemType));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a data table for the single tuple and joins the localized prefix with columns 0
        /// and 3 of its first row, separated by a space; a table with no rows throws to the caller.
        /// </summary>
        public static string GetMessage(Tuple<ElementId, Element, LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager.GravityPointMissinCommponent, LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager.GravityPointErroLogItemTextData> elementWhichDoNotHaveUnitWeightOrMaterial, Element parentElement)
        {
            System.Data.DataTable dt = LanmeNo.Revit.Extentions.GravityPoint.GravityPointManager.CreateDataTableGravityPoints(elementWhichDoNotHaveUnitWeightOrMaterial, "Warning Message", parentElement);
            return Ac.Mui.Localization.GetString("warnCalculateAssemblyWeightFailed") + dt.Rows[0][0].ToString() + " " + dt.Rows[0][3].ToString();
        }
    }
}
