using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// The faces of elements found bounding a room.
    /// </summary>
    public class ElementFaceList
    {
        public List<ElementFace> ElementFaces { get; } = new List<ElementFace>();

        public void Add(ElementFace elementFace)
        {
            ElementFaces.Add(elementFace);
        }

        public void Add(Element element, Face face, string materialName)
        {
            ElementFaces.Add(new ElementFace(element, face, materialName));
        }
    }
}
