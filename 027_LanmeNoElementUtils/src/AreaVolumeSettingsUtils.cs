using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;

namespace LanmeNo.ElementUtils
{
    public class AreaVolumeSettingsUtils
    {
        /// <summary>
        /// Returns the Area volume calculation settings object
        /// </summary>
        /// <param name="doc">Revit Document</param>
        /// <returns>AreaVolumeSettings</returns>
        public static AreaVolumeSettings GetVolumeCalculationSetting(Document doc)
        {
            AreaVolumeSettings settings = null;
            try
            {
              return  AreaVolumeSettings.GetAreaVolumeSettings(doc);
            }
            catch { }
            return settings;
        }

        /// <summary>
        /// Get Spatial element boundary location which is set for a given spatial element type
        /// </summary>
        /// <param name="doc">Revit document</param>
        /// <param name="spatialElementType">Area/Room/Space</param>
        /// <returns>boundary location(Finish/Center/CoreBoundary/CoreCenter)</returns>
        public static SpatialElementBoundaryLocation GetSpatialElementBoundaryLocation(Document doc, SpatialElementType spatialElementType)
        {
            SpatialElementBoundaryLocation tmp = SpatialElementBoundaryLocation.CoreBoundary;

            AreaVolumeSettings settings = GetVolumeCalculationSetting(doc);
            if (settings != null)
            {
                tmp = settings.GetSpatialElementBoundaryLocation(spatialElementType);
            }

            return tmp;
        }

     
    }

}
