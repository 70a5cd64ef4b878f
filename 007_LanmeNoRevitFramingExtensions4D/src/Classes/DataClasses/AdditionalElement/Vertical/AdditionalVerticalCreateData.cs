/*
 * One additional vertical element of a frame (AdditionalElementManager.Vertical) as it is kept with
 * the frame: its block and lock settings, its group (GroupUid, NumberInGroup; the lowest number is
 * the group's main element), the studs it is measured between and the segment created for it.
 * Made from the last used settings: the block settings of earlier data are copied, older settings
 * are migrated to a block.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalCreateData : AdditionalVerticalInfo, IVerticalBlock
    {
        public AdditionalVerticalCreateData()
        {
        }

        public AdditionalVerticalCreateData(AdditionalVerticalInfo settings) : base((CommonTypeInfoBase)settings)
        {
            if (settings is AdditionalVerticalCreateData data)
                Settings = new AdditionalVerticalBlockSettings(data.Settings);
            else if (settings != null)
                Settings = AdditionalVerticalBlockSettingsUtils.Migrate(settings);
        }

        public AdditionalVerticalBlockSettings Settings { get; set; } = new AdditionalVerticalBlockSettings();

        public string UID { get; set; } = Guid.NewGuid().ToString();

        public string GroupUid { get; set; }

        public int NumberInGroup { get; set; }

        public bool DeleteGroup { get; set; }

        /// <summary>What made the element (an opening's extension, a curtain wall, ...); empty where the user placed it.</summary>
        public string AdditionalElementTag { get; set; } = string.Empty;

        public LineBeamAndSegmentUID StartSegment { get; set; }

        public LineBeamAndSegmentUID EndSegment { get; set; }

        public VerticalFrameSegment CreatedSegment { get; set; }

        /// <summary>Builds the segment on the first call; later calls only set its curve.</summary>
        public void InitAndSetCurve(Curve curve)
        {
            CreatedSegment ??= new VerticalFrameSegment(curve, NumberInGroup, Side);
            CreatedSegment.ProfileCurve.SetCurve(curve);
        }

        /// <summary>The frame side a support stud is set on.</summary>
        public Frame.FrameSide Side { get; set; } = Frame.FrameSide.Center;

        /// <summary>The start stud's line as it stands now (its beam's location), else as it was kept.</summary>
        public Line GetStartSegmentLine(Document doc, TotalFrame frame)
        {
            StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            return StartSegment?.SegmentLine;
        }

        public void DeleteAllBeams(Document doc)
        {
            CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
        }

        /// <summary>Takes the other element's settings and place; its group number, tag and segment stay this element's own.</summary>
        public void CopyFieldsFrom(AdditionalVerticalCreateData other)
        {
            if (other == null)
                return;
            var own = (NumberInGroup, AdditionalElementTag, CreatedSegment, UID);
            foreach (var property in typeof(AdditionalVerticalCreateData).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(this, property.GetValue(other));
            }
            Settings = new AdditionalVerticalBlockSettings(other.Settings);
            (NumberInGroup, AdditionalElementTag, CreatedSegment, UID) = own;
        }
    }
}
