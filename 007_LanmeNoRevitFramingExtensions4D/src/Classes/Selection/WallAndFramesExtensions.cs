/*
 * Extension helpers on framed hosts: two checks that report whether the host's location curve is
 * an arc, showing a localized warning when it is, and a call that lists the host's
 * compound-structure layers with the shared profile utility's IsFramingTool flag switched on.
 */
using System.Collections.Generic;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.CompoundStructureExtensions.Utilities;
using System.Windows.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class WallAndFramesExtensions
    {
        /// <summary>
        /// The warning appears only when errorAlreadyShown is false, so a caller that checks
        /// several times can show it just once. The return value shows whether the curve is an arc
        /// whether or not the warning is shown.
        /// </summary>
        public static bool IsArc(this WallAndFrames frame, bool errorAlreadyShown = false)
        {
            if ((frame?.FrameHost?.ParentHost).GetLocationCurveCurve() is Arc)
            {
                if (errorAlreadyShown != true)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageThisFunctionNotAvailableForArcWalls"), MessageBoxIcon.Warning);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload has no suppression flag and shows the warning every time the curve is an
        /// arc.
        /// </summary>
        public static bool IsArc(this FramingHost frameHost)
        {
            if ((frameHost?.ParentHost).GetLocationCurveCurve() is Arc)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageThisFunctionNotAvailableForArcWalls"), MessageBoxIcon.Warning);
                return true;
            }
            return false;
        }

        public static List<CompoundStructureLayerInfo> GetFrameCompoundStructureLayerInfos(this WallAndFrames framedHost)
        {
            // The static flag is true only for the GetAllLayers call and is reset right after, so
            // other users of HostObjectProfileUtilities see it false.
            HostObjectProfileUtilities.IsFramingTool = true;
            var layers = HostObjectProfileUtilities.GetAllLayers(framedHost.FrameHost.ParentHost);
            HostObjectProfileUtilities.IsFramingTool = false;
            return layers;
        }
    }
}
