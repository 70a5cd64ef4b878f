/*
 * The switches of the framing engine: what the tools show, lock, include in assemblies, split or
 * optimize. The tool settings set them from the configuration when a command starts; until then
 * every switch is off.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>How the framing questions (host already framed, link data missing) are answered; set from the tool settings.</summary>
        public static ResolveFramingQuestionsOptions ResolveFramingQuestions = new ResolveFramingQuestionsOptions();

        /// <summary>
        /// The configuration types the running tool doesn't offer: never NONE, and the other material's
        /// main frames (steel in a wood tool, the wood frames in a steel tool).
        /// </summary>
        public static List<ConfigurationType> GetDisabledFrameTypesForTool()
        {
            var disabled = new List<ConfigurationType> { ConfigurationType.NONE };
            if (GLOBAL_STATE.IsWoodTool())
                disabled.Add(ConfigurationType.Steel);
            else if (GLOBAL_STATE.IsSteelTool())
                disabled.AddRange(new[] { ConfigurationType.Wood, ConfigurationType.WoodLog, ConfigurationType.WoodNailer });
            return disabled;
        }

        public static bool OPEN_ALL_TREE;
        public static bool UseShortUpdateWerePossible;
        public static bool ROTATE180_READONLY_WOOD;
        public static bool USE_WEAK_EVENTS;
        public static bool AllowSeparateCutsOnEnd;
        public static bool AllHostAreUniqueInGroup;
        public static bool ModelGroupInstanceAffectFrameHostIdentity;
        public static bool ModelGroupTypeAffectFrameHostIdentity;
        public static bool TEMPORARY_FIND_TYPES_BY_ID;
        public static bool LENGTHEN_ANALYTICAL_LINES;
        public static bool ActivateTypesFilter;
        public static bool DEPTH_OF_BEAM_IS_ALWAYS_READONLY;
        public static bool DEPTH_BY_CORE_IS_NOT_READONLY_FORALL;
        public static bool IS_DEPTH_BY_CORE_READONLY;
        public static bool DEPTH_BY_CORE_IS_VISBLE_FOR_OPENINGS;
        public static bool IsSmartAssembliesTool;
        public static bool IsSmartAssemblies;
        public static bool LOCK_MATERIAL;
        public static bool MATERIAL_VISIBLE;
        public static bool CREATE_SAME_ASSEMBLIES;
        public static bool ALLOW_ALLIGN_TO_SET_NEW_CENTER;
        public static bool ALLOW_CENTER_FOR_FREE_BOTH;
        public static bool ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING;
        public static bool SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR;
        public static bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE;
        public static bool DETAILS_FLIP_HAND;
        public static bool DETAILS_FILTER_TYPES_BY_MATERIAL;
        public static bool SplitBridgingWithFrameCommand;
        public static LanmeNo.CommonControls.UI.UserProficiencyLevel UserProficiencySmartDimensions;
        public static bool SplitTopBottomPlatesWithFrameCommand;
        public static bool SplitStudsWithFrameCommand;
        public static bool SplitPartsWithFrameCommand;
        public static bool CreatePartsWithFrameCommand;
        public static bool AddDetailsWithFrameCommand;
        public static bool ExcludePartWithFrameWallCommand;
        public static bool BraceOperationsAlwaysForceShortUpdate;
        public static bool TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE;
        public static bool ExcludeBuildInPlaceElementsForCncMarking;
        public static bool INCLUDE_FRAME_HOST_TO_ASSEMBLY;
        public static bool ADD_CORE_LAYERS_TO_ASSEMBLY;
        public static bool ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY;
        public static bool ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY;
        public static bool ADD_INSERTS_TO_ASSEMBLY;
        public static bool CALCULATE_ASSEMBLY_MASS;
        public static bool CALCULATE_INSERTS_MASS;
        public static bool START_FRAME_COPY_TRIGGER;
        public static bool EnableMainAssemblyAndCopiesMode;
        public static bool SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE;
        public static bool CopyMaterialFromLayerToElements;
        public static bool OPTIMIZATION_DISABLE_SET_EXTENDED;
        public static bool OPTIMIZATION_DISABLE_REFRESH;
        public static bool OPTIMIZATION_ENABLE_ARRAYS;
        public static bool OPTIMIZATION_REGENERATE;
        public static bool DBG_ROTATE_BEAMS;
        public static bool ENABLE_PARAMETER_CACHE;
        public static bool ROTATE180_BY_WALL_DRAW_DIRECTION;
        public static bool ROTATE_WOOD_JOIN_TYPES_TO_INSIDE;
        public static bool Rotate180StudVisibleInWoodTools;
        public static bool SeparateCustomJoinConfigsByFrameType;
        public static bool ALLOW_GENERIC_MODEL;
        public static bool USE_KIRIL_INSERT_METHOD;
        public static bool USE_KIRILL_INSERT_METHOD_TOP_BOTTOM;
        public static bool AutomaticallyCreateNewTypes;
        public static bool AutomaticallyLoadTypesByNameFromLibrary;
        public static bool EnableLinkToConfiguration;
        public static bool CheckForWallSweepsAndReveals;
        public static bool DeleteCantMakeTypeErrors;
        public static bool NoOpeningSplitLinesForParts;
        public static bool AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings;
        public static bool ZALTEZA_BUILD;

        /// <summary>The document the running framing command works in.</summary>
        public static Document DocumentStatic;

        public static StructuralType STRUCTURAL_TYPE = StructuralType.Beam;

        /// <summary>The document's line-based framing types, collected when a framing command starts.</summary>
        public static Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce GlobalBeamsCache;

        /// <summary>The document's detail (not line-based) framing types, collected with GlobalBeamsCache.</summary>
        public static Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce GlobalDetailsStatic;

        /// <summary>The stud type headers are created and joined as.</summary>
        public static StudType StandartHeaderStudType = StudType.HeaderStud;

        /// <summary>An opening at least this many times wider than high gets only cripples (no trimmers); set from the tool settings.</summary>
        public static double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = 10;

        /// <summary>Rotate 180 is offered for all tools but the wood ones, where the tool settings can turn it on.</summary>
        public static bool IsRotate180Visible() => !GLOBAL_STATE.IsWoodTool() || Rotate180StudVisibleInWoodTools;

        /// <summary>
        /// Whether a member type's parameters are previewed beside it on the configuration pages:
        /// for every configuration type but NONE (forOpening is not told apart).
        /// </summary>
        public static bool IsTypePreviewVsible(ConfigurationType ct, bool forOpening) => ct != ConfigurationType.NONE;

        /// <summary>
        /// Whether the plates of a frame are split at its ends by the frame end settings: for the
        /// frame configurations (wood and steel), not for nailers, sidings, battens or logs. The
        /// document is not consulted.
        /// </summary>
        public static bool IsFrameEndSplitsEnabled(ConfigurationType ct, Document doc) =>
            ct == ConfigurationType.Wood || ct == ConfigurationType.Steel || ct == ConfigurationType.SecondaryFrame;

        /// <summary>The configuration types a frame configuration can be made of (all but NONE).</summary>
        public static List<ConfigurationType> GetAvailableConfigurationTypes() =>
            Enum.GetValues(typeof(ConfigurationType)).Cast<ConfigurationType>().Where(x => x != ConfigurationType.NONE).ToList();
        /// <summary>Below this distance (feet) a nogging edge and an element end are taken as not overlapping.</summary>
        public const double NOGGING_BOTTOM_TOP_OVERLAP_DELTA = 0.001;
        /// <summary>The share of a part's volume another layer's part must overlap to go into the part's assembly.</summary>
        public static double PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage = 0.7;

        /// <summary>The parameter an assembly's workshop (shop drawing) configuration name is written to.</summary>
        public static string SDC = "Shop Drawing Configuration";

        /// <summary>The parameter an assembly's creation date is written to.</summary>
        public static string ASSEMBLY_CREATED = "Assembly Created";

        /// <summary>Picks the main one of assemblies of the same type: the first created (lowest id).</summary>
        public static Func<List<AssemblyInstance>, AssemblyInstance> FramingMainAssemblyCallback =
            assemblies => assemblies?.Where(x => x != null).OrderBy(x => x.Id.Value).FirstOrDefault();
    }
}
