/*
 * Holds the data attached to a tree node: a category id, optional family and type ids, a preview
 * bitmap and a NoImage flag. The shorter constructors delegate to the longer ones, so a
 * category-only node leaves its type and image null, while a family node stores the family id in
 * both FamilyId and TypeId.
 */
using System.Drawing;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class TreeNodeTagInfo
    {
        ElementId _categoryId;
        Bitmap _previewImage;
        ElementId _typeId;

        /// <summary>
        /// No constructor sets this flag, so it stays false until a caller assigns it.
        /// </summary>
        public bool NoImage { get; set; }

        /// <summary>A category root node: only the category id.</summary>
        public TreeNodeTagInfo(ElementId catId) : this(catId, null, null)
        {
        }

        /// <summary>A family node: the category and the family id (also read as the node's TypeId), no image.</summary>
        public TreeNodeTagInfo(ElementId catId, ElementId famId) : this(catId, famId, famId, null)
        {
        }

        /// <summary>
        /// This constructor never assigns _familyId, so FamilyId reads null for nodes built here,
        /// including category root nodes.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _previewImage = image;
        }

        ElementId _familyId;
        public TreeNodeTagInfo(ElementId catId, ElementId famId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _familyId = famId;
            _previewImage = image;
        }
        public ElementId TypeId
        {
            get { return _typeId; }
            set { _typeId = value; }
        }

        public ElementId FamilyId
        {
            get { return _familyId; }
            set { _familyId = value; }
        }

        public Bitmap PreviewImage
        {
            get { return _previewImage; }
            set { _previewImage = value; }
        }

        public ElementId CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
    }
}
