/*
 * The free detail views of a framed assembly. Create makes, for each framed host of the assembly,
 * one detail section per item of the assembly view config marked to be made as free view
 * (CreateFreeView) whose layer has frames, boxed round the host, named after the host's mark,
 * linked to the assembly and then dimensioned and tagged. Update boxes the free views the
 * assembly already has again from their config items and dimensions and tags them again.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Keeps the UI application, workshop config, parameter filters, tagger, optional transaction
    /// and update settings, and hands them to every dimension and tag pass of the shown methods.
    /// Create and Update both do nothing without the config's assembly view config or a host list.
    /// Create looks up one detail view type, then per host builds the layer-to-frames binding once
    /// and uses it both to pick config items and to dimension. Update makes no views: it finds a
    /// host's linked views, re-boxes them with DetailViewMakeshiftAssemblyUpdater, then dimensions
    /// and tags them.
    /// </summary>
    public class MultiAssemblyPlusFreeDetailViewsManager : DetailViewMakeshiftAssemblyControllerBase
    {
        private readonly UIApplication _uiApp;
        private readonly DefaultWorkShopmanager _conf;
        private readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
        private readonly ISmartTags _taggingManager;
        /// <summary>
        /// May be null, the constructor's default; it is passed as it stands to
        /// DimensionAndTagViews.
        /// </summary>
        private readonly Transaction _tr;
        private readonly AssemblyPartialUpdateSettings _updateSettings;

        /// <summary>
        /// The base is built from assembly.Document, so a null assembly throws here.
        /// </summary>
        public MultiAssemblyPlusFreeDetailViewsManager(UIApplication uiApp, AssemblyInstance assembly,
            DefaultWorkShopmanager conf, ISmartDimensionsAvailableParameterFilters documentParameterProvider,
            ISmartTags taggingManager, Transaction tr = null, AssemblyPartialUpdateSettings updateSettings = null)
            : base(new UIDocument(assembly.Document))
        {
            _uiApp = uiApp;
            _conf = conf;
            _documentParameterProvider = documentParameterProvider;
            _taggingManager = taggingManager;
            _tr = tr;
            _updateSettings = updateSettings;
            // The views belong to the assembly, so they keep their link when its hosts change.
            SetMainElementForLinkBetweenViewAndElement(assembly);
        }

        public void Create(List<WallAndFrames> hostsAndFrames)
        {
            AssemblyViewConfig assemblyConfig = _conf?.AssemblyViewsConfig;
            if (assemblyConfig == null || hostsAndFrames == null)
                return;

            // Every host stands in the assembly's document: its detail view type is looked up once
            ElementId typeId = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(UiDoc.Document);
            foreach (WallAndFrames hostAndFrames in hostsAndFrames)
            {
                FramingHost framingHost = hostAndFrames.FrameHost;
                // Computed once per host and reused by the item filter below and by the dimension
                // and tag call.
                Dictionary<FrameLayerType, List<TotalFrame>> fltFrames = UpdateAssembly.GetLayerTypeToFramesBinding(hostAndFrames, true);
                List<ViewSection> createdViews = new List<ViewSection>();
                // An item passes only if it is marked for a free section view, is a section view
                // type and its layer has frames; a host with no passing item gets no view.
                foreach (AssemblyViewConfigItem c in assemblyConfig.AssemblyViewConfigItems
                             .Where(x => x.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView))
                             .Where(x => AssemblyViewTypeUtiltes.IsSectionView(x.AssemblieViewType))
                             .Where(x => FrameAssemblyUtilities.IsCreateView(x, fltFrames, WorkshopViewType.FreeSectionView, true)))
                {
                    // A failure in one item skips only that item; the remaining items and the
                    // host's dimensioning still run.
                    try
                    {
                        c.SetDoc(framingHost.Document);
                        BoundingBoxXYZ box = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, c, framingHost);
                        // A null box or section means no view for this item.
                        if (box == null)
                            continue;
                        ViewSection section = ViewSection.CreateDetail(framingHost.Document, typeId, box);
                        if (section == null)
                            continue;
                        // The view is set up from the item first, then named after the host, then
                        // linked to it, and only then counted as created.
                        c.SetViewByConfig(section, assemblyConfig, null, false, true, "", true, false);
                        SetViewNameWithTryCounter(new DetailViewNameModel(), framingHost.DirectFrameHost, c, section);
                        PersistLinkBetweenViewAndElement(framingHost.DirectFrameHost, section);
                        createdViews.Add(section);
                    }
                    catch
                    {
                    }
                }

                // Only views made in this call are dimensioned and tagged; with none, the call is
                // skipped.
                if (createdViews.Count > 0)
                {
                    DetailViewMakeshiftAssemblyCreator.DimensionAndTagViews(hostAndFrames, framingHost, _conf,
                        _documentParameterProvider, createdViews, fltFrames, _taggingManager, _uiApp, _tr, false, _updateSettings);
                }
            }
        }

        /// <summary>
        /// calledFromUpdate goes on to DimensionAndTagViews, where Create always passes false.
        /// </summary>
        public void Update(List<WallAndFrames> hostsAndFrames, bool calledFromUpdate)
        {
            AssemblyViewConfig assemblyConfig = _conf?.AssemblyViewsConfig;
            if (assemblyConfig == null || hostsAndFrames == null)
                return;

            DetailViewMakeshiftAssemblyUpdater updater = new DetailViewMakeshiftAssemblyUpdater(UiDoc);
            foreach (WallAndFrames hostAndFrames in hostsAndFrames)
            {
                FramingHost framingHost = hostAndFrames.FrameHost;
                // Views are found through their link to the host, so a host without views is
                // skipped and missing views are never made here.
                List<View> views = GetAllViewsOfHost(framingHost.DirectFrameHost);
                if (views == null || views.Count == 0)
                    continue;
                // Boxes are reset before the dimension and tag pass runs on the same views.
                updater.UpdateViewSectionBoxSizePositionAndRotationInner(views, _conf, assemblyConfig, framingHost);
                DetailViewMakeshiftAssemblyCreator.DimensionAndTagViews(hostAndFrames, framingHost, _conf,
                    _documentParameterProvider, views, UpdateAssembly.GetLayerTypeToFramesBinding(hostAndFrames, true),
                    _taggingManager, _uiApp, _tr, calledFromUpdate, _updateSettings);
            }
        }
    }
}
