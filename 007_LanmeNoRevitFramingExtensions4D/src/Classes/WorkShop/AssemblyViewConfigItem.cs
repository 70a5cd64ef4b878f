using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// One view of an assembly's workshop drawing: which view it is (type, frame layer), whether it is
    /// made as an assembly view or a free section view, and the templates that set it up. A view made
    /// by it carries its type in the "Assembly View Type" parameter and the rest in AssemblyViewInfo.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(AssemblyViewSheetConfigItem))]
    public class AssemblyViewConfigItem : IViewConfigItem
    {
        public const string AssemblyViewTypeParameterName = "Assembly View Type";

        [XmlIgnore]
        protected Document Doc;

        public RevitAssemblyViewType AssemblieViewType { get; set; } = RevitAssemblyViewType.Invalid;

        public FrameLayerType LayerType { get; set; } = FrameLayerType.INVALID;

        public int LayerNumber { get; set; }

        public string ViewName { get; set; } = "";

        public bool CreateView { get; set; } = true;

        public bool CreateFreeView { get; set; }

        public bool UpdateView { get; set; } = true;

        public bool ViewsAreVisible { get; set; } = true;

        public bool GravityPointIsVisible { get; set; } = true;

        public bool TagOtherCategories { get; set; }

        public bool InsertGrids { get; set; }

        public AssemblyViewTemplate ViewTemplate { get; set; }

        public AssemblyViewDimensioningTemplate DimensioningTemplate { get; set; } = new AssemblyViewDimensioningTemplate();

        /// <summary>The dimensioning template for the document's units; one template serves both unit systems.</summary>
        [XmlIgnore]
        public AssemblyViewDimensioningTemplate DimensioningTemplateUnitDependent => DimensioningTemplate;

        public AssemblyViewTagTemplate TagTemplate { get; set; }

        public AssemblyViewTagTemplate TagTemplateSecond { get; set; }

        public AssemblyViewTagTemplate TagTemplateThird { get; set; }

        public CropSettingsView SelectedCropSettingsView { get; set; } = new CropSettingsView();

        public void SetDoc(Document doc)
        {
            Doc = doc;
        }

        /// <summary>Whether the view is made at all, as assembly view or as free section view.</summary>
        public bool IsCreateViewOrCreateFreeView()
        {
            return CreateView || CreateFreeView;
        }

        public bool IsCreateViewOrCreateFreeView(WorkshopViewType workshopViewType)
        {
            return workshopViewType == WorkshopViewType.FreeSectionView ? CreateFreeView : CreateView;
        }

        /// <summary>Sections, elevations and plan details carry dimensions; 3D views, schedules and sheets do not.</summary>
        public bool IsViewDimensionable()
        {
            return AssemblieViewType.IsSectionView();
        }

        /// <summary>Grid annotations go into the section views whose item asks for them.</summary>
        public bool IsGridsInsertable()
        {
            return InsertGrids && AssemblieViewType.IsSectionView();
        }

        /// <summary>The assembly view type a view was made as, read from its "Assembly View Type" parameter.</summary>
        public static RevitAssemblyViewType GetViewType(View view)
        {
            string value = view?.LookupParameter(AssemblyViewTypeParameterName)?.AsString();
            if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse(value, out RevitAssemblyViewType viewType))
                return viewType;
            return AssemblyViewInfo.GetPersisted(view)?.ViewType ?? RevitAssemblyViewType.Invalid;
        }

        /// <summary>The frame layer a view was made for.</summary>
        public static FrameLayerType GetLayerType(View view)
        {
            return AssemblyViewInfo.GetPersisted(view)?.LayerType ?? FrameLayerType.INVALID;
        }

        /// <summary>Marks the view as made by this item, names it and applies the view template.</summary>
        public virtual void SetViewByConfig(View view, AssemblyViewConfig assemblyConfig, AssemblyData assemblyData = null,
            bool isUpdate = false, bool applyViewTemplate = true, string viewNamePrefix = "", bool isFreeSectionView = false,
            bool setViewName = true)
        {
            if (view == null)
                return;
            SetDoc(view.Document);
            view.LookupParameter(AssemblyViewTypeParameterName)?.Set(AssemblieViewType.ToString());
            View template = ViewTemplate?.GetViewTemplate(view.Document, view, this);
            new AssemblyViewInfo
            {
                ViewType = AssemblieViewType,
                LayerType = LayerType,
                LayerNumber = LayerNumber,
                ViewTemplateId = ViewTemplate?.ViewTemplateID,
                IsMakeshiftAssemblyView = isFreeSectionView
            }.Persist(view);

            if (applyViewTemplate && template != null && template.IsTemplate)
            {
                try
                {
                    view.ViewTemplateId = template.Id;
                }
                catch
                {
                }
            }

            if (setViewName && !string.IsNullOrWhiteSpace(ViewName))
            {
                try
                {
                    view.Name = (viewNamePrefix ?? "") +
                                (string.IsNullOrWhiteSpace(assemblyData?.AssemblyName) ? ViewName : assemblyData.AssemblyName + " - " + ViewName);
                }
                catch
                {
                }
            }
        }

        public bool SetViewName(View view, string viewName, string prefix, bool suppressWarning, bool isRetry)
        {
            try
            {
                view.Name = (prefix ?? "") + viewName;
                return true;
            }
            catch
            {
                if (!suppressWarning)
                    Tallenex.Revit.Extensions.Forms.GravityPointErrorReport.AssemblyErrorLoger.Log(
                        Tallenex.Revit.Extensions.Forms.GravityPointErrorReport.ReportItemType.SettingAssemblyViewNameFailed, view, viewName);
                return false;
            }
        }

        /// <summary>The template sheet a sheet is laid out by; only sheet items name one.</summary>
        public virtual ViewSheet GetSheetTemplate(Document doc, ViewSheet sheet)
        {
            return null;
        }

        /// <summary>Hides in the view every given element that can be hidden there.</summary>
        public void HideViewsInView(List<Element> elementsToHide, View view)
        {
            if (elementsToHide == null || view == null)
                return;
            List<ElementId> ids = elementsToHide.Where(x => x != null && x.Id != view.Id && x.CanBeHidden(view) && !x.IsHidden(view))
                .Select(x => x.Id).Distinct().ToList();
            if (ids.Any())
                view.HideElements(ids);
        }
    }
}
