/*
 * Prepares the browser for a table-based clash run and answers lookups over two relation tables.
 * ElementRelations pairs an ElementID with a JoinsToElementID, and AdditionalInfo gives each
 * UNIQUE_ID its SpatialElementId. InitIntersection stores the run's data, indexes the main
 * elements, loads the grouping fields, installs a tree view controller and the openings display
 * controller, and only then calls UpdateTree, which hands tree building to that controller. The
 * lookups compare unique id strings with the UNIQUE_ID column of the table passed in. Every id
 * placed in a Select expression first goes through EscapeFilterValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;
using DataTable = System.Data.DataTable;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable;
using LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces;
using LanmeNo.Revit.Extentions.Common.Interfaces;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class BidBrowserModify2 : UserControl
    {
        /// <summary>
        /// Main element id → element, filled by both clash init methods with duplicates ignored.
        /// Neither method clears it, so ids from earlier calls stay.
        /// </summary>
        public Dictionary<long, Element> mainInterferenceCheckElements = new Dictionary<long, Element>();

        /// <summary>
        /// When set, UpdateTree delegates to it instead of building a tree itself; InitIntersection
        /// always leaves it non-null.
        /// </summary>
        public LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces.ITreeViewController treeViewController;
        public void InitIntersection(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler
            , Document currentDocument, List<DocumentInfo> SelectedLinkedDocumentInformationData
            , Dictionary<Element, List<Element>> elementsDictionary, Dictionary<long, long> elementSpaceDictionary
            , LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun InterferenceRunManager, LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces.ITreeViewController treeViewController = null)
        {
            this.SelectedLinkedDocumentInformationData = SelectedLinkedDocumentInformationData;
            _visibleColumns = visibleColumns;
            _dataTable = dataTable;
            _docH = new LanmeNo.ElementExtentions.DocumentContainer(uiApp, false, true);
            _controler = controler;
            this.ElementsDictionary = elementsDictionary;
            this.elementSpaceDictionary = elementSpaceDictionary;
            this.InterferenceRunManagerTable = InterferenceRunManager;
            // Indexes every main element once by id; a key whose Id access throws is skipped.
            if (ElementsDictionary != null && ElementsDictionary.Count > 0)
            {
                if (mainInterferenceCheckElements == null)
                {
                    mainInterferenceCheckElements = new Dictionary<long, Element>();
                }
                foreach (var d in ElementsDictionary)
                {
                    try
                    {
                        if (d.Key.Id != null && !mainInterferenceCheckElements.ContainsKey(d.Key.Id.IntOrLong()))
                        {
                            mainInterferenceCheckElements.Add(d.Key.Id.IntOrLong(), d.Key);
                        }
                    }
                    catch { }
                }
            }
            // The grouping fields must be loaded before UpdateTree runs at the end, because the
            // controller receives _groupFields.
            _controler.GetFilter(out _filter, out _filterSelected);
            _groupFields = _filter.DeserializeSelected().Fields;
            buttonConfigureGrouping.Enabled = true;
            buttonExport2Excel.Enabled = true;
            buttonDrawTable.Enabled = true;
            cmGrid.Enabled = true;

            ///Tree manager
            if (treeViewController == null)
            {
                // The parameter shadows the field, so this. is needed to assign it. With no
                // controller given, a new default controller is bound to this browser.
                this.treeViewController = new SprinklerSystemIntersectTreeViewController { bidBrowser = this };
            }
            else
            {
                try
                {
                    if (treeViewController is SprinklerSystemIntersectTreeViewController)
                    {
                        var treeViewManager = treeViewController as SprinklerSystemIntersectTreeViewController;
                        treeViewManager.bidBrowser = this;
                        this.treeViewController = treeViewManager;
                    }
                    else
                    {
                        // For any other controller type the as cast yields null, setting
                        // bidBrowser throws, and the catch binds a new default controller instead.
                        var treeViewManager = treeViewController as SprinklerSystemIntersectTreeView_ReverseSpace_Controller;
                        treeViewManager.bidBrowser = this;
                        this.treeViewController = treeViewManager;
                    }
                }
                catch
                {
                    var treeViewManager = new SprinklerSystemIntersectTreeViewController();
                    treeViewManager.bidBrowser = this;
                    this.treeViewController = treeViewManager;
                }
            }
            IDislapayDataTable displayDTController;
            // With a display controller set, GetTmpTable and ShowTmpTable delegate to it, and
            // ViewGridRows lists a node's own rows before its children's.
            displayDTController = new ShowDataTableOpenings();
            _displayDTController = displayDTController;

            this.UpdateTree();
        }

        /// <summary>
        /// Scans ElementRelations in order and uses only the first relation whose ElementID equals
        /// UniqueId. It returns every row of dt whose UNIQUE_ID equals that relation's
        /// JoinsToElementID. Later relations of the same id are ignored, and no match gives an
        /// empty list.
        /// </summary>
        public List<DataRow> GetRelatedRows(string UniqueId, DataTable dt)
        {
            List<DataRow> rowsToReturn = new List<DataRow>();
            foreach (DataRow drRel in ElementRelations.Rows)
            {
                if (UniqueId == drRel["ElementID"].ToString())
                {
                    return dt.AsEnumerable().Where(myRow => myRow.Field<string>("UNIQUE_ID") == drRel["JoinsToElementID"].ToString()).ToList();
                }
            }
            return rowsToReturn;
        }
        /// <summary>
        /// Linear scan returning the first row whose UNIQUE_ID text equals UniqueId, or null. Rows
        /// whose column read throws are skipped.
        /// </summary>
        public DataRow GetDataRowUniqueID(DataTable dt, string UniqueId)
        {
            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    if (row["UNIQUE_ID"].ToString() == UniqueId)
                    {
                        return row;
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted Select literal: a'b becomes
        /// a''b. Null stays null, and concatenation then puts nothing between the quotes.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Follows every relation whose ElementID is UniqueId to the dt rows whose UNIQUE_ID is its
        /// JoinsToElementID. A row reached by two relations is listed twice. dt is passed by
        /// reference but never reassigned.
        /// </summary>
        public List<DataRow> GetRelatedRowsInterference(string UniqueId, ref DataTable dt)
        {
            List<DataRow> relatedRows = new List<DataRow>();

            string expression = "[ElementID] = '" + EscapeFilterValue(UniqueId) + "'";
            DataRow[] foundRows;
            foundRows = ElementRelations.Select(expression);

            for (int i = 0; i < foundRows.Length; i++)
            {
                DataRow drRel = foundRows[i];
                var rows = dt.AsEnumerable().Where(myRow => myRow.Field<string>("UNIQUE_ID") == drRel["JoinsToElementID"].ToString());
                if (rows != null)
                {
                    foreach (DataRow row in rows)
                    {
                        relatedRows.Add(row);
                    }
                }
            }
            return relatedRows;
        }
        /// <summary>
        /// For each unique id, removes the relations where it is the ElementID (not where it is the
        /// JoinsToElementID) and its AdditionalInfo rows. Rows.Remove detaches them at once instead
        /// of marking them deleted. A failure for one id does not stop the others.
        /// </summary>
        public void RemoveRowsFromRelatedElement (HashSet<string> ElementsID)
        {
            foreach(var eid in ElementsID)
            {
                string expression = "[ElementID] = '" + EscapeFilterValue(eid) + "'";
                DataRow[] foundRows = null;
                try
                {
                    foundRows = ElementRelations.Select(expression);
                    if (foundRows != null && foundRows.Count() > 0)
                    {
                        foreach(var foundRow in foundRows)
                        {
                            try
                            {
                                ElementRelations.Rows.Remove(foundRow);
                            }
                            catch { }
                        }
                    }
                }
                catch { }
                try
                {
                    expression = "[UNIQUE_ID] = '" + EscapeFilterValue(eid) + "'";
                    foundRows = null;
                    foundRows = AdditionalInfo.Select(expression);
                    if (foundRows != null && foundRows.Count() > 0)
                    {
                        foreach (var foundRow in foundRows)
                        {
                            try
                            {
                                AdditionalInfo.Rows.Remove(foundRow);
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Mirror of GetRelatedRowsInterference: relations whose JoinsToElementID is UniqueId lead
        /// to the dt rows whose UNIQUE_ID is their ElementID.
        /// </summary>
        public List<DataRow> GetRelatedRowsInterferenceReverse(string UniqueId, ref DataTable dt)
        {
            List<DataRow> relatedRows = new List<DataRow>();

            string expression = "[JoinsToElementID] = '" + EscapeFilterValue(UniqueId) + "'";
            DataRow[] foundRows;
            foundRows = ElementRelations.Select(expression);

            for (int i = 0; i < foundRows.Length; i++)
            {
                DataRow drRel = foundRows[i];
                var rows = dt.AsEnumerable().Where(myRow => myRow.Field<string>("UNIQUE_ID") == drRel["ElementID"].ToString());
                if (rows != null)
                {
                    foreach (DataRow row in rows)
                    {
                        relatedRows.Add(row);
                    }
                }
            }
            return relatedRows;
        }
        /// <summary>
        /// Returns the first dt row with the given UNIQUE_ID. It returns null when none matches or
        /// when reading the column throws, for example when dt has no such column.
        /// </summary>
        public DataRow GetRowByUNIQUEID(string UniqueId, ref DataTable dt)
        {
            try
            {
                DataRow row1 = null;
                var rows = dt.AsEnumerable().Where(myRow => myRow.Field<string>("UNIQUE_ID") == UniqueId);
                if (rows != null)
                {
                    foreach (DataRow row in rows)
                    {
                        row1 = row;
                        break;
                    }
                }
                return row1;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Finds an element's spatial element through the relation tables. The id is tried as
        /// ElementID first and as JoinsToElementID second. In both cases the ElementID of the first
        /// found relation is looked up in AdditionalInfo, so in the second case the partner's space
        /// is returned.
        /// </summary>
        public SpatialElement GetSpatialElementFromReletions(string uid)
        {
            try
            {
                string expression = "[ElementID] = '" + EscapeFilterValue(uid) + "'";
                DataRow[] foundRows;
                foundRows = ElementRelations.Select(expression);
                if (foundRows == null || (foundRows != null && foundRows.Count() == 0))
                {
                    expression = "[JoinsToElementID] = '" + EscapeFilterValue(uid) + "'";
                    foundRows = ElementRelations.Select(expression);
                }
                if (foundRows == null || (foundRows != null && foundRows.Count() == 0))
                {
                    return null;
                }
                expression = "[UNIQUE_ID] = '" + EscapeFilterValue(foundRows[0]["ElementID"]?.ToString()) + "'";
                DataRow[] foundElementUids = AdditionalInfo.Select(expression);
                if(foundElementUids == null || (foundElementUids != null && foundElementUids.Count() == 0))
                {
                    return null;
                }
                // SpatialElementId must hold a boxed int: it is unboxed to int, widened to long
                // and resolved in the current document. Any other stored type throws, and the
                // method returns null.
                return CollectorUtils.GetElement(_docH.Doc, (long)(int)foundElementUids[0]["SpatialElementId"]) as SpatialElement;

            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Resolves an id in the current document; returns null when the element is not a
        /// SpatialElement or the lookup throws.
        /// </summary>
        public SpatialElement GetSpatialElement(long spatialId)
        {
            try
            {
                return CollectorUtils.GetElement(_docH.Doc, spatialId) as SpatialElement;            
            }
            catch
            {

            }
            return null;
        }
    }
}
