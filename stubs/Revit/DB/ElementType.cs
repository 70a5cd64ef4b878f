// Stands in for Revit's Autodesk.Revit.DB.ElementType: a type element (the elements of that type point at it by GetTypeId).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        private string _familyName;

        public virtual string FamilyName { get => _familyName ?? string.Empty; set => _familyName = value; }

        public bool CanBeDeleted => true;

        public bool CanBeCopied => true;

        public bool CanBeRenamed => true;

        /// <summary>Adds a copy of this type under the new name: same class, category, parameters' values and entities are not copied.</summary>
        public virtual ElementType Duplicate(string name)
        {
            ElementType copy = (ElementType)MemberwiseCopy();
            copy.Name = name;
            return Document.AddElement(copy);
        }

        /// <summary>Stand-in only: a fresh element of the same class with this one's name, category and family name.</summary>
        protected virtual ElementType MemberwiseCopy()
        {
            ElementType copy = (ElementType)System.Activator.CreateInstance(GetType(), true);
            copy.Category = Category;
            copy._familyName = _familyName;
            return copy;
        }

        /// <summary>The stand-in draws no previews: there is no image.</summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => null;
    }
}
