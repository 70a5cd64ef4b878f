// Stands in for Revit's Autodesk.Revit.DB.RevolvedFace. The stand-in makes no such faces (it has no revolve or cone
// geometry); the type is here so that faces can be told apart.
namespace Autodesk.Revit.DB
{
    public abstract class RevolvedFace : Face
    {
        protected RevolvedFace() : base(null) { }

        public XYZ Origin { get; protected set; }
    }
}
