/*
 * Gives the report dialog summary values computed from the logger's static state when it is
 * constructed. It chooses the SDC name to display, takes the project name from the first item that
 * has one, and counts created and warned items. Constructing it also removes the AssemblyCreated
 * entries from the shared list, so only warnings stay for display.
 */
using System.Collections.Generic;
using System.Linq;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public class GravityPointErrorLogerVM
    {
        /// <summary>
        /// Holds the same list object the logger's static field points to when this view model is
        /// created, so the removal below also changes the logger's list.
        /// </summary>
        public List<AssemblyErrorLogItem> LogItems = GravityPointErrorLoger.LogItems;

        private string projectName = "";
        public string ProjectName { get => projectName; set => projectName = value; }

        private string sdcName = "-Various-";
        public string SDCName { get => sdcName; set => sdcName = value; }

        private int createdUpdatedCount = 6;
        public int CreatedUpdatedCount { get => createdUpdatedCount; set => createdUpdatedCount = value; }

        private int warningCount = 3;
        public int WarningCount { get => warningCount; set => warningCount = value; }

        private int okCount = 1;
        public int OkCount { get => okCount; set => okCount = value; }

        public GravityPointErrorLogerVM()
        {
            if (LogItems != null)
            {
                SDCName = GravityPointErrorLoger.SDCName;
                // Duplicates are removed from the logger's own list, and "-Various-" replaces the
                // current name only if two or more distinct names remain.
                if (GravityPointErrorLoger.SDCNames.Count > 1)
                {
                    GravityPointErrorLoger.SDCNames = GravityPointErrorLoger.SDCNames.Distinct().ToList();
                    if (GravityPointErrorLoger.SDCNames.Count > 1)
                    {
                        SDCName = "-Various-";
                    }
                }

                AssemblyErrorLogItem item = LogItems.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.GetProjectName()));
                if (item != null)
                {
                    ProjectName = item.GetProjectName();
                }

                // Created items are counted first and then removed, so every count after this sees
                // only warning items.
                CreatedUpdatedCount = LogItems.Count(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated);
                LogItems.RemoveAll(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated);

                // Counts distinct elements, not messages: three warnings on one element count as
                // one, and all items without an element share id -1 and count once.
                WarningCount = LogItems.Select(x => x.ElementIdLong).Distinct().Count();

                // For example, 6 created and warnings on 2 distinct elements give 4. If warnings
                // include items that were not created in this run, the result can go negative.
                OkCount = CreatedUpdatedCount - WarningCount;
            }
        }
    }
}
