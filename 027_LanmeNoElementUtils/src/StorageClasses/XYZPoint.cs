/*
 * Holds a point or vector as three plain doubles that XML serialization can store, with
 * conversions to and from Revit XYZ.
 */
using XYZ = Autodesk.Revit.DB.XYZ;

namespace LanmeNo.ElementUtils.StorageClasses
{
	public class XYZPoint
	{
		public double X;
		public double Y;
		public double Z;

		public XYZ XYZ
		{
			get => GetXYZ();
		}
		public XYZPoint(){}
		
		public XYZPoint(XYZ xyz)
		{
			// A null XYZ becomes (0, 0, 0) instead of throwing.
			X = xyz?.X ?? 0;
			Y = xyz?.Y ?? 0;
			Z = xyz?.Z ?? 0;
		}

		public XYZPoint (double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public XYZ GetXYZ()
		{
			return new XYZ(X, Y, Z);
		}

		/// <summary>
		/// Keeps X and Y and replaces Z, so (1, 2, 3) with z = 0 gives (1, 2, 0).
		/// </summary>
		public XYZ GetXYZWithZ(double z)
		{
			return new XYZ(X, Y, z);
		}

		/// <summary>
		/// Shifts this point in place by the given vector; a null vector leaves it unchanged.
		/// </summary>
		public void AddTranslationVec(XYZPoint transaltionVec)
		{
			if(transaltionVec != null)
			{
				X += transaltionVec.X;
				Y += transaltionVec.Y;
				Z += transaltionVec.Z;
			}
		}
	}
}
