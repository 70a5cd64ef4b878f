/*
 * Finds CNC elements that face along the wall frame's normal and moves their curves onto the
 * frame's datum plane. The constructor takes the plane from the wall's profile in the frame's main
 * layer, but only when the wall has exactly one frame. Otherwise no plane is stored, and
 * projection leaves every element unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncUtils.WallPlusExport
{
    public class RotatedNotOnFrameCenterElementsHelper
    {
        TotalFrame _frame;
        private FrameDatumPlane _framePlane;
        public FrameDatumPlane FramePlane 
        { 
            get 
            {
                return _framePlane;
            } 
        }
        /// <summary>
        /// With zero frames or several frames, both _frame and _framePlane stay null. A null
        /// profile leaves only the plane null.
        /// </summary>
        public RotatedNotOnFrameCenterElementsHelper(Element wall, List<TotalFrame> wallFrames)
        {
            if (wallFrames.Count == 1)
            {
                _frame = wallFrames[0];
                HostObjectProfileInLayer profileW1 = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(new FramingHost(wall),
                                       _frame.LayerInfo.MainLayer,
                                       false);
                if (profileW1 != null)
                    _framePlane = profileW1.ProfilePlane;
            }
        }

        /// <summary>
        /// Elements are changed in place, and the same list is returned. Each selected element has
        /// its curve replaced by the projected line and is flagged as rotated and off center.
        /// </summary>
        public List<CNCElement> ProjectRotatedNotCenteredElementsOnFramePlane(List<CNCElement> elements)
        {
            try
            {
                // This check also guards GetRotatedNonCenterFrameElements, which reads _frame. A
                // plane is only ever set together with a frame.
                if(FramePlane != null)
                {
                    List<CNCElement> rotatedNonCenterFrameElements = GetRotatedNonCenterFrameElements(elements);
                    rotatedNonCenterFrameElements.ForEach(x =>
                    {
                        x.CurveOfInstance = FramePlane.LineProjectationOnPlane(x.CurveOfInstance as Line);
                        x.SetIsRotatatedAndNotInFrameCenter();
                    });
                }
            }
            catch { throw; }
            return elements;
        }

        private List<CNCElement> GetRotatedNonCenterFrameElements(List<CNCElement> allElements)
        {
            try
            {
                XYZ frameNormal = _frame.CommonWallFrameInfo.FrameV.Normal;
                // Keeps elements whose facing orientation matches the frame normal in either
                // direction and whose CNC Connected Only value evaluates to false.
                return allElements.Where(x => x.InstanceElement.GetFacingOrientation().IsVectorsEqualAnySide(frameNormal) && 
                                              !x?.InstanceElement.GetParameterValueAsBooleanNotNullableInstanceOrType("CNC Connected Only") == true).ToList();
            }
            catch { throw; }
        }
    }
}
