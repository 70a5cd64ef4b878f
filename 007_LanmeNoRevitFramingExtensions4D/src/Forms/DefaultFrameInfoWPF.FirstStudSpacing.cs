/*
 * The start and end stud distances (DGL1, DGR1) the framing window shows for the frame being
 * modified, worked out from the step and spacing typed in, by the frame's own rule
 * (CommonFrameInfo.RecalculateDGR1). The frame's values are put back afterwards.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// studWidth is the width of the studs typed in; the distances themselves don't depend on it.
        /// </summary>
        private void RecalculateDGR1(Document doc, List<EndFrameSegment> sideSegments, double studWidth, double spLm, double spacing,
            FirsStudSpacingData firstStudData, out double dgl1, out double dgr1)
        {
            var info = _frame.CommonWallFrameInfo;
            var studs = _defaultsFrameInfo.DefaultVerticalStudsInfo;
            double oldSplm = info.SPLM, oldSpacing = info.Spacing, oldDgl1 = info.DGL1, oldDgr1 = info.DGR1;
            var oldSpacingType = info.StudSpacingType;
            try
            {
                info.SPLM = spLm;
                info.Spacing = spacing;
                info.DGL1 = studs.DGL1;
                info.DGR1 = studs.DGR1;
                info.StudSpacingType = studs.StudSpacingType;
                double frameWidth = doc.GetFrameWidth(sideSegments, null, _frame);
                info.RecalculateDGR1(frameWidth, _frame.GetSideOffset(FrameSide.Left), _frame.GetSideOffset(FrameSide.Right), null,
                    info.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing, firstStudData);
                dgl1 = info.DGL1;
                dgr1 = info.DGR1;
            }
            finally
            {
                info.SPLM = oldSplm;
                info.Spacing = oldSpacing;
                info.DGL1 = oldDgl1;
                info.DGR1 = oldDgr1;
                info.StudSpacingType = oldSpacingType;
            }
        }
    }
}
