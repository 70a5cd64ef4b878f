/*
 * Settings of an additional vertical element (an added stud or support stud) in the form the frames
 * kept them before vertical blocks: the member type (CommonTypeInfoBase), how it is locked to the
 * element it is measured from, its cut, side and row. AdditionalVerticalBlockSettingsUtils.Migrate
 * turns them into a block and lock settings; AdditionalElementManager keeps the last used ones.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public partial class AdditionalVerticalInfo : CommonTypeInfoBase, IVerticalElementLockToElementSettings
    {
        public AdditionalVerticalInfo()
        {
        }

        /// <summary>Settings for the member type given (the frame's vertical studs, as a rule).</summary>
        public AdditionalVerticalInfo(CommonTypeInfoBase typeInfo) : base(typeInfo)
        {
            if (typeInfo is AdditionalVerticalInfo other)
            {
                LockDirectionForm = other.LockDirectionForm;
                DirectionFromSelected = other.DirectionFromSelected;
                Offset = other.Offset;
                DistanceFromLock = other.DistanceFromLock;
                Spacing = other.Spacing;
                Number = other.Number;
                BuildInPlace = other.BuildInPlace;
                CutType = other.CutType;
                AddToSide = other.AddToSide;
                GroupUid = other.GroupUid;
                NumberInGroup = other.NumberInGroup;
            }
        }

        public MeasureDirection LockDirectionForm { get; set; }

        public InsertDirection DirectionFromSelected { get; set; }

        public double Offset { get; set; }

        public double DistanceFromLock { get; set; }

        public double Spacing { get; set; } = 1;

        /// <summary>How many members stand in the element's row.</summary>
        public int Number { get; set; } = 1;

        public bool BuildInPlace { get; set; }

        public BridgingCutType CutType { get; set; }

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        /// <summary>The group of elements added together (by GUID); empty for an element not added yet.</summary>
        public string GroupUid { get; set; } = string.Empty;

        /// <summary>The element's number in its group, from 1.</summary>
        public int NumberInGroup { get; set; }
    }
}
