/*
 * Hides or unhides the markers of other views inside assembly views, following each view's
 * assembly configuration. The generic HideViewsInAllAssemblyViews keeps detail and 3D views that
 * have a valid assembly view type and a config item, then collects the markers of every
 * config-matched view. It then hides that whole set in each matched view, and optionally also the
 * elements a layer visibility controller names. HideViewsInViews does the same for detail views
 * only and can unhide as well. Markers are the dependent Viewers-category elements returned by
 * GetAllViewersFromView, and every step swallows exceptions, so a failure leaves views partly
 * processed rather than throwing.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;

    public static class ViewSectionHidingUtils
    {
        /// <summary>
        /// Resolves each id to an assembly instance and runs the generic overload over all of its
        /// assembly views. Ids that are not assembly instances are skipped, and a null list does
        /// nothing.
        /// </summary>
        public static void HideViewsInAllAssemblyViews(Document doc, List<ElementId> createdAssemblies,
            AssemblyViewConfig assemblyConfig, IAssemblyViewLayerElementVisibility visibilityController = null)
        {
            try
            {
                if (createdAssemblies != null)
                    foreach (var id in createdAssemblies)
                    {
                        var instance = CollectorUtils.GetElement(doc, id) as AssemblyInstance;
                        if (instance != null)
                            HideViewsInAllAssemblyViews(assemblyConfig, instance.Document,
                                instance.GetAllAssemblyViews(), visibilityController);
                    }
            }
            catch
            {
            }
        }

        public static void HideViewsInAllAssemblyViews<T>(AssemblyViewConfig assemblyConfig,
            Document doc, List<T> assViews, IAssemblyViewLayerElementVisibility visibilityController = null) where T : View
        {
            try
            {
                // Views and their config items are added together, so the two lists stay aligned
                // index by index.
                List<View>? assembViews = new List<View>();
                List<AssemblyViewConfigItem>? sheetConfigItems = new List<AssemblyViewConfigItem>();

                foreach (var assView in assViews)
                {
                    var view = (View)assView;
                    if (view != null &&
                        (view.ViewType == ViewType.Detail ||
                         view.ViewType == ViewType.ThreeD))
                    {
                        var rsv = AssemblyViewConfigItem.GetViewType(view);
                        AssemblyViewConfigItem.GetLayerType(view);
                        if (rsv != RevitAssemblyViewType.Invalid)
                        {
                            var sheetConfigItem = assemblyConfig.GetViewParameters(view);

                            if (sheetConfigItem != null)
                            {
                                assembViews.Add(view);
                                sheetConfigItems.Add(sheetConfigItem);
                            }
                        }
                    }
                }

                // All markers are gathered before any are hidden, so each matched view can hide
                // the markers of every other matched view, not just its own.
                var allHideViews = new List<Element>();
                foreach (var item in sheetConfigItems)
                {
                    try
                    {
                        if (item != null)
                        {
                            // The config item came from a view, but the view used here is
                            // whichever one FindFramingViewEqualToConfig matches to it. That may
                            // be null when the match is ambiguous, and then the item is skipped.
                            var v = FramingAssemblyUtils.FindFramingViewEqualToConfig(assembViews, item);
                            if (v != null)
                            {
                                try
                                {
                                    allHideViews.AddRange(GetAllViewersFromView(v).Where(viewer => viewer.Id != v.Id));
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

                foreach (var item in sheetConfigItems)
                {
                    try
                    {
                        if (item != null)
                        {
                            var v = FramingAssemblyUtils.FindFramingViewEqualToConfig(assembViews, item);
                            if (v != null)
                            {
                                try
                                {
                                    // Only views whose config marks views as not visible get the
                                    // gathered markers hidden; nothing is unhidden here.
                                    if (allHideViews != null && item.ViewsAreVisible == false)
                                    {
                                        item.HideViewsInView(allHideViews, v);
                                    }

                                    // Controller elements are hidden only in views whose frame
                                    // layer type is not None, independently of the ViewsAreVisible
                                    // setting.
                                    if (visibilityController != null)
                                    {
                                        var layerType = AssemblyViewConfigItem.GetLayerType(v);
                                        if(layerType != FrameLayerType.None)
                                        item.HideViewsInView(visibilityController.GetElementsToHide(item), v);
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
            catch
            {
            }
        }
    
        /// <summary>
        /// Works on detail views only; other views in the list are ignored.
        /// </summary>
        public static void HideViewsInViews(List<View> assViews, AssemblyViewConfig assemblyConfig, AssemblyInstance? assInstanceToCollectHidableViews = null)
        {
            try
            {
                var allSectonViews = assViews.FindAll(x => x != null && x.ViewType == ViewType.Detail);
                foreach (var view in allSectonViews)
                {
                    try
                    {
                        // Defaults to hidden, so a view without config, or with a null config, has
                        // its markers hidden.
                        var isVisible = false;
                        if (assemblyConfig != null)
                        {
                            var configItem = assemblyConfig.GetViewParameters(view);
                            if (configItem != null) isVisible = configItem.ViewsAreVisible;
                        }

                        List<Element>? hidableAssViewElements = null;
                        // With an assembly instance, markers come from all of its assembly views.
                        // Otherwise they come from the detail views of the list, including the
                        // current view's own markers.
                        if (assInstanceToCollectHidableViews != null)
                        {
                            hidableAssViewElements = GetAllViewers(assInstanceToCollectHidableViews.GetAllAssemblyViews());
                        }
                        else
                        {
                            hidableAssViewElements = GetAllViewers(allSectonViews);
                        }
                        // Hides or unhides the same marker set, so a visible setting restores
                        // markers hidden earlier.
                        if (isVisible == false)
                        {
                            view.HideElements(hidableAssViewElements);
                        }
                        else
                        {
                            view.UnHideElements(hidableAssViewElements);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        
        /// <summary>
        /// Concatenates the markers of each view. A view whose lookup fails adds nothing, since
        /// GetAllViewersFromView returns an empty list on errors.
        /// </summary>
        static List<Element> GetAllViewers(List<View> allSectonViews)
        {
            var allViewers = new List<Element>();
            foreach (var view in allSectonViews)
                allViewers.AddRange(GetAllViewersFromView(view));
            return allViewers;
        }

        /// <summary>
        /// Returns the Viewers-category elements that depend on the view, or an empty list on any
        /// exception.
        /// </summary>
        public static List<Element> GetAllViewersFromView(View v)
        {
            var toHide = new List<Element>();
            try
            {
                var viewers = v.GetDependentElements(new ElementCategoryFilter(BuiltInCategory.OST_Viewers))
                    .Select(id => v.Document.GetElement(id)).ToList();
                return viewers;
            }
            catch
            {
            }

            return toHide;
        }
    }
