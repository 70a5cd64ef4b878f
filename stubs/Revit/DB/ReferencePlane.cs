// Stands in for Revit's Autodesk.Revit.DB.ReferencePlane.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        /// <summary>The plane through the bubble end, free end and normal (as set).</summary>
        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(Normal, BubbleEnd);

        /// <summary>A reference to the plane itself.</summary>
        public Reference GetReference() => new Reference(this);

        public XYZ BubbleEnd { get; set; } = XYZ.Zero;

        public XYZ FreeEnd { get; set; } = XYZ.BasisX;

        public XYZ Normal { get; set; } = XYZ.BasisZ;

    

        /// <summary>From the bubble end to the free end.</summary>
        public XYZ Direction
        {
            get => (FreeEnd - BubbleEnd).Normalize();
            set => FreeEnd = BubbleEnd + value.Normalize() * FreeEnd.DistanceTo(BubbleEnd);
        }
    }
}
