/*
 * Collects, for one CNC export run, the frames left out of the export and why, and shows them in
 * the element report with how many frames were exported and how many not.
 */
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Common;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportReport
{
    public static class FrameCncExportLogger
    {
        public static List<CncExportLogItem> LogItems { get; private set; } = new List<CncExportLogItem>();

        public static void Init()
        {
            LogItems = new List<CncExportLogItem>();
        }

        public static void Log(CncExportLogItem item)
        {
            if (item != null)
                LogItems.Add(item);
        }

        public static void ShowReport(int elementsCount, int exportedCount, int notExportedCount)
        {
            LoggerByDataTable.Init(true);
            foreach (var item in LogItems)
                LoggerByDataTable.WriteLine(item.Message, item.Element);
            LoggerByDataTable.Show(string.Format(
                Ac.Mui.Localization.GetString("labelCncExportReport", "CNC Export: {0} frames, {1} exported, {2} not exported"),
                elementsCount, exportedCount, notExportedCount));
            LoggerByDataTable.Dispose();
        }
    }
}
