using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// A face of an element bounding a room, with its material name and a point on it.
    /// </summary>
    public class ElementFace
    {
        public Element element;
        public Face face;
        public string materialName;
        public XYZ pointOnFace;

        public ElementFace(Element element, Face face, string materialName, XYZ pointOnFace = null)
        {
            this.element = element;
            this.face = face;
            this.materialName = materialName;
            this.pointOnFace = pointOnFace;
        }
    }
}
