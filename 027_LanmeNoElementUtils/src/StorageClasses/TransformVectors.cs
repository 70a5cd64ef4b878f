/*
 * Stores the three basis vectors of a transform as plain points and rebuilds a transform from
 * them; the origin is not kept.
 */
using Autodesk.Revit.DB;

namespace  LanmeNo.ElementUtils.StorageClasses
{
	public class TransformVectors
	{
		public XYZPoint BasisX { get; set; } = new XYZPoint (1,0,0);
		public XYZPoint BasisY { get; set; } = new XYZPoint(0, 1, 0);
		public XYZPoint BasisZ { get; set; } = new XYZPoint(0, 0, 1);

		private TransformVectors()
		{
		}

		public TransformVectors(Transform tr)
		{
			BasisX = new XYZPoint(tr.BasisX);
			BasisY = new XYZPoint(tr.BasisY);
			BasisZ = new XYZPoint(tr.BasisZ);
		}

		public Transform GetTransform()
		{
			// Starting from Identity leaves the origin at zero, so a translated source transform
			// comes back without its translation.
			Transform tr = Transform.Identity;
			tr.set_Basis(0, BasisX.GetXYZ());
			tr.set_Basis(1, BasisY.GetXYZ());
			tr.set_Basis(2, BasisZ.GetXYZ());
			return tr;
		}
	}
}
