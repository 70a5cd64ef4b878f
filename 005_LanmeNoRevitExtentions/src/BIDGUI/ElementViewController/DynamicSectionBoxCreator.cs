/*
 * Crops a Revit 3D view's section box to follow the elements listed or selected in a grid, and
 * later puts the view's first section box back. The constructors capture the active 3D view and
 * its box once, and the bid-data constructor wires form-closing, tree-selection and optional
 * grid-selection events. A checkbox built by CreateDynamicSectionBoxControl switches the behaviour
 * on and off, and each change is queued through TaskExecutor under ModelessDomainName. In modal
 * mode each change is also wrapped in a transaction this class opens itself, plus a
 * sub-transaction on the DocumentContainer. Level-based cropping runs from the lowest element
 * level to just under the next level above the highest one, while selection-based cropping wraps
 * the selected elements' bounding boxes.
 */
using Ac.Mui;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Utilities.AppDomainUtils;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using System.Windows.Forms;
using LanmeNo.Utilities;
using LanmeNo.Utilities.RevitDialogs;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Revit.Extentions.BIDGUI.UserControls;
using LanmeNo.Global;

namespace LanmeNo.Revit.Extentions.BIDGUI.ElementViewController
{
    public class DynamicSectionBoxCreator
    {
        #region ExportedProperties
        /// <summary>
        /// Name of the grid column to read elements from; only used together with
        /// DefinedDataGridView when no UcBidData was given.
        /// </summary>
        public string DefinedDataGridViewElementColumn { get; set; }
        #endregion
        /// <summary>
        /// Passed to TaskExecutor.ExecuteTaskModalOrModless with every queued action; the
        /// constructors replace it only when given a non-blank name.
        /// </summary>
        public string ModelessDomainName = @"LanmeNo.Revit.Extentions.Modeless_Task_Executor";

        /// <summary>
        /// Fallback grid read by BoxLevelsWithSelectedElements when the instance was built without
        /// a UcBidData.
        /// </summary>
        public DataGridView DefinedDataGridView { get; set; }

        /// <summary>
        /// When Modal, each box operation opens and commits its own transaction; otherwise it only
        /// opens a sub-transaction and leaves the outer one to its caller.
        /// </summary>
        public FormDialogType FormDialogType = FormDialogType.Modal;

        protected DocumentContainer _docHolder;
        protected UcBidData _bidData;

        /// <summary>
        /// True while dynamic cropping is on; set from the checkbox in CreateDynamicSectionBox and
        /// read by the tree and grid handlers to choose between cropping and resetting.
        /// </summary>
        protected bool _dynamicSectionBoxStatus = false;

        /// <summary>
        /// Gate for selection-based cropping: the grid's MouseDown clears it and a handled
        /// selection change sets it, and _bidBrowser_ElementAfterSelect only crops while it is
        /// true.
        /// </summary>
        public bool _isLoaded = false;
        protected CheckBox _checkBoxDynamicSectionBox;

        public bool DynamicSectionBoxStatus
        {
            get { return _dynamicSectionBoxStatus; }
            set { _dynamicSectionBoxStatus = value; }
        }

        public CheckBox CheckBoxDynamicSectionBox
        {
            get { return _checkBoxDynamicSectionBox; }
            set { _checkBoxDynamicSectionBox = value; }
        }

        private string checkStateSavingCode = "DynamicSectionBoxChecked";
        /// <summary>
        /// Static, so the stored checkbox states are shared by every instance in the same AppDomain
        /// and last as long as it does; the getter creates the dictionary on first use.
        /// </summary>
        static Dictionary<string, bool> _dynCheckboxpersistance = null;
        public static Dictionary<string, bool> DynCheckboxpersistance
        {
            get
            {
                if (_dynCheckboxpersistance == null)
                {
                    _dynCheckboxpersistance = new Dictionary<string, bool>();
                }
                return _dynCheckboxpersistance;
            }
        }

        /// <summary>
        /// Gets DynamicSectionBoxStatus from persistance.
        /// </summary>
        public void GetDynamicSectionBoxSessionValue()
        {
            try
            {
                bool value = false;
                // The key is the component name, so each component keeps its own checkbox state.
                string componentName = ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(componentName))
                {
                    value = DynCheckboxpersistance[componentName];
                }
                if (value != false)
                {
                    CheckBoxDynamicSectionBox.Checked = value;
                }
            }
            catch { }
        }

        /// <summary>
        /// Gets IsCheckStateLoaded from persistance.
        /// </summary>
        public bool IsDynamicSectionBoxSessionValueAvailable()
        {
            try
            {
                string componentName = ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(componentName))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Sets IsCheckStateLoaded to persistance.
        /// </summary>
        public void SetDynamicSectionBoxSessionValue()
        {
            try
            {
                string componentName = ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(componentName))
                {
                    DynCheckboxpersistance[componentName] = CheckBoxDynamicSectionBox.Checked;
                }
                else
                {
                    DynCheckboxpersistance.Add(componentName, CheckBoxDynamicSectionBox.Checked);
                }
            }
            catch { }
        }

        /// <summary>
        /// Section box of the view captured at construction, kept for ResetSectionBox to restore.
        /// </summary>
        BoundingBoxXYZ _originalBox;
        /// <summary>
        /// Whether that view's section box was active at capture time, restored next to the box
        /// itself.
        /// </summary>
        bool _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE;

        /// <summary>
        /// The 3D view that was active when the instance was set up; it stays fixed even if the
        /// user switches views later.
        /// </summary>
        View3D _view3d;

        public BoundingBoxXYZ OriginalBox
        {
            get { return _originalBox; }
            set { _originalBox = value; }
        }

        public bool OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE
        {
            get { return _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE; }
            set { _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = value; }
        }

        /// <summary>
        /// Other 3D views that were active when Current3DView was read; ResetSectionBox toggles
        /// their section box parameter but does not restore their boxes.
        /// </summary>
        List<View3D> _allModifiedViews = new List<View3D>();

        /// <summary>
        /// Returns the document's active view as a View3D, or null if it isn't one or reading it
        /// throws. As a side effect, any active 3D view other than _view3d is recorded once, by Id,
        /// in _allModifiedViews.
        /// </summary>
        public View3D Current3DView
        {
            get
            {
                try
                {
                    View3D activeView = _docHolder.CurrentProjectDocument.ActiveView as View3D;
                    if (activeView != null)
                    {
                        if (activeView.Id != _view3d.Id)
                        {
                            if (!_allModifiedViews.Any(x => x.Id == activeView.Id))
                            {
                                _allModifiedViews.Add(activeView);
                            }
                        }
                    }
                    return activeView;
                }
                catch { }
                return null;
            }
        }

        /// <summary>
        /// True when the active view at setup was not a 3D view; CreateDynamicSectionBox then
        /// unchecks the box and ResetSectionBox does nothing.
        /// </summary>
        public bool cantCreate = false;

        /// <summary>
        /// Constructor for callers without a UcBidData: no events are wired, and the grid comes
        /// from DefinedDataGridView.
        /// </summary>
        public DynamicSectionBoxCreator(DocumentContainer docHolder, string modellesDomainName = "")
        {
            if (!string.IsNullOrWhiteSpace(modellesDomainName))
            {
                ModelessDomainName = modellesDomainName;
            }
            _docHolder = docHolder;
            InitAndCheckFor3dView();
        }

        /// <summary>
        /// Wires the bid-data form and grid to this instance; setSectionBoxOnRowSelection decides
        /// whether grid clicks and selection changes crop the view to the selected rows.
        /// </summary>
        public DynamicSectionBoxCreator(UcBidData bidData, DocumentContainer docHolder, string modellesDomainName = "", bool setSectionBoxOnRowSelection = false)
        {
            if (!string.IsNullOrWhiteSpace(modellesDomainName))
            {
                ModelessDomainName = modellesDomainName;
            }
            _bidData = bidData;
            _docHolder = docHolder;

            // FindForm returns null if the control is not on a form yet; the exception is
            // swallowed and the box is then not reset on close.
            try
            {
                _bidData.FindForm().FormClosing += new FormClosingEventHandler(BidDataForm_FormClosing);
            }
            catch { }

            // Because this block shares one catch, a failure while wiring events also skips
            // InitAndCheckFor3dView, leaving _view3d unset and cantCreate false.
            try
            {
                _bidData.TreeAfterSelect += _bidBrowser_TreeAfterSelect;

                if (setSectionBoxOnRowSelection)
                {
                    _bidData.dataGridView.MouseDown += dataGridView_MouseDown;
                    _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
                }

                InitAndCheckFor3dView();
            }
            catch { }
        }

        /// <summary>
        /// Records whether the active view is 3D and, only on the first successful call, stores its
        /// section box and clip flag as the restore point, so later calls cannot overwrite it.
        /// </summary>
        private void InitAndCheckFor3dView()
        {
            try
            {
                _view3d = _docHolder.CurrentProjectDocument.ActiveView as View3D;
                if (_view3d == null)
                {
                    cantCreate = true;
                }
                else
                {
                    cantCreate = false;

                    if (_originalBox == null)
                    {
                        //save these for restoring at ResetSectionBox
                        _originalBox = BoundingBoxUtils.GetSectionBox(_view3d);
                        _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(_view3d, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE);
                    }
                }
            }catch { }
        }

        /// <summary>
        /// Builds the dynamic section box checkbox in cell (0,0) of the bid-data panel; it does
        /// nothing without a UcBidData.
        /// </summary>
        public virtual void CreateDynamicSectionBoxControl()
        {
            if (_bidData != null)
            {
                try
                {
                    _bidData.tableLayoutPanelDynamic.SuspendLayout();

                    _checkBoxDynamicSectionBox = new CheckBox();
                    _checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
                    _checkBoxDynamicSectionBox.Text = Localization.GetString("checkBoxDynamicSectionBox");
                    _checkBoxDynamicSectionBox.AutoSize = true;
                    _checkBoxDynamicSectionBox.Anchor = AnchorStyles.Right;
                    _checkBoxDynamicSectionBox.BringToFront();
                    // The handler is attached before the stored state is restored below, so a
                    // restored true state crops the view at once.
                    _checkBoxDynamicSectionBox.CheckedChanged += checkBoxDynamicSectionBox_CheckedChanged;
                    _bidData.tableLayoutPanelDynamic.Controls.Add(_checkBoxDynamicSectionBox, 0, 0);

                    _bidData.tableLayoutPanelDynamic.ResumeLayout();
                    _bidData.tableLayoutPanelDynamic.PerformLayout();

                    GetDynamicSectionBoxSessionValue();
                }
                catch { }
            }
        }

        /// <summary>
        /// Crops the current 3D view vertically to the levels of all elements in the grid rows,
        /// keeping the box's present X and Y. Example: levels at 0, 10 and 20 with row elements on
        /// level 10 give minSelected 10 and aboveLev 20, and after the decrements the box runs from
        /// Z 9 to Z 19.
        /// </summary>
        public virtual void BoxLevelsWithSelectedElements()
        {
            if (FormDialogType == FormDialogType.Modal)
            {
                // Opened only in modal mode; the finally block below runs the commit again with
                // true on every exit path.
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }

            try
            {
                // Every Level in the document is collected so the next level above the highest
                // selected one can be found.
                IList<Element> allLevels =
                    (new FilteredElementCollector(_docHolder.CurrentProjectDocument)
                    .OfClass(typeof(Level))
                    .ToElements());

                if (allLevels != null && allLevels.Count > 0)
                {
                    List<Level> allLevels2 = new List<Level>();
                    foreach (Element element in allLevels)
                    {
                        if (element != null)
                        {
                            allLevels2.Add((Level)element);
                        }
                    }

                    if (allLevels2 != null && allLevels.Count > 0)
                    {
                        allLevels2.OrderBy(level => level.ProjectElevation);

                        List<Level> selectedElementLevels = new List<Level>();

                        List<Element> rowsElems = null;
                        // Rows come from the bid-data grid with an empty column name, or from
                        // DefinedDataGridView with the configured column; with neither grid,
                        // rowsElems stays null and nothing changes.
                        if (_bidData != null)
                        {
                            rowsElems = _bidData.dataGridView.GetGridViewRowsElements("");
                        }
                        else if (DefinedDataGridView != null)
                        {
                            rowsElems = DefinedDataGridView.GetGridViewRowsElements(DefinedDataGridViewElementColumn);
                        }

                        if (rowsElems != null && rowsElems.Count > 0)
                        {
                            foreach (Element elem in rowsElems)
                            {
                                if (elem != null)
                                {
                                    // Elements whose level LevelUtils cannot find add nothing, so
                                    // the view is left untouched when no row element has a level.
                                    Level lev = LevelUtils.GetLevel(elem);
                                    if (lev != null)
                                    {
                                        selectedElementLevels.Add(lev);
                                    }
                                }
                            }
                        }

                        if (selectedElementLevels != null && selectedElementLevels.Count > 0)
                        {
                            // Reading Current3DView here also records the view in
                            // _allModifiedViews if it is not the captured one.
                            View3D current3dView = Current3DView;
                            if (current3dView != null)
                            {
                                _docHolder.StartSubTransaction();

                                // The section box parameter is turned off, the document
                                // regenerated, then turned on, so the view's box is active when
                                // its extents are read and set below.
                                ParameterUtilsAc.SetParameterValue(current3dView, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false);

                                DocumentRefreshUtils.RegenerateDocument(current3dView.Document);

                                ParameterUtilsAc.SetParameterValue(current3dView, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true);

                                // Sorting by ProjectElevation puts the lowest selected level first
                                // and the highest last for the two ElementAt reads.
                                var selectedElementLevels2 = selectedElementLevels.OrderBy(level => level.ProjectElevation);

                                if (selectedElementLevels2.Count() == 0)
                                {
                                    selectedElementLevels2 = allLevels2.OrderBy(level => level.ProjectElevation);
                                }

                                double minSelected = (selectedElementLevels2.ElementAt(0)).ProjectElevation;
                                double maxSelected = (selectedElementLevels2.ElementAt(selectedElementLevels2.Count() - 1)).ProjectElevation;

                                // Levels strictly above the highest selected one; the lowest of
                                // them is the top of the crop.
                                var maxLevels = allLevels2.Where(level => level.ProjectElevation > maxSelected);

                                double aboveLev = 0;
                                if (maxLevels.Count() > 0)
                                {
                                    aboveLev = maxLevels.Min(level => level.ProjectElevation);
                                }
                                else
                                {
                                    // With no level above the highest selected one, the top is
                                    // fixed at 100, or 99 after the decrement below.
                                    aboveLev = 100;
                                }

                                // Both Z values are lowered by one, so the box starts one unit
                                // below the lowest selected level and ends one unit below the next
                                // level up.
                                minSelected--;
                                aboveLev--;

                                var currentBox = BoundingBoxUtils.GetSectionBox(current3dView);

                                // Only Z is replaced; X and Y come from the view's current box, so
                                // the horizontal crop stays as it was.
                                SetSectionBox(currentBox, new XYZ(currentBox.Min.X, currentBox.Min.Y, minSelected), new XYZ(currentBox.Max.X, currentBox.Max.Y, aboveLev));

                                // The edited box is written back to the view; changing the
                                // BoundingBoxXYZ object alone does not change the view.
                                BoundingBoxUtils.SetSectionBox(current3dView, currentBox);

                                _docHolder.CommitSubTransaction();

                                _docHolder.RegenerateWithRefreshActiveView();

                                if (FormDialogType == FormDialogType.Modal)
                                {
                                    _docHolder.CommitTransaction();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                // Runs on every exit, including returns and swallowed exceptions, so the
                // sub-transaction is always closed with the true flag.
                _docHolder.CommitSubTransaction(true);

                if (FormDialogType == FormDialogType.Modal)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }


        /// <summary>
        /// Sets the box's Min and Max and enables it; errors are swallowed. With a non-null
        /// Transform, each point keeps its X and Y but takes the Z it has once mapped through the
        /// inverse transform into the box's local frame; a new BoundingBoxXYZ has an identity
        /// Transform, so Z is then unchanged.
        /// </summary>
        private void SetSectionBox(BoundingBoxXYZ currentBox, XYZ min, XYZ max)
        {
            try
            {
                if (currentBox != null)
                {
                    if (currentBox.Transform != null)
                    {
                        currentBox.Min = PointUtils.GetXYZWithZ(min, currentBox.Transform.Inverse.OfPoint(min).Z);
                        currentBox.Max = PointUtils.GetXYZWithZ(max, currentBox.Transform.Inverse.OfPoint(max).Z);

                        currentBox.Enabled = true;
                    }
                    else
                    {
                        currentBox.Min = min;
                        currentBox.Max = max;

                        currentBox.Enabled = true;
                    }
                }
            }
            catch
            {


            }
        }

        /// <summary>
        /// Crops the current 3D view to the union of the given elements' bounding boxes, widened
        /// horizontally, and then shows the host-model elements. Warning dialogs whose text is
        /// listed in RevitDialogSupressor are answered automatically while it runs.
        /// </summary>
        public void BoxLevelsWithSelectedElement222(List<Element> elements, Document document)
        {
            // Subscribed for this call only; all exceptions in the body are caught, so the
            // unsubscribe at the end always runs.
            _docHolder.UiApp.DialogBoxShowing += UiApp_DialogBoxShowing;

            if (FormDialogType == FormDialogType.Modal)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }

            try
            {
                if (Current3DView != null)
                {
                    _docHolder.StartSubTransaction();
                    if (elements != null && elements.Count > 0)
                    {
                        Outline elemsOutline = null;

                        foreach (Element element in elements)
                        {
                            if (element != null)
                            {
                                BoundingBoxXYZ bbox = BoundingBoxUtils.GetBoundingBox(element);
                                if (bbox != null)
                                {
                                    var min = bbox.Min;
                                    var max = bbox.Max;

                                    // A linked element's box is in its link's coordinates; the
                                    // link instance transform maps both corners into the host
                                    // model so all boxes share one frame.
                                    if (_docHolder.IsElementLinked(element))
                                    {
                                        var docInfoLink = DocumentInfo.GetLinkedDocument(_docHolder.LinkedDocumentsInfo, element);
                                        if (docInfoLink != null)
                                        {
                                            if (docInfoLink.LinkDocInst != null)
                                            {
                                                var tra = docInfoLink.LinkDocInst.GetTransform();
                                                if (tra != null)
                                                {
                                                    min = tra.OfPoint(min);
                                                    max = tra.OfPoint(max);
                                                }
                                            }
                                        }
                                    }

                                    // The first box starts the outline and each later corner grows
                                    // it, so the outline ends up covering every element box.
                                    if (elemsOutline == null)
                                    {
                                        elemsOutline = new Outline(min, max);
                                    }
                                    else
                                    {
                                        elemsOutline.AddPoint(min);
                                        elemsOutline.AddPoint(max);
                                    }
                                }
                            }
                        }

                        if (elemsOutline != null)
                        {
                            var min = elemsOutline.MinimumPoint;
                            var max = elemsOutline.MaximumPoint;

                            //ak je rovnaka mala tolerancia
                            if (Math.Abs(min.Z - max.Z) < 3)
                            {
                                min = new XYZ(elemsOutline.MinimumPoint.X, elemsOutline.MinimumPoint.Y, elemsOutline.MinimumPoint.Z - 1);
                                max = new XYZ(elemsOutline.MaximumPoint.X, elemsOutline.MaximumPoint.Y, elemsOutline.MaximumPoint.Z + 1);
                            }

                            // Tall unions keep their raw bottom and have their top lowered by 0.5;
                            // spans from 3 up to 4 are kept unchanged.
                            else if (Math.Abs(min.Z - max.Z) >= 4)
                            {
                                min = new XYZ(elemsOutline.MinimumPoint.X, elemsOutline.MinimumPoint.Y, elemsOutline.MinimumPoint.Z);
                                max = new XYZ(elemsOutline.MaximumPoint.X, elemsOutline.MaximumPoint.Y, elemsOutline.MaximumPoint.Z - 0.5);
                            }

                            // A union whose corners are 0.1 or less apart is skipped and the view
                            // keeps its current box.
                            if (min.DistanceTo(max) > 0.1)
                            {
                                var pointMin = min;
                                var pointMax = max;
                                var vectorz = VectorUtils.GetVector(pointMin, pointMax);
                                var angleViewZaz = vectorz.AngleTo(XYZ.BasisZ);

                                // These two vectors run from the min corner along Y and along X
                                // and are flattened to Z 0, so Expand3 gets only horizontal
                                // directions to widen the box along, with 5 as its amount.
                                var pointNextScaled = new XYZ(pointMin.X, pointMax.Y, pointMin.Z);
                                var vectorNextScaled = VectorUtils.GetVector(pointMin, pointNextScaled);

                                var pointNext = new XYZ(pointMax.X, pointMin.Y, pointMin.Z);
                                var vectorNext = VectorUtils.GetVector(pointMin, pointNext);
                                vectorNextScaled = PointUtils.GetXYZWithZ(vectorNextScaled, 0);
                                vectorNext = PointUtils.GetXYZWithZ(vectorNext, 0);

                                var newB = new BoundingBoxXYZ() { Min = pointMin, Max = pointMax, Enabled = true };
                                BoundingBoxUtils.Expand3(newB, vectorNextScaled, vectorNext, 5);
                                pointMin = newB.Min;
                                pointMax = newB.Max;

                                // Z is put back to the values chosen above, so whatever Expand3
                                // did to the box vertically is discarded.
                                pointMin = PointUtils.GetXYZWithZ(pointMin, min.Z);
                                pointMax = PointUtils.GetXYZWithZ(pointMax, max.Z);

                                var currentBox = new BoundingBoxXYZ() { Min = pointMin, Max = pointMax, Enabled = true };

                                SetSectionBox(currentBox, pointMin, pointMax);

                                // Sets the box directly on the view, unlike the other methods
                                // here, which go through BoundingBoxUtils.
                                Current3DView.SetSectionBox(currentBox);
                            }
                        }
                    }

                    // The crop is committed and the view refreshed before the elements are shown,
                    // so they are revealed in the new box.
                    _docHolder.CommitSubTransaction();
                    _docHolder.RegenerateWithRefreshActiveView();

                    if (!elements.IsNullOrEmptyIList())
                    {
                        // RemoveAll changes the caller's list: linked elements are taken out of it
                        // before the rest are passed to ViewUtils.ShowElements.
                        elements.RemoveAll(x => _docHolder.IsElementLinked(x));

                        if (!elements.IsNullOrEmptyIList())
                        {
                            ViewUtils.ShowElements(elements);
                        }
                    }

                    if (FormDialogType == FormDialogType.Modal)
                    {
                        _docHolder.CommitTransaction();
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                _docHolder.CommitSubTransaction(true);

                if (FormDialogType == FormDialogType.Modal)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
            _docHolder.UiApp.DialogBoxShowing -= UiApp_DialogBoxShowing;
        }

        /// <summary>
        /// Answers a task dialog with CommandLink2 when its message exactly equals one of the texts
        /// in RevitDialogSupressor.supressDialogTexts; other dialogs and non-task dialogs are left
        /// alone.
        /// </summary>
        void UiApp_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
        {
            try
            {
                TaskDialogShowingEventArgs textshown = e as TaskDialogShowingEventArgs;
                if (textshown != null)
                {
                    var smess = RevitDialogSupressor.supressDialogTexts.Any(x => x == textshown.Message);
                    if (smess)
                    {
                        textshown.OverrideResult((int)TaskDialogResult.CommandLink2);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Crops the current 3D view to a 6 by 6 square centred on point, running from one unit
        /// below the level at point's height to one unit below the next level up, then shows and
        /// selects host. Example: point (10, 20, 12) with levels at 10 and 20 gives a box from (7,
        /// 17, 9) to (13, 23, 19).
        /// </summary>
        public void BoxLevelsAndPointWithSelectedElement(List<Element> elements, Element host, XYZ point, Document document)
        {
            if (FormDialogType == FormDialogType.Modal)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }

            try
            {
                View3D current3dView = Current3DView;
                if (current3dView != null)
                {
                    _docHolder.StartSubTransaction();

                    // If no level is found, reading ProjectElevation throws and the catch ends the
                    // method with the view unchanged.
                    Level curLevel = LevelUtils.GetLevelByElevation(point.Z, false, document, true);

                    double minSelected = curLevel.ProjectElevation;
                    double maxSelected = curLevel.ProjectElevation;

                    //za predpokladu ze je level pod 

                    var allLevels = LevelUtils.GetAllLevels(document);

                    var maxLevels = allLevels.Where(level => level.ProjectElevation > maxSelected);
                    double aboveLev = 0;
                    if (maxLevels.Count() > 0)
                    {
                        aboveLev = maxLevels.Min(x => x.ProjectElevation);
                    }
                    else
                    {
                        // With no level above, the top is 100, or 99 after the decrement, as in
                        // BoxLevelsWithSelectedElements.
                        aboveLev = 100;
                    }

                    minSelected--;
                    aboveLev--;

                    // The square is built from point's X and Y, three units each way; point's own
                    // Z is only used to pick the level.
                    var max = point + XYZ.BasisX * 3 + XYZ.BasisY * 3;
                    var min = point + XYZ.BasisX.Negate() * 3 + XYZ.BasisY.Negate() * 3;

                    // The bottom Z goes onto max and the top Z onto min, and the box below takes
                    // per-axis minimums and PointUtils.GetXYZMax for its corners, so the crop ends
                    // up running from minSelected to aboveLev.
                    max = PointUtils.GetXYZWithZ(max, minSelected);
                    min = PointUtils.GetXYZWithZ(min, aboveLev);

                    var currentSectionBox = new BoundingBoxXYZ()
                    {
                        Min = new XYZ(Math.Min(max.X, min.X), Math.Min(max.Y, min.Y), Math.Min(max.Z, min.Z)),
                        Max = PointUtils.GetXYZMax(max, min),
                        Enabled = true
                    };

                    BoundingBoxUtils.SetSectionBox(current3dView, currentSectionBox);

                    _docHolder.CommitSubTransaction();
                    _docHolder.RegenerateWithRefreshActiveView();

                    if (host != null)
                    {
                        // Host is shown only after the crop is committed and the view refreshed.
                        ViewUtils.ShowAndSelectElements(new List<Element>() { host });
                    }

                    if (FormDialogType == FormDialogType.Modal)
                    {
                        _docHolder.CommitTransaction();
                    }
                }
                return;
            }
            catch
            {
                //nezalezi
            }
            finally
            {
                _docHolder.CommitSubTransaction(true);

                if (FormDialogType == FormDialogType.Modal)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }

        /// <summary>
        /// Puts the captured view's original section box and clip flag back, and toggles the
        /// section box parameter off, regenerates and turns it on again for every other recorded 3D
        /// view. It does nothing when cantCreate is set.
        /// </summary>
        public virtual void ResetSectionBox()
        {
            try
            {
                if (!cantCreate)
                {
                    if (FormDialogType == FormDialogType.Modal)
                    {
                        _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
                    }

                    _docHolder.StartSubTransaction();

                    if (_view3d != null)
                    {
                        if (_originalBox != null)
                        {
                            // Nothing is restored when no original box was captured, which happens
                            // when the view was not 3D at setup.
                            BoundingBoxUtils.SetSectionBox(_view3d, _originalBox);
                            ParameterUtilsAc.SetParameterValue(_view3d, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE);
                        }
                    }

                    if (_allModifiedViews != null && _allModifiedViews.Count > 0)
                    {
                        try
                        {
                            // These views only have the parameter toggled with a regeneration in
                            // between; their crop extents are left as they are.
                            _allModifiedViews.ForEach(x => ParameterUtilsAc.SetParameterValue(x, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false));
                            _docHolder.RegenerateDocument();
                            _allModifiedViews.ForEach(x => ParameterUtilsAc.SetParameterValue(x, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true));
                        }
                        catch { }
                    }

                    _docHolder.CommitSubTransaction();
                    _docHolder.RegenerateWithRefreshActiveView();

                    if (FormDialogType == FormDialogType.Modal)
                    {
                        _docHolder.CommitTransaction();
                    }
                }
                return;
            }
            catch { }
            finally
            {
                _docHolder.CommitSubTransaction(true);

                if (FormDialogType == FormDialogType.Modal)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }

        /// <summary>
        /// Checkbox event entry point; all the work is in CreateDynamicSectionBox so subclasses can
        /// override either one.
        /// </summary>
        public virtual void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
        {
            CreateDynamicSectionBox();
        }

        /// <summary>
        /// Checking turns dynamic cropping on and queues a level crop, unless the bid-data tree has
        /// no nodes, in which case the checkbox is unchecked again. Unchecking turns it off and
        /// queues ResetSectionBox.
        /// </summary>
        public virtual void CreateDynamicSectionBox()
        {
            try
            {
                if (_checkBoxDynamicSectionBox != null)
                {
                    if (_checkBoxDynamicSectionBox.Checked == true)
                    {
                        if (cantCreate)
                        {
                            // Setting Checked to false raises CheckedChanged again, which runs the
                            // unchecked branch and queues a reset.
                            _checkBoxDynamicSectionBox.Checked = false;
                            return;
                        }

                        _dynamicSectionBoxStatus = true;

                        try
                        {
                            if (_bidData != null && _bidData.treeView != null && _bidData.treeView.Nodes != null && _bidData.treeView.Nodes.Count == 0)
                            {
                                _checkBoxDynamicSectionBox.Checked = false;
                            }
                            else
                            {
                                // The crop is wrapped in an Action so TaskExecutor can run it in
                                // either modal or modeless mode under ModelessDomainName.
                                Action d = () =>
                                {
                                    BoxLevelsWithSelectedElements();
                                };

                                TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        _dynamicSectionBoxStatus = false;

                        Action d = () =>
                        {
                            ResetSectionBox();
                        };

                        TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Tree selection handler: with cropping on, the view is re-cropped to the levels of the
        /// grid rows; otherwise the original box is restored.
        /// </summary>
        public virtual void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    Action d = () =>
                    {
                        BoxLevelsWithSelectedElements();
                    };

                    TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);
                }
                else
                {
                    Action d = () =>
                    {
                        ResetSectionBox();
                    };

                    TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A click in the grid while cropping is on clears _isLoaded, so element cropping waits for
        /// the next handled selection change.
        /// </summary>
        void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (_checkBoxDynamicSectionBox.Checked == true && _dynamicSectionBoxStatus == true)
            {
                _isLoaded = false;
            }
        }

        void dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            SelectionChangedInDataGridView();
        }
        /// <summary>
        /// The id cache is emptied before handling, so the dedupe check in PerformSelection always
        /// lets a grid selection change through; an empty selection does nothing.
        /// </summary>
        void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            List<Element> selElems = _bidData.dataGridView.GetSelectedElements();

            if (selElems != null && selElems.Count > 0)
            {
                _selectedElementsIdCache?.Clear();
                SelectionChangedInDataGridView();
            }
        }

        /// <summary>
        /// Ids of the last elements cropped to; PerformSelection skips a request that shares any id
        /// with it.
        /// </summary>
        List<long> _selectedElementsIdCache;

        /// <summary>
        /// Runs only while both the checkbox and the status are on; it sets _isLoaded first so
        /// _bidBrowser_ElementAfterSelect will crop.
        /// </summary>
        private void SelectionChangedInDataGridView()
        {
            if (_checkBoxDynamicSectionBox.Checked == true && _dynamicSectionBoxStatus == true)
            {
                _isLoaded = true;
                List<Element> selElems = _bidData.dataGridView.GetSelectedElements();
                if (selElems != null && selElems.Count > 0)
                {
                    PerformSelection(selElems);
                }
            }
        }

        /// <summary>
        /// Crops to the given elements unless they overlap the previous request. Example: with
        /// cache [1, 2], a request for [2, 3] is skipped because 2 is shared, while [3, 4] replaces
        /// the cache and crops.
        /// </summary>
        public void PerformSelection(List<Element> elements)
        {
            if (!elements.IsNullOrEmptyIList())
            {
                try
                {
                    var selectionIds = elements.Select(x => x.Id.IntOrLong()).ToList();

                    if (_selectedElementsIdCache == null)
                    {
                        _selectedElementsIdCache = selectionIds;
                    }
                    else if (!_selectedElementsIdCache.Any(x => selectionIds.Any(s => s == x)))
                    {
                        _selectedElementsIdCache = selectionIds;
                    }
                    else
                    {
                        return;
                    }

                    _bidBrowser_ElementAfterSelect(elements);
                }
                catch { }
            }
        }

        /// <summary>
        /// With cropping on, it queues a crop to the elements' bounding boxes only when _isLoaded
        /// is set; with cropping off, it queues a reset of the original box.
        /// </summary>
        public virtual void _bidBrowser_ElementAfterSelect(List<Element> elements)
        {
            try
            {

                #region ZoomWhole

                if (_dynamicSectionBoxStatus)
                {
                    if (_isLoaded)
                    {
                        Action d = () =>
                        {
                            BoxLevelsWithSelectedElement222(elements, _docHolder.CurrentProjectDocument);
                        };

                        TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);
                    }
                }
                else
                {
                    Action d = () =>
                    {
                        ResetSectionBox();
                    };

                    TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);
                }
                #endregion
            }
            catch { }
        }

        /// <summary>
        /// Saves the checkbox state for the component when the form closes with OK or in modal
        /// mode, then always queues a reset of the section box.
        /// </summary>
        public void BidDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The sender is cast to Form; if it is not one the exception is caught and saving
                // is skipped, but the reset below still runs.
                if ((sender as Form).DialogResult == DialogResult.OK || FormDialogType == FormDialogType.Modal)
                {
                    try
                    {
                        SetDynamicSectionBoxSessionValue();
                    }
                    catch { }
                }
            }
            catch { }

            try
            {
                Action d = () =>
                {
                    ResetSectionBox();
                };

                TaskExecutor.ExecuteTaskModalOrModless(d, ModelessDomainName);
            }
            catch { }
        }
    }
}
