/*
 * Drives a section box in the active 3D view from a bid data window. A checkbox turns the feature
 * on, tree and grid selections then reshape the box, and turning it off or closing the form
 * restores the box saved at start-up. On construction the active 3D view and its section box are
 * captured once, and every later document change is queued through TaskExecutor. Each box method
 * opens a sub-transaction inside an outer transaction, which it owns only when FormDialogType is
 * Modeless. Boxes are built as a level band around the grid's elements, around the outline of
 * chosen elements, or around a point on its level. Other 3D views read as active are recorded so a
 * reset can refresh them, and the checkbox state is kept per component in a static dictionary for
 * the rest of the process.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.BIDGUI.UserControls;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.Global;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.BIDGUI.ElementViewController
{
    public class DynamicSectionBoxCreatorExec
    {
        /// <summary>
        /// Supplies the project document, its active view, linked-document info and the transaction
        /// calls that every box method uses.
        /// </summary>
        protected DocumentContainer _docHolder;
        /// <summary>
        /// Bid data control whose tree, grid and layout panel are wired here. It is null when the
        /// docHolder-only constructor was used; then no checkbox is created and grid data comes
        /// from DefinedDataGridView.
        /// </summary>
        protected UcBidData _bidData;
        /// <summary>
        /// Mirrors whether boxing is on. CreateDynamicSectionBox sets it from the checkbox, and
        /// every selection handler reads it to choose between boxing and resetting.
        /// </summary>
        protected bool _dynamicSectionBoxStatus;
        /// <summary>
        /// Set false on a grid mouse-down and true when the grid selection changes while boxing is
        /// on. _bidBrowser_ElementAfterSelect builds an element box only while it is true.
        /// </summary>
        public bool _isLoaded;
        protected CheckBox _checkBoxDynamicSectionBox;

        string checkStateSavingCode = "DynamicSectionBoxChecked";

        /// <summary>
        /// Every document change triggered by a UI event is handed to this executor instead of
        /// running in the handler. It must be assigned before the checkbox or any selection event
        /// fires; otherwise the resulting exception is swallowed and nothing happens.
        /// </summary>
        public IExecutor<Action> TaskExecutor { get; set; }

        /// <summary>
        /// Column name passed with DefinedDataGridView to read elements from its rows; used only
        /// when no bid data control is present.
        /// </summary>
        public string DefinedDataGridViewElementColumn { get; set; }
        public DataGridView DefinedDataGridView { get; set; }

        /// <summary>
        /// True if the dynamic section box is on
        /// </summary>
        public bool DynamicSectionBoxStatus
        {
            get { return _dynamicSectionBoxStatus; }
            set { _dynamicSectionBoxStatus = value; }
        }

        /// <summary>
        /// Reference to the "dynamic section box" checkbox on the bid data window
        /// </summary>
        public CheckBox CheckBoxDynamicSectionBox
        {
            get { return _checkBoxDynamicSectionBox; }
            set { _checkBoxDynamicSectionBox = value; }
        }


        #region Session management
        /// <summary>
        /// Shared by all instances for the life of the process and keyed by component name, so a
        /// later window reopens with the checkbox as the previous one left it.
        /// </summary>
        static Dictionary<string, bool> _dynCheckboxpersistance;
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
        /// Only a stored true is applied. When called from CreateDynamicSectionBoxControl, the
        /// CheckedChanged handler is already attached, so applying true starts boxing at once. A
        /// missing key or a stored false leaves the box unchecked.
        /// </summary>
        public void GetDynamicSectionBoxSessionValue()
        {
            try
            {
                bool res = false;
                string key = AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(key))
                {
                    res = DynCheckboxpersistance[key];
                }

                if (res == true)
                {
                    CheckBoxDynamicSectionBox.Checked = res;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true once any value has been stored for the component, whether that value is
        /// true or false.
        /// </summary>
        public bool IsDynamicSectionBoxSessionValueAvailable()
        {
            try
            {
                string key = AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(key))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Adds the key on the first save and overwrites it afterwards. A null checkbox throws
        /// inside the try, and then nothing is stored.
        /// </summary>
        public void SetDynamicSectionBoxSessionValue()
        {
            try
            {
                string key = AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(key))
                {
                    DynCheckboxpersistance[key] = CheckBoxDynamicSectionBox.Checked;
                }
                else
                {
                    DynCheckboxpersistance.Add(key, CheckBoxDynamicSectionBox.Checked);
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Section box of the entry 3D view as first captured; ResetSectionBox writes it back.
        /// </summary>
        private BoundingBoxXYZ _originalBox;
        public BoundingBoxXYZ OriginalBox
        {
            get { return _originalBox; }
            set { _originalBox = value; }
        }
        /// <summary>
        /// Whether the entry view's section box was switched on at capture time; restored together
        /// with OriginalBox.
        /// </summary>
        private bool _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE;
        public bool OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE
        {
            get { return _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE; }
            set { _originalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = value; }
        }

        View3D _view3d; //the 3D view which was active in Revit on initialization

        /// <summary>
        /// Returns the active view only if it is a 3D view, otherwise null. Any 3D view other than
        /// the entry view is added to _allModifiedViews once, matched by Id, so ResetSectionBox can
        /// refresh it later. Any exception yields null.
        /// </summary>
        public View3D Current3DView
        {
            get
            {
                try
                {
                    View3D result = this._docHolder.CurrentProjectDocument.ActiveView as View3D;
                    if (result != null)
                    {
                        if (result.Id != _view3d.Id)
                        {
                            if (!_allModifiedViews.Any(x => x.Id == result.Id))
                            {
                                _allModifiedViews.Add(result);
                            }
                        }
                    }
                    return result;
                }
                catch
                {

                }
                return null;
            }
        }
        /// <summary>
        /// With ModelessForm, each box or reset method opens and closes its own outer transaction
        /// around the sub-transaction. With any other value, only the sub-transaction is opened.
        /// </summary>
        public LanmeNo.Global.FormDialogType FormDialogType = Global.FormDialogType.Modeless;
        /// <summary>
        /// This flag is set to true when we couldn't get a 3D view in which to create the dynamic section box
        /// </summary>
        public bool cantCreate;

        /// <summary>
        /// Ids of the elements of the last handled grid selection.
        /// </summary>
        private List<long> _selectedElementsIdCache;
        /// <summary>
        /// 3D views other than the entry view that were read through Current3DView; entries are
        /// only ever added.
        /// </summary>
        private List<View3D> _allModifiedViews = new List<View3D>();
        /// <summary>
        /// Builds without any UI wiring: no checkbox, tree or grid events. Callers drive the box
        /// methods directly and set DefinedDataGridView for level boxing.
        /// </summary>
        public DynamicSectionBoxCreatorExec(DocumentContainer docHolder)
        {
            this._docHolder = docHolder;
            InitAndCheckFor3dView();
        }

        /// <summary>
        /// Hooks the form's closing event to save state and reset, and tree selection to re-box.
        /// Grid events are hooked only when setSectionBoxOnRowSelection is true. FindForm returns
        /// null when the control is not yet on a form; the separate try then loses only the closing
        /// hook.
        /// </summary>
        public DynamicSectionBoxCreatorExec(UcBidData bidData, DocumentContainer docHolder, bool setSectionBoxOnRowSelection = false)
        {
            _bidData = bidData;
            _docHolder = docHolder;

            try
            {
                _bidData.FindForm().FormClosing += BidDataForm_FormClosing;
            }
            catch { }

            try
            {
                _bidData.TreeAfterSelect += _bidBrowser_TreeAfterSelect;

                if (setSectionBoxOnRowSelection)
                {
                    _bidData.dataGridView.MouseDown += dataGridView_MouseDown;
                    _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
                }


                // Runs last inside the try, so it is skipped if hooking the tree or grid events
                // throws.
                InitAndCheckFor3dView();
            }
            catch { }

        }

        /// <summary>
        /// Captures the active 3D view as the entry view and sets cantCreate when it is not a 3D
        /// view. The original box and its on/off state are read only while OriginalBox is still
        /// null, so a repeated call never overwrites the saved state.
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
                    if (OriginalBox == null)
                    {
                        OriginalBox = BoundingBoxUtils.GetSectionBox(_view3d);
                        OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(_view3d, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the checkbox at cell 0,0 of the dynamic layout panel, with layout suspended during
        /// setup. CheckedChanged is attached before the session value is restored, so a restored
        /// true starts boxing. Without a bid data control, nothing is added.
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
                    _checkBoxDynamicSectionBox.CheckedChanged += checkBoxDynamicSectionBox_CheckedChanged;
                    _bidData.tableLayoutPanelDynamic.Controls.Add(_checkBoxDynamicSectionBox, 0, 0);
                    this._bidData.tableLayoutPanelDynamic.ResumeLayout();
                    this._bidData.tableLayoutPanelDynamic.PerformLayout();

                    GetDynamicSectionBoxSessionValue();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Limits the section box of the current 3D view vertically to the levels at which the elements
        /// of the bid data grid lie.
        /// </summary>
        public virtual void BoxLevelsWithSelectedElements()
        {
            // An outer transaction is opened only for modeless use. The finally block closes it
            // and the sub-transaction on every path, both after the success path has already
            // committed them and after a swallowed exception.
            if (FormDialogType == Global.FormDialogType.Modeless)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }

            try
            {
                // All project levels are collected so the top of the box can be placed just below
                // the next level above the highest selected one.
                IList<Element> levels = new FilteredElementCollector(_docHolder.CurrentProjectDocument).OfClass(typeof(Level)).ToElements();

                if (levels != null && levels.Count > 0)
                {
                    List<Level> allLevels = new List<Level>();
                    foreach (Level level in levels)
                    {
                        if (level != null)
                        {
                            allLevels.Add(level);
                        }
                    }

                    if (allLevels != null && levels.Count > 0)
                    {
                        allLevels.OrderBy(level => level.ProjectElevation); // Sort from Low to High

                        List<Level> selectedLevels = new List<Level>();

                        List<Element> gridViewElements = null;
                        if (_bidData != null)
                        {
                            // With a bid data control, elements come from its grid with an empty
                            // column name; otherwise they come from DefinedDataGridView and its
                            // configured column. With neither, the list stays null and nothing
                            // changes.
                            gridViewElements = BidDataUtils.GetGridViewRowsElements(_bidData.dataGridView, "");
                        }
                        else if (DefinedDataGridView != null)
                        {
                            gridViewElements = BidDataUtils.GetGridViewRowsElements(DefinedDataGridView, DefinedDataGridViewElementColumn);
                        }

                        if (gridViewElements != null && gridViewElements.Count > 0)
                        {
                            foreach (Element element in gridViewElements)
                            {
                                if (element != null)
                                {
                                    // Each element contributes the level LevelUtils.GetLevel
                                    // returns, and elements without one are skipped. Duplicates
                                    // are harmless because only the lowest and highest elevations
                                    // are used.
                                    Level level = LevelUtils.GetLevel(element);
                                    if (level != null)
                                    {
                                        selectedLevels.Add(level);
                                    }
                                }
                            }
                        }

                        if (selectedLevels != null && selectedLevels.Count > 0)
                        {
                            // Reading Current3DView also records the view in _allModifiedViews
                            // when it differs from the entry view.
                            View3D current3DView = Current3DView;
                            if (current3DView != null)
                            {
                                _docHolder.StartSubTransaction();

                                // The section box is switched off, the document regenerated, and
                                // the box switched on again, so it is active before its extents
                                // are replaced below.
                                ParameterUtilsAc.SetParameterValue(current3DView, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false);
                                DocumentRefreshUtils.RegenerateDocument(current3DView.Document);
                                ParameterUtilsAc.SetParameterValue(current3DView, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true);


                                IEnumerable<Level> ss = selectedLevels;
                                // Example: selected levels at 0 and 10, with project levels 0, 10
                                // and 20, give minSelected 0 and maxSelected 10. The lowest level
                                // above 10 is 20, so after both ends drop by 1 the box spans Z
                                // from -1 to 19. With no level above the highest selected one,
                                // maxAll becomes 100 and then 99.
                                ss = ss.OrderBy(level => level.ProjectElevation);
                                if (ss.Count() == 0)
                                {
                                    ss = allLevels;
                                }
                                double minSelected = ss.ElementAt(0).ProjectElevation;
                                double maxSelected = ss.ElementAt(ss.Count() - 1).ProjectElevation;

                                var oo = allLevels.Where(level => level.ProjectElevation > maxSelected);
                                double maxAll = 0;
                                if (oo.Count() > 0)
                                {
                                    maxAll = oo.Min(level => level.ProjectElevation);
                                }
                                else
                                {
                                    maxAll = 100;
                                }
                                minSelected -= 1;
                                maxAll -= 1;

                                // Only Z is replaced; the X and Y extents of the view's current
                                // box are kept.
                                BoundingBoxXYZ currentBox = BoundingBoxUtils.GetSectionBox(current3DView);
                                SetSectionBox(currentBox, new XYZ(currentBox.Min.X, currentBox.Min.Y, minSelected), new XYZ(currentBox.Max.X, currentBox.Max.Y, maxAll));

                                BoundingBoxUtils.SetSectionBox(current3DView, currentBox);

                                // Commits with false here on success; the finally block then
                                // commits the sub-transaction and, for modeless use, the outer
                                // transaction again with true.
                                _docHolder.CommitSubTransaction(false);
                                _docHolder.RegenerateWithRefreshActiveView();

                                if (FormDialogType == Global.FormDialogType.Modeless)
                                {
                                    _docHolder.CommitTransaction(false);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            finally
            {
                _docHolder.CommitSubTransaction(true);
                if (FormDialogType == Global.FormDialogType.Modeless)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }

        /// <summary>
        /// Writes min and max into currentBox and enables it. For a box with a transform, X and Y
        /// of the given points are kept and only Z is taken from the point mapped into the box's
        /// own coordinates. For example, a transform that lifts the box by 10 turns a world Z of 5
        /// into -5. A null box changes nothing, and exceptions are swallowed.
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
            catch { }
        }

        /// <summary>
        /// Fits the current 3D view's section box around the combined bounding boxes of the given
        /// elements, widened horizontally and adjusted in height, then shows the elements that are
        /// not linked.
        /// </summary>
        public void BoxLevelsWithSelectedElement222(List<Element> elements, Autodesk.Revit.DB.Document document)
        {
            if (FormDialogType == Global.FormDialogType.Modeless)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }
            try
            {
                View3D current3DView = this.Current3DView;
                if (current3DView != null)
                {
                    _docHolder.StartSubTransaction();

                    if (elements != null && elements.Count > 0)
                    {
                        Outline outLine = null;
                        // Calculate the outline for all above elements
                        foreach (Element element in elements)
                        {
                            if (element != null)
                            {
                                BoundingBoxXYZ c = BoundingBoxUtils.GetBoundingBox(element);
                                if (c != null)
                                {
                                    var minPoint = c.Min;
                                    var maxPoint = c.Max;
                                    // Bounding boxes of elements from linked models are in the
                                    // link's coordinates. Both corners are therefore moved into
                                    // the host model with the link instance transform before
                                    // merging.
                                    if (_docHolder.IsElementLinked(element))
                                    {
                                        DocumentInfo docInfo = DocumentInfo.GetLinkedDocument(_docHolder.LinkedDocumentsInfo, element);
                                        if (docInfo != null && docInfo.LinkDocInst != null)
                                        {
                                            Transform t = docInfo.LinkDocInst.GetTransform();
                                            if (t != null)
                                            {
                                                minPoint = t.OfPoint(minPoint);
                                                maxPoint = t.OfPoint(maxPoint);
                                            }
                                        }
                                    }

                                    // The first box seeds the outline and later corners only grow
                                    // it, so it ends as the union of all element boxes. It stays
                                    // null when no element has a box, which leaves the section box
                                    // unchanged.
                                    if (outLine == null)
                                    {
                                        outLine = new Outline(minPoint, maxPoint);
                                    }
                                    else
                                    {
                                        outLine.AddPoint(minPoint);
                                        outLine.AddPoint(maxPoint);
                                    }
                                }
                            }
                        }

                        if (outLine != null)
                        {
                            var lp = outLine.MinimumPoint;
                            var hp = outLine.MaximumPoint;

                            // Height rules traced on the outline's Z span. A span of 1 is padded
                            // by 1 at each end to 3 and kept. A span of 2.5 is padded to 4.5
                            // and kept. A span of 3.5 passes both tests
                            // unchanged. A span of 10 keeps its bottom and loses 0.5 at the top.
                            if (Math.Abs(lp.Z - hp.Z) < 3)
                            {
                                lp = new XYZ(outLine.MinimumPoint.X, outLine.MinimumPoint.Y, outLine.MinimumPoint.Z - 1);
                                hp = new XYZ(outLine.MaximumPoint.X, outLine.MaximumPoint.Y, outLine.MaximumPoint.Z + 1);
                            }

                            else if (Math.Abs(lp.Z - hp.Z) >= 4)
                            {
                                lp = new XYZ(outLine.MinimumPoint.X, outLine.MinimumPoint.Y, outLine.MinimumPoint.Z);
                                hp = new XYZ(outLine.MaximumPoint.X, outLine.MaximumPoint.Y, outLine.MaximumPoint.Z - 0.5);
                            }

                            // A box whose diagonal is 0.1 or shorter is skipped, leaving the
                            // view's box as it was.
                            if (lp.DistanceTo(hp) > 0.1)
                            {
                                XYZ fp = lp;
                                XYZ fpe = hp;

                                double aa1 = VectorUtils.GetVector(fp, fpe).AngleTo(XYZ.BasisZ);

                                // fpA1 runs from fp along Y to the far Y edge and fpA2 along X to
                                // the far X edge. Both are flattened to Z 0, so the expansion
                                // below receives only horizontal directions.
                                var fpeA1 = new XYZ(fp.X, fpe.Y, fp.Z);

                                var fpA1 = VectorUtils.GetVector(fp, fpeA1);



                                var fpeA2 = new XYZ(fpe.X, fp.Y, fp.Z);

                                var fpA2 = VectorUtils.GetVector(fp, fpeA2);


                                fpA1 = PointUtils.GetXYZWithZ(fpA1, 0);
                                fpA2 = PointUtils.GetXYZWithZ(fpA2, 0);



                                BoundingBoxXYZ a = new BoundingBoxXYZ { Min = fp, Max = fpe, Enabled = true };
                                // Expand3 receives the box, the two horizontal edge vectors and 5.
                                // The Z values are then restored from lp and hp, so only the
                                // horizontal extents come from the expanded box.
                                BoundingBoxUtils.Expand3(a, fpA1, fpA2, 5);

                                fp = a.Min;
                                fpe = a.Max;

                                fp = PointUtils.GetXYZWithZ(fp, lp.Z);
                                fpe = PointUtils.GetXYZWithZ(fpe, hp.Z);



                                // The new box has no transform, so SetSectionBox writes fp and fpe
                                // unchanged.
                                BoundingBoxXYZ c = new BoundingBoxXYZ { Min = fp, Max = fpe, Enabled = true };
                                SetSectionBox(c, fp, fpe);

                                BoundingBoxUtils.SetSectionBox(current3DView, c);
                            }
                        }
                    }

                    // The box change is committed and the view refreshed before the elements are
                    // shown, even when no box was built.
                    _docHolder.CommitSubTransaction(false);
                    _docHolder.RegenerateWithRefreshActiveView();

                    if (!elements.IsNullOrEmptyIList())
                    {
                        // Linked elements are removed from the caller's own list, so the list is
                        // modified and only host-model elements reach ViewUtils.ShowElements.
                        elements.RemoveAll(x => _docHolder.IsElementLinked(x));
                        if (!elements.IsNullOrEmptyIList())
                        {
                            ViewUtils.ShowElements(elements);
                        }
                    }

                    if (FormDialogType == Global.FormDialogType.Modeless)
                    {
                        _docHolder.CommitTransaction(false);
                    }
                }
            }
            catch { }
            finally
            {
                _docHolder.CommitSubTransaction(true);
                if (FormDialogType == Global.FormDialogType.Modeless)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }

        /// <summary>
        /// Fits a 6 by 6 section box centred on point. It spans from the level found at point.Z to
        /// just below the next level up, then shows and selects host when one is given. Example:
        /// point (10, 20, 4) on a level at 0, with the next level at 12, gives a box from (7, 17,
        /// -1) to (13, 23, 11).
        /// </summary>
        public void BoxLevelsAndPointWithSelectedElement(List<Element> elements,Element host,XYZ point,Autodesk.Revit.DB.Document document)
        {
            if (FormDialogType == Global.FormDialogType.Modeless)
            {
                _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"));
            }
            try
            {
                View3D current3DView = this.Current3DView;
                if (current3DView != null)
                {
                    _docHolder.StartSubTransaction();



                    #region Level
                    // minSelected and maxSelected both start at the level found for point.Z. The
                    // band therefore runs from one unit below that level to one unit below the
                    // next level up, or to 99 when there is none.
                    var aa = LanmeNo.ElementUtils.LevelUtils.GetLevelByElevation(point.Z, false, document, true);
                    double minSelected = aa.ProjectElevation;
                    double maxSelected = aa.ProjectElevation;

                    var oo = LanmeNo.ElementUtils.LevelUtils.GetAllLevels(document).Where(level => level.ProjectElevation > maxSelected);
                    double maxAll = 0;
                    if (oo.Count() > 0)
                    {
                        maxAll = oo.Min(x => x.ProjectElevation);
                    }
                    else
                    {
                        maxAll = 100;
                    }
                    minSelected -= 1;
                    maxAll -= 1;
                    #endregion
                    // minBox is offset +3 in X and Y and maxBox -3, so the corners start inverted.
                    // The component-wise minimum and GetXYZMax below restore a proper min and max
                    // before the box is built.
                    XYZ minBox = point + (XYZ.BasisX * 3) + (XYZ.BasisY * 3);
                    XYZ maxBox = point + (XYZ.BasisX.Negate() * 3) + (XYZ.BasisY.Negate() * 3);

                    minBox = PointUtils.GetXYZWithZ(minBox, minSelected);
                    maxBox = PointUtils.GetXYZWithZ(maxBox, maxAll);


                    XYZ lowBox = new XYZ(Math.Min(minBox.X, maxBox.X), Math.Min(minBox.Y, maxBox.Y), Math.Min(minBox.Z, maxBox.Z));
                    BoundingBoxXYZ currentBox = new BoundingBoxXYZ { Min = lowBox, Max = PointUtils.GetXYZMax(minBox, maxBox), Enabled = true };

                    BoundingBoxUtils.SetSectionBox(current3DView, currentBox);

                    _docHolder.CommitSubTransaction(false);
                    _docHolder.RegenerateWithRefreshActiveView();

                    if (host!=null)
                    {
                        ViewUtils.ShowAndSelectElements(new List<Element>() { host });
                    }

                    if (FormDialogType == Global.FormDialogType.Modeless)
                    {
                        _docHolder.CommitTransaction(false);
                    }
                }
            }
            catch { }
            finally
            {
                _docHolder.CommitSubTransaction(true);
                if (FormDialogType == Global.FormDialogType.Modeless)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }

        /// <summary>
        /// Restores the entry view's saved section box and its on/off state. It then switches the
        /// section box of every other recorded 3D view off and on around one regeneration; those
        /// views keep their current extents. Nothing happens when no 3D view was active at
        /// start-up.
        /// </summary>
        public virtual void ResetSectionBox()
        {
            //We shall reset the original section box, associated with the original 3D view of entry
            try
            {
                if (!cantCreate)
                {
                    if (FormDialogType == Global.FormDialogType.Modeless)
                    {
                        // Both transactions target the entry view's document, the one whose box is
                        // written back here.
                        _docHolder.StartTransaction(Localization.GetString("menuItemUnhideHiddenElements"),null,_view3d?.Document);
                    }
                    _docHolder.StartSubTransaction(_view3d?.Document);
                    if (_view3d != null && this.OriginalBox != null)
                    {
                        BoundingBoxUtils.SetSectionBox(_view3d, OriginalBox);
                        ParameterUtilsAc.SetParameterValue(_view3d, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, this.OriginalBox_VIEWER_MODEL_CLIP_BOX_ACTIVE);
                    }
                    if (_allModifiedViews != null && _allModifiedViews.Count > 0)
                    {
                        try
                        {
                            // All recorded views are switched off before a single regeneration and
                            // then switched back on. An exception here is swallowed, so the
                            // sub-transaction is still committed.
                            _allModifiedViews.ForEach(x =>
                            {
                                ParameterUtilsAc.SetParameterValue(x, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, false);
                            });
                            _docHolder.RegenerateDocument();
                            _allModifiedViews.ForEach(x =>
                            {
                                ParameterUtilsAc.SetParameterValue(x, BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE, true);
                            });
                        }
                        catch
                        {

                        }
                    }
                    _docHolder.CommitSubTransaction(false);
                    _docHolder.RegenerateWithRefreshActiveView();
                    if (FormDialogType == Global.FormDialogType.Modeless)
                    {
                        _docHolder.CommitTransaction(false);
                    }
                }
            }
            catch
            {

            }
            finally
            {
                _docHolder.CommitSubTransaction(true);
                if (FormDialogType == Global.FormDialogType.Modeless)
                {
                    _docHolder.CommitTransaction(true);
                }
            }
        }




        /// <summary>
        /// Every check or uncheck, including those made by code, ends in CreateDynamicSectionBox.
        /// </summary>
        public virtual void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
        {
            CreateDynamicSectionBox();
        }

        /// <summary>
        /// Boxes the levels at which the elements of the data grid lie when the checkbox is checked,
        /// otherwise resets the original section box.
        /// </summary>
        public virtual void CreateDynamicSectionBox()
        {
            try
            {
                if (_checkBoxDynamicSectionBox != null)
                {
                    if (_checkBoxDynamicSectionBox.Checked)
                    {
                        if (cantCreate)
                        {
                            _checkBoxDynamicSectionBox.Checked = false;
                            return;
                        }
                        this._dynamicSectionBoxStatus = true;
                        try
                        {
                            // An empty tree unchecks the box and returns, so boxing never starts
                            // without bid data. The uncheck raises CheckedChanged again, which
                            // re-enters this method with the box unchecked, clears the status and
                            // queues a reset.
                            if (_bidData?.treeView?.Nodes != null && _bidData.treeView.Nodes.Count == 0)
                            {
                                _checkBoxDynamicSectionBox.Checked = false;
                                return;
                            }
                            TaskExecutor.Execute(() =>
                            {
                                BoxLevelsWithSelectedElements();
                            });
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        _dynamicSectionBoxStatus = false;
                        // The status is cleared first, so later selection handlers reset instead
                        // of boxing.
                        TaskExecutor.Execute(() =>
                        {
                            ResetSectionBox();
                        });
                    }

                }
            }
            catch
            { }
        }

        /// <summary>
        /// While boxing is on, a tree selection re-boxes the levels of the grid's elements;
        /// otherwise it resets. Unlike the grid path, it does not check _isLoaded.
        /// </summary>
        public virtual void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    TaskExecutor.Execute(() =>
                    {
                        BoxLevelsWithSelectedElements();
                    });
                }
                else
                {
                    TaskExecutor.Execute(() =>
                    {
                        ResetSectionBox();

                    });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A mouse-down marks the grid as mid-selection. The following SelectionChanged sets
        /// _isLoaded back to true before boxing.
        /// </summary>
        private void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (_checkBoxDynamicSectionBox.Checked && _dynamicSectionBoxStatus)
            {
                _isLoaded = false;
            }
        }

        private void dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            SelectionChangedInDataGridView();//Not "deadly" required.
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            SelectionChangedInDataGridView();//Not "deadly" required.
        }

        /// <summary>
        /// Runs only while both the checkbox and the status are on. The grid's selected rows are
        /// turned into elements, and an empty result leaves the box untouched.
        /// </summary>
        private void SelectionChangedInDataGridView()
        {
            if (_checkBoxDynamicSectionBox.Checked && _dynamicSectionBoxStatus)
            {
                _isLoaded = true;
                List<Element> selectedElements = BidDataUtils.GetSelectedElements(_bidData.dataGridView);
                if (selectedElements != null && selectedElements.Count > 0)
                {
                    PerformSelection(selectedElements); 
                }
            }
        }

        /// <summary>
        /// Compares the new selection's ids with the last handled selection. Example: after {1, 2},
        /// a selection of {2, 1} is the same and returns without boxing, while {1, 2, 3} replaces
        /// the cache and boxes. The first call always boxes, and null or empty input does nothing.
        /// </summary>
        public void PerformSelection(List<Element> elements)
        {
            if (!elements.IsNullOrEmptyIList())
            {
                try
                {
                    List<long> selectionIds = elements.Select(x => x.Id.IntOrLong()).ToList();
                    if (_selectedElementsIdCache == null)
                    {
                        _selectedElementsIdCache = selectionIds;
                    }
                    else
                    {
                        // Return if the previous selection had the same element ids
                        if (!new HashSet<long>(_selectedElementsIdCache).SetEquals(selectionIds))
                        {
                            _selectedElementsIdCache = selectionIds;
                        }
                        else
                        {
                            return;
                        }
                    }
                    _bidBrowser_ElementAfterSelect(elements);
                }
                catch { }
            }
        }


        /// <summary>
        /// Boxes the given elements only when boxing is on and _isLoaded is true. When boxing is
        /// off, it queues a reset instead.
        /// </summary>
        public virtual void _bidBrowser_ElementAfterSelect(List<Element> elements)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    if (_isLoaded)
                    {
                        TaskExecutor.Execute(() =>
                        {
                            BoxLevelsWithSelectedElement222(elements, this._docHolder.CurrentProjectDocument);
                        });
                    }
                }
                else
                {
                    TaskExecutor.Execute(() =>
                    {
                        ResetSectionBox();
                    });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Saves the checkbox state when the form closes with OK or is modeless. It then always
        /// queues a reset, so the entry view's original section box is restored whatever the dialog
        /// result.
        /// </summary>
        public void BidDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if ((sender as System.Windows.Forms.Form).DialogResult == DialogResult.OK || FormDialogType == Global.FormDialogType.Modeless)
                {
                    try
                    {
                        SetDynamicSectionBoxSessionValue();
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }


            try
            {
                TaskExecutor.Execute(() =>
                {
                    this.ResetSectionBox();
                });
            }
            catch
            {

            }
        }
    }
}
