/*
 * Brings a Revit assembly instance's views, schedules, sheets and marks in line with an assembly
 * view configuration and its template sheets. Callers invoke the static methods step by step.
 * Views the configuration no longer requests are deleted and the rest reconfigured, missing views
 * are created, and schedule templates and layer visibility are applied. Sheet work runs from
 * ApplySheetTemplate through ApplySheetTemplateSmartAssemblies: it swaps or recreates title
 * blocks, places viewports and schedules as on the template sheet, copies view parameters and
 * detail numbers, then legends and annotations. Most steps catch and discard exceptions, so one
 * failing view or sheet leaves the others to proceed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Migrate2014;
using LanmeNo.Revit.FramingExtensions4D.Resources.ML;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// Has only static members. Each call receives the document, assembly, views and configuration
    /// it works on, and the only state kept between calls is the OLD_WAY flag.
    /// </summary>
    public class UpdateAssembly
    {
        /// <summary>
        /// Read by CreateUpdateViewSmartAssemblies, where true sends every placement through the
        /// template-style horizontal offset instead of the GetStdMIN centre match. As a static bool
        /// it starts false and applies to all calls in the process.
        /// </summary>
        private static bool OLD_WAY;

        /// <summary>
        /// Handles only views classified as material takeoff schedules, so other schedule kinds
        /// keep their current template. ApplyScheduleTemplate covers every schedule kind.
        /// </summary>
        public static void ApplyTakeOffTemplate(AssemblyInstance assembly, List<View> assViews, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                if (ProgressBar.Progress.IsShown) ProgressBar.Progress.SetComment(Localization.GetString("messageApplyingScheduleTemplate"));

                // Cast<ViewSchedule>() throws if a view with this classification is not a
                // ViewSchedule. The empty catch then skips the whole step, so no takeoff gets its
                // template.
                List<ViewSchedule> schedules = assViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ScheduleMaterialakeoff).Cast<ViewSchedule>().ToList();
                ApplyScheduleTemplates(schedules, assemblyConfig, assembly.Document);

                // Runs after all templates are set, so each schedule's contents are recomputed
                // once against its new definition.
                schedules.ForEach(x => x.RefreshData());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Differs from ApplyTakeOffTemplate only in the filter: IsSchedule accepts every schedule
        /// classification, material takeoffs included. The progress comment is set only when the
        /// progress bar is visible.
        /// </summary>
        public static void ApplyScheduleTemplate(AssemblyInstance assembly, List<View> assViews, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                if (ProgressBar.Progress.IsShown) ProgressBar.Progress.SetComment(Localization.GetString("messageApplyingScheduleTemplate"));
                List<ViewSchedule> schedules = assViews.FindAll(x=> AssemblyViewTypeUtiltes.IsSchedule(AssemblyViewConfigItem.GetViewType(x))).Cast<ViewSchedule>().ToList();

                ApplyScheduleTemplates(schedules, assemblyConfig, assembly.Document);

                schedules.ForEach(x => x.RefreshData());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up each schedule's config item and resolves a template schedule and a counting
        /// mode from it. A factory-built setter then copies the template onto the schedule. When
        /// the schedule has no config item or no ViewTemplate, templateSchedule stays null and
        /// countByTypeInAssembly false, and the setter is still created and applied with that null
        /// template.
        /// </summary>
        public static void ApplyScheduleTemplates(List<ViewSchedule> schedules, AssemblyViewConfig assemblyConfig, Document doc)
        {
            foreach (var sc in schedules)
            {
                // Each schedule has its own try, so an exception on one schedule leaves the rest
                // of the list to be processed.
                try
                {
                    if (sc != null)
                    {
                        bool countByTypeInAssembly = false;
                        ViewSchedule templateSchedule = null;
                        AssemblyViewConfigItem conf = assemblyConfig.GetViewParameters(sc);
                        if (conf?.ViewTemplate != null)
                        {
                            // Cast with as, so a template that resolves to a non-schedule view
                            // becomes null and is handled like a missing template.
                            templateSchedule = conf.ViewTemplate.GetViewTemplate(sc.Document, sc) as ViewSchedule;
                            // True only when the template's CountType is ByAssemblyType. Every
                            // other count type yields false.
                            countByTypeInAssembly =
                                conf.ViewTemplate.CountType ==
                                ScheduleCountType.ByAssemblyType;
                        }

                        ScheduleTemplateSetterFactory.Create(doc, templateSchedule,
                                countByTypeInAssembly)
                            .Apply(templateSchedule, sc);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the per-layer element visibility rules from the assembly and the frames it
        /// contains, then hands them, with the config, to the hiding routine for every view in the
        /// list.
        /// </summary>
        public static void ApplyVisibilityForViews<T>(AssemblyAndFramesInAssembly assemblyAndFramesInAssembly, AssemblyViewConfig assemblyConfig, Document doc, List<T> assViews) where T : View
        {
            ViewSectionHidingUtils.HideViewsInAllAssemblyViews(assemblyConfig, doc, assViews, AssemblyViewLayerElementVisibilityFactory.Create(assemblyAndFramesInAssembly));
        }

        /// <summary>
        /// Creates a view for each config item that asks for an assembly view, whose layer passes
        /// IsCreateView against fltFrames, and that has no matching view in assViews. With
        /// createViewsOnlyIfLayerFramesExists true, a layer absent from fltFrames suppresses its
        /// views. New views are created in the document but not added to assViews.
        /// </summary>
        public static void CreateMissingViews(AssemblyInstance assembly,
            List<Element> assemblyMembers,
            AssemblyViewConfig assemblyConfig,
            Dictionary<FrameLayerType, List<TotalFrame>> fltFrames,
            List<View> assViews,
            Document doc,
            bool createViewsOnlyIfLayerFramesExists = true)
        {
            // Built once from the assembly and shared by every view created in the loop.
            AssemblyData assemblyData = new AssemblyData(assembly);
            foreach (var viewConfig in assemblyConfig.AssemblyViewConfigItems)
            {
                try
                {
                    // All four tests must pass. The match against assViews uses the list as passed
                    // in, because this overload never appends the views it creates.
                    if (
                        viewConfig != null &&
                        viewConfig.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView)
                        && FrameAssemblyUtilities.IsCreateView(viewConfig, fltFrames, WorkshopViewType.AssemblyView, createViewsOnlyIfLayerFramesExists)
                        && FramingAssemblyUtils.FindFramingViewEqualToConfig(assViews, viewConfig) == null
                        )
                    {
                        // Back and front elevations of a sheathing or paneling layer need one more
                        // test. At least one assembly member must have category id -2000011 or
                        // -2000269; members with a null Category are ignored. Example: an assembly
                        // whose members all have other categories gets no such elevation, while
                        // its other view types are still created.
                        if ((viewConfig.AssemblieViewType == RevitAssemblyViewType.ElevationBack || viewConfig.AssemblieViewType == RevitAssemblyViewType.ElevationFront) &&
                            FrameLayerTypeUtils.IsSheathingOrPaneling(viewConfig.LayerType))
                        {
                            if (
                            !assemblyMembers.Any(x => x.Category != null && (x.Category.Id.IntOrLong() == -2000011 || x.Category.Id.IntOrLong() == -2000269)))
                            {
                            }
                            else
                            {
                                AssemblyViewCreator.CreateAssemblyView(doc, assembly.Id, viewConfig, assemblyConfig,
                                    assemblyData);
                            }

                        }
                        else
                        {
                            AssemblyViewCreator.CreateAssemblyView(doc, assembly.Id, viewConfig, assemblyConfig,
                                assemblyData);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Deletes not needed views, updates exiting by config
        /// </summary>
        public static void DeleteNotNeededViewsUpdateExistingByConfig<T>(ref List<T> assViews
            , AssemblyViewConfig assemblyConfig
            , Dictionary<FrameLayerType, List<TotalFrame>> fltFrames
            , Document doc
            , WorkshopViewType workshopViewType
            , AssemblyInstance  assembly
            , string viewNamePrefix = "", Action<AssemblyViewConfigItem, View, AssemblyViewConfig, bool> setViewByConfigFunction = null) where T : View
        {
            // Works in two passes. The first deletes views the configuration no longer wants and
            // removes them from assViews. The second reconfigures the survivors, so deleted views
            // are never reconfigured. Because the list is passed by ref and edited in place, the
            // caller sees the shortened list.
            try
            {
                AssemblyData asmData = new AssemblyData(assembly);
                // Walks from the end so RemoveAt(index) only shifts entries already visited.
                // Example: with three views, indices 2, 1, 0 are checked, and removing 1 leaves 0
                // still at index 0.
                for (int index = assViews.Count - 1; index >= 0; index--)
                {
                    View view = assViews[index];
                    try
                    {
                        if (view != null)
                        {

                            if (AssemblyViewConfigItem.GetViewType(view) != RevitAssemblyViewType.Invalid)
                            {
                                var viewParemters = assemblyConfig.GetViewParameters(view);
                                if (viewParemters != null)
                                {

                                    // A view that still has a config item is deleted only when
                                    // that item does not request it for the given
                                    // workshopViewType.
                                    if (!viewParemters.IsCreateViewOrCreateFreeView(workshopViewType))
                                    {
                                        DocumentUtils.DeleteElement(view);
                                        assViews.RemoveAt(index);
                                    }
                                }
                                else
                                {
                                    // A classified view with no config item is removed only if it
                                    // carries persisted AssemblyViewInfo data. Otherwise it stays,
                                    // and the second pass also leaves it alone because that pass
                                    // needs a config item.
                                    var extentedData = AssemblyViewInfo.GetPersisted(view);

                                    if (extentedData != null)
                                    {
                                        DocumentUtils.DeleteElement(view);
                                        assViews.RemoveAt(index);
                                    }
                                }
                            }
                            //does not have viewinfo
                            else
                            {
                                // Views the configuration cannot classify follow the same rule:
                                // deleted only when AssemblyViewInfo data is persisted on them.
                                var extentedData = AssemblyViewInfo.GetPersisted(view);

                                if (extentedData != null)
                                {
                                    DocumentUtils.DeleteElement(view);
                                    assViews.RemoveAt(index);
                                }
                            }
                        }
                    }
                    catch { }
                }

                //update existing views by config
                for (int index = assViews.Count - 1; index >= 0; index--)
                {
                    var view = assViews[index];
                    try
                    {
                        if (view != null)
                        {
                            // Only classified views whose config item requests them for
                            // workshopViewType get reconfigured. The check repeats the first
                            // pass's rule, so every view reaching this call is wanted.
                            if (AssemblyViewConfigItem.GetViewType(view) != RevitAssemblyViewType.Invalid)
                            {
                                var viewParemters = assemblyConfig.GetViewParameters(view);

                                if (viewParemters != null && viewParemters.IsCreateViewOrCreateFreeView(workshopViewType))
                                {
                                    viewParemters.SetDoc(doc);

                                    // A caller-supplied function replaces SetViewByConfig
                                    // entirely. It receives the config item, view, config and
                                    // true, but no AssemblyData or name prefix.
                                    if (setViewByConfigFunction != null)
                                    {
                                        setViewByConfigFunction.Invoke(
                                            viewParemters
                                            , view
                                            , assemblyConfig
                                            , true);
                                    }
                                    else
                                    {
                                        // The built-in path passes the name prefix. The boolean
                                        // right after the prefix is true only when
                                        // workshopViewType is FreeSectionView.
                                        viewParemters.SetViewByConfig(view
                                            , assemblyConfig
                                            , asmData
                                            , true
                                            , true
                                            , viewNamePrefix
                                            , workshopViewType == WorkshopViewType.FreeSectionView, true);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes every view classified as any schedule kind and removes it from the list, walking
        /// backwards so removals do not shift unvisited entries. Unlike most methods here it has no
        /// try, so an exception propagates to the caller.
        /// </summary>
        public static void DeleteSchedules<T>(List<T> assViews) where T : View
        {
            for (int index = assViews.Count - 1; index >= 0; index--)
            {
                if (AssemblyViewTypeUtiltes.IsSchedule(AssemblyViewConfigItem.GetViewType(assViews[index])))
                {
                    DocumentUtils.DeleteElement(assViews[index]);
                    assViews.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Clears dimensions, grid annotations, spot dimensions and tag groups from each view. When
        /// a config is given, views whose config item has UpdateView false are skipped. A null list
        /// does nothing.
        /// </summary>
        public static void DeleteDimensionsAndTags<T>(List<T> assViews, Document doc, AssemblyViewConfig assemblyConfig = null, AssemblyPartialUpdateSettings updateSettings = null) where T : View
        {
            if (assViews != null)
            {
                foreach (T view in assViews)
                {
                    var v = view as View;
                    if (v != null)
                    {
                        bool isNoHide = false;
                        if (assemblyConfig != null)
                        {
                            AssemblyViewConfigItem c = assemblyConfig.GetViewParameters(v);
                            if (c != null && !c.UpdateView) isNoHide = true;
                        }

                        // Partial update settings override the UpdateView exemption. With settings
                        // present every view is considered, and ShouldDimensionView and
                        // ShouldTagView alone decide what is cleared.
                        if (updateSettings != null)
                        {
                            isNoHide = false;
                        }

                        if (!isNoHide)
                        {
                            var viewDimensions = ViewDimensions.GetViewDimensions(v);
                            // Without settings the ?? fallback is true, so dimensions are cleared
                            // whenever the view has a ViewDimensions record.
                            bool shouldDimensionView = updateSettings?.ShouldDimensionView(v) ?? true;

                            if (viewDimensions != null && shouldDimensionView)
                            {
                                viewDimensions.DeleteDimensions(doc);
                                viewDimensions.DeleteGridAnnotations(doc);
                                // delete spot dimensions
                                viewDimensions.DeleteSpotDimensions(doc);
                            }

                            // Tags follow the same rule independently. A view can keep its
                            // dimensions yet lose its tags when the settings allow tagging but not
                            // dimensioning.
                            if (updateSettings?.ShouldTagView(v) ?? true)
                            {
                                // The persister is created for this view with a null second
                                // argument. DeleteAll then removes the tag groups it holds for the
                                // view.
                                ViewTagGroupsPersister viewTagGroups = new ViewTagGroupsPersister(v, null);
                                viewTagGroups.DeleteAll();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-host form. Passing a null dictionary makes the private overload start a fresh
        /// one.
        /// </summary>
        public static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(WallAndFrames layerFrames, bool addSheetingAsFrame = true)
        {
            return GetLayerTypeToFramesBinding(null, layerFrames, addSheetingAsFrame);
        }

        /// <summary>
        /// Merges every host's layers into one dictionary. The private overload fills and returns
        /// the instance it receives, so frames from hosts with the same layer type end up under one
        /// key. A null list yields an empty dictionary.
        /// </summary>
        public static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(List<WallAndFrames> frameHostsAndFrames, bool addSheetingAsFrame = true)
        {
            Dictionary<FrameLayerType, List<TotalFrame>> fltFrames = new Dictionary<FrameLayerType, List<TotalFrame>>();

            if (frameHostsAndFrames != null)
            {
                foreach (var layerFrames in frameHostsAndFrames)
                {
                    fltFrames = GetLayerTypeToFramesBinding(fltFrames, layerFrames, addSheetingAsFrame);
                }
            }
            return fltFrames;
        }

        /// <summary>
        /// For one host, reads its host type's layer link info, refreshes it, and collects each
        /// configured layer's frames under that layer's FrameLayerType. Example: a type whose first
        /// configured layer matches 12 frames and whose sheathing layer matches none gives two
        /// keys, the first with 12 frames and the sheathing key with [null] when addSheetingAsFrame
        /// is true.
        /// </summary>
        private static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(Dictionary<FrameLayerType, List<TotalFrame>> fltFrames,
            WallAndFrames layerFrames, bool addSheetingAsFrame = true)
        {
            if (fltFrames == null)
                fltFrames = new Dictionary<FrameLayerType, List<TotalFrame>>();

            try
            {
                if (layerFrames != null)
                {
                    var hostType = HostObjectUtilities.GetHostObjectType(layerFrames.FrameHost.ParentHost);

                    var link = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(hostType);

                    if (link != null)
                    {
                        // Refreshed from the current host type before LayerInfo is read, so the
                        // loop sees that type's layers. The four nulls are passed as they stand.
                        link.Update(hostType, null, null, null, null);

                        for (int index = 0; index < link.LayerInfo.Count; index++)
                        {
                            HostObjectLayerConfigVM item = link.LayerInfo[index];

                            // A null result means this configured layer is not present in the host
                            // type, and it adds nothing to the dictionary.
                            var csl = item.FindInType(hostType, -1);

                            if (csl != null)
                            {
                                // A frame belongs to the layer when LayerComparer matches its
                                // LayerInfo to the found layer, compared in the host's document.
                                var framesCurrentLayer = layerFrames.Frames.FindAll(x => LayerComparer.IsEqual(
                                     layerFrames.FrameHost.Document,
                                     x.LayerInfo, csl));

                                var anyFrame = framesCurrentLayer.Any();
                                if (anyFrame)
                                {
                                    // When two configured layers, or two hosts, share a
                                    // FrameLayerType, their frames are concatenated under one key.
                                    // The first entry stores the FindAll list itself, which later
                                    // AddRange calls extend.
                                    if (!fltFrames.ContainsKey(item.FramingLayerType))
                                    {
                                        fltFrames.Add(item.FramingLayerType, framesCurrentLayer);
                                    }
                                    else
                                        fltFrames[item.FramingLayerType].AddRange(framesCurrentLayer);
                                }
                                else
                                {
                                    // Layers with no frames are recorded only if they are
                                    // sheathing or paneling. Other empty layers leave no key, so
                                    // views that depend on them are not created.
                                    if (FrameLayerTypeUtils.IsSheathingOrPaneling(item.FramingLayerType))
                                    {
                                        if (addSheetingAsFrame) //add sheathing as frame
                                        {
                                            // A null entry stands for the sheathing layer itself.
                                            // The key then exists for view-creation checks, and
                                            // code reading these lists must allow null items.
                                            if (!fltFrames.ContainsKey(item.FramingLayerType))
                                                fltFrames.Add(item.FramingLayerType,
                                                    new List<TotalFrame>() { null });
                                            else
                                                fltFrames[item.FramingLayerType].Add(null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Returns the instance it filled, including what was added before any swallowed
            // exception, such as one from a host without FrameHost.
            return fltFrames;
        }

        /// <summary>
        /// Reads the mark of the frame host's direct host and has a wood-configured FrameMarker
        /// mark the assembly as StudType.Assembly. It then writes that host mark into the
        /// assembly's Mark parameter. Because that write comes last, the host mark wins over
        /// anything SetFramingMark put in Mark.
        /// </summary>
        public static void SetAssemblyMarkParameters(AssemblyInstance assembly, FramingHost frameHost)
        {
            try
            {
                string wallmark = ParameterUtilsAc.GetMark(frameHost.DirectFrameHost);

                var maker = new FrameMarker(ConfigurationType.Wood, frameHost, wallmark);
                
                maker.SetFramingMark(assembly, StudType.Assembly);
                
                ParameterUtilsAc.SetParameterValue(assembly, BuiltInParameter.ALL_MODEL_MARK, wallmark);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks each non-null part with a fresh FrameMarker built from the host, host mark and
        /// mark config. Any AdditionalData pairs are then written to the part as parameter name and
        /// value. A null or empty part list does nothing. markParameters must be non-null once a
        /// non-null part is reached.
        /// </summary>
        public static void SetPartsMarkParameters(
            FramingHost frameHost,
            List<Part> partsInAssembly,
            string wallmark,
            StudMarkParameters markParameters, MarkConfig markConf)
        {
            if (partsInAssembly != null)
            {
                if (partsInAssembly.Count > 0)
                {
                    foreach (Part part in partsInAssembly)
                    {
                        if (part != null)
                        {
                            var maker = new FrameMarker(frameHost, wallmark, markConf);
                            maker.SetFramingMark(part, markParameters, wallmark);

                            // AdditionalData is written after SetFramingMark, so a key naming a
                            // parameter the marker also set ends with the AdditionalData value.
                            if (markParameters.AdditionalData != null)
                            {
                                foreach (var vals in markParameters.AdditionalData)
                                {
                                    ParameterUtilsAc.SetParameterValue(part, vals.Key, vals.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the configuration's legend template lookup as the legend source and otherwise
        /// passes everything through unchanged.
        /// </summary>
        public static void ApplySheetTemplate(AssemblyInstance assembly , List<View> assViews, DefaultWorkShopmanager conf, bool update = false, bool updateByDc = false, AssemblyPartialUpdateSettings updateSettings = null)
        {
            try
            {
                if (ProgressBar.Progress.IsShown) ProgressBar.Progress.SetComment(Localization.GetString("messageApplyingAssemblySheetTemplate"));

                ApplySheetTemplateSmartAssemblies(assembly, assViews, conf,
                    conf.AssemblyViewsConfig.GetLegendViewsTemplates,
                    update: update, updateByDc: updateByDc, updateSettings: updateSettings);
            }
            catch { }
        }

        public static void ApplySheetTemplateSmartAssemblies(AssemblyInstance assembly, List<View> assViews, DefaultWorkShopmanager conf, Func<Document, List<View>> getLegendViews , bool update = false, bool updateByDc = false, AssemblyPartialUpdateSettings updateSettings = null)
        {
            try
            {
                // Sheets are the views classified as Sheet. The same list drives the template
                // check and the per-sheet loop below.
                List<ViewSheet> sheets = assViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Sheet).Cast<ViewSheet>().ToList();

                if (sheets.Any())
                {
                    List<ViewSheet> templateSheets = new List<ViewSheet>();
                    foreach (var sheet in sheets)
                    {
                        try
                        {
                            // A sheet whose config item is missing throws here. It is skipped, so
                            // its template is left out of the check.
                            var templateSheet =
                                conf.AssemblyViewsConfig.GetViewParameters(sheet).GetSheetTemplate(
                                    assembly.Document, sheet);
                            if (templateSheet != null)
                                templateSheets.Add(templateSheet);
                        }
                        catch
                        {
                        }
                    }

                    // When CheckSheetTemplates returns true and the progress bar is visible, the
                    // bar is flagged as terminated by the user. This method still goes on to the
                    // per-sheet loop, leaving any stop to code that reads the flag.
                    if (AssemblyViewConfig.CheckSheetTemplates(assembly.Document, templateSheets))
                    {
                        //terminate operation
                        if (ProgressBar.Progress.IsShown)
                            ProgressBar.Progress.WasTerminatedByUser = true;
                    }
                }

                // In imperial documents every assembly view gets its hide-at-coarser-scales
                // parameter set with 100 before any sheet is processed.
                if (assembly.Document.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL)
                {
                    assViews.ForEach(v => v.SetHideAtScalesCoarserThatParameter(100));
                }

                foreach (ViewSheet sheet in sheets)
                {
                    try
                    {
                        // The template is resolved again per sheet. A missing config item throws,
                        // and only that sheet is skipped.
                        ViewSheet sheetTemplate =
                                conf.AssemblyViewsConfig.GetViewParameters(sheet).GetSheetTemplate(
                                    assembly.Document, sheet);

                        ApplySheetTemplateSmartAssemblies(sheet, sheetTemplate, assembly, assViews, conf, getLegendViews,
                            update: update, updateByDc: updateByDc, updateSettings: updateSettings);

                    }
                    catch
                    {
                    }
                }
            }
            catch { }
        }

        public static void ApplySheetTemplateSmartAssemblies(ViewSheet existingSheet , ViewSheet sheetTemplate, AssemblyInstance assembly
            , List<View> assViews, DefaultWorkShopmanager conf, Func<Document, List<View>> getLegendViews , bool update = false, bool updateByDc = false, 
            AssemblyPartialUpdateSettings updateSettings = null)
        {
            try
            {
                // Appends the detail views hosted by the assembly, skipping nulls and ids already
                // listed, so later steps can place them too. This changes the caller's list.
                var details = DetailViewMakeshiftAssemblyUtils.GetHostViews(assembly); // add legends
                assViews.AddRange(details.Where(d => d != null && !assViews.Any(v => v != null && v.Id == d.Id)).ToList());

                if (existingSheet != null)
                {
                    var originalSheet = existingSheet;
                    // May delete the sheet and create a new one through the ref argument. The list
                    // entry is then replaced by the new sheet, or removed when none was created.
                    UpdateTitleBlock(ref existingSheet, conf, assembly, sheetTemplate);
                    if (!ReferenceEquals(originalSheet, existingSheet))
                    {
                        int sheetIndex = assViews.IndexOf(originalSheet);
                        if (sheetIndex >= 0)
                        {
                            if (existingSheet != null)
                                assViews[sheetIndex] = existingSheet;
                            else
                                assViews.RemoveAt(sheetIndex);
                        }
                    }
                    // A sheet that was deleted and not recreated ends processing, because nothing
                    // remains to place views on.
                    if (existingSheet == null)
                        return;
                }

                // Passed on as the offset between the template's and the sheet's top-left corners.
                // It stays zero here, so views, schedules and legends go to the template's own
                // sheet coordinates.
                UV templateXRez = UV.Zero;
                if (existingSheet != null && sheetTemplate != null)
                {
                    var sheetViews = sheetTemplate.GetViewsOnSheet();
                    if (sheetViews != null)
                    {
                        // When the configuration asks for it, 3D view orientations are synced from
                        // the template before placement, so later steps size and place the
                        // viewports with the new orientation.
                        if (conf.AssemblyViewsConfig.Sync3DViewsOrientationFromTemplate)
                        {
                            new AssembliesView3DApplyTemplate(assembly, assViews, sheetTemplate)
                                .ApplyView3DTemplates();
                        }

                        // Only on update and only when the template is a different sheet. Every
                        // assembly view's viewport on this sheet is deleted, unless partial
                        // settings keep this sheet's positions, so the creator below places them
                        // again at template positions.
                        if (update && sheetTemplate.UniqueId != existingSheet.UniqueId)
                        {
                            try
                            {
                                using SubTransaction st = new SubTransaction(assembly.Document);
                                st.Start();
                                try
                                {
                                    foreach (View v in assViews)
                                    {
                                        Viewport vp = v.GetViewport(existingSheet);
                                        if (vp != null)
                                        {
                                            if (updateSettings?.ShouldChangeViewsPositionsOnSheet(existingSheet) ??
                                                true)
                                            {
                                                DocumentUtils.DeleteElement(vp);
                                            }
                                        }
                                    }

                                    // Regenerates after the deletions so the creator below sees
                                    // the sheet without those viewports.
                                    assembly.Document.Regenerate();
                                }
                                finally
                                {
                                    // Commits in finally, so viewports deleted before an exception
                                    // stay deleted. The outer catch swallows that exception.
                                    st.Commit();
                                }
                            }
                            catch
                            {
                            }
                        }

                        CreateUpdateViewsOnSheetSmartAssemblies(assembly, assViews, sheetTemplate, existingSheet,
                            sheetViews, templateXRez, updateSettings);

                        // Parameters and detail numbers are copied only from a template that is a
                        // different sheet. A sheet acting as its own template is left as is.
                        if (sheetTemplate.UniqueId != existingSheet.UniqueId)
                        {
                            List<View> createdViews =
                                CopyParametersFromTemplateViewsToCurrentViews(assViews, sheetViews, update,
                                    updateByDc);

                            // Renumbers exactly the views matched during the parameter copy. When
                            // that copy was skipped by its tool and update conditions, no view is
                            // renumbered.
                            UpdateDetailNumbersSmartAssemblies(sheetViews, createdViews);
                        }
                    }
                }

                if (getLegendViews != null)
                {
                    // Legends are copied only when a provider is given, both sheets exist and the
                    // template is a different sheet.
                    if (sheetTemplate != null && existingSheet != null && sheetTemplate.UniqueId != existingSheet.UniqueId)
                    {
                        var viewsToCopyFromTemplate = getLegendViews.Invoke(assembly.Document);
                        CopyViewsFromTemplate(sheetTemplate, existingSheet, viewsToCopyFromTemplate, templateXRez, updateSettings);
                    }
                }

                // Runs last, after viewports, schedules and legends have moved. It is reached even
                // without a template sheet; Process then receives null for it.
                new AnnotationCopyBetweenViews(updateSettings).Process(sheetTemplate, existingSheet, conf.AssemblyViewsConfig.TransferAnnotationsFromTemplateSheet);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Standalone form of the view-parameter copy. It regenerates, finds the assembly's sheets,
        /// applies the imperial coarse-scale setting, then copies from each sheet's template and
        /// regenerates again. Each sheet has its own try, so one failing template does not stop the
        /// others.
        /// </summary>
        public static void CopyParametersFromTemplateViewsToCurrentViews(AssemblyInstance assembly, DefaultWorkShopmanager conf, bool isUpdateOperation, bool isUpdateByDc)
        {
            try
            {
                DocumentRefreshUtils.RegenerateDocument(assembly.Document);

                var assViews = CollectorUtils.GetAllAssemblyViews(assembly);
                List<ViewSheet> sheets = assViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Sheet).Cast<ViewSheet>().ToList();

                if (assembly.Document.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL)
                {
                    assViews.ForEach(v => v.SetHideAtScalesCoarserThatParameter(100));
                }

                var details =
                    DetailViewMakeshiftAssemblyUtils.GetHostViews(
                        assembly); // add legends. foreach detail find same on template if exists copy details
                // The per-sheet overload called below collects the assembly's views again itself
                // instead of using this list.
                assViews.AddRange(details);

                foreach (ViewSheet sheet in sheets)
                {
                    try
                    {
                        ViewSheet sheetTemplate = conf.AssemblyViewsConfig.GetViewParameters(sheet).GetSheetTemplate(assembly.Document, sheet);

                        CopyParametersFromTemplateViewsToCurrentViews(assembly, sheet, sheetTemplate, isUpdateOperation, isUpdateByDc);
                    }
                    catch
                    {
                    }
                }

                // A second regeneration so later callers read the updated scales, detail levels
                // and clip offsets.
                DocumentRefreshUtils.RegenerateDocument(assembly.Document);
            }
            catch
            {
            }
        }

        private static void CopyParametersFromTemplateViewsToCurrentViews(AssemblyInstance assembly,
            ViewSheet newSheet, ViewSheet templateSheet, bool isUpdateOperation, bool isUpdateByDc)
        {
            try
            {
                // Skips a sheet that is its own template. If only the template is null,
                // GetViewsOnSheet throws and the swallowed exception means nothing is copied for
                // that sheet.
                if (templateSheet?.UniqueId != newSheet?.UniqueId)
                {
                    //copy params from views placed on template sheet
                    var assViews = CollectorUtils.GetAllAssemblyViews(assembly);
                    var templateSheetViews = templateSheet.GetViewsOnSheet();

                    CopyParametersFromTemplateViewsToCurrentViews(assViews, templateSheetViews, isUpdateOperation,
                        isUpdateByDc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies scale, detail level, far clip offset and, in imperial documents, the coarse-scale
        /// setting from each classified template view to its matching assembly view. It returns the
        /// matched views. The copy is skipped when the smart assemblies tool runs an update not
        /// driven by Dc. Example: tool true, update true, byDc false gives an empty list; byDc true
        /// copies again.
        /// </summary>
        private static List<View> CopyParametersFromTemplateViewsToCurrentViews(List<View> assViews, List<View> templateSheetViews, bool isUpdateOperation, bool isUpdateByDc)
        {
            List<View> createdViews = new List<View>();
            if (!(GLOBAL_SETTINGS.IsSmartAssembliesTool && isUpdateOperation) || isUpdateByDc)
            {
                foreach (var templateView in templateSheetViews)
                {
                    if (AssemblyViewConfigItem.GetViewType(templateView) != RevitAssemblyViewType.Invalid)
                    {
                        var view = UniqueComparer.GetEqualView(assViews, templateView);
                        if (view != null)
                        {
                            createdViews.Add(view);

                            // A parameter controlled by the view's own view template is read-only
                            // on the view, so each value is copied only when the view template
                            // does not control it.
                            if (!ViewUtils.IsParameterControlledByViewsViewTemplate(view,
                                    BuiltInParameter.VIEW_SCALE))
                            {
                                view.SetViewScale(templateView.Scale);
                            }

                            if (!ViewUtils.IsParameterControlledByViewsViewTemplate(view,
                                    BuiltInParameter.VIEW_DETAIL_LEVEL))
                            {
                                view.CopyDetailLevel(templateView);
                            }

                            if (!ViewUtils.IsParameterControlledByViewsViewTemplate(view,
                                    BuiltInParameter.VIEWER_BOUND_OFFSET_FAR))
                            {
                                view.CopyFarClipOffset(templateView);
                            }

                            if (view.Document.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL)
                            {
                                // In imperial documents the controlled-parameter test is made
                                // against SECTION_COARSER_SCALE_PULLDOWN_METRIC before the
                                // coarse-scale value is copied.
                                if (!ViewUtils.IsParameterControlledByViewsViewTemplate(view,BuiltInParameter.SECTION_COARSER_SCALE_PULLDOWN_METRIC))
                                {
                                    view.CopyHideAtScalesCoarserThatParameter(templateView);
                                }
                            }
                            
                        }
                    }
                }
            }

            return createdViews;
        }

        /// <summary>
        /// Returns null on every path. Its result is the sheet left in the ref argument, possibly
        /// replaced or null, plus the title block changes. A sheet with a title block has it
        /// retyped or removed. A sheet without one is deleted and recreated with the configured
        /// title block.
        /// </summary>
        private static FamilyInstance UpdateTitleBlock(ref ViewSheet newSheet, DefaultWorkShopmanager conf, AssemblyInstance ass, ViewSheet templateSheet)
        {
            try
            {
                var titleBlock = newSheet.GetTitleBlockInstance();

                if (titleBlock != null)
                {
                    FamilySymbol titleBlockTypeRevit = null;

                    AssemblyViewSheetConfigItem sheetConfig =
                        conf.AssemblyViewsConfig.GetViewParameters(newSheet) as AssemblyViewSheetConfigItem;
                    if (sheetConfig != null)
                    {
                        // The sheet number is set from the config item before the title block type
                        // changes.
                        AssemblyViewSheetConfigItem.SetSheetNumberStatic(newSheet, ass, sheetConfig);

                        titleBlockTypeRevit = sheetConfig.GetTitleBlockSymbol(newSheet.Document);
                        // Nothing changes when the configured symbol is already the title block's
                        // type.
                        if (titleBlockTypeRevit != null &&
                            titleBlockTypeRevit.Id != titleBlock.Symbol.Id)
                        {
                            titleBlock.ChangeTypeId(titleBlockTypeRevit.Id);
                        }
                        else
                        {
                            if (titleBlockTypeRevit == null)
                            {
                                // The missing-title-block warning is logged only when a title
                                // block name is configured. With no name the block is removed
                                // silently.
                                if (!string.IsNullOrWhiteSpace(sheetConfig.TitleBlockName))
                                {
                                    AssemblyErrorLoger.Log(ReportItemType.TitleBlockNotFoundInCurentProject,
                                        newSheet,
                                        string.Format(
                                            SmartAssembliesML.GetString(SmartAssemblies
                                                .warnTitleBlockNotFoundInCurentProject), sheetConfig.TitleBlockFullName));
                                }

                                // With no configured symbol in the project, the existing title
                                // block is deleted and the sheet is left without one.
                                DocumentUtils.DeleteElement(titleBlock);
                            }
                        }
                    }
                }
                else
                {
                    var viewConfig = conf.AssemblyViewsConfig.GetViewParameters(newSheet);
                    AssemblyViewSheetConfigItem sheetConf =
                        conf.AssemblyViewsConfig.GetViewParameters(newSheet) as AssemblyViewSheetConfigItem;
                    FamilySymbol titleBlockFromConfig = null;

                    if (sheetConf != null)
                    {
                        titleBlockFromConfig = sheetConf.GetTitleBlockSymbol(newSheet.Document);
                    }

                    if (!string.IsNullOrWhiteSpace(sheetConf.TitleBlockName))
                    {
                        if (titleBlockFromConfig == null)
                        {
                            AssemblyErrorLoger.Log(ReportItemType.TitleBlockNotFoundInCurentProject, newSheet,
                        string.Format(
                            SmartAssembliesML.GetString(SmartAssemblies
                                .warnTitleBlockNotFoundInCurentProject), sheetConf.TitleBlockFullName));
                        }
                    }

                    // A title block cannot be added to this sheet here, so the sheet is deleted
                    // and recreated with the configured type. newSheet is nulled first. If
                    // recreation is not requested, the caller gets null and drops the sheet from
                    // its list.
                    if (titleBlockFromConfig != null && viewConfig != null)
                    {
                        DocumentUtils.DeleteElement(newSheet);
                        newSheet = null;

                        if (viewConfig != null && viewConfig.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                        {
                            ElementId titleBlockTypeId = ElementId.InvalidElementId;
                            if (sheetConf != null)
                            {
                                titleBlockTypeId = sheetConf.GetTitleBlockId(ass.Document);
                            }

                            // The new sheet belongs to the assembly and uses the configured title
                            // block type id. It is then configured and numbered like the original.
                            newSheet = AssemblyViewUtils.CreateSheet(ass.Document, ass.Id, titleBlockTypeId);

                            // Configured without AssemblyData, unlike reconfiguration elsewhere in
                            // this class.
                            viewConfig.SetViewByConfig(newSheet, conf.AssemblyViewsConfig, null, true, true);

                            AssemblyViewSheetConfigItem.SetSheetNumberStatic(newSheet, ass, sheetConf);

                            titleBlock = newSheet.GetTitleBlockInstance();

                            if (sheetConf != null && !string.IsNullOrWhiteSpace(sheetConf.TitleBlockName) && titleBlockTypeId == null)
                            {
                                AssemblyErrorLoger.Log(ReportItemType.TitleBlockNotFoundInCurentProject, newSheet,
                            string.Format(
                                SmartAssembliesML.GetString(SmartAssemblies
                                    .warnTitleBlockNotFoundInCurentProject), sheetConf.TitleBlockFullName));
                            }
                        }
                    }
                }

                // Copies the template's title block values into whichever title block the sheet
                // now has, then regenerates so the sheet shows them.
                if (templateSheet != null && titleBlock != null)
                {
                    CopyTitleBlockParameters(templateSheet.GetTitleBlockInstance(), titleBlock);
                    titleBlock.Document.Regenerate();
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Copies issue date, drawn by, designed by, checked by and approved by. One try covers all
        /// five, so a failure stops the copies after it.
        /// </summary>
        private static void CopyTitleBlockParameters(FamilyInstance templateTitleblock, Element newSheetTitleBlock)
        {
            try
            {
                templateTitleblock.CopyParameterValue(newSheetTitleBlock, BuiltInParameter.SHEET_ISSUE_DATE);
                templateTitleblock.CopyParameterValue(newSheetTitleBlock, BuiltInParameter.SHEET_DRAWN_BY);
                templateTitleblock.CopyParameterValue(newSheetTitleBlock, BuiltInParameter.SHEET_DESIGNED_BY);
                templateTitleblock.CopyParameterValue(newSheetTitleBlock, BuiltInParameter.SHEET_CHECKED_BY);
                templateTitleblock.CopyParameterValue(newSheetTitleBlock, BuiltInParameter.SHEET_APPROVED_BY);
            }
            catch { }
        }

        /// <summary>
        /// Places the given views, such as legends, on the new sheet to mirror the template. Views
        /// with no viewport on the template are ignored. Missing viewports are created at the
        /// template centre, the viewport type and parameters are copied, and the viewport is
        /// shifted so its centre matches. Placed views are recorded in the sheet's persisted data.
        /// </summary>
        private static void CopyViewsFromTemplate(ViewSheet sheetTemplate, ViewSheet newSheet,
            List<View> viewsToCopyFromTemplate,
            UV deltaBetweenTopLefts, AssemblyPartialUpdateSettings updateSettings)
        {
            try
            {
                SheetExtendedData existingExtendedData = SheetExtendedData.GetPersisted(newSheet);

                // A sheet with no persisted data starts with an empty record, which is written to
                // the sheet at the end.
                if (existingExtendedData == null) existingExtendedData = new SheetExtendedData();

                // Runs before the loop records new views, so it works only from what earlier runs
                // persisted.
                existingExtendedData.DeleteViewPortsNotPresentInPassedViews(newSheet, viewsToCopyFromTemplate);

                //get legends and add them to viewport
                foreach (var viewOnTemplateSheet in viewsToCopyFromTemplate)
                {
                    try
                    {
                        Element templateViewPort = viewOnTemplateSheet.GetViewport(sheetTemplate);
                        if (templateViewPort != null)
                        {
                            Element newViewPort = viewOnTemplateSheet.GetViewport(newSheet);
                            // Centres are measured on the viewport box without its label, so label
                            // length does not shift the placement.
                            UV templateCenter = templateViewPort.GetBoundingBoxWithoutLabel(sheetTemplate).GetCenterPoint();

                            if (newViewPort == null)
                            {
                                SheetViews.CreateViewInSheet(newSheet, viewOnTemplateSheet, templateCenter);
                                newViewPort = viewOnTemplateSheet.GetViewport(newSheet);
                            }

                            {
                                if (newViewPort != null)
                                {
                                    existingExtendedData.Add(viewOnTemplateSheet);
                                    ChangeViewPortTypeAndCopyViewPortParameters(newViewPort, templateViewPort,
                                        newViewPort);
                                    var p2 = newViewPort.GetBoundingBoxWithoutLabel(newSheet).GetCenterPoint();

                                    // Example: template centre (1.0, 0.5), new centre (0.9, 0.45)
                                    // and a zero corner offset give a move of (0.1, 0.05).
                                    UV delta2 = templateCenter - p2 + deltaBetweenTopLefts;

                                    // Creation, recording and type copy happen even when partial
                                    // settings freeze legend positions. Only the final move is
                                    // skipped.
                                    if (updateSettings?.ShouldChangeLegendsPositionsOnSheet(newSheet) ?? true)
                                    {
                                        newViewPort.MoveElement(new XYZ(delta2.U, delta2.V, 0));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Persisted after the loop, so the next run's cleanup knows which views this run
                // placed.
                existingExtendedData.PersistOn(newSheet);
            }
            catch { }
        }

        /// <summary>
        /// Detail numbers must be unique on a sheet, so the numbers are set in two passes. First
        /// every matched view gets a random GUID, freeing all current numbers. Then each view takes
        /// its template view's number. Example: A holds 1 and B holds 2 while the template wants
        /// A=2 and B=1; copying directly would clash on the first assignment.
        /// </summary>
        private static void UpdateDetailNumbers(List<View> templateSheetViews, List<View> neededViews)
        {
            // give the matching views temporary unique detail numbers
            foreach (var templateView in templateSheetViews)
            {
                if (AssemblyViewConfigItem.GetViewType(templateView) != RevitAssemblyViewType.Invalid)

                {
                    var realView = UniqueComparer.GetEqualView(neededViews, templateView);
                    if (realView != null)
                    {
                        realView.SetParameterValue(BuiltInParameter.VIEWER_DETAIL_NUMBER,
                            Guid.NewGuid().ToString());
                        realView.MoveElementToRefresh();
                    }
                }
            }

            // compare to template and copy detail numbers from template to viewsOnNewSheet
            foreach (var templateView in templateSheetViews)
            {
                if (AssemblyViewConfigItem.GetViewType(templateView) != RevitAssemblyViewType.Invalid)
                {
                    var realView = UniqueComparer.GetEqualView(neededViews, templateView);

                    if (realView != null)
                    {
                        realView.MoveElementToRefresh();
                        realView.CopyDetailNumber(templateView);
                    }
                }
            }
        }

        /// <summary>
        /// Same two-pass scheme as UpdateDetailNumbers: each matched view first gets a random GUID
        /// detail number, then copies its template view's number, so swapping numbers between views
        /// never clashes.
        /// </summary>
        private static void UpdateDetailNumbersSmartAssemblies(List<View> templateSheetViews, List<View> neededViews)
        {
            foreach (var templateView in templateSheetViews)
            {
                if (AssemblyViewConfigItem.GetViewType(templateView) != RevitAssemblyViewType.Invalid)
                {
                    var realView = UniqueComparer.GetEqualView(neededViews, templateView);
                    if (realView != null)
                    {
                        realView.SetParameterValue(BuiltInParameter.VIEWER_DETAIL_NUMBER,
                            Guid.NewGuid().ToString());
                        realView.MoveElementToRefresh();
                    }
                }
            }

            foreach (var templateView in templateSheetViews)
            {
                if (AssemblyViewConfigItem.GetViewType(templateView) != RevitAssemblyViewType.Invalid)
                {
                    var realView = UniqueComparer.GetEqualView(neededViews, templateView);

                    if (realView != null)
                    {
                        realView.MoveElementToRefresh();
                        realView.CopyDetailNumber(templateView);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a crop box with the saved box's transform and all six extents enabled, running
        /// from (-2000, -2000, 0) to (2000, 2000, 0) in that transform. GetStdMIN applies it
        /// temporarily so the viewport's outline no longer depends on the view's own crop.
        /// </summary>
        public static BoundingBoxXYZ GetTMpCropBox(BoundingBoxXYZ savedBox)
        {
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            box.Transform = savedBox.Transform;

            box.set_MinEnabled(0, true);
            box.set_MinEnabled(1, true);
            box.set_MinEnabled(2, true);
            int s = 2000;
            box.Min = new XYZ(-s, -s, 0);

            box.set_MaxEnabled(0, true);
            box.set_MaxEnabled(1, true);
            box.set_MaxEnabled(2, true);
            box.Max = new XYZ(s, s, 0);

            return box;
        }

        private static void CreateUpdateViewsOnSheetSmartAssemblies(AssemblyInstance assembly
            , List<View> assViews
            , ViewSheet sheetTemplate
            , ViewSheet existingSheet
            , List<View> sheetTemplateViews
            , UV deltaBetweenTopLefts
            , AssemblyPartialUpdateSettings updateSettings)
        {
            // Viewports are created or moved only when partial settings allow changing positions
            // on this sheet.
            if (updateSettings?.ShouldChangeViewsPositionsOnSheet(existingSheet) ?? true)
            {
                SheetTemplateData templateData = new SheetTemplateData(sheetTemplate, sheetTemplateViews);
                SheetViewCreator creator = new SheetViewCreator(sheetTemplate, existingSheet, templateData);
                creator.CreateUpdateSmartAssemblies(assViews);
            }

            //create or move schedules as on the template sheet
            CreateUpdateSchedules(assembly, assViews, sheetTemplate, existingSheet, deltaBetweenTopLefts, updateSettings);
        }

        private static void CreateUpdateSchedules(AssemblyInstance assembly, List<View> assViews,
            ViewSheet templateSheet, ViewSheet newSheet, UV deltaBetweenTopLefts, AssemblyPartialUpdateSettings updateSettings = null)
        {

            // Walks the schedule instances on the template sheet. Each one whose schedule matches
            // an assembly schedule by extended data is placed or moved on the new sheet. Schedules
            // not among the assembly views are ignored.
            List<ScheduleSheetInstance> templateSheetSchedules = templateSheet.GetScheduleViewsOnSheet();
            if (templateSheetSchedules != null)
            {
                foreach (var ssi in templateSheetSchedules)
                {
                    if (ssi != null)
                    {
                        ViewSchedule scheduleOnTemplate =
                            CollectorUtils.GetElement(templateSheet.Document, ssi.ScheduleId) as ViewSchedule;

                        View existingView = assViews.Find(x =>
                            UniqueComparer.IsEqualExtendedData(x, scheduleOnTemplate));
                        if (existingView != null)
                        {
                            ScheduleSheetInstance existingSSI = null;
                            try
                            {
                                // Finds this sheet's instance of the same schedule. An exception
                                // while searching leaves it null, so a new instance is created.
                                existingSSI = newSheet.GetScheduleViewsOnSheet().Find(x =>
                                    UniqueComparer.IsEqualExtendedData(
                                        CollectorUtils.GetElement(assembly.Document, x.ScheduleId) as View, scheduleOnTemplate));
                            }
                            catch
                            {
                            }

                            if (existingSSI == null)
                            {
                                //create and assign
                                UV p = GetTopLeftOfScheduleOnSheet(ssi) + deltaBetweenTopLefts;
                                // The new instance goes at the template instance's point plus the
                                // corner offset. Example: point (0.2, 0.8) and zero offset give
                                // (0.2, 0.8, 0).
                                var idd = ScheduleSheetInstance.Create(assembly.Document, newSheet.Id, existingView.Id,
                                    new XYZ(p.U, p.V, 0));
                            }
                            else
                            {
                                //move
                                if (updateSettings?.ShouldChangeSchedulesPositionsOnSheet(newSheet) ?? true)
                                {
                                    UV pMain = GetTopLeftOfScheduleOnSheet(ssi);
                                    UV pExisting = GetTopLeftOfScheduleOnSheet(existingSSI);
                                    // The move is GetDelta between the template instance's point
                                    // and this sheet's instance's point, plus the corner offset.
                                    // It applies only when partial settings allow schedule moves.
                                    UV delta = SheetViewAlignmentUtils.GetDelta(pMain, pExisting) + deltaBetweenTopLefts;

                                    ElementTransformUtils.MoveElement(newSheet.Document, existingSSI.Id,
                                        new XYZ(delta.U, delta.V, 0));
                                }
                            }
                        }
                    }
                }
            }
        }

        private static UV GetTopLeftOfScheduleOnSheet(ScheduleSheetInstance ssi)
        {
            // Takes the X and Y of the instance's Point and drops Z.
            return new UV(ssi.Point.X, ssi.Point.Y);
        }

        /// <summary>
        /// Gets the center of the viewport outline with a temporary enlarged crop box
        /// </summary>
        private static XYZ GetStdMIN(ViewSheet newSheet, View neededViewOnSheet, int templateScale)
        {
            XYZ min = null;
            // Everything below runs in a sub-transaction that is always rolled back, so the
            // enlarged crop box and active crop are undone and only the measured point survives.
            // The caller must have a transaction open.
            using var st = new SubTransaction(newSheet.Document);

            st.Start();
            try
            {
                BoundingBoxXYZ orig = null;

                var cropBoxand = neededViewOnSheet.CropBoxActive;
                var cropBoxVisible = neededViewOnSheet.CropBoxVisible;
                var farClipOffset = neededViewOnSheet.GetParameterValueAsDoubleNotNullable(
                    BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);

                {
                    orig = neededViewOnSheet.CropBox;
                    // Replaces the crop with the large box from GetTMpCropBox and regenerates
                    // before and after activating the crop, so the viewport outline is read from
                    // the new extents.
                    neededViewOnSheet.CropBox = GetTMpCropBox(orig);
                    DocumentRefreshUtils.RegenerateDocument(neededViewOnSheet.Document);
                    neededViewOnSheet.CropBoxActive = true;
                    DocumentRefreshUtils.RegenerateDocument(neededViewOnSheet.Document);
                }

                var Vp = neededViewOnSheet.GetViewport(newSheet) as Viewport;
                Outline b = Vp.GetBoxOutline();

                min = b.MinimumPoint;
                XYZ max = b.MaximumPoint;

                // Returns the midpoint of the viewport's outline min and max. If any step throws,
                // the result stays null.
                min = min.GetMiddlePoint(max);
            }
            catch
            {
            }
            finally
            {
                st.RollBack();
            }

            return min;
        }

        public static UV GetDeltaGod(Viewport allignTo, View allignView)
        {
            // Returns the offset that would put the view outline's max corner 0.01 inside the
            // viewport bounding box's max corner. Example: box max (1.5, 1.0) and outline max
            // (1.2, 0.7) give (0.29, 0.29).
            var bb = allignTo.GetBoundingBox();
            double corrector = 0.01;
            var zz = new XYZ(allignView.Outline.Max.U, allignView.Outline.Max.V, 0);

            UV d = new UV(bb.Max.X - corrector - zz.X, bb.Max.Y - corrector - zz.Y);


            return d;
        }

        private static void ChangeViewPortTypeAndCopyViewPortParameters(Element newViewPort, Element viewPort,
            Element viewPortView)
        {
            try
            {
                // The type is copied before scale, detail level and rotation, so those values are
                // set on the viewport's final type.
                CopyViewPortType(newViewPort, viewPort);

                CopyViewScaleAndOtherParameters(newViewPort, viewPort);


                // Refreshes the third argument after the changes. Callers pass either the new
                // viewport or the view it shows.
                viewPortView.MoveElementToRefresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copy type of view port from template view port
        /// </summary>
        private static void CopyViewPortType(Element viewPort, Element viewPortFromTemplate)
        {
            try
            {
                if (viewPort != null && viewPortFromTemplate != null)
                {
                    if (viewPort.Document.IsDocumentsEqual(viewPortFromTemplate.Document))
                    {
                        viewPort.ChangeTypeId(viewPortFromTemplate.GetTypeId());
                    }
                    else
                    {
                        var templateViewPortType =
                            CollectorUtils.GetElement(viewPortFromTemplate.Document, viewPortFromTemplate.GetTypeId());
                        if (templateViewPortType != null)
                        {
                            var viewPortType = viewPort.Document.GetViewPortTypes()
                                .Find(x => x.Name == templateViewPortType.Name);
                            if (viewPortType != null)
                            {
                                viewPort.ChangeTypeId(viewPortType.Id);
                            }
                        }
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Places one template-sheet view on the new sheet. If sheetViews has no view matching the
        /// template view, a viewport is created at the origin; otherwise the existing one is
        /// realigned. Either way the viewport type and parameters are copied, then the viewport
        /// moves by offsets built from template and new bounding boxes. With template true,
        /// templateU and templateXRez record the alignment for later views.
        /// </summary>
        private static Element CreateUpdateViewSmartAssemblies(out double templateU, out UV templateXRez,
            ViewSheet templateSheet,
            ViewSheet newSheet,
            List<View> sheetViews,
            UV deltaBetweenTopLefts,
            View viewOnTemplateSheet,
            View neededViewOnSheet,
            double templateAllignU = 0,
            bool template = false,
            bool applyTemplate = true,
            UV templateX = null,
            XYZ minStdTemplate = null,
            bool rowMode = false,
            int teplateScale = -1)
        {
            // These outputs keep 0 and null unless template is true, and also when an exception
            // makes the method return null.
            templateU = 0;
            templateXRez = null;

            try
            {
                View viewOnTemplateSheetNew = UniqueComparer.GetEqualView(sheetViews, viewOnTemplateSheet);
                if (viewOnTemplateSheetNew == null)
                {
                    //create new

                    var viewPortTemplate = viewOnTemplateSheet.GetViewport(templateSheet);
                    // The viewport is created at the origin first, because its box is known only
                    // after placement. It is then moved by the computed offsets.
                    var viewPortNew = SheetViews.CreateViewInSheet(newSheet, neededViewOnSheet, new UV(0, 0));
                    neededViewOnSheet.MoveElementToRefresh();
                    ChangeViewPortTypeAndCopyViewPortParameters(viewPortNew, viewPortTemplate, neededViewOnSheet);

                    var bb1 = viewPortTemplate.GetBoundingBoxWithoutLabel(templateSheet);
                    var p1 = SheetViewAlignmentUtils.GetBoundingBoxCenter(bb1);

                    var bb2 = viewPortNew.GetBoundingBoxWithoutLabel(newSheet);

                    var min2 = bb2.GetCenterPoint();

                    var p3 = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(bb2);

                    UV delta = SheetViewAlignmentUtils.GetDelta(min2, p3);

                    var d = SheetViewAlignmentUtils.GetDelta(
                        SheetViewAlignmentUtils.GetBoundingBoxTopLeft(bb1),
                        p3);

                    // Target point: the new viewport's top-left, plus GetDelta from the template's
                    // top-left to it, plus GetDelta from its centre to its top-left, plus the
                    // sheet corner offset.
                    UV p4 = p3 + d + delta + deltaBetweenTopLefts;

                    if (template)
                    {
                        // A template view stores its horizontal offset from centre to target, and
                        // the target itself, for the views placed after it.
                        templateAllignU = (p4 - min2).U;
                        templateU = templateAllignU;
                        templateXRez = p4;
                    }

                    if (applyTemplate)
                    {
                        // Template-style placement moves horizontally by the offset from centre to
                        // templateX when given, otherwise by templateAllignU. Vertically it uses
                        // the target point when templateX is given, else the template centre.
                        if (OLD_WAY || template)
                        {
                            XYZ minDelta = XYZ.Zero;
                            if (templateX != null)
                            {
                                minDelta = new XYZ((templateX - min2).U, (p4 - min2).V, 0);
                            }
                            else
                            {
                                minDelta = new XYZ(templateAllignU, (p1 - min2).V, 0);
                            }

                            ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, minDelta);
                        }
                        else
                        {
                            // Otherwise a viewport is placed only when minStdTemplate is given.
                            // Its crop-independent centre from GetStdMIN is matched to
                            // minStdTemplate: in column mode on X with Y from the template centre,
                            // in row mode on Y only.
                            if (minStdTemplate != null)
                            {
                                var myMin = GetStdMIN(newSheet, neededViewOnSheet, teplateScale);
                                var delt = minStdTemplate - myMin;

                                if (!rowMode)
                                {
                                    delt = new XYZ(delt.X, (p1 - min2).V, 0);
                                }
                                else
                                {
                                    delt = new XYZ(0, delt.Y, 0);
                                }

                                ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, delt);
                            }
                        }
                    }
                    else
                    {
                        // Without applyTemplate the viewport's centre is moved onto the template
                        // viewport's centre. Example: template centre (1.2, 0.8) and new centre
                        // (0, 0) give a move of (1.2, 0.8, 0).
                        ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, new XYZ((p1 - min2).U, (p1 - min2).V, 0));
                    }

                    return viewPortNew;
                }
                else
                {
                    // allign to template

                    var viewPortTemplate = viewOnTemplateSheet.GetViewport(templateSheet);
                    var bbTemplate = viewPortTemplate.GetBoundingBoxWithoutLabel(templateSheet);
                    var viewPortNew = viewOnTemplateSheetNew.GetViewport(newSheet);

                    ChangeViewPortTypeAndCopyViewPortParameters(viewPortNew, viewPortTemplate, neededViewOnSheet);

                    var bb1 = viewPortNew.GetBoundingBoxWithoutLabel(newSheet);
                    var p1 = bb1.GetCenterPoint();

                    {
                        // Shifts the centre and top-left together so the centre sits at the
                        // origin. The centre-to-top-left offset then no longer depends on where
                        // the viewport currently is.
                        var delta = new UV(0 - p1.U,
                            0 -
                            p1.V);
                        var org1 = bb1.GetCenterPoint();

                        org1 = org1 + delta;

                        var p3 = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(bb1);
                        p3 = p3 + delta;

                        var d = SheetViewAlignmentUtils.GetDelta(org1,
                            p3);
                        UV d1 = SheetViewAlignmentUtils.GetDelta(SheetViewAlignmentUtils.GetBoundingBoxTopLeft(bbTemplate),
                            p3);

                        UV p4 = p3 + d1 + d + deltaBetweenTopLefts;

                        if (template)
                        {
                            templateAllignU = (p4 - p1).U;
                            templateU = templateAllignU;
                            templateXRez = p4;
                        }

                        if (applyTemplate)
                        {
                            // Row mode never uses template-style placement for an existing
                            // viewport.
                            if ((OLD_WAY || template) && !rowMode)
                            {
                                XYZ delt = XYZ.Zero;
                                if (templateX != null)
                                {
                                    delt = new XYZ((templateX - p1).U, (p4 - p1).V, 0);
                                }
                                else
                                {
                                    delt = new XYZ(templateAllignU, (p4 - p1).V, 0);
                                }

                                ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, delt);
                            }
                            else
                            {
                                // In column mode the viewport first moves by templateAllignU and
                                // to the target Y. GetStdMIN then corrects X only. In row mode
                                // GetStdMIN corrects Y only.
                                if (!rowMode)
                                {
                                    XYZ delt1 = new XYZ(templateAllignU, (p4 - p1).V, 0);
                                    ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, delt1);
                                }

                                if (minStdTemplate != null)
                                {
                                    var myMin = GetStdMIN(newSheet, neededViewOnSheet,
                                        teplateScale);


                                    XYZ dtlt = minStdTemplate - myMin;

                                    if (!rowMode)
                                    {
                                        dtlt = new XYZ(dtlt.X, 0, 0);
                                    }
                                    else
                                    {
                                        dtlt = new XYZ(0, dtlt.Y, 0);
                                    }

                                    ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, dtlt);
                                }
                            }
                        }
                        else
                        {
                            // Without applyTemplate an existing viewport in row mode keeps its
                            // position. In column mode it moves onto the target point.
                            if (!rowMode)
                            {
                                XYZ delt = new XYZ((p4 - p1).U, (p4 - p1).V, 0);
                                ElementTransformUtils.MoveElement(newSheet.Document, viewPortNew.Id, delt);
                            }
                        }
                    }


                    return viewPortNew;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Gives the offset between the top-left corners of the two sheets' title block boxes. A
        /// missing sheet or title block, or any exception, gives (0, 0).
        /// </summary>
        private static UV GetDeltaBetweenTopLefts(ViewSheet newSheet, ViewSheet templateSheet)
        {
            try
            {
                if (newSheet != null && templateSheet != null)
                {
                    var tb1 = newSheet.GetTitleBlockInstance();
                    var tb2 = templateSheet.GetTitleBlockInstance();

                    if (tb1 != null && tb2 != null)
                    {
                        var p1 = GetSheetTopLeft(newSheet,
                            tb1);
                        var p2 = GetSheetTopLeft(templateSheet,
                            tb2);

                        return SheetViewAlignmentUtils.GetDelta(p1, p2);
                    }
                }
            }
            catch
            {
            }

            return new UV(0, 0);
        }

        private static UV GetSheetTopLeft(ViewSheet sheet, FamilyInstance titleBlock)
        {
            try
            {
                // A title block with no bounding box in the sheet makes this throw, and the corner
                // falls back to (0, 0).
                return SheetViewAlignmentUtils.GetBoundingBoxTopLeft(titleBlock.get_BoundingBox(sheet));
            }
            catch
            {
            }

            return new UV(0, 0);
        }

        /// <summary>
        /// Copies scale, detail level and rotation of the view port
        /// </summary>
        private static void CopyViewScaleAndOtherParameters(Element newViewPort, Element viewPort)
        {
            try
            {
                // Copies the template viewport's scale, falling back to 20 when it has none. Each
                // of the three copies has its own try, so one failure does not block the others.
                newViewPort.SetParameterValue(BuiltInParameter.VIEW_SCALE, viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_SCALE, 20));
            }
            catch
            {
            }

            try
            {
                // Detail level falls back to Fine when the template viewport has no value.
                newViewPort.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL, viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_DETAIL_LEVEL, (int) ViewDetailLevel.Fine)); 
            }
            catch
            {
            }

            try
            {
                var first = viewPort as Viewport;
                var second = newViewPort as Viewport;

                // Rotation is copied only when both elements are Viewports.
                if (first != null && second != null)
                {
                    second.Rotation = first.Rotation;
                }
            }
            catch
            {
            }
        }

        private static UV GetBoundingBoxTopLeft(BoundingBoxUV templateViewLocation)
        {
            // Pairs the box's minimum U with its maximum V. Example: min (0, 0) and max (2, 1)
            // give (0, 1).
            return new UV(templateViewLocation.Min.U, templateViewLocation.Max.V);
        }

        /// <summary>
        /// Walks the views backwards, handling only views with a config item. Requested views with
        /// UpdateView true are reconfigured. Requested views with UpdateView false are left
        /// untouched. Views the config no longer requests are deleted and removed from the ref
        /// list. Views without a config item are kept.
        /// </summary>
        public static void ApplyViewSettingsAndDeleteNotNeeded(AssemblyInstance assembly, ref List<View> assViews,
            AssemblyViewConfig assemblyConfig, Action<AssemblyViewConfigItem, View, AssemblyViewConfig, AssemblyData, bool> setViewByConfigFunction = null)
        {
            try
            {
                if (assViews != null && assemblyConfig != null)
                {
                    AssemblyData asmData = new AssemblyData(assembly);
                    for (int index = assViews.Count - 1; index >= 0; index--)
                    {
                        var view = assViews[index];
                        if (view != null)
                        {
                            var viewParemters = assemblyConfig.GetViewParameters(view);
                            if (viewParemters != null)
                            {
                                // Uses the overload of IsCreateViewOrCreateFreeView that takes no
                                // workshop view type.
                                if (viewParemters.IsCreateViewOrCreateFreeView())
                                {
                                    if (viewParemters.UpdateView)
                                    {
                                        // A caller-supplied function replaces SetViewByConfig and
                                        // also receives the AssemblyData built once for the loop.
                                        if (setViewByConfigFunction != null)
                                        {
                                            setViewByConfigFunction.Invoke(viewParemters
                                                , view
                                                , assemblyConfig
                                                , asmData
                                                , true);
                                        }
                                        else
                                        {
                                            viewParemters.SetViewByConfig(view
                                                , assemblyConfig
                                                , asmData
                                                , true
                                                , true);
                                        }
                                    }
                                }
                                else //delete not needed
                                {
                                    DocumentUtils.DeleteElement(view);
                                    assViews.RemoveAt(index);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the layer-aware overload, it skips the frame and category checks and matches
        /// existing views with UniqueComparer against the config item. Created views are appended
        /// to assViews, so the existence check for later config items also sees them. Each item has
        /// its own try, so one failed creation does not stop the rest.
        /// </summary>
        public static void CreateMissingViews(
            AssemblyInstance assembly,
            ref List<View> assViews, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                if (assemblyConfig != null)
                {
                    AssemblyData assemblyData = new AssemblyData(assembly);
                    foreach (var viewConfig in assemblyConfig.AssemblyViewConfigItems)
                    {
                        try
                        {
                            if (
                                viewConfig != null
                                && viewConfig.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView)
                                && UniqueComparer.GetEqualView(assViews, viewConfig as IViewConfigItem) == null
                            )
                            {
                                var lly = AssemblyViewCreator.CreateAssemblyView(assembly.Document, assembly.Id,
                                    viewConfig,
                                    assemblyConfig, assemblyData);
                                // A creation that returns null adds nothing to the list.
                                if (lly != null)
                                {
                                    assViews.Add(lly);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
