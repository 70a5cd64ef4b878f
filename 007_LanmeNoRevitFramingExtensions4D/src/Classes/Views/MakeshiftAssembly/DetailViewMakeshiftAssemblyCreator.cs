/*
 * Prepares and annotates the detail views of a framed wall that has no real assembly. It wraps the
 * wall and its frames in an assembly-like source with a null assembly and passes that to the
 * shared visibility, dimensioning and tagging services. The member lists those services need are
 * built here from the host's beams, its host elements and its parts. It also supplies the name
 * prefix built from an element's mark.
 */
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using DocumentUtils = LanmeNo.ElementUtils.DocumentUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyCreator : DetailViewMakeshiftAssemblyControllerBase
    {

        public DetailViewMakeshiftAssemblyCreator(UIDocument uiDoc) : base(uiDoc)
        {
        }

        /// <summary>
        /// Builds a layer visibility rule from the wall and its frames and applies it to the given
        /// views, hiding elements according to the assembly view config.
        /// </summary>
        private void SetVisibilityByLayer(WallAndFrames hostAndFrames, AssemblyViewConfig assemblyConfig, List<View> createdViews)
        {
            AssemblyAndFramesInAssembly source = new AssemblyAndFramesInAssembly(null, hostAndFrames);
            IAssemblyViewLayerElementVisibility visibilityConfig = AssemblyViewLayerElementVisibilityFactory.Create(source);
            ViewSectionHidingUtils.HideViewsInAllAssemblyViews(assemblyConfig, UiDoc.Document, createdViews, visibilityConfig);
        }

        public static void DimensionAndTagViews<T>(WallAndFrames hostAndFrames, FramingHost framingHost,
       DefaultWorkShopmanager conf, ISmartDimensionsAvailableParameterFilters documentParameterProvider,
       List<T> createdViews, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, ISmartTags taggingManager,
       UIApplication uiApp, Transaction tr, bool calledFromUpdate = false,
       AssemblyPartialUpdateSettings updateSettings = null) where T : View
        {
            // The beams become the main members. The wider member list also carries the hosts and
            // parts, so dimensions and tags can refer to them too.
            List<FamilyInstance> mainMembers = GetMakeshiftAssemblyMembers<T>(hostAndFrames, framingHost, out List<Element> assemblyMembers);

            // A null is passed where a real assembly would go, and the frames come from a fresh
            // wrapper around the same wall and frames.
            ViewDimensionsUpdater.CreateViewDimensionsAndTagging(mainMembers, assemblyMembers, null, conf, documentParameterProvider,
                createdViews, framingHost.Document, new AssemblyAndFramesInAssembly(null, hostAndFrames).FrameHostAndFrames, uiApp, taggingManager, tr, calledFromUpdate, updateSettings);

        }

        /// <summary>
        /// Returns the frame beams and fills assemblyMembers with the beams and the parent host.
        /// The direct host is added only when its Id differs from the parent's, so a wall that is
        /// its own host appears once. Every part of the direct host is added last.
        /// </summary>
        private static List<FamilyInstance> GetMakeshiftAssemblyMembers<T>(WallAndFrames hostAndFrames, FramingHost framingHost, out List<Element> assemblyMembers) where T : View
        {
            List<FamilyInstance> mainMembers = hostAndFrames.GetAllFrameBeams(framingHost.Document);
            assemblyMembers = new List<Element>(mainMembers);
            assemblyMembers.Add(framingHost.ParentHost);
            if (framingHost.ParentHost.Id != framingHost.DirectFrameHost.Id)
            {
                assemblyMembers.Add(framingHost.DirectFrameHost);
            }

            assemblyMembers.AddRange(PartUtilities.GetAllParts(framingHost.DirectFrameHost));
            return mainMembers;
        }

        public static string GetViewNamePrefix(Element mainElement)
        {
            // For example, a mark of W12 gives "W12_". A null mark gives just "_", because
            // concatenating null yields an empty string.
            string elementMark = ParameterUtilsAc.GetMark(mainElement); //la marca es lo mas confiable para esto 
            string value1 = elementMark;
            return value1 + "_";
        }

    }
}
