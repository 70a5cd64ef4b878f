/*
 * Shared base for the tools that handle makeshift detail views. It holds the document, a lazily
 * built map of the document's makeshift section views grouped by host key, and an optional element
 * that can replace the host as the identity of a view. Lookups, name building and the persisted
 * link all check that replacement first and fall back to the host. A caller that wants a different
 * identity must therefore call SetMainElementForLinkBetweenViewAndElement before creating, naming
 * or finding views. CopyCropSettingsFrom stands apart from this: it only resizes a bounding box
 * and updates a config item.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyControllerBase
    {
        protected readonly UIDocument UiDoc;
        private Dictionary<string, List<ViewSection>> _groupedMakeshiftViews;
        /// <summary>
        /// Built on first read and then cached for the life of this instance. Views created or
        /// deleted afterwards are not seen through this property until a new controller is made.
        /// </summary>
        protected Dictionary<string, List<ViewSection>> GroupedMakeshiftViews
        {
            get
            {
                if (_groupedMakeshiftViews == null)
                {
                    _groupedMakeshiftViews = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(this.UiDoc.Document);
                }
                return _groupedMakeshiftViews;
            }
        }

        /// <summary>
        /// When null, the host passed to each call is the identity of a view. When set, it takes
        /// that role in lookups, naming and persistence.
        /// </summary>
        public Element ElementForPersistance;

        public DetailViewMakeshiftAssemblyControllerBase(UIDocument uiDoc)
        {
            this.UiDoc = uiDoc;
        }

        /// <summary>
        ///Indico el element que representa la identidad de la vista detalle 
        //Mientras este no se setee, se asume que la identidad es el  host 
        // </summary>
        public void SetMainElementForLinkBetweenViewAndElement(Element elementForPersistance)
        {
            ElementForPersistance = elementForPersistance;
        }

        /// <summary>
        /// Returns the views grouped under ElementForPersistance when it is set. If useThisHost is
        /// true, the given host is always used instead; the deleter passes true so each host's own
        /// views are found.
        /// </summary>
        public List<View> GetAllViewsOfHost(Element host, bool useThisHost = false)
        {
            if (ElementForPersistance != null && !useThisHost)
            {
                return DetailViewMakeshiftAssemblyUtils.GetHostViews(this.GroupedMakeshiftViews, ElementForPersistance);
            }

            return DetailViewMakeshiftAssemblyUtils.GetHostViews(this.GroupedMakeshiftViews, host);
        }

        /// <summary>
        /// Garantiza que exista un parametro en cada vista que identifica con cual elemento en el documento esta linkeada 
        /// </summary>
        protected void PersistLinkBetweenViewAndElement(Element host, ViewSection section)
        {
            //esto garantiza que la vista siempre este asociada al mismo host, aunque se hayan cambiado los parametros 
            if (this.ElementForPersistance != null)
            {
                // The early return skips the host fallback, so only one identity is written per
                // call.
                MakeshiftAssemblyIdentity identity = new MakeshiftAssemblyIdentity(ElementForPersistance.UniqueId);
                identity.PersistOn(section);
                return;
            }

            // Without a replacement element, the host's own UniqueId is written, linking the view
            // to that host.
            MakeshiftAssemblyIdentity identity2 = new MakeshiftAssemblyIdentity(host.UniqueId);
            identity2.PersistOn(section);
        }

        /// <summary>
        /// Tries the full name first, then the name with a suffix -1 through -99, stopping at the
        /// first attempt SetViewName reports as successful. For example, if the attempts for "A"
        /// and "A-1" fail, the view ends up as "A-2". If all 100 attempts fail, the name stays as
        /// SetViewName left it. A non-null customFullName replaces the built name entirely.
        /// </summary>
        public void SetViewNameWithTryCounter(DetailViewNameModel detailViewNameModel, Element mainElement, IViewConfigItem c, View view, string customElementViewName = null, string customFullName = null)
        {
            string viewName = customFullName ?? GetFullViewName(detailViewNameModel, mainElement, c, customElementViewName);
            bool nameSetSucceded = c.SetViewName(view, viewName, "", true, false);
            if (!nameSetSucceded)
            {
                for (int i = 1; i < 100 && !nameSetSucceded; i++)
                {
                    nameSetSucceded = c.SetViewName(view, viewName + '-' + i, "", true, true);
                }
            }
        }

        public string GetFullViewName(DetailViewNameModel detailViewNameModel, Element mainElement, IViewConfigItem c, string customElementViewName = null)
        {
            // Trailing spaces are trimmed from the config's view name before it is combined with
            // the elements.
            return DetailViewMakeshiftAssemblyUtils.GetDetailViewName(detailViewNameModel, mainElement, ElementForPersistance, c.ViewName.TrimEnd(), customElementViewName);
        }


        public static void CopyCropSettingsFrom(FramingHost framingHost, SmartViewConfigItem itemConfig, BoundingBoxXYZ viewBoundingBox)
        {
            // Does nothing unless the config names a source view by a non-blank GUID other than
            // "-1" and that GUID resolves to a View.
            if (itemConfig.CropSettings != null && !string.IsNullOrWhiteSpace(itemConfig.CropSettings.GUID) && itemConfig.CropSettings.GUID != "-1")
            {
                View copiedFrom = framingHost.Document.GetElement(itemConfig.CropSettings.GUID) as View;
                if (copiedFrom != null)
                {
                    BoundingBoxXYZ cropBox = copiedFrom.CropBox;
                    // Only the extents are copied, re-centred on the origin. A source box from
                    // (0,0,-1) to (10,6,1) gives width 10, height 6 and depth 2, so the target
                    // becomes (-5,-3,-1) to (5,3,1). The target's transform is not touched.
                    double width = Math.Abs(cropBox.Max.X - cropBox.Min.X);
                    double height = Math.Abs(cropBox.Max.Y - cropBox.Min.Y);
                    double boxDepth = Math.Abs(cropBox.Max.Z - cropBox.Min.Z);
                    viewBoundingBox.Min = new XYZ(-width / 2.0, -height / 2.0, -boxDepth / 2.0);
                    viewBoundingBox.Max = new XYZ(width / 2.0, height / 2.0, boxDepth / 2.0);

                    Parameter cropRegionAnnotationVisibilityParameter = copiedFrom.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE);
                    // Both crop flags are read as integers where 1 means on. They are written back
                    // to the config item, not to a view.
                    itemConfig.CropRegionVisible = (cropRegionAnnotationVisibilityParameter.AsInteger() == 1);

                    Parameter cropRegionVisibilityParameter = copiedFrom.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION);
                    itemConfig.CropViewEnabled = (cropRegionVisibilityParameter.AsInteger() == 1);
                }
            }
        }

    }
}
