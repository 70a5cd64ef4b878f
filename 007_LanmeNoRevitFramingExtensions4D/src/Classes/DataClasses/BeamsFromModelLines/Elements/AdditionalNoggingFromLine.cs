/*
 * Turns a drawn line between two studs into an additional horizontal member (a nogging row of one)
 * of the wall frame and registers it with the frame's additional-element store. The member runs
 * between the line's start and end studs; its height is measured from the drawn line as a picked
 * line-based element's would be.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines.Elements
{
    internal class AdditionalNoggingFromLine : IAddAdditionalElementFromLine
    {
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;

        public AdditionalNoggingFromLine(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
        }

        /// <summary>The line needs its StartSegment and EndSegment studs; the nogging starts a group of its own.</summary>
        public void Add(StartEndSegmentAndLine line)
        {
            _frame.InitAdditionalManagerIfEmpty();
            var doc = _frameManager.FrameHost.Document;
            var nogging = new AdditionalElementCreateData(_frame.AdditionalElementsManager.AdditionalHorizontalElementSettings)
            {
                AddType = AdditionalElementType.Horizontal,
                StartSegment = line.StartSegment,
                EndSegment = line.EndSegment,
                Number = 1,
                GroupUid = Guid.NewGuid().ToString(),
                NumberInGroup = 1
            };
            nogging.StartSegment.BeamIndexInSegment = SearchInFrameUtils.GetBeamNumberInSegment(_frame, nogging.StartSegment.SegmentBeamUID, doc);
            nogging.EndSegment.BeamIndexInSegment = SearchInFrameUtils.GetBeamNumberInSegment(_frame, nogging.EndSegment.SegmentBeamUID, doc);
            nogging.NoggingSettings.Settings.Array1.Number = nogging.Number;
            new AdditionalHorizontalPickElementRecalculateOffset(_frame.CommonWallFrameInfo.FrameV, nogging, new UIDocument(doc), _frame)
                .RecalculateOffset(line.CurrentSegment.SegmentLine);
            nogging.DistanceFromMeasureSegment = nogging.NoggingSettings.Settings.Array1.Offset;
            _frame.AdditionalElementsManager.Horizontal.Add(nogging);
        }
    }
}
