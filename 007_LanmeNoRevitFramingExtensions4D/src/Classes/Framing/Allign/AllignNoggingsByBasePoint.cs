/*
 * Computes how far a nogging row's offset must shift so that its positions fall on the spacing
 * grid measured from the project base point. The offset parameter is ignored; only the distance
 * from the base point to the given point, taken with the placement vector, counts.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    public class AllignNoggingsByBasePoint
    {
        private readonly FramingHost _framingHost;

        public AllignNoggingsByBasePoint(FramingHost frameHost)
        {
            _framingHost = frameHost;
        }

        public double RecalculateOffset(double offset, XYZ offsetFromPoint, XYZ placementVector, double spacing)
        {
            XYZ baseCoordinate = _framingHost.Document.GetProjectBaseCoordinate();
            
            XYZ thisPoint = offsetFromPoint;

            
            double dist = baseCoordinate.GetDistance(thisPoint, placementVector);
         
            // The two remainders are the distances back to and forward to the nearest grid point.
            // For example, a distance of 2.3 with spacing 1 gives 0.3 and 0.7. The outer remainder
            // turns an exact multiple into 0 rather than the full spacing. A zero spacing yields
            // NaN.
            var distModSpacing = dist % spacing;
            var distModSpacingInvert = (spacing - distModSpacing) % spacing;
           
            // If the point does not lie on the placement side of the base point, the 0.3 is
            // returned instead of the 0.7.
            if (!dist.IsZero() && !baseCoordinate.GetVector(offsetFromPoint).IsVectorPointingToSide(placementVector))
            {
                SwapUtills.Swap(ref distModSpacing, ref distModSpacingInvert);
            }

            return distModSpacingInvert;        
        }
    }
}
