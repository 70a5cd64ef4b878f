// Stands in for Revit's Autodesk.Revit.DB.View: a view element, with its hidden elements and categories as set. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        private readonly HashSet<ElementId> _hidden = new HashSet<ElementId>();
        private readonly HashSet<ElementId> _hiddenCategories = new HashSet<ElementId>();

        public virtual ViewType ViewType { get; set; } = ViewType.Undefined;

        /// <summary>The category Revit gives a view, unless set: Schedules for a schedule, Views for any other.</summary>
        public override Category Category
        {
            get => base.Category ?? (Document == null ? null : Category.GetCategory(Document, ViewType == ViewType.Schedule ? BuiltInCategory.OST_Schedules : BuiltInCategory.OST_Views));
            set => base.Category = value;
        }

        public int Scale { get; set; } = 100;

        public bool IsTemplate { get; set; }

        public string Title => Name;

        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        public ElementId AssociatedAssemblyInstanceId { get; set; } = ElementId.InvalidElementId;

        public bool CropBoxVisible { get; set; }

        /// <summary>Stand-in only: the view's extent on paper as set; nothing is laid out.</summary>
        public BoundingBoxUV Outline { get; set; } = new BoundingBoxUV();

        public bool CropBoxActive { get; set; }

        /// <summary>The crop region, in the box's own coordinates (see its Transform).</summary>
        public BoundingBoxXYZ CropBox { get; set; }

        private ViewCropRegionShapeManager _cropRegionShapeManager;

        /// <summary>The manager of the view's crop region, one for the view.</summary>
        public ViewCropRegionShapeManager GetCropRegionShapeManager() => _cropRegionShapeManager ??= new ViewCropRegionShapeManager(this);

        public Level GenLevel { get; set; }

        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;

        public XYZ RightDirection { get; set; } = XYZ.BasisX;

        public XYZ UpDirection { get; set; } = XYZ.BasisY;

        public XYZ Origin { get; set; } = XYZ.Zero;

        public void HideElements(ICollection<ElementId> elementIds) => _hidden.UnionWith(elementIds);

        public void UnhideElements(ICollection<ElementId> elementIds) => _hidden.ExceptWith(elementIds);

        public bool IsElementHidden(ElementId elementId) => _hidden.Contains(elementId);

        public bool GetCategoryHidden(ElementId categoryId) => _hiddenCategories.Contains(categoryId);

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            if (hide) _hiddenCategories.Add(categoryId); else _hiddenCategories.Remove(categoryId);
        }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public TemporaryViewModes TemporaryViewModes { get; } = new TemporaryViewModes();

        private readonly HashSet<ElementId> _temporaryHidden = new HashSet<ElementId>();

        public bool CanUseTemporaryVisibilityModes() => !IsTemplate;

        public bool CanCategoryBeHiddenTemporary(ElementId elementId) => true;

        public bool IsTemporaryHideIsolateActive() => TemporaryViewModes.IsModeActive(TemporaryViewMode.TemporaryHideIsolate);

        public bool IsInTemporaryViewMode(TemporaryViewMode mode) => TemporaryViewModes.IsModeActive(mode);

        public void HideElementsTemporary(ICollection<ElementId> elementIds)
        {
            _temporaryHidden.UnionWith(elementIds);
            TemporaryViewModes.Activate(TemporaryViewMode.TemporaryHideIsolate);
        }

        /// <summary>Hides, for now, every element of the document but these.</summary>
        public void IsolateElementsTemporary(ICollection<ElementId> elementIds)
        {
            _temporaryHidden.UnionWith(Document.Elements.Select(e => e.Id).Where(id => !elementIds.Contains(id)));
            TemporaryViewModes.Activate(TemporaryViewMode.TemporaryHideIsolate);
        }

        /// <summary>Stand-in only: the parameters a template of this view controls.</summary>
        public ICollection<ElementId> TemplateParameterIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> GetTemplateParameterIds() => TemplateParameterIds.ToList();

        /// <summary>Copies the template's scale, detail level and hidden categories onto this view.</summary>
        public void ApplyViewTemplateParameters(View viewTemplate)
        {
            Scale = viewTemplate.Scale;
            DetailLevel = viewTemplate.DetailLevel;
            _hiddenCategories.UnionWith(viewTemplate._hiddenCategories);
        }

        /// <summary>Stand-in only: the view this one depends on.</summary>
        public ElementId PrimaryViewId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetPrimaryViewId() => PrimaryViewId;

        /// <summary>A copy of the view (see Element.CopyTo); a dependent copy names this view as its primary view.</summary>
        public ElementId Duplicate(ViewDuplicateOption duplicateOption)
        {
            View copy = (View)CopyTo(Document, XYZ.Zero);
            copy.Name = Name + " Copy 1";
            if (duplicateOption == ViewDuplicateOption.AsDependent) copy.PrimaryViewId = Id;
            return copy.Id;
        }

    

        /// <summary>The work plane of the view, as set.</summary>
        public SketchPlane SketchPlane { get; set; }
    }
}
