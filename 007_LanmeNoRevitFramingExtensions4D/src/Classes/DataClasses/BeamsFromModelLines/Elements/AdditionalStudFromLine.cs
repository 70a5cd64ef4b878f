/*
 * Turns a drawn line segment into an extra vertical stud record that is locked to the start of the
 * wall frame, and registers it with the frame's additional-element store. Add builds the record
 * through GetBlockLockedToStartOfHost, links the drawn segment to the stud's created segment, and
 * appends the record to the vertical list. The stud's position is stored as an offset from the
 * frame's zero point to the line's origin. When no zero point can be found, nothing is added.
 */
using System;
using Autodesk.Revit.Attributes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements
{
    internal class AdditionalStudFromLine
    {
        /// <summary>
        /// This tag is written into the lock settings of every stud built here, which marks the
        /// stud as one that came from a drawn line.
        /// </summary>
        public static string IsStudFromLine = "IsStudFromLine";
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;

        public AdditionalStudFromLine(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
        }


        /// <summary>
        /// Returns null when GetBlockLockedToStartOfHost finds no zero point; in that case the
        /// segment's UID is left unchanged and the vertical list is not touched.
        /// </summary>
        public AdditionalVerticalCreateData Add(StartEndSegmentAndLine line)
        {
            // Called before the additional-element manager is read on the Add line below.
            _frame.InitAdditionalManagerIfEmpty();
            var addstud = GetBlockLockedToStartOfHost(line);
            if (addstud != null)
            {
                // Copies the created segment's UID onto the drawn segment so the line and the stud
                // point to the same segment.
                line.CurrentSegment.SegmentUID = addstud.CreatedSegment.UID;
                _frame.AdditionalElementsManager.Vertical.Add(addstud);
            }
            return addstud;
        }



        private AdditionalVerticalCreateData? GetBlockLockedToStartOfHost(StartEndSegmentAndLine line)
        {
            // Every call starts a new one-stud group with a fresh GroupUid and NumberInGroup 1, so
            // the stud is the lowest-numbered (main) member of its own group; it is locked from
            // the start of the frame and tagged with IsStudFromLine.
            var vertBlock = new AdditionalVerticalCreateData(new AdditionalVerticalInfo(_frame.DefaultFrameInfo.DefaultVerticalStudsInfo))
            {
                StartSegment = new LineBeamAndSegmentUID(null, "-1-"),
                NumberInGroup = 1,
                GroupUid = Guid.NewGuid().ToString(),
                Settings =
                {
                    Block = ElementBlockUtils.GetStudBlock(_frame).CloneXML(),
                    LockToElementSettings =
                    {
                        LockDirectionForm = MeasureDirection.FromStart,
                        Tag = IsStudFromLine
                    }
                }
            };
            // Set before GetZeroPoint, which receives the whole record together with its lock
            // settings.
            vertBlock.StartSegment.SegmentBeamUID = "FromStartEndOfFrame";
            var pointInWall = VerticalBlockBase.GetZeroPoint(vertBlock, _frameManager,
                vertBlock.Settings.LockToElementSettings);
            // Without a zero point the stud cannot be placed, and the null result makes Add skip
            // registration.
            if (pointInWall == null)
                return null;

            // The distance runs from the zero point to the line's origin and is measured using the
            // frame's left-to-right direction.
            var distance = PointUtils.GetDistance(
                pointInWall,
                line.CurrentSegment.SegmentLine.Origin,
                _frame.CommonWallFrameInfo.FrameV.LeftToRight);


            vertBlock.Settings.LockToElementSettings.Offset = distance;
            // DistanceFromLock is given the same value as Offset.
            vertBlock.Settings.LockToElementSettings.DistanceFromLock = vertBlock.Settings.LockToElementSettings.Offset;
            // The curve is set from the drawn line only after the lock settings have been filled
            // in.
            vertBlock.InitAndSetCurve(line.CurrentSegment.SegmentLine);
            return vertBlock;
        }

    }

}
