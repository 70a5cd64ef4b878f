/*
 * Runs the default detail-view update for a host's views, then shifts some of those views so their
 * depth matches the matching views of a template assembly. Control passes from the updater's inner
 * update to a template lookup through AlignViewsByTemplateAssembly.GetTemplateAssembly, then to
 * view matching with UniqueComparer.GetEqualView, and finally to the static
 * AlignViewsByTemplateAssembly.Align for each matched view. Exceptions are swallowed at two
 * levels. A failure on one view skips only that view, while a failure before the loop silently
 * drops the whole alignment step.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    public class AlignFreeDetailsViewsByTemplateAssembly
    {
        /// <summary>
        /// Does the base size, position and rotation work, and also supplies the element it
        /// persisted and the views of a given assembly.
        /// </summary>
        private readonly DetailViewMakeshiftAssemblyUpdater _defaultUpdater;
        public AlignFreeDetailsViewsByTemplateAssembly(DetailViewMakeshiftAssemblyUpdater defaultUpdater)
        {
            _defaultUpdater = defaultUpdater;
        }
        public void UpdateViewSectionBoxSizePositionAndRotation(List<View> allViewsOfHost, DefaultWorkShopmanager conf, AssemblyViewConfig assemblyConfig, FramingHost framingHost)
        {
            try
            {
                // The base update runs first, so the alignment below adjusts views that have
                // already been sized and rotated.
                _defaultUpdater.UpdateViewSectionBoxSizePositionAndRotationInner(allViewsOfHost, conf, assemblyConfig, framingHost);
                //***Align By template***
                if (!(_defaultUpdater.ElementForPersistance is AssemblyInstance templateAssembly)) return;

                AssemblyInstance templateAssemblyForAlignInXDocument = AlignViewsByTemplateAssembly.GetTemplateAssembly(conf, templateAssembly.Document);
                // Null when no sheet config item yields a template sheet that belongs to an
                // assembly; the views then keep the base update only.
                if (templateAssemblyForAlignInXDocument == null) return;

                FramingHost framingHostTemplate =
                    MultiHostAssemblyInstanceInfo.
                    GetFromAssembly(templateAssemblyForAlignInXDocument, FrameAssemblyType.Frame)?.
                    GetMainFramingHost();

                List<View> allViewsOfTemplateHost = _defaultUpdater.GetAllViewsOfHost(templateAssemblyForAlignInXDocument, true);

                if (allViewsOfTemplateHost != null)
                {
                    foreach (var view in allViewsOfHost)
                    {
                        try
                        {
                            // A view with no counterpart in the template assembly is left as the
                            // base update placed it.
                            View templateView = UniqueComparer.GetEqualView(allViewsOfTemplateHost, view);
                            if (templateView != null)
                            {
                                RevitAssemblyViewType templateViewType = AssemblyViewConfigItem.GetViewType(templateView);
                                // Only detail section A, detail section B and plan detail views
                                // are aligned; views of every other type are skipped.
                                if (templateViewType.IsDetailSectionA() || templateViewType.IsDetailSectionB() || templateViewType.IsPlanDetail())
                                {
                                    // The bounding-box midpoints of the two direct frame hosts
                                    // serve as centers: the current host's midpoint goes in as the
                                    // current center and the template host's as the template
                                    // center.
                                    var templatePointF = framingHost.DirectFrameHost.GetBoundingBoxMidPoint();
                                    var templatePointT = framingHostTemplate.DirectFrameHost.GetBoundingBoxMidPoint();
                                    if (templatePointF != null && templatePointT != null)
                                    {
                                        AlignViewsByTemplateAssembly.Align(view, templateView, templatePointF, templatePointT, templateAssembly.Document);
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
                //***END***
            }
            catch { }
        }
    }
}
