/*
 * Builds isometric 3D views and detail sections, with optional rotated callouts, for the first
 * framing host of a list, one batch per qualifying view configuration item. CreateSmartViews
 * drives the work: it gets the box around the hosts from DetailViewSectionBoxCalculator, creates
 * the views, and then applies configuration, naming and isolation to them. All steps share the
 * caller's transaction, which is committed and restarted after each view so that finished views
 * persist even if later ones fail. Callouts need their crop box element rotated, and
 * RotateViewCrobbox does that in transactions of its own, so CalloutCreationLogic closes the
 * shared transaction around that call and then reopens it. The selected categories used for
 * isolation are gathered once per instance and reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
    public class SmartViewsCreate : DetailViewMakeshiftAssemblyControllerBase
    {
        /// <summary>
        /// Created on first access and then kept, so the category cache inside it lives as long as
        /// this object and is shared by every view this object creates.
        /// </summary>
        private ViewSelectedElementsBuiltInCategories _viewSelectedElementsBuiltInCategories;
        private ViewSelectedElementsBuiltInCategories ViewSelectedElementsBuiltInCategories
        {
            get
            {
                if (_viewSelectedElementsBuiltInCategories == null)
                {
                    _viewSelectedElementsBuiltInCategories =
                        new ViewSelectedElementsBuiltInCategories();
                }
                
                return _viewSelectedElementsBuiltInCategories;
            }
            set { _viewSelectedElementsBuiltInCategories = value; }
        }

        public SmartViewsCreate(UIDocument uiDoc) : base(uiDoc)
        {
        }

        /// <summary>
        /// Sizes the 3D crop box in view coordinates, centred on the view, from the section box
        /// extents: the width is the sum of the box's X and Y lengths, the height is its Z length,
        /// and both Z bounds are 0. For a 10 by 4 by 6 box the crop runs from (-7, -3, 0) to (7, 3,
        /// 0).
        /// </summary>
        private static void Set3DViewCropRegion(View3D view3D, BoundingBoxXYZ view3dSectionBox)
        {
            double xLength = view3dSectionBox.Max.X - view3dSectionBox.Min.X;
            double yLength = view3dSectionBox.Max.Y - view3dSectionBox.Min.Y;
            double zLength = view3dSectionBox.Max.Z - view3dSectionBox.Min.Z;

            BoundingBoxXYZ bb = view3D.CropBox;
            XYZ min = new XYZ(-(xLength + yLength) / 2.0, -zLength / 2.0, 0);
            XYZ max = new XYZ((xLength + yLength) / 2.0, zLength / 2.0, 0);

            bb.Min = min;
            bb.Max = max;
            view3D.CropBox = bb;
        }

        /// <summary>
        /// When either isolation option is on, this hides the section's crop region and switches
        /// off its annotation crop; otherwise it changes nothing.
        /// </summary>
        private static void SetCropRegionForIsolationLogic(SmartViewConfig viewConfig, ViewSection section)
        {
            if (viewConfig.IsolateSelected || viewConfig.IsolateSelectedCategories)
            {
                section
                    .get_Parameter(BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE)
                    .SetParameterValue(false);
 
                section
                    .get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE)
                    .SetParameterValue(false);
            }
        }

        // -----------------------------------------------------
        public static View CalloutCreationLogic(Transaction tr, FramingHost framingHost, SmartViewConfigItem c,
            ElementInDetailViewGabarits gabarits, BoundingBoxXYZ viewSectionBox, ElementId detailViewId, View section, View calloutToRotate = null, bool rotateSlopedElements = false)

        {
            // Returns null and creates nothing when no rotation is configured or when there is no
            // transaction to close and reopen around the crop rotation.
            if (c.ViewSectionRotationType == ViewSectionRotation.DoNotRotate || tr == null) return null;
            // rotation for callout


            double xLength = viewSectionBox.Max.X - viewSectionBox.Min.X;
            double yLength = viewSectionBox.Max.Y - viewSectionBox.Min.Y; /*Y of section, not callout*/
            // The callout rectangle is centred on gabarits.Origin and laid out along the section's
            // right and up directions, xLength wide and yLength high. For an 8 by 3 box the
            // corners lie 4 along the right direction and 1.5 along the up direction on either
            // side of the origin.
            XYZ min = gabarits.Origin - section.RightDirection * xLength / 2.0 -
                      section.UpDirection * yLength / 2.0;
            XYZ max = gabarits.Origin + section.RightDirection * xLength / 2.0 +
                      section.UpDirection * yLength / 2.0;
            // A quarter turn swaps the sides, so the crop that is rotated later by 90 degrees
            // shows the original width across. With 8 by 3 and Rotate90, the callout is made 3
            // wide and 8 high, and after the rotation it reads 8 by 3 again.
            if (c.ViewSectionRotationType == ViewSectionRotation.Rotate90 ||
                c.ViewSectionRotationType == ViewSectionRotation.Rotate90CounterClockwise)
            {
                min = gabarits.Origin - section.RightDirection * yLength / 2.0 -
                      section.UpDirection * xLength / 2.0;
                max = gabarits.Origin + section.RightDirection * yLength / 2.0 +
                      section.UpDirection * xLength / 2.0;
            }

            // The swap is applied once more here: a host with a nonzero slope, or any view type
            // that is not top-based, gets the opposite layout to the one chosen above. Rotate90
            // then falls back to xLength by yLength, and every other rotation gets yLength by
            // xLength.
            if(rotateSlopedElements)
            { 
                 double angle = 0;
                // Only line-based hosts have their slope measured, from the first to the last end
                // point of their location curve; other hosts keep an angle of 0 and depend on the
                // view type alone.
                if (ElementGroupingByMeasureConfig.IsLineBasedElement(framingHost.DirectFrameHost))
                {
                    List<XYZ> curvePoints = (framingHost.DirectFrameHost.Location as LocationCurve).Curve.EndPoints();
                    angle = AngleUtils.SlopeAngle(curvePoints.Last() - curvePoints.First());

                }

                if (angle != 0 || !AssemblyViewTypeUtiltes.IsTopBasedView(c.AssemblieViewType))
                {
                    min = gabarits.Origin - section.RightDirection * yLength / 2.0 -
                          section.UpDirection * xLength / 2.0;
                    max = gabarits.Origin + section.RightDirection * yLength / 2.0 +
                          section.UpDirection * xLength / 2.0;
                    if (c.ViewSectionRotationType == ViewSectionRotation.Rotate90 ||
                        c.ViewSectionRotationType == ViewSectionRotation.Rotate90CounterClockwise)
                    {
                        min = gabarits.Origin - section.RightDirection * xLength / 2.0 -
                              section.UpDirection * yLength / 2.0;
                        max = gabarits.Origin + section.RightDirection * xLength / 2.0 +
                              section.UpDirection * yLength / 2.0;
                    }
                }
            }


            // A callout that is passed in is reused and only rotated; otherwise a new callout is
            // made on the section, using the given detail type and the rectangle above.
            View calloutAdd =
             calloutToRotate ?? ViewSection.CreateCallout(framingHost.Document, section.Id, detailViewId,
                 min, max);

            // The shared transaction is committed first because RotateViewCrobbox opens its own
            // transaction group and transaction, which Revit cannot start while another
            // transaction is open. It is restarted afterwards so that the caller's later Commit
            // calls still have an open transaction.
            tr.Commit();
            RotateViewCrobbox(framingHost.Document, calloutAdd, c.ViewSectionRotationType, gabarits.Origin);
            tr.Start();
            return calloutAdd;
        }

        /// <summary>
        /// Rotates a view's crop region by the configured quarter or half turn, about an axis
        /// through rotateAxisPoint along the view direction. The crop region is not reached
        /// directly: it is found as the one element that appears in the view only when the crop box
        /// is shown. Must be called with no transaction open.
        /// </summary>
        public static void RotateViewCrobbox(Document doc, View view, ViewSectionRotation ViewSectionRotationType,
            XYZ rotateAxisPoint)
        {
            double rotationAngle = 0;
            Element elementCropBoxVisible = null;

            // The toggling runs inside a transaction group that is rolled back, so the
            // CropBoxVisible changes are undone and only the found element outlives the block.
            // Each collection happens after a commit, so it sees the committed visibility.
            using (TransactionGroup tg = new TransactionGroup(doc))
            {
                tg.Start("Temp to find crop box element");
                using (Transaction tr = new Transaction(doc, "Temp to find crop box element"))
                {
                    tr.Start();
                    view.CropBoxVisible = false;
                    tr.Commit();
                    var el1 = new FilteredElementCollector(doc, view.Id).ToElementIds();

                    tr.Start();
                    view.CropBoxVisible = true;
                    tr.Commit();
                    FilteredElementCollector collector = new FilteredElementCollector(doc, view.Id);
                    collector.Excluding(el1);

                    // The view-scoped collector excludes everything that was present with the crop
                    // hidden, so the first element that remains is the visible crop box.
                    elementCropBoxVisible = collector.FirstElement();
                }

                tg.RollBack();
            }

            using (Transaction tr = new Transaction(doc))
            {
                Line line = Line.CreateBound(rotateAxisPoint, rotateAxisPoint + view.ViewDirection);
                tr.Start("Rotate crop box element");
                // Angles are in radians: Rotate90 gives pi/2, Rotate90CounterClockwise gives -pi/2
                // and Rotate180 gives pi. Any other value leaves the angle at 0, and the element
                // is still rotated by that zero angle.
                switch (ViewSectionRotationType)
                {
                    case ViewSectionRotation.Rotate90:
                        rotationAngle += 90.0 * Math.PI / 180.0;
                        break;
                    case ViewSectionRotation.Rotate90CounterClockwise:
                        rotationAngle += -90.0 * Math.PI / 180.0;
                        break;
                    case ViewSectionRotation.Rotate180:
                        rotationAngle += 180.0 * Math.PI / 180.0;
                        break;
                }

                ElementTransformUtils.RotateElement(doc, elementCropBoxVisible.Id, line,
                    rotationAngle);
                tr.Commit();
            }
        }

        /// <summary>
        /// This is the name the section takes once a callout takes over its original name, so the
        /// two views stay distinct; the suffix comes from the localized caption key.
        /// </summary>
        public static string CalloutName(string sectionName)
        {
            return $"{sectionName} - {FramingLocalizationUtils.GetString("globalCaptionParent")}";
        }

        // -----------------------------------------------------
        public void CreateSmartViews(ref List<View> allViews, SmartViewConfig viewConfig,
            List<FramingHost> lFramingHost,
            Dictionary<FrameLayerType, List<TotalFrame>> fltFrames,
            bool useForStackElementViews = false, string customViewName = null, FramingHost stackViewFv = null,
            Transaction tr = null, List<Element> selected = null)
        {
            // Only the first host drives document access, naming and the persisted link, while all
            // hosts feed the section box and isolation. Any exception that escapes the per-item
            // handling is swallowed, so the method returns with the views already committed and
            // with allViews filled up to that point.
            try
            {
                // With an empty host list or a null config, the method returns without creating
                // anything.
                var framingHost = lFramingHost.FirstOrDefault();
                if (viewConfig != null && framingHost != null)
                {
                    // Only items that pass both the create-view check and the frame-layer check
                    // for free section views are processed, in configuration order.
                    foreach (SmartViewConfigItem c in viewConfig.AssemblyViewConfigItems.Where(x =>
                                 x.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView))
                                 .Where(x => FrameAssemblyUtilities.IsCreateView(x, fltFrames, WorkshopViewType.FreeSectionView, true)))
                    {
                        // Each item runs in its own try, so a failure in one item skips only that
                        // item; the cancel check after the catch still runs.
                        try
                        {
                            // The dialog-wide crop visibility overrides the item's own value
                            // before any view is configured from the item.
                            c.CropRegionVisible = viewConfig.CropRegionVisible;
                            // from custom dialog
                            string customName = null;
                            if (customViewName != null)
                                customName = customViewName;

                            // Items that GetEqualView matches against views already in allViews
                            // are skipped, so a view added earlier in this call can stop a later
                            // equal item.
                            if (UniqueComparer.GetEqualView(allViews, c) == null)
                            {
                                // Only section-type views and 3D orthographic configs create
                                // anything; other view types fall through untouched.
                                if (
                                    AssemblyViewTypeUtiltes.IsSectionView(c.AssemblieViewType) ||
                                    c.AssemblieViewType == RevitAssemblyViewType.TreeDOrtho)
                                {
                                    c.SetDoc(framingHost.DirectFrameHost.Document);
                                    if (c.AssemblieViewType == RevitAssemblyViewType.TreeDOrtho)
                                    {
                                        // The first three-dimensional view family type found in
                                        // the document is used for every 3D view.
                                        ViewFamilyType View3DType =
                                            new FilteredElementCollector(framingHost.Document)
                                                .OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                                                .FirstOrDefault(x => ViewFamily.ThreeDimensional == x.ViewFamily);
                                        // ViewNumber counts extra copies: 0 makes one view and 2
                                        // makes three. The section box is recalculated for each
                                        // copy.
                                        for (int i = 0; i < (int)c.ViewNumber + 1; i++)
                                        {
                                            View3D view3d = View3D.CreateIsometric(framingHost.Document,
                                                View3DType.Id);
                                            BoundingBoxXYZ view3dSectionBox =
                                                DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(
                                                    viewConfig,
                                                    c, lFramingHost,
                                                    out ElementInDetailViewGabarits gabarits, false,
                                                    useForStackElementViews, stackViewFv);
                                            view3d.SetSectionBox(view3dSectionBox);
                                            // orientation
                                            XYZ up = new XYZ(1 / Math.Sqrt(3), 1 / Math.Sqrt(3), -1 / Math.Sqrt(3));
                                            XYZ forward = new XYZ(1 / Math.Sqrt(6), 1 / Math.Sqrt(6),
                                                2 / Math.Sqrt(6));
                                            ViewOrientation3D orientation = new ViewOrientation3D(
                                                view3dSectionBox.Transform.Origin + up, forward, up);
                                            view3d.SetOrientation(orientation);

                                            //crop
                                            Set3DViewCropRegion(view3d, view3dSectionBox);

                                            // The crop box is read, adjusted by
                                            // CopyCropSettingsFrom and assigned back, so the crop
                                            // built just above is the base those settings work on.
                                            var curCropBox = view3d.CropBox;
                                            DetailViewMakeshiftAssemblyControllerBase.CopyCropSettingsFrom(
                                                framingHost, c, curCropBox);
                                            view3d.CropBox = curCropBox;

                                            view3d.IsSectionBoxActive = true;
                                            c.SetViewByConfig(view3d, viewConfig, null, c);
                                            SetViewNameWithTryCounter(viewConfig.DetailViewNameSettings, framingHost.DirectFrameHost,
                                                c, view3d, customName);
                                            // Categories come from the per-instance cache: the
                                            // first call fixes them from that call's selected
                                            // list, and later views and later calls reuse them
                                            // unchanged.
                                            List<BuiltInCategory> selectionCategories = null;
                                            if(viewConfig.IsolateSelectedCategories)
                                            {
                                                selectionCategories = ViewSelectedElementsBuiltInCategories.
                                                    GetSelectionCategoriesCached(selected);
                                            }

                                            IsolateElementLogic.DoIsolationLogic(view3d, viewConfig,
                                                lFramingHost.Select(x => x.DirectFrameHost),
                                                selectionCategories);
                                            allViews.Add(view3d);
                                            
                                            // Each 3D view is committed on its own and the
                                            // transaction is restarted at once, so the view
                                            // persists before the cancel check. On cancel, only
                                            // the empty new transaction is rolled back and the
                                            // method exits.
                                            tr.Commit();
                                            tr.Start();
                                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                                            {
                                                tr.RollBack();
                                                return;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Unlike the 3D path, the box and gabarits are computed
                                        // once and shared by every copy of this item.
                                        BoundingBoxXYZ viewSectionBox =
                                            DetailViewSectionBoxCalculator.GetViewSectionBoxSmartViews(viewConfig,
                                                c, lFramingHost,
                                                out ElementInDetailViewGabarits gabarits, false,
                                                useForStackElementViews, stackViewFv);
                                        // The detail view type is looked up once per item; it
                                        // serves both the sections and any callout made on them.
                                        var typeId = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(framingHost.Document);
                                        for (int i = 0; i < (int)c.ViewNumber + 1; i++)
                                        {                                    
                                            // A null result skips that copy without naming,
                                            // linking or committing anything.
                                            var sections = ViewSection.CreateDetail(framingHost.Document, typeId,
                                                viewSectionBox);
                                            if (sections != null)
                                            {
                                                SetCropRegionForIsolationLogic(viewConfig, sections);
                                                SetViewNameWithTryCounter(viewConfig.DetailViewNameSettings,
                                                    framingHost.DirectFrameHost, c, sections, customName);

                                                new ViewSectionRotater().FlipSectionViewer180(sections);
                                                new ViewSectionRotater().FlipSectionViewer180(sections);

                                                // The callout is made on the freshly created
                                                // section; its transaction handling leaves tr
                                                // started again before the naming below.
                                                if (c.ViewSectionRotationType != ViewSectionRotation.DoNotRotate && tr != null)
                                                {
                                                    var callout = CalloutCreationLogic(tr, framingHost, c, gabarits,
                                                        viewSectionBox, typeId, sections, rotateSlopedElements: c.RotateSlopedElements);
                                                    
                                                    if (callout != null)
                                                    {
                                                        c.SetViewByConfig(callout, viewConfig, null, c);

                                                        // Revit view names must be unique, so the section is
                                                        // renamed to the parent form first, which frees its
                                                        // name for the callout. A section called A-1 ends up
                                                        // as "A-1 - " followed by the parent caption, and
                                                        // the callout ends up as A-1.
                                                        string nameTemp = sections.Name;
                                                        sections.Name = CalloutName(sections.Name);
                                                        
                                                        callout.Name = nameTemp;
                                                        allViews.Add(callout);
                                                        
                                                        List<BuiltInCategory> selectionCategories = null;
                                                        if(viewConfig.IsolateSelectedCategories)
                                                        {
                                                            selectionCategories = ViewSelectedElementsBuiltInCategories.
                                                                GetSelectionCategoriesCached(selected);
                                                        }
                                                        
                                                        IsolateElementLogic.DoIsolationLogic(callout, viewConfig,
                                                            lFramingHost.Select(x => x.DirectFrameHost),
                                                            selectionCategories);
                                                    }
                                                }
                                                // If a callout was made, it is already in allViews,
                                                // ahead of its section.
                                                allViews.Add(sections);
                                                PersistLinkBetweenViewAndElement(framingHost.DirectFrameHost, sections);
                                                c.SetViewByConfig(sections, viewConfig, null, c);
                                                // Commits the section together with its callout,
                                                // link and configuration before the cancel check,
                                                // which, as in the 3D path, rolls back only the
                                                // empty restarted transaction.
                                                tr.Commit();
                                                tr.Start();
                                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                                {
                                                    tr.RollBack();
                                                    return;
                                                }
                                                List<BuiltInCategory> selectionCategories2 = null;
                                                if(viewConfig.IsolateSelectedCategories)
                                                {
                                                    selectionCategories2 = ViewSelectedElementsBuiltInCategories.
                                                        GetSelectionCategoriesCached(selected);
                                                }
                                                // Section isolation runs after that commit and stays
                                                // in the open transaction. Only IsolateSelected
                                                // commits it here; otherwise it is committed with
                                                // the next view or left open for the caller.
                                                IsolateElementLogic.DoIsolationLogic(sections, viewConfig,
                                                    lFramingHost.Select(x => x.DirectFrameHost),
                                                    selectionCategories2);
                                                if(viewConfig.IsolateSelected)
                                                {
                                                    tr.Commit();
                                                    tr.Start();
                                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                                    {
                                                        tr.RollBack();
                                                        return;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine(ex);
                            if (tr != null && tr.GetStatus() != TransactionStatus.Started)
                            {
                                tr.Start();
                            }
                        }

                        // Cancellation is also checked after each item, so cancelling during an
                        // item that failed still stops the loop.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return;
                        }
                    }
                }
            }
            catch
            {
                //ignore
            }
        }
    }

    /// <summary>
    /// Collects the distinct built-in categories of the selected elements once and returns the same
    /// list on every later call, whatever argument is passed. Elements without a category are
    /// skipped, and an empty selection yields an empty list. A null list on the first call makes
    /// the loop throw.
    /// </summary>
    public class ViewSelectedElementsBuiltInCategories
    {
        private List<BuiltInCategory> _selectionCategories;
        public List<BuiltInCategory> GetSelectionCategoriesCached(List<Element> selectedElements)
        {
            if (_selectionCategories == null)
            {
                _selectionCategories = new List<BuiltInCategory>();

                foreach (var el in selectedElements)
                {
                    if (el.Category != null
                        && !_selectionCategories.Contains((BuiltInCategory)el.Category.Id.IntOrLong()))
                    {
                        _selectionCategories.Add((BuiltInCategory)el.Category.Id.IntOrLong());
                    }
                }
            }
            return _selectionCategories;
        }

    }

}
