using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Face information of a wall that elements are placed on.
    /// </summary>
    public class NewWallInformation
    {
        /// <summary>
        /// Keeps the faces of the wall that carry a reference, the only ones an element can be
        /// hosted on; null faces and a null list give an empty list.
        /// </summary>
        public static List<Face> GetFacesWithReferences(Wall wall, List<Face> faces)
        {
            if (faces == null)
            {
                return new List<Face>();
            }
            return faces.Where(f => f != null && f.Reference != null).ToList();
        }
    }
}
