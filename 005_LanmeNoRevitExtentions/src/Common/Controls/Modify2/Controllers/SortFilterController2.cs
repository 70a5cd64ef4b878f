using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Keeps the sort and tree filter of the modify browser with each saved configuration: one file a
    /// category and configuration, in a sub folder of the application data folder.
    /// </summary>
    public class SortFilterController2
    {
        private readonly string _folder;

        /// <summary>True while the browser shows a selection: saved sort and filter are not applied then.</summary>
        public bool FromSelection;

        public SortFilterController2(string folder)
        {
            _folder = folder;
        }

        /// <summary>Handler of the browser's row-filter request; the event carries the selected tree node.</summary>
        public void SetRowFilter(object sender, ListOfObjectsEventArgs e)
        {
            BidBrowserModify2 bidBrowser = sender as BidBrowserModify2;
            TreeNode node = e?.Objects.OfType<TreeNode>().FirstOrDefault();
            if (bidBrowser != null)
            {
                SetRowFilter(bidBrowser, node);
            }
        }

        /// <summary>
        /// The browser's row filter becomes the node's tree path: one grouping field / node text pair
        /// for each level below the root (the empty caption stands for an empty value).
        /// </summary>
        public void SetRowFilter(BidBrowserModify2 bidBrowser, TreeNode node)
        {
            List<TreeNode> path = new List<TreeNode>();
            for (TreeNode current = node; current != null && current.Parent != null; current = current.Parent)
            {
                path.Insert(0, current);
            }
            List<KeyValue> rowFilter = new List<KeyValue>();
            List<string> groupFields = bidBrowser._groupFields ?? new List<string>();
            string emptyCaption = TranslationUtilities.GetMessageText("globalCaptionEmptyPlus");
            for (int i = 0; i < path.Count && i < groupFields.Count; i++)
            {
                string value = path[i].Text == emptyCaption ? "" : path[i].Text;
                rowFilter.Add(new KeyValue(groupFields[i], value));
            }
            bidBrowser.RowFilter = rowFilter;
        }

        /// <summary>Saves the browser's sort and row filter under the configuration's file name.</summary>
        public void Serialize(string category, string fileName, BidBrowserModify2 bidBrowser)
        {
            if (string.IsNullOrEmpty(category) || bidBrowser == null)
            {
                return;
            }
            SortFilterSerialization2 sortFilter = new SortFilterSerialization2
            {
                Sort = new List<string>(bidBrowser.Sort ?? new List<string>()),
                RowFilter = (bidBrowser.RowFilter ?? new List<KeyValue>()).Select(kv => new KeyValue(kv.Key, kv.Value)).ToList()
            };
            ApplicationData.SerializeXml(sortFilter, GetFileName(category, fileName));
        }

        /// <summary>The saved sort and row filter of the configuration; null when none is saved.</summary>
        public SortFilterSerialization2 Deserialize(string category, string fileName)
        {
            if (string.IsNullOrEmpty(category))
            {
                return null;
            }
            return ApplicationData.DeserializeXml(typeof(SortFilterSerialization2), GetFileName(category, fileName)) as SortFilterSerialization2;
        }

        /// <summary>Applies the configuration's saved sort and row filter to the browser.</summary>
        public void SetSortAndFilter(ref BidBrowserModify2 bidBrowser, string category, string fileName)
        {
            SortFilterSerialization2 sortFilter = Deserialize(category, fileName);
            if (sortFilter == null)
            {
                return;
            }
            bidBrowser.RowFilter = sortFilter.RowFilter ?? new List<KeyValue>();
            bidBrowser.DataSettingsStarted = false;
            bidBrowser.SetData();
            bidBrowser.DataSettingsStarted = false;
            if (sortFilter.Sort != null && sortFilter.Sort.Count > 0)
            {
                bidBrowser.SortDataGridView(sortFilter.Sort);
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

        private string GetFileName(string category, string fileName)
        {
            return Path.Combine(_folder ?? "", category ?? "", fileName);
        }
    }
}
