/*
 * Keeps the sort and tree filter of a bid data window with each saved setup: one file a category
 * and setup name, in a sub folder of the application data folder, in the form the modify browser's
 * setups use (SortFilterSerialization2). It also turns a selected tree node into the window's row
 * filter: one grouping field / node value pair for each level below the root.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.Extentions.BIDGUI.UserControls;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration
{
    public class SortFilterController
    {
        private readonly string _folder;

        /// <summary>True while the window shows a selection: saved sort and filter are not applied then.</summary>
        public bool FromSelection;

        public SortFilterController(string folder)
        {
            _folder = folder;
        }

        /// <summary>Handler of the window's row-filter request; the event carries the selected tree node.</summary>
        public void SetRowFilter(object sender, ListOfObjectsEventArgs e)
        {
            InternalFilterAndSortControl filterAndSort = sender as InternalFilterAndSortControl;
            TreeNode node = e?.Objects.OfType<TreeNode>().FirstOrDefault();
            if (filterAndSort == null)
            {
                return;
            }
            List<TreeNode> path = new List<TreeNode>();
            for (TreeNode current = node; current != null && current.Parent != null; current = current.Parent)
            {
                path.Insert(0, current);
            }
            filterAndSort.RowFilterForElements = GetRowFilter(path.Select(n => n.Text).ToList(), GroupFieldsOf(node));
        }

        /// <summary>
        /// The row filter of a tree path: the path's node texts paired with the grouping fields, level
        /// by level (the empty caption stands for an empty value).
        /// </summary>
        public static List<KeyValue> GetRowFilter(List<string> pathTexts, List<string> groupFields)
        {
            List<KeyValue> rowFilter = new List<KeyValue>();
            string emptyCaption = TranslationUtilities.GetMessageText("globalCaptionEmptyPlus");
            for (int i = 0; i < pathTexts.Count && i < groupFields.Count; i++)
            {
                rowFilter.Add(new KeyValue(groupFields[i], pathTexts[i] == emptyCaption ? "" : pathTexts[i]));
            }
            return rowFilter;
        }

        /// <summary>Saves the window's sort and tree filter under the setup's file name.</summary>
        public void Serialize(string category, string fileName, UcBidData bidData)
        {
            if (string.IsNullOrEmpty(category) || bidData?.FilterAndSortControl == null)
            {
                return;
            }
            SortFilterSerialization2 sortFilter = new SortFilterSerialization2
            {
                Sort = new List<string>(bidData.FilterAndSortControl.Sort ?? new List<string>()),
                RowFilter = KeyValue.Clone(bidData.FilterAndSortControl.RowFilterForElements ?? new List<KeyValue>())
            };
            ApplicationData.SerializeXml(sortFilter, GetFileName(category, fileName));
        }

        /// <summary>Takes the setup's saved sort and tree filter into the window without showing them.</summary>
        public void GetSortAndFilter(ref UcBidData bidData, string category, string fileName)
        {
            SortFilterSerialization2 sortFilter = Deserialize(category, fileName);
            if (sortFilter != null)
            {
                bidData.FilterAndSortControl.RowFilterForElements = sortFilter.RowFilter ?? new List<KeyValue>();
                bidData.FilterAndSortControl.Sort = sortFilter.Sort ?? new List<string>();
            }
        }

        /// <summary>Takes the setup's saved sort and tree filter into the window and, with show, shows them.</summary>
        public void SetSortAndFilter(ref UcBidData bidData, string category, string fileName, bool show)
        {
            SortFilterSerialization2 sortFilter = Deserialize(category, fileName);
            if (sortFilter == null)
            {
                return;
            }
            InternalFilterAndSortControl filterAndSort = bidData.FilterAndSortControl;
            filterAndSort.RowFilterForElements = sortFilter.RowFilter ?? new List<KeyValue>();
            filterAndSort.Sort = sortFilter.Sort ?? new List<string>();
            if (show)
            {
                filterAndSort.DataSettingsStarted = false;
                filterAndSort.SetData();
                if (filterAndSort.Sort.Count > 0)
                {
                    filterAndSort.SortDataGridView(filterAndSort.Sort);
                }
            }
        }

        public void Delete(string category, string configurationName)
        {
            ApplicationData.DeleteFile(GetFileName(category, configurationName + ".xml"));
        }

        public void Rename(string category, string configurationName, string newConfigurationName)
        {
            string source = ApplicationData.GetFilePath(GetFileName(category, configurationName + ".xml"));
            string target = ApplicationData.GetFileName(GetFileName(category, newConfigurationName + ".xml"), true);
            if (File.Exists(source))
            {
                File.Move(source, target);
            }
        }

        private SortFilterSerialization2 Deserialize(string category, string fileName)
        {
            if (string.IsNullOrEmpty(category))
            {
                return null;
            }
            return ApplicationData.DeserializeXml(typeof(SortFilterSerialization2), GetFileName(category, fileName)) as SortFilterSerialization2;
        }

        private static List<string> GroupFieldsOf(TreeNode node)
        {
            UcBidData bidData = null;
            for (Control control = node?.TreeView; control != null && bidData == null; control = control.Parent)
            {
                bidData = control as UcBidData;
            }
            return bidData?._groupFields ?? new List<string>();
        }

        private string GetFileName(string category, string fileName)
        {
            return Path.Combine(_folder ?? "", category ?? "", fileName);
        }
    }
}
