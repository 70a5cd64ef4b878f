/*
 * Picks, from a list of assembly views, the one that matches a view configuration or a reference
 * view, and sets gravity point visibility per view. Both finders first pair each view with its
 * persisted AssemblyViewInfo through GetViewsWithViewInfo, so views without persisted info are
 * never candidates. A single match wins outright, and ties are broken by view template. Any
 * exception during matching yields null. The layer lookup returns the stored frame list for a
 * layer type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.GravityPoint;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;

public static class FramingAssemblyUtils
{
    /// <summary>
    /// Returns null when no view matches, or on any exception. It also returns null when several
    /// views match but none shares the config's view template id, including when the config has no
    /// template. With two matches where one shares the template id, that one is returned.
    /// </summary>
    public static View FindFramingViewEqualToConfig(List<View> views, IViewConfigItem sectionConfig)
    {
        try
        {
            var viewsWithInfo = GetViewsWithViewInfo(views);
            if (viewsWithInfo.Any())
            {
                var matchingViews = viewsWithInfo.FindAll(x => UniqueComparer.IsEqual(sectionConfig, x.Item1));
                if (matchingViews.Any())
                {
                    if (matchingViews.Count == 1)
                    {
                        return matchingViews.First().Item1;
                    }
                    
                    var sameTemplateViews = matchingViews.FindAll(x => sectionConfig.ViewTemplate != null &&
                                                   sectionConfig.ViewTemplate.ViewTemplateID ==
                                                   x.Item2.ViewTemplateId);
                    if (sameTemplateViews.Any())
                    {
                        return sameTemplateViews.First().Item1;
                    }
                }
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Unlike the config finder, a tie that no template comparison resolves falls back to the first
    /// remaining match instead of null. The template view's info is read before the try, so an
    /// exception there reaches the caller. A template view without persisted info returns null.
    /// </summary>
    internal static T FindFramingViewEqualToView<T>(List<T> views, T templateView) where T : View
    {
        var templateInfo = AssemblyViewInfo.GetPersisted(templateView);
        try
        {
            if (templateInfo != null)
            {
                var viewsWithInfo = GetViewsWithViewInfo(views);
                if (viewsWithInfo.Any())
                {
                    var matchingViews = viewsWithInfo.FindAll(x => UniqueComparer.IsEqualFraming(x.Item2, templateInfo, x.Item1, templateView));
                    if (matchingViews.Any())
                    {
                        // Keeps only candidates with the same makeshift flag as the template; if
                        // none remain, First below throws and the catch returns null.
                        matchingViews = matchingViews.FindAll(x => x.Item2.IsMakeshiftAssemblyView == templateInfo.IsMakeshiftAssemblyView);
                        if (matchingViews.Count == 1)
                        {
                            return matchingViews.First().Item1;
                        }
                        
                        // Candidates without a view template are skipped before the template
                        // comparison.
                        var sameTemplateViews = matchingViews.FindAll(x => x.Item1.ViewTemplateId != ElementId.InvalidElementId && UniqueComparer.IsViewTemplatesOfViewsEqual(x.Item1, templateView));
                        if (sameTemplateViews.Any()) return sameTemplateViews.First().Item1;
                        
                        return matchingViews.First().Item1;
                    }
                }
            }
        }
        catch
        {
        }

        return null;
    }
    
    /// <summary>
    /// Views without persisted info are dropped and list order is kept, so First in the callers
    /// means the earliest matching view in the input.
    /// </summary>
    private static List<Tuple<T, AssemblyViewInfo>> GetViewsWithViewInfo<T>(List<T> views) where T : View
    {
        var list = new List<Tuple<T, AssemblyViewInfo>>();
        foreach (var view in views)
        {
            var persisted = AssemblyViewInfo.GetPersisted(view);
            if (persisted != null)
            {
                list.Add(new Tuple<T, AssemblyViewInfo>(view, persisted));
            }
        }

        return list;
    }

    public static List<TotalFrame> GetFrameToDimensionByLayerNumber(
        Dictionary<FrameLayerType, List<TotalFrame>> fltFrames,
        FrameLayerType flt,
        AssemblyViewConfig assemblyConfig,
        RevitAssemblyViewType assViewType, View v)
    {

        // Returns the list stored for flt; a missing key throws KeyNotFoundException.
        return fltFrames[flt];
    }
    public static void SetGravityPointVisibility(AssemblyInstance instance, AssemblyViewConfig assemblyConfig, List<View> allViews)
    {
        // Nothing is done when no gravity points are found among the assembly members.
        var gPs = GravityPointManager.FindGravityPoints(AssemblyUtils.GetMembers(instance));
        if (gPs.Any())
        {
            foreach (var v in allViews)
            {
                // Schedules and views without config parameters are left as they are. Other views
                // have all gravity points hidden when the config marks them not visible, and
                // unhidden otherwise.
                var item = assemblyConfig.GetViewParameters(v);
                if (item != null && v is not ViewSchedule)
                {
                    if (item.GravityPointIsVisible == false)
                    {
                        gPs.ForEach(x => v.HideElement(x));
                    }
                    else
                    {
                        gPs.ForEach(x => v.UnHideElement(x));
                    }
                }
            }
        }
    }
}
