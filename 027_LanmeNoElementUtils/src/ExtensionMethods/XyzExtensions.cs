using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class XyzExtensions
    {
        /// <summary>
        /// Creates a DirectShape at a specified XYZ position in the Revit document.
        /// </summary>
        /// <param name="point">The XYZ for the position of the DirectShape.</param>
        /// <param name="document">The Revit document where the DirectShape will be created.</param>
        /// <returns>Returns a Revit DirectShape object at the position specified.</returns>
        public static DirectShape Visualize(this XYZ point, Document document)
        {
            return DocumentExtensionMethods.CreateDirectShape(document, Point.Create(point));
        }
    }
}
