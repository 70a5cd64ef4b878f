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

        public int Scale { get; set; } = 100;

        public bool IsTemplate { get; set; }

        public string Title => Name;

        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        public ElementId AssociatedAssemblyInstanceId { get; set; } = ElementId.InvalidElementId;

        public bool CropBoxVisible { get; set; }

        public bool CropBoxActive { get; set; }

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
    }
}
