/*
 * Holds the framing tool's options as one XML-serializable object and moves them between a
 * settings file, the running instance and static switches used elsewhere. GetConfig builds
 * defaults with the ToolSettings(bool) constructor and replaces them with a deserialized file when
 * one loads. It then always runs CheckAndFixToolSettingsCompatability, which uses Init and
 * InitValuesByToolType to fill nullable options still missing, by unit system and tool type. Many
 * getters derive their result from GLOBAL_STATE (wood, steel, roof, wall, concrete floor) or from
 * EnableFormulasForWoodElements instead of the stored field, so a read can differ from the last
 * write. SetSettingsToStaticFields pushes values into GLOBAL_SETTINGS and other static holders,
 * SetInstanceParameterFields copies a subset from another instance, and Persist writes the object
 * back under the same file name GetConfig reads.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.SerializationUtils;
using System;
using System.IO;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class ToolSettings
    {
        /// <summary>
        /// Marked XmlIgnore, so it is never written to or read from the settings file and starts
        /// false on every load.
        /// </summary>
        [XmlIgnore]
        public bool UnlimitedNumberOfCustomStuds { get; set; } = false;
        public bool Rotate180StudVisibleInWoodTools { get; set; }

        /// <summary>
        /// Property initializers run before the body of either constructor, so this object exists
        /// even when a loaded file lacks the element; SetInstanceParameterFields replaces it with
        /// the other instance's object.
        /// </summary>
        public NoggingToPlateLimits NoggingToPlateLimits { get; set; } = new NoggingToPlateLimits();
        /// <summary>
        /// Copied to GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL by SetSettingsToStaticFields.
        /// </summary>
        public bool AllowGenericModelsInTypesList { get; set; }

        /// <summary>
        /// Also excluded from XML, like UnlimitedNumberOfCustomStuds, so the value lives only as
        /// long as the current object.
        /// </summary>
        [XmlIgnore]
        public bool UnlimitedNumberOfCustomNoggings { get; set; } = false;

        /// <summary>
        /// Stored as a raw number: neither this default nor a loaded value passes through any unit
        /// conversion in this class, and SetInstanceParameterFields copies it unchanged from
        /// another instance.
        /// </summary>
        public double SplitSidingIfRemainingWidthLessThen { get; set; } = 0.06561679790026247;
        public bool CutNoggingsWithOpenings { get; set; }
        public bool AddVirtualExternalLayerToFrameHostLink { get; set; }
        public bool AddVirtualExternalLayersFroInteriorWallsToFrameHostLink { get; set; }
        public bool CutLogEnds { get; set; } = true;
        public double MinimalSidingWithLastRow { get; set; } = 0.0416666667;
        public bool ConnectLongNoggingToInternalOpeningElement { get; set; } = true;
        /// <summary>
        /// This value, not the XmlIgnore CreateSameAssemblies below, is what
        /// SetSettingsToStaticFields copies into GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES.
        /// </summary>
        public bool CreateSameAssembliesForEqualFrames { get; set; } = true;
        /// <summary>
        /// Copied to GLOBAL_SETTINGS.STRUCTURAL_TYPE by SetSettingsToStaticFields; defaults to the
        /// Revit Beam structural type.
        /// </summary>
        public StructuralType STRUCTURAL_TYPE { get; set; } = StructuralType.Beam;

        /// <summary>
        /// Nullable so Init can tell a value never set from an explicit false: when null, Init sets
        /// true for the steel tool and false for any other tool.
        /// </summary>
        public bool? ConnectNogingToExternalWallEndStud { get; set; }
        /// <summary>
        /// The ToolSettings(bool) constructor sets this true for fresh defaults; the parameterless
        /// constructor leaves it false, so a loaded file keeps whatever it stored.
        /// </summary>
        public bool ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated { get; set; }

        /// <summary>
        /// Allow to create frame assemblies for equal elements.
        /// </summary>
        [XmlIgnore]
        public bool CreateSameAssemblies { get; set; }
        /// <summary>
        /// Copied to GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES, but SetSettingsToStaticFields then
        /// forces that static to false whenever the wood tool is active.
        /// </summary>
        public bool ExtendAnalyticalLines { get; set; }

        /// <summary>
        /// Default Flip; InitValuesByToolType writes Rotate here directly for the steel tool,
        /// bypassing the property.
        /// </summary>
        private RightSideRotateType _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Flip;

        /// <summary>
        /// DoNotRotate is never handed out: a read that finds it overwrites the field with None and
        /// returns None, so after that read the stored value and any later serialization also hold
        /// None. Example: set DoNotRotate, then read, and both the result and the field are None.
        /// </summary>
        public RightSideRotateType RIGHT_SIDE_ROTATE_TYPE
        {
            get
            {
                if (_RIGHT_SIDE_ROTATE_TYPE == RightSideRotateType.DoNotRotate)
                {
                    _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.None;
                }
                return _RIGHT_SIDE_ROTATE_TYPE;
            }
            set
            {
                _RIGHT_SIDE_ROTATE_TYPE = value;
            }
        }

        public bool CutNonSteepedRidges { get; set; } = true;

        public bool WriteLeftRightParametersToFrameEndStuds { get; set; } = true;
        public bool WriteLeftRightToRightSideRotateType { get; set; } = false; // writes left/right parameters to rotate type 
        /// <summary>
        /// Both insert-method flags are overwritten with true at the start of
        /// SetSettingsToStaticFields, so the inverted USE_KIRIL statics derived from them always
        /// end false.
        /// </summary>
        public bool UseStandartInertMethodVERTICAL { get; set; }
        public bool UseStandartInertMethodTOP_BOTTOM { get; set; }
        /// <summary>
        /// Backing field for CutBeams; defaults true, and the ToolSettings(bool) constructor sets
        /// true again through the property.
        /// </summary>
        private bool _cutBeams = true;

        /// <summary>
        /// Cut beams by header and top/bottom plates 
        /// <para>
        /// (copes always if enabled).
        /// </para>
        /// </summary>
        public bool CutBeams { get => _cutBeams; set => _cutBeams = value; }

        public double CopingDistance { get; set; }
        /// <summary>
        /// Copied to GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio by
        /// SetSettingsToStaticFields; defaults to 10.
        /// </summary>
        public double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio { get; set; } = 10;

        public bool UpdateBeforeModify { get; set; }

        /// <summary>
        /// Stored request for coping; the CopeBeams getter honours it only while
        /// EnableFormulasForWoodElements is false.
        /// </summary>
        private bool _copeBeams = false;

        /// <summary>
        /// [CutBeams] or use copping like in metals (for metals useful if joins are disallowed)
        /// </summary>
        public bool CopeBeams
        {
            // Example: with _copeBeams true and EnableFormulasForWoodElements true this reads
            // false; with formulas off it reads true. XmlSerializer reads the getter, so a file
            // saved with formulas on records false.
            get
            {
                return !EnableFormulasForWoodElements && _copeBeams;
            }
            set
            {
                _copeBeams = value;
            }
        }

        /// <summary>
        /// Derived and excluded from XML: true when either CopeBeams (after its formula check) or
        /// CutBeams is true, false only when both are off.
        /// </summary>
        [XmlIgnore]
        public bool UseCopingOrCutting
        {
            get
            {
                if (CopeBeams || CutBeams)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Copied to GLOBAL_SETTINGS.DETAILS_FLIP_HAND; both constructors leave it true.
        /// </summary>
        public bool FlipHandForStructuralConnection { get; set; } = true;

        /// <summary>
        /// Cut studs and top/bottom plates by beam and others.
        /// </summary>
        public bool CutTopBottomPlates { get; set; } = false;

        /// <summary>
        /// Copied to GLOBAL_SETTINGS.OPEN_ALL_TREE by SetSettingsToStaticFields.
        /// </summary>
        public bool OpenAllSettings { get; set; } = false;

        public bool FilterDetailsByMaterial { get; set; }

        public bool SelectTopSupportConfigurationByCombinedJoinedOpeningWidth { get; set; }

        public bool SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth { get; set; }

        public bool SelectHeaderConfigurationByCombinedJoinedOpeningWidth { get; set; }
        /// <summary>
        /// Both header options default true here, but InitValuesByToolType turns them off for the
        /// steel tool and on for any other tool, overriding any loaded value whenever it runs.
        /// </summary>
        public bool ConnectHeadersToInternalKingStuds { get; set; } = true;
        public bool ConnectTopSupportHeadersToInternalKingStuds { get; set; } = true;

        /// <summary>
        /// Allow to brace an opening.
        /// <para>When multiple are connected to one big opening just one brace is necessary.</para>
        /// <para>When openings are close or overlapping. and it is allowed by this property when two braces has to be created</para>
        /// </summary>
        public bool AllowBraceAnOpeningIntersection { get; set; }

        public bool ReintersectStudsWithPlatesSolids { get; set; } = false;

        /// <summary>
        /// Obsolete and XmlIgnore: not persisted and not read by any method in this class.
        /// </summary>
        [XmlIgnore]
        [Obsolete]
        public bool PlaceStudsByContainers { get; set; } = false;

        /// <summary>
        /// Copied to GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID by SetSettingsToStaticFields.
        /// </summary>
        public bool FindTypesById { get; set; } = false;
        /// <summary>
        /// Copied to GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE by
        /// SetSettingsToStaticFields.
        /// </summary>
        public bool JoinTopBottomPlateToSideWithEndPoints { get; set; } = true;

        /// <summary>
        /// DO NOT ALLOW joins in wall intersection when no layers are found.
        /// Click 'Allow to create new type' if you want to create new types with missing layers.
        /// </summary>
        public bool AllowToCreateNewTypes
        {
            // Under the wood tool every read is true regardless of the stored field; other tools
            // return the field. InitValuesByToolType writes false for steel and true otherwise,
            // and SetSettingsToStaticFields copies the read value into
            // GLOBAL_SETTINGS.AutomaticallyCreateNewTypes.
            get
            {
                if (GLOBAL_STATE.IsWoodTool())
                {
                    return true;
                }
                return allowToCreateNewTypes;
            }

            set
            {
                allowToCreateNewTypes = value;
            }
        }

        /// <summary>
        /// Copied to GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary by
        /// SetSettingsToStaticFields.
        /// </summary>
        public bool AutomaticallyLoadTypesByNameFromLibrary { get; set; }
        public bool AutomaticallyCreateNewTypes { get; set; }

        private bool _calculateDL = true;
        public bool CalculateDL { get => true; set => _calculateDL = value; }
        /// <summary>
        /// Null means not yet chosen; Init and SetSettingsToStaticFields both replace a null read
        /// with true.
        /// </summary>
        private bool? _mitterTopBottomPlates;

        public bool? MitterTopBottomPlates
        {
            // Roof frames always read false, even when the stored field is null, so the null
            // checks in Init and SetSettingsToStaticFields never fire for roofs and leave the
            // field untouched there.
            get
            {
                if (GLOBAL_STATE.IsRoof())
                {
                    return false;
                }
                return _mitterTopBottomPlates;
            }
            set => _mitterTopBottomPlates = value;
        }
        /// <summary>
        /// Holds the wall-tool value; the value for other tools lives in
        /// ApplyMitterOffToNotWallToolMitterTopBottomPlates.
        /// </summary>
        private bool _applyMitterOffToWallToolMitterTopBottomPlates;

        public bool ApplyMitterOffToWallToolMitterTopBottomPlates
        {
            // Resolution order: a roof reads true, a wall reads the private field, and anything
            // else reads ApplyMitterOffToNotWallToolMitterTopBottomPlates. The setter writes the
            // same value to both stores, so a single assignment affects every tool type.
            get
            {
                if (GLOBAL_STATE.IsRoof())
                {
                    return true;
                }
                if (GLOBAL_STATE.IsWall())
                {
                    return _applyMitterOffToWallToolMitterTopBottomPlates;
                }
                else
                {
                    return ApplyMitterOffToNotWallToolMitterTopBottomPlates;
                }
            }
            set
            {
                // Chained assignment: the value goes to the not-wall property first, then to the
                // private field. When deserializing, whichever of this property and the separate
                // not-wall element is assigned later decides the not-wall value.
                _applyMitterOffToWallToolMitterTopBottomPlates
                    = ApplyMitterOffToNotWallToolMitterTopBottomPlates
                    = value;
            }
        }
        public bool SplitTopBottomPlatesPerpendicular { get; set; } = true;
        public bool DoNotMiterPlatesIfNoBeams { get; set; }
        public bool? MitterSideStudPlates { get; set; }
        public bool SpecialMiterPerpendicularPlates { get; set; }
        public bool MiterNoggingEndsConnectedToFrameSide { get; set; }
        public bool SplitTopBottomPlatesAutomatically { get; set; }
        /// <summary>
        /// Null until Init fills it by unit system; Init then copies it into
        /// MaximumLengthOfTimberForTopCoverBottomPad when that one is also null.
        /// </summary>
        public double? MaximumLegthOfTimber { get; set; }
        public double? MaximumLengthOfTimberForTopCoverBottomPad { get; set; }
        /// <summary>
        /// The trimmer and cripple minimums start null; Init derives the top trimmer, bottom
        /// trimmer and bottom cripple values from MinimalCripleCutLength, and
        /// GetMinimalDistanceWithDeleteSetting reads them with .Value.
        /// </summary>
        public double? MinimalTopTrimmerCutLength { get; set; }
        public double? MinimalBottomTrimmerCutLength { get; set; }
        public double OpeningDistanceFromBottomToCutOutProfile { get; set; }
        public double? MinimalCripleCutLength { get; set; }
        public double? MinimalBottomCripleCutLength { get; set; }
        /// <summary>
        /// Non-nullable, so Init gives it no default; a fresh object has 0, and
        /// GetMinimalDistanceWithDeleteSetting returns it for the plate, top cover and bottom pad
        /// branch.
        /// </summary>
        public double MinimalPlateLength { get; set; }
        /// <summary>
        /// Init copies MinimalCripleCutLength into this when null, and then copies this into
        /// MinimalStudCutLength when that is null.
        /// </summary>
        public double? MinimalNoggingCutLength { get; set; }
        public double? MaximumNoggingCutLength { get; set; }
        public bool SplitNoggingAtStud { get; set; }
        public double? MinimalStudCutLength { get; set; }
        public bool ReactIfFrameHostTopIsAttachedExteriorWall { get; set; }
        public bool ReactIfFrameHostTopIsAttachedInteriorWall { get; set; }
        public bool ReactIfFrameHostBottomIsAttachedExteriorWall { get; set; }
        public bool ReactIfFrameHostBottomIsAttachedInteriorWall { get; set; }
        public bool CopyParametersFromHost { get; set; }
        public bool CopyParametersFromAlignedElements { get; set; }
        public bool CopyMaterialFromLayerToElements { get; set; } = false;
        public bool NoOpeningSplitLinesForParts { get; set; } = false;
        public bool FrameLayersByBottomFace { get; set; } = false;
        public bool FrameLayersByCurrentLayerProfile { get; set; } = false;

        private bool _useAdditionalFormulasRoof = true;

        public bool UseAdditionalFormulasRoof
        {
            get
            {
                return true;
            }
            set
            {
                _useAdditionalFormulasRoof = value;
            }
        }


        [XmlIgnore]
        public bool MoveHeaderIfHeaderFrameExists { get; set; }
        /// <summary>
        /// Nullable so Init can pick a default by frame type and display unit;
        /// SetInstanceParameterFields copies these two as they are, including null.
        /// </summary>
        public bool? AutoAllignCripplesWithStuds { get; set; }
        public bool? RecalculateFirstLastStudSpacing { get; set; }
        public bool AllowCenterForFreeBoth { get; set; }
        public bool AllowAllignToSetNewCenter { get; set; }
        public bool CutFacesFroSolidSolidCut { get; set; }
        public bool AllignWithMainFrame { get; set; }
        public bool AlignWithMainFramePhysicalElements { get; set; }
        public bool AlignWithMainFramePhysicalElementsCopyParameters { get; set; }
        public bool AlignWithMainFramePhysicalElementsSkipStartStuds { get; set; }
        public double MinimumStudCrippleDistanceFromOpeningEdge { get; set; }
        public double MinimumDistanceOnInternalCornerSideFromMostExternalPart { get; set; }
        public bool CreateNewStudIfMovedByDistanceFromOpeningEdge { get; set; }
        public bool CreateNewStudForMostExternalPartOnExternalCorner { get; set; }
        public bool InverseTopBottomPlateCut { get; set; }
        /// <summary>
        /// The initializer sets true, so this is null only when a loaded file explicitly stored
        /// null; CheckAndFixToolSettingsCompatability treats that null as the signal to rerun
        /// InitValuesByToolType before Init.
        /// </summary>
        public bool? DissallowJoins { get; set; } = true;
        public bool AllowSeparateCutsOnEnd { get; set; }
        public bool ConsiderJoinsInOnElementBoundsAsCrossing { get; set; }
        public bool JoinsAreToOwnLocationPoint { get; set; }
        /// <summary>
        /// Backed by the public field _autoAllignCriplesWithNearestLeftStud; XmlSerializer writes
        /// both the property and that field, since both are public and writable, and they share one
        /// stored value.
        /// </summary>
        public bool AutoAllignCriplesWithNearestLeftStud { get => _autoAllignCriplesWithNearestLeftStud; set => _autoAllignCriplesWithNearestLeftStud = value; }
        public bool VJoinPanelsLengthenLShorthenF { get; set; }

        public TopBottomPlateOnFacePlaneRotation RotatePlateByHostFace { get; set; } = TopBottomPlateOnFacePlaneRotation.None;
        public bool NumberTopBottomPlates { get; set; } = true;
        public bool DeleteCrippleStudsIfLenthLessThenMinimal { get; set; } = true;
        public bool DeleteTrimmerStudsIfLenthLessThenMinimal { get; set; } = true;
        public bool AllowFirstLastSpacingBiggerThenStudSpacing { get; set; } = true;
        /// <summary>
        /// Same arrangement as AutoAllignCriplesWithNearestLeftStud: the public field
        /// _bottomPlateRotateType is the storage and is also serialized as its own element.
        /// </summary>
        public RightSideRotateType BottomPlateRotateType { get => _bottomPlateRotateType; set => _bottomPlateRotateType = value; }
        /// <summary>
        /// SetSettingsToStaticFields copies the frame-command flags one-to-one into
        /// GLOBAL_SETTINGS, except CutPartHostWithFrameElements and the two SortNumber flags, which
        /// that method does not copy.
        /// </summary>
        public bool CreatePartsWithFrameCommand { get; set; } = true;
        public bool SplitTopBottomPlatesWithFrameCommand { get; set; }
        public bool SplitBridgingWithFrameCommand { get; set; }
        public bool SplitStudsWithFrameCommand { get; set; }
        public bool AddDetailsWithFrameCommand { get; set; } = true;
        public bool SplitPartsWithFrameCommand { get; set; }
        public bool CutPartHostWithFrameElements { get; set; }
        public bool ExcludePartWithFrameWallCommand { get; set; }
        public bool SortNumberElementsWithFrameCommand { get; set; }
        public bool SortNumberPartsWithFrameCommand { get; set; }
        public bool DeleteCantMakeTypeErrors { get; set; }
        public bool UseShortUpdateWerePossible { get; set; } = true;
        /// <summary>
        /// Defaults to Move; copied between instances by SetInstanceParameterFields.
        /// </summary>
        public ElementIntersectsBoundingBoxResolveType ElementIntersectsBboxResolveType { get; set; } = ElementIntersectsBoundingBoxResolveType.Move;
        /// <summary>
        /// When true, SetSettingsToStaticFields also registers FrameCopyTriggerUpdater with the
        /// document's active add-in id.
        /// </summary>
        public bool AutoFixFrameCopies { get; set; } = true;
        /// <summary>
        /// Inverted on the way out: true sets
        /// IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection to false.
        /// </summary>
        public bool UseOldLayerJoiner { get; set; } = true;
        public bool ExcludeBuildInPlaceElementsForCncMarking { get; set; }
        public bool AddPartHostedElementsToAssembly { get; set; } = true;
        public bool AddFramingHostedElementsToAssembly { get; set; } = true;
        public bool CalculateAssemblyMass { get; set; } = true;
        /// <summary>
        /// Copied unchanged into
        /// GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage; default 0.7.
        /// </summary>
        public double PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage { get; set; } = 0.7;
        public bool ActivateTypesFilter { get; set; }
        public bool CheckForWallSweepsAndReveal { get; set; }


        public bool EnableMainAssemblyAndCopiesSystem
        {
            get { return false; }
            set => _enableMainAssemblyAndCopiesSystem = value;
        }

        /// <summary>
        /// Drives several derived getters: with it on, CopeBeams reads false,
        /// AlwaysSetStartEndSlopesOnFramePlane reads true and ZJustification reads Origin.
        /// </summary>
        public bool EnableFormulasForWoodElements { get; set; }


        private bool _recalculateVConnections = true;
        public bool RecalculateVConnections { get => true; set => _recalculateVConnections = value; }
        /// <summary>
        /// This one flag feeds the span-direction search in both RoofUtilities and FloorUtils in
        /// SetSettingsToStaticFields, and RotateRoofSpanDirection90DegreeClockwise likewise feeds
        /// both.
        /// </summary>
        public bool FrameRoofBySpanDirection { get; set; }
        public bool RotateRoofSpanDirection90DegreeClockwise { get; set; }
        public bool SpanDirectionGoesYThenX { get; set; }
        /// <summary>
        /// Reads mirror EnableFormulasForWoodElements, and that is the value
        /// BeamCreator.AlwaysGetSlopeOnFramePlane receives in both SetSettingsToStaticFields and
        /// SetInstanceParameterFields.
        /// </summary>
        public bool AlwaysSetStartEndSlopesOnFramePlane { get => EnableFormulasForWoodElements; set => _alwaysSetStartEndSlopesOnFramePlane = value; }
        public bool TopCoverAllowOnlySloped { get; set; }
        public bool TopCoverAllowOnlyOnHorizontal { get; set; }
        public bool BottomPadAllowOnlyOnSloped { get; set; }
        public bool BottomPadAllowOnlyOnHorizontal { get; set; }
        public bool TopPlateAllowOnlyOnSloped { get; set; }
        public bool TopPlateAllowOnlyOnHorizontal { get; set; }

        public bool BottomPlateAllowOnlyOnSloped { get; set; }
        public bool BottomPlateAllowOnlyOnHorizontal { get; set; }
        public bool EnableTopSlopedOffset { get; set; }
        /// <summary>
        /// Init sets 1 when null, in either unit system.
        /// </summary>
        public double? MaximumLegthOfTimberSplitLenthen { get; set; }
        public double SplitStudGap { get; set; }
        public bool SplitTopBottomPlatesFromSameSide { get; set; }
        public double MinimumLegthOfTimberSplit { get; set; }
        public bool UseSpecialRuleForSplitPlates { get; set; } = false;
        /// <summary>
        /// Copied to GLOBAL_SETTINGS.OPTIMIZATION_ENABLE_ARRAYS by SetSettingsToStaticFields.
        /// </summary>
        public bool IncreaseSpeedOfFramingAndUpdating { get; set; }

        public bool OptimizeRegenerateUsage { get => false; set { } }
        public bool TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound { get; set; } = true;
        public bool SeparateJoinedOpeningsFmModules { get; set; }

        private bool _allowHeaderToTopPlateTrimmerType; public bool AllowHeaderToTopPlateTrimmerType { get => true; set => _allowHeaderToTopPlateTrimmerType = value; }

        /// <summary>
        /// Null until the first read of SpecialStudNumbering, which caches a default from the
        /// concrete-floor check.
        /// </summary>
        private bool? _specialStudNumbering;

        /// <summary>
        /// Before roughing sort, all panels must be shifted/moved equally on iterior surface.
        /// Add special labels for stud numbering
        /// </summary>
        public bool SpecialStudNumbering
        {
            // The first read fixes the value: true for a concrete floor frame, false otherwise.
            // Later reads return the cached value even if GLOBAL_STATE changes. Serializing counts
            // as a read, so a saved file always carries a concrete true or false.
            get
            {
                if (!_specialStudNumbering.HasValue)
                {
                    if (GLOBAL_STATE.IsFloorConcrete())
                    {
                        _specialStudNumbering = true;
                    }
                    else
                    {
                        _specialStudNumbering = false;
                    }
                }
                return _specialStudNumbering.Value;
            }

            set
            {
                _specialStudNumbering = (bool?)value;
            }
        }
        public bool CutOnlyWithSameFrameBeams { get; set; }
        /// <summary>
        /// Default true; also written by the ApplyMitterOffToWallToolMitterTopBottomPlates setter,
        /// which assigns both stores at once.
        /// </summary>
        public bool ApplyMitterOffToNotWallToolMitterTopBottomPlates { get; set; } = true;

        /// <summary>
        /// Same lazy pattern as _specialStudNumbering, but the default comes from the wood-tool
        /// check instead.
        /// </summary>
        private bool? _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset;
        /// <summary>
        /// Public fields: XmlSerializer serializes them as their own elements alongside the
        /// properties that wrap the first two.
        /// </summary>
        public RightSideRotateType _bottomPlateRotateType;
        public bool _autoAllignCriplesWithNearestLeftStud;
        public bool ObsoleteSlopedNonSlopedPlateSettingsMigrated;

        public bool PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset
        {
            get
            {
                if (!_prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset.HasValue)
                {
                    _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset
                        = GLOBAL_STATE.IsWoodTool();
                }
                return _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset.Value;
            }
            set
            {
                _prioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset = value;
            }
        }

        private bool _enableMainAssemblyAndCopiesSystem;
        private bool _alwaysSetStartEndSlopesOnFramePlane;
        private bool allowToCreateNewTypes;

        /// <summary>
        /// Copied to GLOBAL_SETTINGS.EnableLinkToConfiguration by SetSettingsToStaticFields.
        /// </summary>
        public bool EnableLinkToConfiguration { get; set; } = false;
        public bool SeparateCustomJoinConfigsByFrameType { get; set; }
        public bool RecalculateOpeningProfileAfterOffset; // recalculateing during Updating horisontal/sloped from frame plane to opening plane
        /// <summary>
        /// Pushed to the static CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations
        /// rather than to GLOBAL_SETTINGS.
        /// </summary>
        public bool EnableCommonOpeningConfigurations { get; set; }
        public bool AllowPartAssembliesForAllLayerTypes { get; set; }
        public bool IncludeJoinedWallLayersToConnectionCalculation { get; set; }
        public FrameOpeningLimitSettings OpeningSizeLimits { get; set; } = new FrameOpeningLimitSettings();
        /// <summary>
        /// Null until the first read, then cached from GLOBAL_STATE.IsFloorConcrete() like
        /// SpecialStudNumbering; SetSettingsToStaticFields pushes it to
        /// HostObjectProfileInLayer.IS_TOP_JUSTIFICATION.
        /// </summary>
        private bool? _useTopJustificationForAllBeams;
        public bool UseTopJustificationForAllBeams
        {
            get
            {
                if (!_useTopJustificationForAllBeams.HasValue)
                {
                    _useTopJustificationForAllBeams = GLOBAL_STATE.IsFloorConcrete();
                }
                return _useTopJustificationForAllBeams.Value;
            }

            set
            {
                _useTopJustificationForAllBeams = value;
            }
        }
        private BeamZJustification _zJustification = BeamZJustification.Center;
        public BeamZJustification ZJustification
        {
            // Precedence: top justification on with formulas on gives Origin, top justification on
            // with formulas off gives Top, and top justification off with formulas on gives
            // Origin. Only with both off does the stored value (default Center) come back, so the
            // setter's value is visible only in that last case.
            get
            {
                if (UseTopJustificationForAllBeams)
                {
                    return EnableFormulasForWoodElements ? BeamZJustification.Origin : BeamZJustification.Top;
                }
                if (EnableFormulasForWoodElements)
                {
                    return BeamZJustification.Origin;
                }
                return _zJustification;
            }
            set { _zJustification = value; }
        }
        [XmlIgnore]
        public bool WallWoodRotate180asInMetal { get; set; } = false;
        public bool AddMainFramePartToAssembly { get; set; }
        public bool AddFrameHostToAssembly { get; set; }
        public bool AddInsertsToAssembly { get; set; }
        public bool CalculateInsertsMass { get; set; }
        public bool ModelGroupsAffectsFrameHostIdentity { get; set; }
        public bool ModelGroupsInstanceAffectsFrameHostIdentity { get; set; }
        public bool AllHostAreUniqueInGroup { get; set; }

        /// <summary>
        /// XmlIgnore and not copied by SetInstanceParameterFields, so each object keeps its own
        /// overrides and they are lost on save.
        /// </summary>
        [XmlIgnore]
        public OverrideFrameSettingsData OverideFrameSettings { get; set; } = new OverrideFrameSettingsData();
        /// <summary>
        /// SetSettingsToStaticFields hands this to GLOBAL_SETTINGS through ObjectCopier.CloneXML
        /// rather than by direct assignment.
        /// </summary>
        public ResolveFramingQuestionsOptions ResolveFramingQuestions { get; set; } = new ResolveFramingQuestionsOptions();
        /// <summary>
        /// Replaced by the other instance's object in SetInstanceParameterFields.
        /// </summary>
        public StudsBetweenOpeningOptions StudsBetweenOpeningOptions { get; set; } = new StudsBetweenOpeningOptions();

        /// <summary>
        /// Builds the fresh defaults that GetConfig starts from. It reapplies several defaults and
        /// marks the obsolete nogging setting as migrated. Init then fills nullable values by unit
        /// system, and InitValuesByToolType applies the steel or non-steel defaults.
        /// </summary>
        public ToolSettings(bool x)
        {
            AllowCenterForFreeBoth = false;
            AllowAllignToSetNewCenter = false;
            CutFacesFroSolidSolidCut = false;
            CutBeams = true;
            CutTopBottomPlates = false;
            FlipHandForStructuralConnection = true;
            FilterDetailsByMaterial = false;
            FindTypesById = false;
            JoinTopBottomPlateToSideWithEndPoints = true;
            ConnectNogingToExternalWallEndStudObsoleteSettingAlreadyMigrated = true;

            Init();
            InitValuesByToolType();
        }

        /// <summary>
        /// Try to reset some properties to fix errors occured during serialization
        /// due to versions change
        /// </summary>
        public void CheckAndFixToolSettingsCompatability()
        {
            // Only a null DissallowJoins triggers the tool-type defaults; Init then fills any
            // still-null nullable option. Init assigns only missing values, while
            // InitValuesByToolType overwrites its options unconditionally. An exception from
            // either call is swallowed, leaving whatever was assigned before it.
            try
            {
                if (!DissallowJoins.HasValue)
                {
                    InitValuesByToolType();
                }
                Init();
            }
            catch (Exception crap)
            {

            }
        }

        /// <summary>
        /// Init differenct default behavour of tool settings depends on Tool type. Metals/Woods
        /// </summary>
        public void InitValuesByToolType()
        {
            // Steel: the right-side rotate field becomes Rotate, header connections to internal
            // king studs are off and new types may not be created. Any other tool: header
            // connections are on and AllowToCreateNewTypes is true, while the right-side rotate
            // type is left as it was.
            if (GLOBAL_STATE.IsSteelTool())
            {
                _RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Rotate;
                ConnectHeadersToInternalKingStuds = false;
                ConnectTopSupportHeadersToInternalKingStuds = false;
                AllowToCreateNewTypes = false;

            }
            else
            {
                ConnectHeadersToInternalKingStuds = true;
                ConnectTopSupportHeadersToInternalKingStuds = true;
                AllowToCreateNewTypes = true;
            }
        }

        // parameterless constructor 
        public ToolSettings()
        {
            // XmlSerializer builds objects through this public parameterless constructor. It does
            // not call Init, so nullable options read from a file stay null until GetConfig runs
            // CheckAndFixToolSettingsCompatability.
            AllowCenterForFreeBoth = false;
            AllowAllignToSetNewCenter = false;
            CutFacesFroSolidSolidCut = false;
        }

        public static ToolSettings GetConfig(string fullPath = null)
        {
            // Defaults are built first, so every failure path below still returns a usable object.
            ToolSettings settings = new ToolSettings(true);
            try
            {
                // No path: the standard file name is read through ApplicationData, and a null or
                // non-ToolSettings result of the as-cast keeps the defaults.
                if (string.IsNullOrEmpty(fullPath))
                {
                    string configXmlFileName = GetConfigXmlFileName();
                    ToolSettings tempSettings = ApplicationData.DeserializeXml(typeof(ToolSettings), configXmlFileName) as ToolSettings;
                    if (tempSettings != null)
                    {
                        settings = tempSettings;
                    }
                }
                else
                {
                    // Explicit path: a missing file keeps the defaults, and the ?? does the same
                    // for a null result. Exceptions from either branch are swallowed by the empty
                    // catch.
                    if (File.Exists(fullPath))
                    {
                        settings = (Serializer.DeserializeXml(typeof(ToolSettings), fullPath, false, false) as ToolSettings) ?? settings;
                    }
                }
            }
            catch
            {
            }
            // Runs on loaded and default objects alike, so callers always get nullable options
            // filled.
            settings.CheckAndFixToolSettingsCompatability();
            return settings;
        }

        /// <summary>
        /// Fills each nullable option that is still null and leaves set ones alone, so it can run
        /// repeatedly without changing a loaded file's values. Order matters: MaximumLegthOfTimber
        /// precedes its top-cover copy, MinimalCripleCutLength precedes the four values copied from
        /// it, and MinimalNoggingCutLength precedes MinimalStudCutLength. Example with nothing set
        /// and a non-Imperial library: the cripple minimum becomes 0.0820209974, bottom cripple,
        /// both trimmers and nogging take that value, and stud takes the nogging value. An
        /// exception stops the chain and is swallowed.
        /// </summary>
        public void Init()
        {
            try
            {
                if (!MaximumLegthOfTimber.HasValue)
                {
                    // Only the exact string Imperial selects the first branch; any other result,
                    // null included, takes the second.
                    if (ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MaximumLegthOfTimber = 16;
                    }
                    else
                    {
                        MaximumLegthOfTimber = 19.6850394;
                    }
                }
                if (!MaximumNoggingCutLength.HasValue)
                {
                    if (ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MaximumNoggingCutLength = 165;
                    }
                    else
                    {
                        MaximumNoggingCutLength = 164.041995;
                    }
                }
                // Copies whatever MaximumLegthOfTimber holds now, which the step above has made
                // non-null.
                if (!MaximumLengthOfTimberForTopCoverBottomPad.HasValue)
                {
                    MaximumLengthOfTimberForTopCoverBottomPad = MaximumLegthOfTimber;
                }
                if (!MaximumLegthOfTimberSplitLenthen.HasValue)
                {
                    if (ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MaximumLegthOfTimberSplitLenthen = 1;
                    }
                    else
                    {
                        MaximumLegthOfTimberSplitLenthen = 1;
                    }
                }

            
                if (!MinimalCripleCutLength.HasValue)
                {
                    if (ConfigAppDomain.GetComponentLibraryUnitType() == "Imperial")
                    {
                        MinimalCripleCutLength = 0.0833333333;
                    }
                    else
                    {
                        MinimalCripleCutLength = 0.0820209974;
                    }
                }
                if (!MinimalBottomCripleCutLength.HasValue)
                {
                    MinimalBottomCripleCutLength = MinimalCripleCutLength;
                }
                if (!MinimalTopTrimmerCutLength.HasValue)
                {
                    MinimalTopTrimmerCutLength = MinimalCripleCutLength;
                }
                if (!MinimalBottomTrimmerCutLength.HasValue)
                {
                    MinimalBottomTrimmerCutLength = MinimalCripleCutLength;
                }
                
                if (!MinimalNoggingCutLength.HasValue)
                {
                    MinimalNoggingCutLength = MinimalCripleCutLength;
                }
                if (!MinimalStudCutLength.HasValue)
                {
                    MinimalStudCutLength = MinimalNoggingCutLength;
                }
                // After the initializer this is non-null unless a file stored null; in that case
                // steel gets true and other tools false.
                if (!DissallowJoins.HasValue)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        DissallowJoins = true;
                    }
                    else
                    {
                        DissallowJoins = false;
                    }
                }
                // True only for a wall frame whose GLOBAL_PARAMETERS.DUT is IMPERIAL; this uses
                // the display unit, not the component-library unit type checked above.
                if (!RecalculateFirstLastStudSpacing.HasValue)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                        {
                            RecalculateFirstLastStudSpacing = true;
                        }
                        else
                        {
                            RecalculateFirstLastStudSpacing = false;
                        }
                    }
                    else
                    {
                        RecalculateFirstLastStudSpacing = false;
                    }
                }
                // Same rule as RecalculateFirstLastStudSpacing: true only for wall frames with
                // imperial display units.
                if (!AutoAllignCripplesWithStuds.HasValue)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        if (GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
                        {
                            AutoAllignCripplesWithStuds = true;
                        }
                        else
                        {
                            AutoAllignCripplesWithStuds = false;
                        }
                    }
                    else
                    {
                        AutoAllignCripplesWithStuds = false;
                    }
                }

                if (!ConnectNogingToExternalWallEndStud.HasValue)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        ConnectNogingToExternalWallEndStud = true;
                    }
                    else
                    {
                        ConnectNogingToExternalWallEndStud = false;
                    }
                }
                // Reads through the getter, so under a roof this sees false and leaves the field
                // null.
                if (!MitterTopBottomPlates.HasValue)
                {
                    MitterTopBottomPlates = true;
                }
                // Ends false whichever tool is active.
                if (!MitterSideStudPlates.HasValue)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        MitterSideStudPlates = false;
                    }
                    else
                    {
                        MitterSideStudPlates = false;
                    }
                }
            }
            catch (Exception crap)
            {

            }
        }

        /// <summary>
        /// Relative name shared by GetConfig's default load and by Persist.
        /// </summary>
        private static string _configXmlFileName = "FramingSettings.xml";

        public static string GetConfigXmlFileName()
        {
            string fileName = _configXmlFileName;
            // For the tools matched by IsWoodFramingCltOrSmartDocumentation, the file sits under a
            // Workshop Configurations subfolder, joined with a backslash separator.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                fileName = "Workshop Configurations\\" + fileName;
            }
            return fileName;
        }

        /// <summary>
        /// Always writes under GetConfigXmlFileName, never to a path given to GetConfig, and
        /// swallows any failure, so the caller gets no signal. XmlSerializer reads the getters, so
        /// derived values such as the roof-forced MitterTopBottomPlates or the cached lazy defaults
        /// are what land in the file.
        /// </summary>
        public void Persist()
        {
            try
            {
                string fileName = GetConfigXmlFileName();
                ApplicationData.SerializeXml(this, fileName);
            }
            catch (Exception crap)
            {

            }
        }

        /// <summary>
        /// Mirrors this object into process-wide statics, so the last call wins for every later
        /// framing run. All assignments share one try block: an exception stops at that statement
        /// and leaves the remaining statics with their previous values. The method can also write
        /// the settings file through Persist when mitre options are missing.
        /// </summary>
        public void SetSettingsToStaticFields(Document doc)
        {
            try
            {
                UseStandartInertMethodTOP_BOTTOM = true;
                UseStandartInertMethodVERTICAL = true;
                GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType = SeparateCustomJoinConfigsByFrameType;
                GLOBAL_SETTINGS.Rotate180StudVisibleInWoodTools = Rotate180StudVisibleInWoodTools;
                GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL = AllowGenericModelsInTypesList;
                CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations = EnableCommonOpeningConfigurations;
                GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD = !UseStandartInertMethodVERTICAL;
                GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = !UseStandartInertMethodTOP_BOTTOM;
                GLOBAL_SETTINGS.STRUCTURAL_TYPE = STRUCTURAL_TYPE;
                GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES = ExtendAnalyticalLines;
                GLOBAL_SETTINGS.OPEN_ALL_TREE = OpenAllSettings;
                GLOBAL_SETTINGS.DETAILS_FLIP_HAND = FlipHandForStructuralConnection;
                GLOBAL_SETTINGS.DETAILS_FILTER_TYPES_BY_MATERIAL = FilterDetailsByMaterial;
                GLOBAL_SETTINGS.INCLUDE_FRAME_HOST_TO_ASSEMBLY = AddFrameHostToAssembly;
                GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES = CreateSameAssembliesForEqualFrames;
                GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = FindTypesById;
                GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE = JoinTopBottomPlateToSideWithEndPoints;
                GLOBAL_SETTINGS.SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR = SplitTopBottomPlatesPerpendicular;

                // Runs after the plain copy above, so under the wood tool the static ends false
                // whatever ExtendAnalyticalLines holds.
                if (GLOBAL_STATE.IsWoodTool())
                {
                    GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES = false;
                }
                GLOBAL_SETTINGS.AutomaticallyCreateNewTypes = AllowToCreateNewTypes;
                // Persist saves the whole object to the standard file name, even when it was
                // loaded from another path.
                if (!MitterTopBottomPlates.HasValue)
                {
                    MitterTopBottomPlates = true;
                    Persist();
                }
                if (!MitterSideStudPlates.HasValue)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        MitterSideStudPlates = false;
                    }
                    else
                    {
                        MitterSideStudPlates = false;
                    }
                    Persist();
                }
                GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH = AllowCenterForFreeBoth;
                GLOBAL_SETTINGS.ALLOW_ALLIGN_TO_SET_NEW_CENTER = AllowAllignToSetNewCenter;
                // This option goes to a static in CutUtils rather than to GLOBAL_SETTINGS.
                CutUtils.CUT_SPLIT_FACES = CutFacesFroSolidSolidCut;
                GLOBAL_SETTINGS.ADD_CORE_LAYERS_TO_ASSEMBLY = AddMainFramePartToAssembly;
                GLOBAL_SETTINGS.ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY = AddPartHostedElementsToAssembly;
                GLOBAL_SETTINGS.ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY = AddFramingHostedElementsToAssembly;
                GLOBAL_SETTINGS.CALCULATE_ASSEMBLY_MASS = CalculateAssemblyMass;
                GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage = PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage;
                GLOBAL_SETTINGS.ADD_INSERTS_TO_ASSEMBLY = AddInsertsToAssembly;
                GLOBAL_SETTINGS.CALCULATE_INSERTS_MASS = CalculateInsertsMass;
                HostObjectProfileInLayer.IS_TOP_JUSTIFICATION = UseTopJustificationForAllBeams;
                GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER = AutoFixFrameCopies;
                if (GLOBAL_SETTINGS.START_FRAME_COPY_TRIGGER)
                {
                    // The updater is registered with the add-in id taken from the document's
                    // Application.
                    FrameCopyTriggerUpdater.RegisterUpdater(doc.Application.ActiveAddInId);
                }
                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = EnableMainAssemblyAndCopiesSystem;
                // Dynamic settings receive this object and the document after the assignments
                // above, and only when that holder is set.
                if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
                {
                    GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(this, doc);
                }
                GLOBAL_SETTINGS.OPTIMIZATION_ENABLE_ARRAYS = IncreaseSpeedOfFramingAndUpdating;
                GLOBAL_SETTINGS.OPTIMIZATION_REGENERATE = OptimizeRegenerateUsage;
                IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection = !UseOldLayerJoiner;
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = FrameLayersByBottomFace;
                GLOBAL_SETTINGS.ResolveFramingQuestions = ObjectCopier.CloneXML(ResolveFramingQuestions);
                GLOBAL_SETTINGS.AddDetailsWithFrameCommand = AddDetailsWithFrameCommand;
                GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand = SplitTopBottomPlatesWithFrameCommand;
                GLOBAL_SETTINGS.SplitBridgingWithFrameCommand = SplitBridgingWithFrameCommand;
                GLOBAL_SETTINGS.CreatePartsWithFrameCommand = CreatePartsWithFrameCommand;
                GLOBAL_SETTINGS.SplitStudsWithFrameCommand = SplitStudsWithFrameCommand;
                GLOBAL_SETTINGS.SplitPartsWithFrameCommand = SplitPartsWithFrameCommand;
                GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand = ExcludePartWithFrameWallCommand;
                GLOBAL_SETTINGS.UseShortUpdateWerePossible = UseShortUpdateWerePossible;
                GLOBAL_SETTINGS.EnableLinkToConfiguration = EnableLinkToConfiguration;
                GLOBAL_SETTINGS.ActivateTypesFilter = ActivateTypesFilter;
                GLOBAL_SETTINGS.CheckForWallSweepsAndReveals = CheckForWallSweepsAndReveal;
                WallSweepUtils.CheckForWallSeepsAndReveals = CheckForWallSweepsAndReveal;
                GLOBAL_SETTINGS.DeleteCantMakeTypeErrors = DeleteCantMakeTypeErrors;
                GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio;

                GLOBAL_SETTINGS.ExcludeBuildInPlaceElementsForCncMarking = ExcludeBuildInPlaceElementsForCncMarking;
                
                GLOBAL_SETTINGS.CopyMaterialFromLayerToElements = CopyMaterialFromLayerToElements;
                GLOBAL_SETTINGS.NoOpeningSplitLinesForParts = NoOpeningSplitLinesForParts;
                // Runs on every call, handing this object to a project-level virtual-layer manager
                // built for doc.
                new ProjectVirtualLayerSettingsManager(doc).MigrateSettingsFromDepricatedToolSettings(this); // migrate to project settings
                RoofUtilities.SearchForHostedLineBasedSpanDirectionElement = FrameRoofBySpanDirection;
                RoofUtilities.RotateRoofSpanDirection90DegreeClockwise = RotateRoofSpanDirection90DegreeClockwise;
                FloorUtils.SearchForHostedLineBasedSpanDirectionElement = FrameRoofBySpanDirection;
                FloorUtils.RotateRoofSpanDirection90DegreeClockwise = RotateRoofSpanDirection90DegreeClockwise;
                FloorUtils.SpanDirectionGoesYThenX = SpanDirectionGoesYThenX;
                BeamCreator.AlwaysGetSlopeOnFramePlane = AlwaysSetStartEndSlopesOnFramePlane;
                GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary = AutomaticallyLoadTypesByNameFromLibrary;
                GLOBAL_SETTINGS.AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings = AllowHeaderToTopPlateTrimmerType;
                FramedHostObjectSelectionManager.AllowPartAssembliesForAllLayerTypes = AllowPartAssembliesForAllLayerTypes;
                GLOBAL_SETTINGS.AllowSeparateCutsOnEnd = AllowSeparateCutsOnEnd;
                // One option drives two statics: GLOBAL_SETTINGS.AllowSeparateCutsOnEnd and
                // OpeningCutter.NewCuttingSystemForSteel.
                OpeningCutter.NewCuttingSystemForSteel = AllowSeparateCutsOnEnd;
            }
            catch (Exception crap)
            {
            }
        }

        /// <summary>
        /// Overwrites this object's per-instance options with those of instanceSettings by plain
        /// property assignment, so getters on the source and setters here both run. Derived getters
        /// on the source decide what is copied: RIGHT_SIDE_ROTATE_TYPE arrives as None instead of
        /// DoNotRotate. ApplyMitterOffToWallToolMitterTopBottomPlates arrives as the source's
        /// tool-dependent reading and is then written to both stores here. A null instanceSettings
        /// throws at the first line, since there is no catch.
        /// </summary>
        public void SetInstanceParameterFields(ToolSettings instanceSettings)
        {
            ObsoleteSlopedNonSlopedPlateSettingsMigrated = instanceSettings.ObsoleteSlopedNonSlopedPlateSettingsMigrated;
            StudsBetweenOpeningOptions = instanceSettings.StudsBetweenOpeningOptions;
            CutPartHostWithFrameElements = instanceSettings.CutPartHostWithFrameElements;
            CutNoggingsWithOpenings = instanceSettings.CutNoggingsWithOpenings;
            CutBeams = instanceSettings.CutBeams;
            CutNonSteepedRidges = instanceSettings.CutNonSteepedRidges;
            CutTopBottomPlates = instanceSettings.CutTopBottomPlates;
            FrameLayersByCurrentLayerProfile = instanceSettings.FrameLayersByCurrentLayerProfile;
            RotatePlateByHostFace = instanceSettings.RotatePlateByHostFace;
            UseAdditionalFormulasRoof = instanceSettings.UseAdditionalFormulasRoof;
            InverseTopBottomPlateCut = instanceSettings.InverseTopBottomPlateCut;
            JoinsAreToOwnLocationPoint = instanceSettings.JoinsAreToOwnLocationPoint;
            ConsiderJoinsInOnElementBoundsAsCrossing = instanceSettings.ConsiderJoinsInOnElementBoundsAsCrossing;
            RecalculateFirstLastStudSpacing = instanceSettings.RecalculateFirstLastStudSpacing;
            AutoAllignCripplesWithStuds = instanceSettings.AutoAllignCripplesWithStuds;
            AutoAllignCriplesWithNearestLeftStud = instanceSettings.AutoAllignCriplesWithNearestLeftStud;
            VJoinPanelsLengthenLShorthenF = instanceSettings.VJoinPanelsLengthenLShorthenF;
            RIGHT_SIDE_ROTATE_TYPE = instanceSettings.RIGHT_SIDE_ROTATE_TYPE;
            WriteLeftRightToRightSideRotateType = instanceSettings.WriteLeftRightToRightSideRotateType;
            WriteLeftRightParametersToFrameEndStuds = instanceSettings.WriteLeftRightParametersToFrameEndStuds;
            BottomPlateRotateType = instanceSettings.BottomPlateRotateType;
            // Under a roof the source reads false, so a roof copy stores false rather than the
            // source's field.
            MitterTopBottomPlates = instanceSettings.MitterTopBottomPlates;
            ApplyMitterOffToWallToolMitterTopBottomPlates = instanceSettings.ApplyMitterOffToWallToolMitterTopBottomPlates;
            CalculateDL = instanceSettings.CalculateDL;
            MitterSideStudPlates = instanceSettings.MitterSideStudPlates;
            DissallowJoins = instanceSettings.DissallowJoins;
            CopyParametersFromHost = instanceSettings.CopyParametersFromHost;
            CopyParametersFromAlignedElements = instanceSettings.CopyParametersFromAlignedElements;
            ReactIfFrameHostTopIsAttachedExteriorWall = instanceSettings.ReactIfFrameHostTopIsAttachedExteriorWall;
            ReactIfFrameHostTopIsAttachedInteriorWall = instanceSettings.ReactIfFrameHostTopIsAttachedInteriorWall;
            ReactIfFrameHostBottomIsAttachedExteriorWall = instanceSettings.ReactIfFrameHostBottomIsAttachedExteriorWall;
            ReactIfFrameHostBottomIsAttachedInteriorWall = instanceSettings.ReactIfFrameHostBottomIsAttachedInteriorWall;
            AllignWithMainFrame = instanceSettings.AllignWithMainFrame;
            AlignWithMainFramePhysicalElements = instanceSettings.AlignWithMainFramePhysicalElements;
            AlignWithMainFramePhysicalElementsCopyParameters = instanceSettings.AlignWithMainFramePhysicalElementsCopyParameters;
            AlignWithMainFramePhysicalElementsSkipStartStuds = instanceSettings.AlignWithMainFramePhysicalElementsSkipStartStuds;
            MinimumStudCrippleDistanceFromOpeningEdge = instanceSettings.MinimumStudCrippleDistanceFromOpeningEdge;
            MinimumDistanceOnInternalCornerSideFromMostExternalPart = instanceSettings.MinimumDistanceOnInternalCornerSideFromMostExternalPart;
            CreateNewStudIfMovedByDistanceFromOpeningEdge = instanceSettings.CreateNewStudIfMovedByDistanceFromOpeningEdge;
            CreateNewStudForMostExternalPartOnExternalCorner = instanceSettings.CreateNewStudForMostExternalPartOnExternalCorner;
            EnableTopSlopedOffset = instanceSettings.EnableTopSlopedOffset;
            RecalculateOpeningProfileAfterOffset = instanceSettings.RecalculateOpeningProfileAfterOffset;
            TopPlateAllowOnlyOnSloped = instanceSettings.TopPlateAllowOnlyOnSloped;
            TopPlateAllowOnlyOnHorizontal = instanceSettings.TopPlateAllowOnlyOnHorizontal;
            TopCoverAllowOnlySloped = instanceSettings.TopCoverAllowOnlySloped;
            TopCoverAllowOnlyOnHorizontal = instanceSettings.TopCoverAllowOnlyOnHorizontal;
            BottomPlateAllowOnlyOnSloped = instanceSettings.BottomPlateAllowOnlyOnSloped;
            BottomPlateAllowOnlyOnHorizontal = instanceSettings.BottomPlateAllowOnlyOnHorizontal;
            BottomPadAllowOnlyOnSloped = instanceSettings.BottomPadAllowOnlyOnSloped;
            BottomPadAllowOnlyOnHorizontal = instanceSettings.BottomPadAllowOnlyOnHorizontal;
            MinimalNoggingCutLength = instanceSettings.MinimalNoggingCutLength;
            MinimalPlateLength = instanceSettings.MinimalPlateLength;
            MinimalStudCutLength = instanceSettings.MinimalStudCutLength;
            ElementIntersectsBboxResolveType = instanceSettings.ElementIntersectsBboxResolveType;
            SplitSidingIfRemainingWidthLessThen = instanceSettings.SplitSidingIfRemainingWidthLessThen;
            NoggingToPlateLimits = instanceSettings.NoggingToPlateLimits;
            MinimalSidingWithLastRow = instanceSettings.MinimalSidingWithLastRow;
            MaximumLegthOfTimber = instanceSettings.MaximumLegthOfTimber;
            MaximumLengthOfTimberForTopCoverBottomPad = instanceSettings.MaximumLengthOfTimberForTopCoverBottomPad;
            MaximumLegthOfTimberSplitLenthen = instanceSettings.MaximumLegthOfTimberSplitLenthen;
            SplitStudGap = instanceSettings.SplitStudGap;
            SplitTopBottomPlatesFromSameSide = instanceSettings.SplitTopBottomPlatesFromSameSide;
            MinimumLegthOfTimberSplit = instanceSettings.MinimumLegthOfTimberSplit;
            ConnectHeadersToInternalKingStuds = instanceSettings.ConnectHeadersToInternalKingStuds;
            ConnectTopSupportHeadersToInternalKingStuds = instanceSettings.ConnectTopSupportHeadersToInternalKingStuds;
            ConnectLongNoggingToInternalOpeningElement = instanceSettings.ConnectLongNoggingToInternalOpeningElement;
            SelectTopSupportConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth;
            SeparateJoinedOpeningsFmModules = instanceSettings.SeparateJoinedOpeningsFmModules;
            SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth;
            SelectHeaderConfigurationByCombinedJoinedOpeningWidth = instanceSettings.SelectHeaderConfigurationByCombinedJoinedOpeningWidth;
            AllowBraceAnOpeningIntersection = instanceSettings.AllowBraceAnOpeningIntersection;
            ReintersectStudsWithPlatesSolids = instanceSettings.ReintersectStudsWithPlatesSolids;
            AllowFirstLastSpacingBiggerThenStudSpacing = instanceSettings.AllowFirstLastSpacingBiggerThenStudSpacing;
            MinimalCripleCutLength = instanceSettings.MinimalCripleCutLength;
            MinimalBottomCripleCutLength = instanceSettings.MinimalBottomCripleCutLength;
            DeleteCrippleStudsIfLenthLessThenMinimal = instanceSettings.DeleteCrippleStudsIfLenthLessThenMinimal;
            // Must precede the next line: that line reads AlwaysSetStartEndSlopesOnFramePlane,
            // whose getter returns the EnableFormulasForWoodElements just copied.
            EnableFormulasForWoodElements = instanceSettings.EnableFormulasForWoodElements;
            BeamCreator.AlwaysGetSlopeOnFramePlane = AlwaysSetStartEndSlopesOnFramePlane;
            RecalculateVConnections = instanceSettings.RecalculateVConnections;
            MinimalTopTrimmerCutLength = instanceSettings.MinimalTopTrimmerCutLength;
            MinimalBottomTrimmerCutLength = instanceSettings.MinimalBottomTrimmerCutLength;
            DeleteTrimmerStudsIfLenthLessThenMinimal = instanceSettings.DeleteTrimmerStudsIfLenthLessThenMinimal;
            CutLogEnds = instanceSettings.CutLogEnds;    
            // The source's derived justification (Top or Origin when its flags demand it) becomes
            // this object's stored value, and this object's own flags still filter it on read.
            ZJustification = instanceSettings.ZJustification;

            TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = instanceSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound;
            OpeningSizeLimits = instanceSettings.OpeningSizeLimits; // must be done last when all setProperties finished.
        }

        /// <summary>
        /// Returns the result of the first rule that matches studType, checked top to bottom;
        /// cripple and trimmer minimums apply only when their delete flag is on. A null minimum
        /// makes .Value throw, which is caught like any other exception and ends at 0.005, as an
        /// unmatched type does. Example: TopCrippleStud with the cripple delete flag true and
        /// MinimalCripleCutLength 0.0820209974 returns that value; with the flag false it falls
        /// through to the later checks.
        /// </summary>
        public double GetMinimalDistanceWithDeleteSetting(StudType studType)
        {
            try
            {
                if (studType == StudType.TopCrippleStud && DeleteCrippleStudsIfLenthLessThenMinimal)
                    return MinimalCripleCutLength.Value;
                
                if (studType == StudType.BottomCripleStud && DeleteCrippleStudsIfLenthLessThenMinimal)
                    return MinimalBottomCripleCutLength.Value;

                if (studType == StudType.TopTrimmerStud && DeleteTrimmerStudsIfLenthLessThenMinimal)
                    return MinimalTopTrimmerCutLength.Value;

                // Plain TrimmerStud shares the bottom-trimmer minimum.
                if ((studType == StudType.BottomTrimmerStud || studType == StudType.TrimmerStud) && DeleteTrimmerStudsIfLenthLessThenMinimal)
                    return MinimalBottomTrimmerCutLength.Value;

                if (StudTypeUtilities.IsTopOrBottomPlate(studType) || StudTypeUtilities.IsTopCoverOrBottomPad(studType))
                    return MinimalPlateLength;

                // None and TopStud share the nogging minimum.
                if (studType == StudType.NoggingStud || studType == StudType.None || studType == StudType.TopStud)
                    return MinimalNoggingCutLength.Value;
                
                if (studType == StudType.VerticalStud|| studType == StudType.VerticalNoggingStud)
                    return MinimalStudCutLength.Value;
            }
            catch
            {

            }
            return 0.005d;
        }
    }
}
