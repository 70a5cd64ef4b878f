/*
 * FrameMarker, the marks of a frame's additional elements: the beams of an additional vertical block,
 * of additional horizontal elements and of a nogging manager's rows. Written from its callers
 * (AdditionalBlockUpdater, AdditionalStudBlockUpdater, HorizontalAdditionalNoggingCustomUpdater,
 * AdditionalHorizontalElementModify).
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public partial class FrameMarker
    {
        /// <summary>The block's beams, with the marks of an additional vertical block.</summary>
        public void SetFramingMark(AdditionalVerticalBlock block)
        {
            if (block?.CreatedSegment == null || _frameHost == null) return;
            SetFramingMark(block.CreatedSegment.GetAllBeams(_frameHost.Document), StudType.AdditionalVerticalBlock);
        }

        /// <summary>
        /// The rows' beams of the nogging manager (both arrays), with the marks of the stud type. The pieces
        /// the splits cut from a row are among its beams, so they get the row's marks.
        /// </summary>
        public void SetFramingMark(NoggingsManager noggingsManager, StudType studType, FrameSplits splits)
        {
            if (noggingsManager == null || _frameHost == null) return;
            SetFramingMark(noggingsManager.GetAllBeams(_frameHost.Document), studType);
        }

        /// <summary>The beams of the additional horizontal elements, with the marks of an additional horizontal element.</summary>
        public void SetAdditionalHorNoggingsFramingMark(List<AdditionalElementCreateData> horNoggings)
        {
            if (horNoggings == null || _frameHost == null) return;
            SetFramingMark(horNoggings.Where(x => x != null).SelectMany(x => x.GetAllBeams(_frameHost.Document)).ToList(),
                StudType.HorAdditionalElementStud);
        }
    }
}
