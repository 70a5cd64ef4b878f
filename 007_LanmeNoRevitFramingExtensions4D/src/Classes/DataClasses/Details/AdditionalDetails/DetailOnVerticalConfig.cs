/*
 * The settings of one additional-details tab: the detail family type, the kinds of studs and
 * plates it goes on, how many details are placed and how far apart, where along the member the
 * first one starts (origin point and offset), on which side of a stud or plate, its rotation and
 * work-plane flip, and whether nested members' faces are used. Stored with the frame details
 * configuration and, through AdditionalDetailsManager, with each frame.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class DetailOnVerticalConfig
    {
        /// <summary>The detail family type.</summary>
        public CommonTypeInfoBase TypeInfo { get; set; }

        /// <summary>The detail family type as older settings stored it: its UniqueId in ValueString.</summary>
        public RuleParameter RP { get; set; }

        /// <summary>The vertical member kinds the details go on.</summary>
        public StudTypesSelection StudTypes { get; set; } = new StudTypesSelection();

        /// <summary>The horizontal member kinds the details go on.</summary>
        public StudTypesSelection PlateTypes { get; set; } = new StudTypesSelection();

        public OriginPointType DefaultOriginPointType { get; set; } = OriginPointType.StartPoint;

        public OffsetFromType DefaultStudSide { get; set; } = OffsetFromType.FromRight;

        public InsertLocation DefaultPlateSide { get; set; } = InsertLocation.Top;

        /// <summary>The distance of the first detail from the origin point, in internal units.</summary>
        public double BottomStartOffset { get; set; }

        /// <summary>The distance between two details, in internal units.</summary>
        public double DistanceSpacing { get; set; }

        /// <summary>How many details go on each member.</summary>
        public int TotalAmount { get; set; } = 1;

        /// <summary>The rotation of each detail in its face's plane, in radians.</summary>
        public double RotateAngle { get; set; }

        public bool FlipWorkPlane { get; set; }

        /// <summary>Whether the origin is where a second, picked element crosses the member.</summary>
        public bool CalculateOffsetFromAnotherPickedElement { get; set; }

        /// <summary>With a picked second element: whether picking goes on for more details.</summary>
        public bool AddMultiple { get; set; }

        public bool AddDetailsIfStudsAreNested { get; set; }

        public bool AddDetailsIfPlatesAreNested { get; set; }

        public DetailOnVerticalConfig()
        {
            StudTypes.AddMissing(FrameTypesOverrideSettingsVm.GetVertical());
            PlateTypes.AddMissing(FrameTypesOverrideSettingsVm.GetHorizontal());
        }

        /// <summary>The detail family type for a layer of that width (null when no type is set).</summary>
        public FamilySymbol GetSymbol(Document doc, double coreLayerWidth)
        {
            return TypeInfo?.GetFramingSymbol(doc, coreLayerWidth);
        }

        /// <summary>
        /// Brings settings read from an older file up to date: the member kinds offered since are
        /// added unticked, and a type stored only in RP becomes the TypeInfo.
        /// </summary>
        public static void OnDeserializedMigrateSettings(DetailOnVerticalConfig config)
        {
            if (config == null)
                return;

            config.StudTypes ??= new StudTypesSelection();
            config.PlateTypes ??= new StudTypesSelection();
            config.StudTypes.AddMissing(FrameTypesOverrideSettingsVm.GetVertical());
            config.PlateTypes.AddMissing(FrameTypesOverrideSettingsVm.GetHorizontal());

            if (config.TypeInfo == null && !string.IsNullOrEmpty(config.RP?.ValueString))
                config.TypeInfo = new CommonTypeInfoBase { TypeUID = config.RP.ValueString };
        }
    }
}
