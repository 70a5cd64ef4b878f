/*
 * Lets the user pick a pipe, duct or other MEP element of an allowed category, walks the connected
 * system from it into a SystemTreeElement tree, and then either selects the walked elements in the
 * Revit model or shows the tree in a modeless SystemElementsForm. Each public entry point follows
 * the same order: PromptUserToSelectPipe gets the element and reference,
 * DefineIfSelectedMepCurveIsBidirectional and DefineDirectionOfSystemBySelectedMepCurve choose the
 * walk direction, SystemManager builds the tree into the root field, and AdditionalDataManager
 * adds data to it. The form is not shown by the entry point itself; an Idling handler shows it on
 * the next idle cycle and unsubscribes once the form has been hidden. StartPoint, the selection
 * filter and the mode flags are public fields that callers set before calling an entry point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Revit.UI.Events;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.MepUtils;
using System.Windows;

using Control = System.Windows.Forms.Control;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemElementsWalkerManager
    {
        /// <summary>
        /// Passed to the pick prompt to limit what the user can click; the range pipe entry point
        /// replaces it with a filter over pipe curves, and that filter stays on this instance
        /// afterwards.
        /// </summary>
        public SelectionFilter.ElementCategoryFilter selectionFilter;
        /// <summary>
        /// Category id values that PromptUserToSelectPipe accepts for the picked element; a pick
        /// outside this set is discarded and the user is asked again.
        /// </summary>
        HashSet<long> predefinedCategoryIds;
        /// <summary>
        /// Category id values treated as system end categories; both selection walkers combine them
        /// with a leaf test (no children) to decide which elements to leave out or keep.
        /// </summary>
        HashSet<long> predefinedSystemEndCategories;
        private Autodesk.Revit.UI.UIApplication _uiApp;
        bool SelectOnlyInModel;
        /// <summary>
        /// Read only by the two-argument SelectElementsFromBuildTreeInModel: omitEnds drops
        /// elements in an end category, justEnds keeps only those.
        /// </summary>
        bool omitEnds;
        bool justEnds;
        /// <summary>
        /// Tree from the most recent build by any entry point; each run overwrites it, and GetRoot
        /// returns it.
        /// </summary>
        SystemTreeElement root;
        /// <summary>
        /// Optional rules table; when it has rows, ShowFormWithJustTreeModless reads its
        /// SprinklerCount, JunctionType and MaxSprinklerCount columns and also re-sorts its
        /// DefaultView by MaxSprinklerCount.
        /// </summary>
        public DataTable DesignPointRulesSetDT { get; set; }

        /// <summary>
        /// When set, passed to the tree builders as the point to walk from, and preferred over the
        /// picked reference's GlobalPoint when choosing the nearest connector.
        /// </summary>
        public XYZ StartPoint;
        public Element StartElement;

        /// <summary>
        /// Read only by BuildTreeWithAdditionalData, to create shared parameters before collecting
        /// data.
        /// </summary>
        public bool CreateSharedParameters = false;
        /// <summary>
        /// When false, the range pipe entry point builds the tree but prepares no form.
        /// </summary>
        public bool ShowData = false;
        public string StatusPromptText = "";

        public bool HideProgress = false;
        public bool DesignPointMode = false;
        public bool UseNearestConnectorToLookFrom = false;
        public bool CompleteSystemInvestigationMode = false;
        public Autodesk.Revit.UI.UIApplication uiApp
        {
            get { return _uiApp; }
            set { _uiApp = value; }
        }

        /// <summary>
        /// Runs the parameterless constructor first, then stores the selection mode flags; it does
        /// not set the application itself, so uiApp has to be assigned before an entry point that
        /// uses _uiApp.
        /// </summary>
        public SystemElementsWalkerManager(bool selectOnlyInModel, bool omitEnds = false, bool justEnds = false)
            : this()
        {
            this.SelectOnlyInModel = selectOnlyInModel;
            this.omitEnds = omitEnds;
            this.justEnds = justEnds;
        }
        /// <summary>
        /// Runs the parameterless constructor first, then stores the application; it does not touch
        /// omitEnds or justEnds.
        /// </summary>
        public SystemElementsWalkerManager(bool selectOnlyInModel, Autodesk.Revit.UI.UIApplication uiApp)
            : this()
        {
            this.SelectOnlyInModel = selectOnlyInModel;
            this._uiApp = uiApp;
        }
        /// <summary>
        /// Passes a local null point by ref to the fuller overload, so any point written back there
        /// is discarded.
        /// </summary>
        public DialogResult ShowSelectedElementsSystem(
            Autodesk.Revit.UI.UIApplication uiApp,
            string transactionName = "System Element Walker",
            bool justRoot = false)
        {
            XYZ pnt = null;
            return ShowSelectedElementsSystem(uiApp, ref pnt, transactionName, justRoot);
        }

        /// <summary>
        /// Builds a bidirectional tree from eSystem and r, then collects additional data on it,
        /// creating shared parameters first when CreateSharedParameters is set. It always returns
        /// OK; any exception goes to the caller. The tree builder uses the _uiApp field while the
        /// data manager uses the uiApp argument.
        /// </summary>
        private DialogResult BuildTreeWithAdditionalData(UIApplication uiApp,
            Element eSystem, Reference r)
        {
            SystemManager smanager = new SystemManager(_uiApp);
            this.root = smanager.BuildLineTreeWithInvisiblePoints(eSystem, r, StartPoint, TreeWalkDirection.Direction.Bidirectional);
            AdditionalDataManager additionalDataManager = new AdditionalDataManager(root, uiApp);
            if (CreateSharedParameters)
            {
                additionalDataManager.CreateSharedParameters(false, true);
            }
            additionalDataManager.CollectAdditionalDataForSystemWithInvisiblePoints();
            return DialogResult.OK;
        }
        /// <summary>
        /// Depth-first, pre-order walk that appends each node's element to newSelectedElementSet
        /// unless the equipment flags drop it; a node with a null element is skipped but its
        /// children are still visited. With neither flag every element is kept; withoutEquipment
        /// alone drops every end-category element; onlyEquipment alone keeps only end-category
        /// leaves; with both, end-category leaves are dropped, other leaves kept and every node
        /// with children dropped.
        /// </summary>
        void SelectElementsFromBuildTreeInModel(SystemTreeElement ste,
            ref List<Element> newSelectedElementSet, bool onlyEquipment, bool withoutEquipment)
        {
            // Hides the progress window as soon as the walk starts; later recursive calls find it
            // already hidden.
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
            if (ste.Element != null)
            {
                // An exception while reading a node drops just that node; the walk still goes on
                // to its children.
                try
                {
                    // Elements without a category or category id are never added, since every rule
                    // needs the category.
                    if (ste != null && ste.Element != null &&
                        ste.Element.Category != null && ste.Element.Category.Id != null)
                    {
                        bool add = true;

                        // The branches are tested in order and only the first match applies, which
                        // is why onlyEquipment together with withoutEquipment still lets a leaf
                        // outside the end categories through.
                        if (withoutEquipment &&
                            (ste.Childs == null || (ste.Childs != null && ste.Childs.Count == 0)))
                        {
                            if (predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                            {
                                add = false;
                            }
                        }
                        else if (!onlyEquipment && withoutEquipment && ste.Childs != null &&
                            ste.Childs.Count > 0)
                        {
                            if (predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                            {
                                add = false;
                            }
                        }
                        else if (onlyEquipment)
                        {
                            // Keeps only an end-category element that is a leaf; a non-end
                            // element, or an end-category element with children, is dropped.
                            if (!predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()) ||
                                (predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()) &&
                                ste.Childs != null && ste.Childs.Count > 0))
                            {
                                add = false;
                            }
                        }
                        if (add)
                        {
                            newSelectedElementSet.Add(ste.Element);
                        }
                    }
                }
                catch
                {

                }
            }
            // Childs is enumerated here without a null check, so every visited node needs a child
            // list, even an empty one.
            foreach (SystemTreeElement childste in ste.Childs)
            {
                SelectElementsFromBuildTreeInModel(childste, ref newSelectedElementSet, onlyEquipment, withoutEquipment);
            }
        }
        /// <summary>
        /// Same pre-order walk as the overload above, but the rules come from the omitEnds and
        /// justEnds fields. The two omitEnds checks together drop any end-category element, leaf or
        /// not; justEnds drops any element whose category is outside the end set. Unlike the other
        /// overload, an element with no category or category id is kept, because each rule needs
        /// the category to drop it. With both flags set, every element that has a category is
        /// dropped.
        /// </summary>
        void SelectElementsFromBuildTreeInModel(SystemTreeElement ste,
            ref List<Element> newSelectedElementSet)
        {
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
            if (ste.Element != null)
            {
                try
                {
                    bool add = true;
                    if (omitEnds)
                    {
                        if (ste != null && ste.Element != null)
                        {
                            if (ste.Childs == null || (ste.Childs != null && ste.Childs.Count == 0))
                            {
                                if (ste.Element.Category != null && ste.Element.Category.Id != null &&
                                 predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                                {
                                    add = false;
                                }

                            }
                        }
                    }
                    if (omitEnds)
                    {
                        if (ste != null && ste.Element != null && ste.Childs != null && ste.Childs.Count > 0)
                        {
                            if (ste.Element.Category != null && ste.Element.Category.Id != null &&
                            predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                            {
                                add = false;
                            }
                        }
                    }
                    if (justEnds)
                    {
                        if (ste != null && ste.Element != null)
                        {
                            if (ste.Element.Category != null && ste.Element.Category.Id != null &&
                            !predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                            {
                                add = false;
                            }
                        }
                    }
                    if (add)
                    {
                        newSelectedElementSet.Add(ste.Element);
                    }
                }
                catch
                {

                }
            }
            foreach (SystemTreeElement childste in ste.Childs)
            {
                SelectElementsFromBuildTreeInModel(childste, ref newSelectedElementSet);
            }
        }
        /// <summary>
        /// For an MEPCurve, takes the connectors lying within 0.0001 of either end point of the
        /// location curve and picks the one closest to StartPoint, or to r.GlobalPoint when
        /// StartPoint is null. That candidate may then be swapped: with at most one reference, the
        /// first end connector with more than one reference wins; with more but not connected, the
        /// first connected end connector wins. For any other element the passed nearestConnector
        /// comes back unchanged, and any exception returns null.
        /// </summary>
        private Connector GetNearestConnectorToReferenceGlobalPoint(Element eSystem, Reference r,
            Connector nearestConnector)
        {
            if (eSystem is MEPCurve)
            {
                try
                {
                    MEPCurve mepcurve = (MEPCurve)eSystem;
                    Curve currCurve = null;
                    if (mepcurve.Location != null)
                    {
                        currCurve = ((LocationCurve)mepcurve.Location).Curve;
                    }
                    ConnectorManager connectorManager = mepcurve.ConnectorManager;
                    // Starts at Double.MaxValue so the first end connector always becomes the
                    // candidate.
                    double dist = Double.MaxValue;
                    if (connectorManager != null)
                    {
                        Connector nearestFilleredConnectorConnector = null;
                        foreach (Connector connector in connectorManager.Connectors)
                        {
                            // Connectors not on an end point of the curve are ignored here and in
                            // both later scans.
                            if (connector.Origin.DistanceTo(CurveUtils.GetEndPoint(currCurve, 0)) < 0.0001 ||
                                connector.Origin.DistanceTo(CurveUtils.GetEndPoint(currCurve, 1)) < 0.0001)
                            {
                                double dist1 = -10;
                                if (StartPoint != null)
                                {
                                    dist1 = connector.Origin.DistanceTo(StartPoint);
                                }
                                else
                                {
                                    dist1 = connector.Origin.DistanceTo(r.GlobalPoint);
                                }
                                if (dist1 < dist)
                                {
                                    dist = dist1;
                                    nearestFilleredConnectorConnector = connector;
                                }
                            }
                        }
                        // Here the candidate has no reference list or at most one entry, so an end
                        // connector with more references is preferred.
                        if (nearestFilleredConnectorConnector != null &&
                            (nearestFilleredConnectorConnector.AllRefs == null ||
                            (nearestFilleredConnectorConnector.AllRefs != null && nearestFilleredConnectorConnector.AllRefs.Size == 0) ||
                            (nearestFilleredConnectorConnector.AllRefs != null && nearestFilleredConnectorConnector.AllRefs.Size == 1)))
                        {
                            foreach (Connector connector in connectorManager.Connectors)
                            {
                                if (connector.Origin.DistanceTo(CurveUtils.GetEndPoint(currCurve, 0)) < 0.0001 ||
                                    connector.Origin.DistanceTo(CurveUtils.GetEndPoint(currCurve, 1)) < 0.0001)
                                {
                                    if (connector.AllRefs != null && connector.AllRefs.Size > 1)
                                    {
                                        nearestConnector = connector;
                                        break;
                                    }
                                }
                            }
                            // Falls back to the distance candidate only when no better connector
                            // was found and the caller passed null; a non-null nearestConnector
                            // passed in is kept instead.
                            if (nearestConnector == null)
                            {
                                nearestConnector = nearestFilleredConnectorConnector;
                            }
                        }
                        else if (nearestFilleredConnectorConnector != null && !nearestFilleredConnectorConnector.IsConnected)
                        {
                            // Reached when the candidate has two or more references but is not
                            // connected; a connected end connector is preferred.
                            foreach (Connector connector in connectorManager.Connectors)
                            {
                                if (connector.Origin.DistanceTo(CurveUtils.GetEndPoint(currCurve, 0)) < 0.0001 ||
                                    connector.Origin.DistanceTo(CurveUtils.GetEndPoint(currCurve, 1)) < 0.0001)
                                {
                                    if (connector.IsConnected)
                                    {
                                        nearestConnector = connector;
                                        break;
                                    }
                                }
                            }
                            if (nearestConnector == null)
                            {
                                nearestConnector = nearestFilleredConnectorConnector;
                            }
                        }
                        else
                        {
                            // A connected candidate with several references is used as is; with no
                            // candidate at all this sets the result to null.
                            nearestConnector = nearestFilleredConnectorConnector;
                        }

                    }
                }
                catch
                {
                    return null;
                }
            }
            return nearestConnector;
        }
        /// <summary>
        /// Returns the tree from the last run, or null if no tree has been built or the last build
        /// returned none.
        /// </summary>
        public SystemTreeElement GetRoot()
        {
            return root;
        }
        /// <summary>
        /// Sets the flags for a tree-only use: nearest-connector lookup on, no shared parameters,
        /// no data form and progress hidden; with ShowData false the range pipe entry point
        /// prepares no form.
        /// </summary>
        public void Init4Tree()
        {
            try
            {
                UseNearestConnectorToLookFrom = true;
                CreateSharedParameters = false;
                ShowData = false;
                HideProgress = true;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Prompts for an element, builds its system tree and replaces the current Revit selection
        /// with the tree's elements filtered by onlyEquipment and withoutEquipment. Returns Cancel
        /// when the pick is cancelled or an error occurs.
        /// </summary>
        public DialogResult SelectSystem(
            bool onlyEquipment = false, bool withoutEquipment = false, string transactionName = "System Element Walker")
        {
            Element eSystem = null;
            Reference r = null;
            PromptUserToSelectPipe(ref eSystem, ref r);
            bool bothBidirectional = true;
            // The direction check runs before the null check; for a null pick or any element that
            // is not an MEPCurve it returns the initial true.
            bothBidirectional = DefineIfSelectedMepCurveIsBidirectional(eSystem, bothBidirectional);
            if (eSystem != null && r != null)
            {
                // A curve with any non-bidirectional connector is walked one way, Supply or
                // Return; otherwise the walk goes both ways.
                if (!bothBidirectional)
                {
                    return AnalyzeAndSelectInModelDirectionalSelectedMepCurve(onlyEquipment, withoutEquipment, eSystem, r);
                }
                else
                {
                    return AnalyzeAndSelectInModelBidirectionalSelectedMepCurve(onlyEquipment, withoutEquipment, eSystem, r);
                }
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Reads the system type from the duct parameter, falling back to the piping one, and
        /// returns Return when its display text contains returnDirection as a case-sensitive
        /// substring; otherwise the passed direction comes back unchanged. For example, a system
        /// type whose text includes the return caption yields Return, while any other keeps Supply.
        /// Since PromptUserToSelectPipe may overwrite the static returnDirection, the match depends
        /// on the Revit language.
        /// </summary>
        private static TreeWalkDirection.Direction DefineDirectionOfSystemBySelectedMepCurve(Element eSystem, TreeWalkDirection.Direction direction)
        {
            Parameter parameter = ParameterUtilsAc.GetParameter(eSystem, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM)
                ?? ParameterUtilsAc.GetParameter(eSystem, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);
            string systemTypeName = parameter != null ? parameter.AsValueString() : null;
            if (systemTypeName != null && systemTypeName.IndexOf(SystemGlobalParameters.returnDirection) >= 0)
            {
                direction = TreeWalkDirection.Direction.Return;
            }

            return direction;
        }

        /// <summary>
        /// Prompts for an element, builds its tree, collects additional data and design points
        /// inside one transaction, then prepares a modeless form that shows only the tree. The form
        /// is only created here; the Idling handler displays it once CanShowForm is set. Returns
        /// Cancel when the pick is cancelled or no tree is built.
        /// </summary>
        public DialogResult ShowFormWithJustTreeModless()
        {
            Element eSystem = null;
            Reference r = null;
            PromptUserToSelectPipe(ref eSystem, ref r);
            bool bothBidirectional = true;
            bothBidirectional = DefineIfSelectedMepCurveIsBidirectional(eSystem, bothBidirectional);
            if (eSystem != null && r != null)
            {
                // revitApp is the application the Idling handler is attached to and detached from,
                // so it is set before subscribing.
                revitApp = _uiApp;
                // Shows a marquee progress window unless one is already open; on the path that
                // builds the form it is hidden just before returning OK.
                if (!Progress.IsShown)
                {
                    Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
                    Progress.ProgressMargue();
                }

                if (!bothBidirectional)
                {
                    TreeWalkDirection.Direction direction = TreeWalkDirection.Direction.Supply;
                    direction = DefineDirectionOfSystemBySelectedMepCurve(eSystem, direction);
                    SystemManager smanager = new SystemManager(_uiApp);
                    root = smanager.BuildLineTreeWithInvisiblePoints(eSystem, r, StartPoint, direction);
                }
                else
                {
                    SystemManager smanager = new SystemManager(_uiApp);
                    root = smanager.BuildLineTreeWithInvisiblePoints(eSystem, r, StartPoint, TreeWalkDirection.Direction.Bidirectional);
                }
                if (this.root != null)
                {
                    // Data collection and design point setting run inside one transaction; the
                    // inner catch swallows any error, so the transaction is always committed with
                    // whatever was done before the error.
                    Transaction t1 = new Transaction(_uiApp.ActiveUIDocument.Document);
                    t1.Start(Localization.GetString("menuItemShowElementsSystem"));
                    try
                    {
                        AdditionalDataManager additionalDataManager = new AdditionalDataManager(root, _uiApp);
                        additionalDataManager.CollectAdditionalDataForSystemWithInvisiblePoints();
                        List<string> orderedPointNames = new List<string>();
                        // Design points are set only when a rules table with rows is present.
                        if (DesignPointRulesSetDT != null && DesignPointRulesSetDT.Rows != null && DesignPointRulesSetDT.Rows.Count > 0)
                        {
                            additionalDataManager.DesignPointRulesSetDT = DesignPointRulesSetDT;
                            // Sorts the default view ascending by MaxSprinklerCount, so its last
                            // row holds the largest value; the sort stays on the caller's table.
                            DesignPointRulesSetDT.DefaultView.Sort = "MaxSprinklerCount";
                            try
                            {
                                foreach (DataRow row in DesignPointRulesSetDT.Rows)
                                {
                                    // For a row with SprinklerCount of -1 and a Centerd junction
                                    // type, the manager's MaxSprinklerCount becomes the largest
                                    // value in the table: with rows of 4, 8 and 12 it becomes 12.
                                    // A failing cast stops the loop, but design points are still
                                    // set.
                                    if ((int)row["SprinklerCount"] == -1)
                                    {
                                        if ((RangeConnectionType)row["JunctionType"] == RangeConnectionType.Centerd)
                                        {
                                            additionalDataManager.MaxSprinklerCount =
                                                (int)DesignPointRulesSetDT.DefaultView[DesignPointRulesSetDT.DefaultView.Count - 1]["MaxSprinklerCount"];
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            additionalDataManager.SetDesignPointsForTreeWithInvisiblePoints(root, ref orderedPointNames);
                        }
                    }
                    catch
                    {

                    }

                    t1.Commit();
                    // Removing before adding keeps the handler attached only once even when an
                    // entry point runs again.
                    revitApp.Idling -= revitApp_Idling;
                    revitApp.Idling += new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>(revitApp_Idling);
                    // The grid panel is disposed and the second panel collapsed with zero minimum
                    // size, so the form keeps only the tree, which fills the 500-wide form through
                    // the splitter distance.
                    _modlessSystemElementsForm = new SystemElementsForm(_uiApp, false, Localization.GetString("labelElementsSystem"));
                    if (_modlessSystemElementsForm.tableLayoutPanelGrid != null)
                    {
                        _modlessSystemElementsForm.tableLayoutPanelGrid.Dispose();
                    }
                    _modlessSystemElementsForm.MinimumSize = new System.Drawing.Size(125, 125);

                    _modlessSystemElementsForm.Width = 500;
                    _modlessSystemElementsForm.splitContainer1.FixedPanel = FixedPanel.Panel2;
                    _modlessSystemElementsForm.splitContainer1.SplitterDistance = _modlessSystemElementsForm.Width;
                    _modlessSystemElementsForm.splitContainer1.Panel2Collapsed = true;
                    _modlessSystemElementsForm.splitContainer1.Panel2MinSize = 0;
                    _modlessSystemElementsForm.InitOnlyTree(root);
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                    // Tells the Idling handler to show the form on the next idle cycle.
                    CanShowForm = true;
                    return DialogResult.OK;
                }
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Same flow as ShowFormWithJustTreeModless, but the pick is limited to pipe curves through
        /// a range pipe filter and the tree is built by the range variant, which also reports the
        /// connection type and whether range detection ran. No transaction is opened and only
        /// pipe-type data is collected. The form is prepared only when ShowData is set; when a tree
        /// is built, OK is returned either way.
        /// </summary>
        public DialogResult ShowFormWithJustTreeModlessForRangePipe()
        {
            Reference r = null;
            Element eSystem = null;
            this.selectionFilter = new MepUtils.SelectionFilters.SelectionFiletersMEP.RangePipeFilter(
                new BuiltInCategory[] { BuiltInCategory.OST_PipeCurves }, false);
            StatusPromptText = Localization.GetString("messageSelectRangePipe");
            PromptUserToSelectPipe(ref eSystem, ref r);
            bool bothBidirectional = true;
            bothBidirectional = DefineIfSelectedMepCurveIsBidirectional(eSystem, bothBidirectional);
            RangeConnectionType connType = RangeConnectionType.Unknown;

            bool RangeDetectionMode = false;
            if (eSystem != null && r != null)
            {
                revitApp = _uiApp;
                if (!Progress.IsShown)
                {
                    Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
                    Progress.ProgressMargue();
                }

                if (!bothBidirectional)
                {
                    TreeWalkDirection.Direction direction = TreeWalkDirection.Direction.Supply;
                    direction = DefineDirectionOfSystemBySelectedMepCurve(eSystem, direction);
                    SystemManager smanager = new SystemManager(_uiApp);
                    root = smanager.BuildLineTreeWithInvisiblePointsForRange(eSystem, r, ref connType, ref RangeDetectionMode, StartPoint, direction);
                }
                else
                {
                    SystemManager smanager = new SystemManager(_uiApp);
                    root = smanager.BuildLineTreeWithInvisiblePointsForRange(eSystem, r, ref connType, ref RangeDetectionMode, StartPoint, TreeWalkDirection.Direction.Bidirectional);
                }
                if (root != null)
                {
                    AdditionalDataManager additionalDataManager = new AdditionalDataManager(root, _uiApp);
                    additionalDataManager.CollectAdditionalDataForSystemOnlyForPipeTypes();

                    // Stores the detected connection type on the root, creating its info object if
                    // it has none, only when range detection ran.
                    if (RangeDetectionMode)
                    {
                        if (root.SystemTreeElementAdditionalInfo == null)
                        {
                            this.root.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                        }
                        this.root.SystemTreeElementAdditionalInfo.RangeConnectionType = connType;
                    }

                    if (ShowData)
                    {
                        revitApp.Idling -= revitApp_Idling;
                        revitApp.Idling += new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>(revitApp_Idling);
                        _modlessSystemElementsForm = new SystemElementsForm(_uiApp, false, Localization.GetString("labelRangePipeElementSystem"));
                        if (_modlessSystemElementsForm.tableLayoutPanelGrid != null)
                        {
                            _modlessSystemElementsForm.tableLayoutPanelGrid.Dispose();
                        }
                        _modlessSystemElementsForm.MinimumSize = new System.Drawing.Size(125, 125);

                        _modlessSystemElementsForm.Width = 500;
                        _modlessSystemElementsForm.splitContainer1.FixedPanel = FixedPanel.Panel2;
                        _modlessSystemElementsForm.splitContainer1.SplitterDistance = _modlessSystemElementsForm.Width;
                        _modlessSystemElementsForm.splitContainer1.Panel2Collapsed = true;
                        _modlessSystemElementsForm.splitContainer1.Panel2MinSize = 0;
                        _modlessSystemElementsForm.InitOnlyTree(root);
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                        CanShowForm = true;
                    }
                    return DialogResult.OK;
                }
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Recursively draws a unit vector along +Z at each invisible point in the tree; the node
        /// passed in is not checked itself, only its descendants. A draw that throws is skipped.
        /// </summary>
        private void DrawInvisiblePoints(SystemTreeElement root)
        {
            foreach (SystemTreeElement child in root.Childs)
            {
                if (child.InvisiblePoint)
                {
                    try
                    {
                        DrawUtils.DrawVector(_uiApp.ActiveUIDocument.Document, child.InvisiblePointLocation, new XYZ(0f, 0f, 1f), 0);
                    }
                    catch { }
                }
                if (child.Childs != null)
                {
                    DrawInvisiblePoints(child);
                }
            }
        }

        /// <summary>
        /// Form prepared by the tree entry points and shown by revitApp_Idling; CanShowForm is set
        /// once it is ready and cleared when the handler shows it.
        /// </summary>
        SystemElementsForm _modlessSystemElementsForm;
        bool CanShowForm = false;

        /// <summary>
        /// Runs on every Revit idle cycle while subscribed. When the form exists but is hidden, it
        /// shows it if CanShowForm is set, clearing the flag so it is shown once; a hidden form
        /// with the flag already cleared is dropped and the handler unsubscribes itself. A visible
        /// form leaves everything as it is.
        /// </summary>
        private void revitApp_Idling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
            if (_modlessSystemElementsForm != null)
            {
                if (!_modlessSystemElementsForm.Visible)
                {
                    if (CanShowForm)
                    {
                        CanShowForm = false;
                        {
                            // Shown with a FormWrapper instance passed as the owner argument.
                            _modlessSystemElementsForm.Show(new FormWrapper());
                        }
                    }
                    else
                    {
                        _modlessSystemElementsForm = null;
                        revitApp.Idling -= revitApp_Idling;
                    }
                }
            }
        }
        Autodesk.Revit.UI.UIApplication revitApp;
        /// <summary>
        /// Builds a bidirectional tree, clears the Revit selection and selects the filtered tree
        /// elements; an empty result leaves the selection cleared and still returns OK. Any error
        /// hides the progress window, shows the message and returns Cancel.
        /// </summary>
        private DialogResult AnalyzeAndSelectInModelBidirectionalSelectedMepCurve(
            bool onlyEquipment, bool withoutEquipment,
            Element eSystem, Reference r)
        {
            try
            {
                if (!Progress.IsShown)
                {
                    Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
                    Progress.ProgressMargue();
                }
                SystemManager smanager = new SystemManager(_uiApp);
                this.root = smanager.BuildLineTreeWithInvisiblePoints(eSystem, r, StartPoint, TreeWalkDirection.Direction.Bidirectional);
                // The old selection is cleared even when nothing is selected afterwards.
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                List<Element> newSelectedElementSet = new List<Element>();
                SelectElementsFromBuildTreeInModel(root, ref newSelectedElementSet, onlyEquipment, withoutEquipment);
                if (!CollectionUtils.IsNullOrEmptyIList(newSelectedElementSet))
                {
                    try
                    {

                        SelectionUtils.SelectElements(_uiApp.ActiveUIDocument, newSelectedElementSet, true);

                    }
                    catch (Exception ex)
                    {
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                        Utilities.MessageBoxUtilities.ShowMessage(ex.Message, MessageBoxIcon.Error);
                        return DialogResult.Cancel;
                    }
                }
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                return DialogResult.OK;
            }
            catch (Exception ex)
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                Utilities.MessageBoxUtilities.ShowMessage(ex.Message, MessageBoxIcon.Error);
                return DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Same as the bidirectional variant except the walk direction, which is Supply unless the
        /// system type name matches the return caption.
        /// </summary>
        private DialogResult AnalyzeAndSelectInModelDirectionalSelectedMepCurve(
            bool onlyEquipment, bool withoutEquipment,
            Element eSystem, Reference r)
        {
            try
            {
                if (!Progress.IsShown)
                {
                    Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
                    Progress.ProgressMargue();
                }
                TreeWalkDirection.Direction direction = TreeWalkDirection.Direction.Supply;
                direction = DefineDirectionOfSystemBySelectedMepCurve(eSystem, direction);
                SystemManager smanager = new SystemManager(_uiApp);
                this.root = smanager.BuildLineTreeWithInvisiblePoints(eSystem, r, StartPoint, direction);
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
                List<Element> newSelectedElementSet = new List<Element>();
                SelectElementsFromBuildTreeInModel(root, ref newSelectedElementSet, onlyEquipment, withoutEquipment);
                if (!CollectionUtils.IsNullOrEmptyIList(newSelectedElementSet))
                {
                    try
                    {

                        SelectionUtils.SelectElements(_uiApp.ActiveUIDocument, newSelectedElementSet, true);

                    }
                    catch (Exception ex)
                    {
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }
                        Utilities.MessageBoxUtilities.ShowMessage(ex.Message, MessageBoxIcon.Error);
                        return DialogResult.Cancel;
                    }
                }
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                return DialogResult.OK;
            }
            catch (Exception ex)
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                Utilities.MessageBoxUtilities.ShowMessage(ex.Message, MessageBoxIcon.Error);
                return DialogResult.Cancel;
            }
        }


        /// <summary>
        /// Returns false as soon as the element is an MEPCurve with any connector whose flow
        /// direction is not Bidirectional; otherwise returns the passed value. A curve with no
        /// connector manager, any other element and a null element all keep the passed value, and
        /// an error partway through keeps whatever was set before it.
        /// </summary>
        private static bool DefineIfSelectedMepCurveIsBidirectional(Element eSystem, bool bothBidirectional)
        {
            try
            {
                if (eSystem is MEPCurve)
                {
                    try
                    {
                        ConnectorManager cm = ((MEPCurve)eSystem).ConnectorManager;
                        if (cm != null)
                        {
                            foreach (Connector conn in cm.Connectors)
                            {
                                if (conn.Direction != FlowDirectionType.Bidirectional)
                                {
                                    bothBidirectional = false;
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch
            {

            }
            return bothBidirectional;
        }

        /// <summary>
        /// Asks the user to pick an element until one is picked whose category id is in
        /// predefinedCategoryIds, or until the user cancels, which leaves both eSystem and r null.
        /// An element with no category or category id is rejected too; an eSystem passed in that
        /// passes the test is accepted without a prompt, and one that fails is reset and the user
        /// is prompted.
        /// </summary>
        private void PromptUserToSelectPipe(ref Element eSystem, ref Reference r)
        {
            // In a Russian Revit session the shared static direction captions are overwritten,
            // which changes what DefineDirectionOfSystemBySelectedMepCurve matches from then on.
            if (_uiApp.Application.Language == Autodesk.Revit.ApplicationServices.LanguageType.Russian)
            {
                SystemGlobalParameters.supplyDirection = "Приточная";
                SystemGlobalParameters.returnDirection = "Обратная";
            }
            try
            {
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
            }
            catch { }
            while (true)
            {
                bool cancelled = false;
                if (eSystem == null)
                {
                    string messageSelectPipeDuct = Localization.GetString("messageSelectPipeDuct");
                    cancelled = false;
                    // A pick that returns no reference without cancelling leaves eSystem null, so
                    // the loop prompts again.
                    r = SelectionUtils.PromptUserToSelectInModelReference(_uiApp.ActiveUIDocument, Autodesk.Revit.UI.Selection.ObjectType.Element,
                            selectionFilter, messageSelectPipeDuct, ref cancelled);
                    if (cancelled)
                    {
                        eSystem = null;
                        r = null;
                        return;
                    }
                    if (r != null)
                    {
                        eSystem = _uiApp.ActiveUIDocument.Document.GetElement(r);
                    }
                }
                // && binds tighter than ||, so this rejects an element whose category is outside
                // the allowed set, one with no category, or one with no category id.
                if (eSystem != null && eSystem.Category != null &&
                    eSystem.Category.Id != null &&
                   !predefinedCategoryIds.Contains(eSystem.Category.Id.IntOrLong())
                   || (eSystem != null && eSystem.Category == null) ||
                   (eSystem != null && eSystem.Category != null && eSystem.Category.Id == null))
                {
                    eSystem = null;
                }
                else
                {
                    if (eSystem != null)
                    {
                        break;
                    }
                }
            }
        }
    }
}
