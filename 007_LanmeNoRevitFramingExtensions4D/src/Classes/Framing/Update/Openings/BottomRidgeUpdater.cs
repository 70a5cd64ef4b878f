/*
 * Adds ridge boxes to the opening boxes used when bottom-side openings are updated, so the ridge
 * zones are treated like openings.
 */
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public class BottomRidgeUpdater : RidgeUpdaterBase<BottomProfileNode>
    {
        public BottomRidgeUpdater(WallFramingManager wallFramingMngr,
                                  List<OrientedXYZBox> openingBoxes, DeleteRidgeReconnectPlates deletedRidgeManager)
                    : base(wallFramingMngr, openingBoxes, deletedRidgeManager)
        {
            // The ridge boxes are built from the frame's profile nodes, the start-to-end direction
            // and the host face normal, and are appended after the boxes passed to the base
            // constructor.
            var bottomPlateRidgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(FrameHost.Document, Frame.TopProfileNodes,
                                                                        Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), FrameHost.Fv.Normal,
                                                                        FrameHost);
            OpeningBoxes.AddRange(bottomPlateRidgeBoxes);
        }
    }
}
