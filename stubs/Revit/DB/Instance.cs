// Stands in for Revit's Autodesk.Revit.DB.Instance: an element placed with a transform (identity unless set).
namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
        /// <summary>Stand-in only: the placement returned by GetTransform.</summary>
        public Transform Transform { get; set; }

        public Transform GetTransform() => Transform ?? Autodesk.Revit.DB.Transform.Identity;

        public Transform GetTotalTransform() => GetTransform();
    }
}
