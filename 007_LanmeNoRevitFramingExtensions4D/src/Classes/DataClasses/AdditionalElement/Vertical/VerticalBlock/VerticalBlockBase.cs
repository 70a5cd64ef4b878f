/*
 * Places and updates vertical block beams in a wall frame. It keeps the framing manager and frame
 * polygon, finds insert lines through the stud insert line calculator, and finds a block's zero
 * point from its lock settings. It then applies a fixed sequence of parameter updates to each
 * placed beam. The instance GetZeroPoint overloads funnel into the static overload, which uses
 * only the lock settings it is given. UpdateParameters is virtual, so a derived block type can
 * replace the whole parameter sequence.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock
{
    public class VerticalBlockBase
    {
        protected readonly WallFramingManager _frameManager;
        private readonly FramePolygon _framePolygon;

        protected VerticalBlockBase(WallFramingManager frameManager, FramePolygon framePolygon)
        {
            _frameManager = frameManager;
            _framePolygon = framePolygon;
        }

        /// <summary>
        /// The order matters. Common parameters are written first. Rotation runs next because its
        /// result feeds the roof-slope call. The side, rotated and top-angle parameters are written
        /// after the slope, and extended ends are written last.
        /// </summary>
        protected virtual void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, FramingBeam fb, LockToVerticalElementSettings lockToElementSettings)
        {
            beam.SetCenterAndOtherCommonParameters(_frameManager.Frame.GetCreateBeamData(), false);

            var isRotated = BeamRotator.RotateStud(_frameManager, beam, fb, item?.Item?.JoinItemDefinition);

            // The final slope update runs for any non-wood tool. For the wood tool it runs only
            // when the frame's tool settings enable formulas for wood elements. So a wood tool
            // with formulas off passes finalUpdate false.
            var isApplyRoofSlopeForWood = !GLOBAL_STATE.IsWoodTool() || _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            BeamCreator.SetRoofSlope(beam, segment, _frameManager.Frame, 
                item.Item?.JoinItemDefinition?.ExtendEnds, true, true,
                rotate: isRotated, finalUpdate:  isApplyRoofSlopeForWood);


            // Insert left/right values come from the analyzed join item, not from the lock
            // settings.
            FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);

            //for studs lock side was set like this  
            if (lockToElementSettings.Tag != AdditionalStudFromLine.IsStudFromLine)
            {
                VerticalFrameSegment.SetSideParameterToBeam(beam, lockToElementSettings.GetSide());
            }

            // Rotated parameters are written after the side parameter, so they see the side value
            // the beam now has.
            BeamCreator.SetRotatedParameters(item, beam);

            // The top angle is recomputed only when the join definition asks for a 90-degree
            // rotation. A missing item or definition counts as no rotation.
            if (item?.Item?.JoinItemDefinition?.Rotate90 == true)
            {
                VerticalFrameSegmentUtils.SetTopAngleParameters(beam, segment, _frameManager.Frame, false);
            }

            AdditionalVerticalSupportStudGroupUpdater.FixOldAdditionalStudFamilyStartEndAngleSituation(_frameManager?.Frame, beam);
            
            // Extended ends are written only when a join definition exists. Otherwise the beam
            // keeps whatever value it already had.
            if (item?.Item?.JoinItemDefinition != null)
                NoggingParametersUpdater.SetExtendedEnds(beam, item.Item.JoinItemDefinition.ExtendEnds);
        }

        /// <summary>
        /// The stored frame polygon is passed to the shared calculator. The vertical frame segment
        /// it finds is returned through verticalSegment, so callers get the line and its host
        /// segment from one call.
        /// </summary>
        protected Line GetInsertLine(XYZ point, out VerticalFrameSegment verticalSegment, FamilySymbol symbol)
        {
            return AdditionalStudInsertLineCalculator.GetInsertLine(point, _frameManager, symbol,
                out verticalSegment, _framePolygon);
        }

        /// <summary>
        /// The point is resolved from the current group's lock settings through the two-argument
        /// overload.
        /// </summary>
        protected XYZ GetZeroPoint(IVerticalBlock block, LockToVerticalElementSettings currentGroupLockSettings,
            LockToVerticalElementSettings mainGroupSegmentLockSettings)
        {
            return GetZeroPoint(block, currentGroupLockSettings);
        }

        protected XYZ GetZeroPoint(IVerticalBlock block, LockToVerticalElementSettings lockSettings)
        {
            return GetZeroPoint(block, _frameManager, lockSettings);
        }

        /// <summary>
        /// Two lock modes produce a point. The selected modes start from the first end of the
        /// block's start segment line and use the selected direction. The start/end modes start
        /// from the wall start or end and use the lock form's own direction. Both directions are
        /// picked against the frame's left-to-right vector. Any other mode returns null. An
        /// exception ends the work early, and the method returns the point last assigned, which may
        /// be null.
        /// </summary>
        public static XYZ GetZeroPoint(IVerticalBlock block, WallFramingManager frameManager, LockToVerticalElementSettings lockSettings)
        {
            XYZ point = null;
            try
            {
                XYZ direction = null;
                if (lockSettings.LockDirectionForm == MeasureDirection.FromSelected || lockSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
                {
                    direction = lockSettings.DirectionFromSelected.PickDirection(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    point = block?.GetStartSegmentLine(frameManager.FrameHost.Document, frameManager.Frame)?.GetEndPoint(0);
                }
                else if (lockSettings.LockDirectionForm.IsFromStartOrEnd())
                {
                    direction = lockSettings.LockDirectionForm.PickDirection(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    point = AdditionalStudInsertLineCalculator.GetStartPointWhenFromStartEndOfWall(
                        lockSettings.LockDirectionForm, lockSettings.Offset, frameManager, false);
                }

                // A null point, from an unmatched mode or a block without a start segment line, is
                // returned as is. The offset along the layer surface and the projection back onto
                // the datum plane apply only to a found point.
                if (point != null)
                {
                    point =
                        frameManager.DatumPlane.OffsetPointOnLayerSurface(point, direction, lockSettings.Offset);
                    point = frameManager.DatumPlane.PointProjectionOnPlane(point);
                }
            }
            catch { }

            return point;
        }
    }
}
