/*
 * One vertical array of noggings in a frame: where it starts (bottom, top, middle), its offset from
 * that start, the spacing between rows and how many rows. The offset may be measured along the slope
 * of a sloped frame, vertically or horizontally, and to the centre, top or bottom of the layer. The
 * array builds its own rows on a settings page (names end in the array's number, e.g.
 * ruleArrayOffset1) and reads them back by the same names.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public partial class ArrayNoggings
    {
        public ArrayNoggings()
        {
        }

        public ArrayNoggings(ArrayFromTopBottom arrayDirection)
        {
            ArrayDirection = arrayDirection;
        }

        /// <summary>Copies every value; the build-in-place rows get their own copy.</summary>
        public ArrayNoggings(ArrayNoggings other)
        {
            if (other == null)
                return;
            ReflectionUtils.CloneObject<ArrayNoggings>(this, other);
            BuildInPlaceSettings = new BuildInPlaceRows(other.BuildInPlaceSettings ?? new BuildInPlaceRows());
        }

        public ArrayFromTopBottom ArrayDirection { get; set; }

        /// <summary>Distance of the first row from the array's start, in feet.</summary>
        public double Offset { get; set; }

        /// <summary>Distance between two rows, in feet.</summary>
        public double Spacing { get; set; } = 2;

        /// <summary>How many rows the array places.</summary>
        public int Number { get; set; } = 1;

        public bool ArrayInRows { get; set; }

        public BridgingCutType CutType { get; set; } = BridgingCutType.OtherElementsCutsBridgingElement;

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        public MeasureTo MeasureTo { get; set; } = MeasureTo.Center;

        public ArrayNoggingOffsetType OffsetMeasurementLevel { get; set; } = ArrayNoggingOffsetType.OnLayerCenter;

        public OffsetType OffsetCalculationType { get; set; } = OffsetType.BySlope;

        public bool AttachToTopBottomPlateSide { get; set; }

        public bool AsStudSpacingAndOffset { get; set; }

        public double AttachToSideAdditionalOffset { get; set; }

        public BuildInPlaceRows BuildInPlaceSettings { get; set; } = new BuildInPlaceRows();

        /// <summary>Vertical noggings run along the frame, so the slope does not touch their offset.</summary>
        public static bool IsOffsetCalculationTypeAlwaysReadOnly(StudType studType) => studType.IsVerticalNogging();

        public static bool IsOffsetMeasurementLevelAlwaysReadOnly(StudType studType) => studType.IsVerticalNogging();

        /// <summary>
        /// The shift of a row's reference point when the offset is measured on the layer's top or
        /// bottom face of a sloped frame and the noggings stand vertically: half the layer times the
        /// slope's tangent, turned for arrays from the top. Rotated noggings (ByHostNormal) give 0.
        /// </summary>
        public double GetOffsetLevelDelta(double layerWidth, double frameHostSlope, ArrayNoggingOffsetType offsetLevel, ExternalInternalType externalInternalType)
        {
            if (externalInternalType == ExternalInternalType.ByHostNormal || frameHostSlope.IsZero() || layerWidth <= 0)
                return 0;
            double delta = layerWidth / 2 * Math.Tan(frameHostSlope);
            if (ArrayDirection.IsFromTop())
                delta = -delta;
            switch (offsetLevel)
            {
                case ArrayNoggingOffsetType.OnLayerTop:
                    return delta;
                case ArrayNoggingOffsetType.OnLayerBottom:
                    return -delta;
                default:
                    return 0;
            }
        }

        /// <summary>An offset measured along the slope, given in this array's calculation type.</summary>
        public double ConvertOffsetBySlopeToOffsetCalculationType(double offsetBySlope, double frameHostSlope)
        {
            if (frameHostSlope.IsZero())
                return offsetBySlope;
            if (OffsetCalculationType.IsVertical())
                return offsetBySlope * frameHostSlope.SafeSin();
            if (OffsetCalculationType.IsHorizontal())
                return offsetBySlope * frameHostSlope.SafeCos();
            return offsetBySlope;
        }

        /// <summary>An offset given in this array's calculation type, measured along the slope.</summary>
        public double RecalculateOffsetByCalculationType(double offset, double frameHostSlope)
        {
            if (frameHostSlope.IsZero())
                return offset;
            if (OffsetCalculationType.IsVertical())
                return offset / frameHostSlope.SafeSin();
            if (OffsetCalculationType.IsHorizontal())
                return offset / frameHostSlope.SafeCos();
            return offset;
        }

        /// <summary>
        /// With the offset not taken along the slope, the block (customDimension across the array)
        /// meets the measuring line half its size times the slope's tangent further on.
        /// </summary>
        public double GetAdditionalOffsetBySlope(double frameHostSlope, double customDimension)
        {
            if (frameHostSlope.IsZero() || OffsetCalculationType == OffsetType.BySlope || OffsetCalculationType == OffsetType.Invalid)
                return 0;
            double delta = customDimension / 2 * Math.Tan(frameHostSlope);
            return ArrayDirection.IsFromTop() ? -delta : delta;
        }

        /// <summary>
        /// The array's rows for a settings page, each named with number at its end. The row count is
        /// left out for horizontal additional elements, whose page adds its own.
        /// </summary>
        public RuleParameterGroup CreateRuleParameters(StudType studsType, bool rotateBySlope, Document doc, string lengthFormat,
            ConfigurationType ct, string Number, bool exeptFirstLast = false, bool IsForHorNoggings = false)
        {
            string format = string.IsNullOrEmpty(lengthFormat) ? null : lengthFormat;
            bool readOnly = ArrayDirection == ArrayFromTopBottom.None;
            var group = new RuleParameterGroup("ruleArrayGroup" + Number, Ac.Mui.Localization.GetString("globalCaptionArray") + " " + Number);
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleArrayType" + Number, Ac.Mui.Localization.GetString("globalCaptionArrayType"), ArrayDirection));
            group.Add(RuleParameterExtended.CreateLength(doc, "ruleArrayOffset" + Number, Ac.Mui.Localization.GetString("globalCaptionOffset"), Offset, format, true, readOnly));
            group.Add(RuleParameterExtended.CreateLength(doc, "ruleArraySpacing" + Number, Ac.Mui.Localization.GetString("globalCaptionSpacing"), Spacing, format, true, readOnly));
            if (!IsForHorNoggings)
                group.Add(RuleParameterExtended.CreateIntParameter("ruleArrayNumber" + Number, Ac.Mui.Localization.GetString("globalCaptionNumber"), this.Number));
            group.Add(RuleParameterExtended.CreateBooleanParameter("ruleArrayInRows" + Number, Ac.Mui.Localization.GetString("globalCaptionArrayInRows"), ArrayInRows, IsForHorNoggings));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleMeasureOffsetsTo" + Number, Ac.Mui.Localization.GetString("globalCaptionMeasureOffsetsTo"), MeasureTo, true, readOnly));
            group.Add(RuleParameterExtended.CreateEnumParameter("OffsetCalculationType" + Number, Ac.Mui.Localization.GetString("globalCaptionOffsetCalculationType"), OffsetCalculationType,
                rotateBySlope, readOnly || IsOffsetCalculationTypeAlwaysReadOnly(studsType)));
            group.Add(RuleParameterExtended.CreateEnumParameter("OffsetMeasurementLevel" + Number, Ac.Mui.Localization.GetString("globalCaptionOffsetMeasurementLevel"), OffsetMeasurementLevel,
                true, readOnly || IsOffsetMeasurementLevelAlwaysReadOnly(studsType)));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleFrameSide" + Number, Ac.Mui.Localization.GetString("globalCaptionFrameSide"), AddToSide, true, readOnly));
            group.Add(RuleParameterExtended.CreateBooleanParameter("rpAttachToTopBottomPlate" + Number, Ac.Mui.Localization.GetString("globalCaptionAttachToBottomPlate"), AttachToTopBottomPlateSide,
                !studsType.IsVerticalNogging() && (ArrayDirection.IsFromTop() || ArrayDirection.IsFromBottom()), null, readOnly));
            bool studSpacingVisible = studsType.IsVerticalNoggingSingle() && (ArrayDirection.IsFromTop() || ArrayDirection.IsFromBottom());
            group.Add(RuleParameterExtended.CreateBooleanParameter("AsStudSpacingAndOffset" + Number, Ac.Mui.Localization.GetString("globalCaptionAsStudSpacingAndOffset"), AsStudSpacingAndOffset,
                studSpacingVisible, null, readOnly));
            group.Add(RuleParameterExtended.CreateLength(doc, "AttachToSideAdditionalOffset" + Number, Ac.Mui.Localization.GetString("globalCaptionAdditionalOffset"), AttachToSideAdditionalOffset, format,
                studSpacingVisible, readOnly || !AsStudSpacingAndOffset));
            var rows = BuildInPlaceSettings ?? new BuildInPlaceRows();
            var fromBottom = RuleParameterExtended.CreateIntParameter("ruleBuildInPlaceFromBottom" + Number, Ac.Mui.Localization.GetString("globalCaptionBuildInPlaceFromBottom"), rows.NumberOfRowsFromBottom);
            var fromTop = RuleParameterExtended.CreateIntParameter("ruleBuildInPlaceFromTop" + Number, Ac.Mui.Localization.GetString("globalCaptionBuildInPlaceFromTop"), rows.NumberOfRowsFromTop);
            fromBottom.ReadOnly = readOnly;
            fromTop.ReadOnly = readOnly;
            group.Add(fromBottom);
            group.Add(fromTop);
            return group;
        }

        /// <summary>Reads the rows written by CreateRuleParameters back; a row not found keeps its value.</summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, string number)
        {
            ArrayDirection = ruleParameters.UpdateEnum("ruleArrayType" + number, ArrayDirection);
            Offset = ruleParameters.UpdateDoubleLength("ruleArrayOffset" + number, doc, Offset);
            Spacing = ruleParameters.UpdateDoubleLength("ruleArraySpacing" + number, doc, Spacing);
            Number = ruleParameters.UpdateInt("ruleArrayNumber" + number, Number);
            ArrayInRows = ruleParameters.UpdateBoolean("ruleArrayInRows" + number, ArrayInRows);
            MeasureTo = ruleParameters.UpdateEnum("ruleMeasureOffsetsTo" + number, MeasureTo);
            OffsetCalculationType = ruleParameters.UpdateEnum("OffsetCalculationType" + number, OffsetCalculationType);
            OffsetMeasurementLevel = ruleParameters.UpdateEnum("OffsetMeasurementLevel" + number, OffsetMeasurementLevel);
            AddToSide = ruleParameters.UpdateEnum("ruleFrameSide" + number, AddToSide);
            AttachToTopBottomPlateSide = ruleParameters.UpdateBoolean("rpAttachToTopBottomPlate" + number, AttachToTopBottomPlateSide);
            AsStudSpacingAndOffset = ruleParameters.UpdateBoolean("AsStudSpacingAndOffset" + number, AsStudSpacingAndOffset);
            AttachToSideAdditionalOffset = ruleParameters.UpdateDoubleLength("AttachToSideAdditionalOffset" + number, doc, AttachToSideAdditionalOffset);
            BuildInPlaceSettings ??= new BuildInPlaceRows();
            BuildInPlaceSettings.NumberOfRowsFromBottom = ruleParameters.UpdateInt("ruleBuildInPlaceFromBottom" + number, BuildInPlaceSettings.NumberOfRowsFromBottom);
            BuildInPlaceSettings.NumberOfRowsFromTop = ruleParameters.UpdateInt("ruleBuildInPlaceFromTop" + number, BuildInPlaceSettings.NumberOfRowsFromTop);
        }
    }
}
