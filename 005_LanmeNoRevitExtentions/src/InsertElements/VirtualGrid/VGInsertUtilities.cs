/*
 * Finds where a point lands on a wall by projecting it onto each of the wall's faces, as filtered
 * by GetFacesWithReferences, and keeping the closest projection.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;

#region USING COMMON NAMESPACE
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

#endregion

#region USING REVIT NAMESPACE
using Autodesk.Revit.DB;

#endregion
public static class VGInsertUtilities
{

	#region FACE METHODS
	/// <summary>
	/// Leaves pInsert and fInsert unchanged when hostWall is null or when no face yields a
	/// projection. On equal distances the first face wins, because the comparison is strict.
	/// </summary>
	public static void GetWallFaceNearestToPoint(XYZ p, Wall hostWall, ref XYZ pInsert, ref Face fInsert)
	{
		if (hostWall != null)
		{
			var listOfFaces = WallUtilities.GetWallFaces(hostWall);
			listOfFaces = ExplodeWall.NewWallInformation.GetFacesWithReferences(hostWall, listOfFaces);

			double minDist = double.MaxValue;
			foreach (Face f in listOfFaces)
			{
				if (f != null)
				{
					XYZ projP = ProjectionUtils.GetPointProjected(f, p);
					if (projP != null)
					{
						double dist = projP.DistanceTo(p);
						if (dist < minDist)
						{
							minDist = dist;
							fInsert = f;
							pInsert = ProjectionUtils.GetPointProjected(f, p);
						}
					}
				}
			}
		}
	}

	#endregion
}
