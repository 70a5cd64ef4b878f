/*
 * Exposes localized interface text as static string properties, one per resource key, for code
 * anywhere in the assembly. Each getter passes a string literal identical to its property name,
 * together with the shared resourceCulture value, to ResourceManager.GetString and returns the
 * result. The class keeps no state of its own: the shared ResourceManager and resourceCulture
 * members are the only state involved, and they are read on every access. No call order is needed
 * between properties, and reading one never affects another. Assuming the System.Resources
 * behaviour, a key with no entry yields null rather than an exception, and a missing
 * culture-specific entry falls back to the neutral resources.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {

        /// <summary>
        /// The expression-bodied getter runs its lookup on every read and caches nothing. If
        /// resourceCulture changes between two reads, the second read already returns text for the
        /// new culture, and nothing here needs to be reset.
        /// </summary>
        internal static string labelIShape => ResourceManager.GetString("labelIShape", resourceCulture);

        /// <summary>
        /// The key "labelIShape90" is separate from "labelIShape". Editing or deleting one entry
        /// never changes the text the other property returns, even if the two entries hold similar
        /// wording.
        /// </summary>
        internal static string labelIShape90 => ResourceManager.GetString("labelIShape90", resourceCulture);

        /// <summary>
        /// Property name and key literal are two independent pieces of text. Renaming the property
        /// with a refactoring tool leaves the literal unchanged, so the same entry is still read.
        /// Editing only the literal makes GetString look for a different entry.
        /// </summary>
        internal static string labelIsTextNoteUnderlined => ResourceManager.GetString("labelIsTextNoteUnderlined", resourceCulture);

        internal static string labelItem => ResourceManager.GetString("labelItem", resourceCulture);

        internal static string labelJobName => ResourceManager.GetString("labelJobName", resourceCulture);

        internal static string labelJoin => ResourceManager.GetString("labelJoin", resourceCulture);

        internal static string labelJoinAndCut => ResourceManager.GetString("labelJoinAndCut", resourceCulture);

        internal static string labelJoinDimensionLines => ResourceManager.GetString("labelJoinDimensionLines", resourceCulture);

        internal static string labelJoinDimensions => ResourceManager.GetString("labelJoinDimensions", resourceCulture);

        internal static string labelJoinGeometry => ResourceManager.GetString("labelJoinGeometry", resourceCulture);

        /// <summary>
        /// The whole literal "labelJoinOpeningsWhenDistanceLess" is the lookup key. Any change to
        /// it needs a resource entry with exactly the new name, or the getter returns null for
        /// every culture.
        /// </summary>
        internal static string labelJoinOpeningsWhenDistanceLess => ResourceManager.GetString("labelJoinOpeningsWhenDistanceLess", resourceCulture);

        internal static string labelJustification => ResourceManager.GetString("labelJustification", resourceCulture);

        internal static string labelLargerThan => ResourceManager.GetString("labelLargerThan", resourceCulture);

        internal static string labelLayout => ResourceManager.GetString("labelLayout", resourceCulture);

        internal static string labelLayoutAxis => ResourceManager.GetString("labelLayoutAxis", resourceCulture);

        /// <summary>
        /// The getter returns text only, not a setting. Whatever layout correction the caller
        /// performs, this property just supplies its caption in the culture held by resourceCulture
        /// at the moment of the call.
        /// </summary>
        internal static string labelLayoutCorrectionByElements => ResourceManager.GetString("labelLayoutCorrectionByElements", resourceCulture);

        internal static string labelLayoutDirection => ResourceManager.GetString("labelLayoutDirection", resourceCulture);

        internal static string labelLayoutEnd => ResourceManager.GetString("labelLayoutEnd", resourceCulture);

        internal static string labelLayoutRule => ResourceManager.GetString("labelLayoutRule", resourceCulture);

        internal static string labelLayoutSide => ResourceManager.GetString("labelLayoutSide", resourceCulture);

        internal static string labelLayoutStart => ResourceManager.GetString("labelLayoutStart", resourceCulture);

        internal static string labelLayoutValue => ResourceManager.GetString("labelLayoutValue", resourceCulture);

        internal static string labelLeaveInPlace => ResourceManager.GetString("labelLeaveInPlace", resourceCulture);

        internal static string labelLeftAndRightEdges => ResourceManager.GetString("labelLeftAndRightEdges", resourceCulture);

        internal static string labelLeftAndRightRefPlanes => ResourceManager.GetString("labelLeftAndRightRefPlanes", resourceCulture);

        internal static string labelLeftEdge => ResourceManager.GetString("labelLeftEdge", resourceCulture);

        internal static string labelLeftRefPlane => ResourceManager.GetString("labelLeftRefPlane", resourceCulture);

        /// <summary>
        /// "labelLeftRight" and the longer keys below it that begin with the same text are all
        /// distinct entries. Lookup matches the full key, not a prefix, so each property reads
        /// exactly one entry.
        /// </summary>
        internal static string labelLeftRight => ResourceManager.GetString("labelLeftRight", resourceCulture);

        internal static string labelLeftRightConnections => ResourceManager.GetString("labelLeftRightConnections", resourceCulture);

        internal static string labelLeftRightOwnNestedConnections => ResourceManager.GetString("labelLeftRightOwnNestedConnections", resourceCulture);

        /// <summary>
        /// The value reflects only the resource entry. No formatting, trimming or concatenation is
        /// applied here, so any spacing or punctuation in the stored text reaches the caller as
        /// stored.
        /// </summary>
        internal static string labelLeftRightVirtualIntersection => ResourceManager.GetString("labelLeftRightVirtualIntersection", resourceCulture);

        internal static string labelLineBasedElementDirection => ResourceManager.GetString("labelLineBasedElementDirection", resourceCulture);

        /// <summary>
        /// This property sits outside the alphabetical run of its neighbours. Declaration order has
        /// no effect on lookup, because each getter finds its entry by key alone.
        /// </summary>
        internal static string labelLeftSideOfVerticalNailers => ResourceManager.GetString("labelLeftSideOfVerticalNailers", resourceCulture);

        internal static string labelLinkToConnectedWall => ResourceManager.GetString("labelLinkToConnectedWall", resourceCulture);

        internal static string labelLoadMissingTypesFromLibraries => ResourceManager.GetString("labelLoadMissingTypesFromLibraries", resourceCulture);

        internal static string labelLocation => ResourceManager.GetString("labelLocation", resourceCulture);

        /// <summary>
        /// "labelLocation1" is its own key and does not depend on "labelLocation". Removing the
        /// first entry would make only this getter return null; labelLocation would still read its
        /// own entry.
        /// </summary>
        internal static string labelLocation1 => ResourceManager.GetString("labelLocation1", resourceCulture);

        internal static string labelLocationLine => ResourceManager.GetString("labelLocationLine", resourceCulture);

        internal static string labelLocationPoint => ResourceManager.GetString("labelLocationPoint", resourceCulture);

        internal static string labelLShape => ResourceManager.GetString("labelLShape", resourceCulture);

        /// <summary>
        /// The text is returned without any argument substitution. If the entry contains
        /// placeholders or is meant to be followed by a name, the caller must supply that part;
        /// this getter never does.
        /// </summary>
        internal static string labelMarkParameterEmptyFor => ResourceManager.GetString("labelMarkParameterEmptyFor", resourceCulture);

        internal static string labelMassCalculating => ResourceManager.GetString("labelMassCalculating", resourceCulture);

        internal static string labelMaterial => ResourceManager.GetString("labelMaterial", resourceCulture);

        internal static string labelMax => ResourceManager.GetString("labelMax", resourceCulture);

        /// <summary>
        /// Reading this property performs no validation or unit conversion. It returns display text
        /// only; any numeric width it labels is handled elsewhere.
        /// </summary>
        internal static string labelMaxFirstSheetWidth => ResourceManager.GetString("labelMaxFirstSheetWidth", resourceCulture);

        internal static string labelMaxGap => ResourceManager.GetString("labelMaxGap", resourceCulture);

        internal static string labelMaximalSearchingDistance => ResourceManager.GetString("labelMaximalSearchingDistance", resourceCulture);

        /// <summary>
        /// "labelMaximalSearchingDistance2" is independent of "labelMaximalSearchingDistance". The
        /// two can be translated differently, and changing one translation leaves the other
        /// property's result as it was.
        /// </summary>
        internal static string labelMaximalSearchingDistance2 => ResourceManager.GetString("labelMaximalSearchingDistance2", resourceCulture);

        /// <summary>
        /// Long keys are looked up exactly like short ones. Length adds no cost beyond the string
        /// comparison inside the resource lookup, but a single typo in this literal would make the
        /// getter return null.
        /// </summary>
        internal static string labelMaximumDistanceBetweenStructuralAndArchitecturalWall => ResourceManager.GetString("labelMaximumDistanceBetweenStructuralAndArchitecturalWall", resourceCulture);

        internal static string labelMaximumSpacing => ResourceManager.GetString("labelMaximumSpacing", resourceCulture);

        internal static string labelMaxLengthConstrain => ResourceManager.GetString("labelMaxLengthConstrain", resourceCulture);

        internal static string labelMeasure => ResourceManager.GetString("labelMeasure", resourceCulture);

        internal static string labelMeasureByCutPlane => ResourceManager.GetString("labelMeasureByCutPlane", resourceCulture);

        internal static string labelMeasuredElement => ResourceManager.GetString("labelMeasuredElement", resourceCulture);

        internal static string labelMeasureElementsInFrontView => ResourceManager.GetString("labelMeasureElementsInFrontView", resourceCulture);

        internal static string labelMeasureHeightPosition => ResourceManager.GetString("labelMeasureHeightPosition", resourceCulture);

        internal static string labelMeasureLengthPosition => ResourceManager.GetString("labelMeasureLengthPosition", resourceCulture);

        internal static string labelMeasurementReference => ResourceManager.GetString("labelMeasurementReference", resourceCulture);

        /// <summary>
        /// The singular and plural keys, "labelMeasurementReference" and
        /// "labelMeasurementReferences", are two entries. The getter does no pluralization, so each
        /// form must exist in every culture that needs its own wording.
        /// </summary>
        internal static string labelMeasurementReferences => ResourceManager.GetString("labelMeasurementReferences", resourceCulture);

        internal static string labelMeasureNearestCategories => ResourceManager.GetString("labelMeasureNearestCategories", resourceCulture);

        internal static string labelMeasureNestedSharedElements => ResourceManager.GetString("labelMeasureNestedSharedElements", resourceCulture);

        internal static string labelMeasureOnly => ResourceManager.GetString("labelMeasureOnly", resourceCulture);

        internal static string labelMeasureOnlyFirstLastElement => ResourceManager.GetString("labelMeasureOnlyFirstLastElement", resourceCulture);

        internal static string labelMeasureToHostEnd => ResourceManager.GetString("labelMeasureToHostEnd", resourceCulture);

        internal static string labelMeasureWidthPosition => ResourceManager.GetString("labelMeasureWidthPosition", resourceCulture);

        internal static string labelMepElement => ResourceManager.GetString("labelMepElement", resourceCulture);

        internal static string labelMergePartsHorizontallyFromEnd => ResourceManager.GetString("labelMergePartsHorizontallyFromEnd", resourceCulture);

        internal static string labelMergePartsVerticallyFromEnd => ResourceManager.GetString("labelMergePartsVerticallyFromEnd", resourceCulture);

        internal static string labelMergeSplitByPriorityWithSmartWallsSplit => ResourceManager.GetString("labelMergeSplitByPriorityWithSmartWallsSplit", resourceCulture);

        /// <summary>
        /// A short key like "labelMin" behaves the same as any other. If a culture-specific
        /// resource set lacks the entry, the System.Resources manager returns the neutral-culture
        /// text instead.
        /// </summary>
        internal static string labelMin => ResourceManager.GetString("labelMin", resourceCulture);

        internal static string labelMinimalDistanceFromDoor => ResourceManager.GetString("labelMinimalDistanceFromDoor", resourceCulture);

        internal static string labelMinimalDistanceFromGenericOpening => ResourceManager.GetString("labelMinimalDistanceFromGenericOpening", resourceCulture);

        internal static string labelMinimalDistanceFromSystemOpening => ResourceManager.GetString("labelMinimalDistanceFromSystemOpening", resourceCulture);

        internal static string labelMinimalDistanceFromWindow => ResourceManager.GetString("labelMinimalDistanceFromWindow", resourceCulture);

        internal static string labelMinimalOpeningHeaderHeight => ResourceManager.GetString("labelMinimalOpeningHeaderHeight", resourceCulture);

        internal static string labelMinimalSearchingDistance => ResourceManager.GetString("labelMinimalSearchingDistance", resourceCulture);

        internal static string labelMinimalWidthForOpeningSplit => ResourceManager.GetString("labelMinimalWidthForOpeningSplit", resourceCulture);

        internal static string labelMinimumDoorSize => ResourceManager.GetString("labelMinimumDoorSize", resourceCulture);

        internal static string labelMinimumDoorWidth => ResourceManager.GetString("labelMinimumDoorWidth", resourceCulture);

        internal static string labelMinimumGenericOpeningSize => ResourceManager.GetString("labelMinimumGenericOpeningSize", resourceCulture);

        internal static string labelMinimumGenericOpeningWidth => ResourceManager.GetString("labelMinimumGenericOpeningWidth", resourceCulture);

        /// <summary>
        /// The literal uses exactly the same spelling as the property name. Changing the spelling
        /// in only one of the two places keeps compiling. If only the literal changes, the getter
        /// points at a different key, which needs its own entry.
        /// </summary>
        internal static string labelMinimumLenghtOfSplitedWall => ResourceManager.GetString("labelMinimumLenghtOfSplitedWall", resourceCulture);

        internal static string labelMinimumNumberOfEqualSegments => ResourceManager.GetString("labelMinimumNumberOfEqualSegments", resourceCulture);

        internal static string labelMinimumSystemOpeningSize => ResourceManager.GetString("labelMinimumSystemOpeningSize", resourceCulture);

        internal static string labelMinimumSystemOpeningWidth => ResourceManager.GetString("labelMinimumSystemOpeningWidth", resourceCulture);

        internal static string labelMinimumWindowSize => ResourceManager.GetString("labelMinimumWindowSize", resourceCulture);

        internal static string labelMinimumWindowWidth => ResourceManager.GetString("labelMinimumWindowWidth", resourceCulture);

        internal static string labelMinLengthConstrain => ResourceManager.GetString("labelMinLengthConstrain", resourceCulture);

        internal static string labelMinMaxLengthConstrain => ResourceManager.GetString("labelMinMaxLengthConstrain", resourceCulture);

        /// <summary>
        /// The value is fetched afresh on each read. A caller that stores the returned string keeps
        /// the text of the culture active at that moment and will not see later culture switches.
        /// </summary>
        internal static string labelModel => ResourceManager.GetString("labelModel", resourceCulture);

        /// <summary>
        /// Message-style entries like this one are retrieved the same way as field captions. The
        /// getter neither knows nor checks whether any model group was actually deleted; it only
        /// returns the stored sentence.
        /// </summary>
        internal static string labelModelGroupSuccessfullyDeleted => ResourceManager.GetString("labelModelGroupSuccessfullyDeleted", resourceCulture);

        internal static string labelModelGroupSuccessfullyUpdated => ResourceManager.GetString("labelModelGroupSuccessfullyUpdated", resourceCulture);

        internal static string labelModelLines => ResourceManager.GetString("labelModelLines", resourceCulture);

        internal static string labelMoveDistance => ResourceManager.GetString("labelMoveDistance", resourceCulture);

        internal static string labelMoveSectionViewsBetweenAssemblyAndFirstDimension => ResourceManager.GetString("labelMoveSectionViewsBetweenAssemblyAndFirstDimension", resourceCulture);

        internal static string labelMoveStud => ResourceManager.GetString("labelMoveStud", resourceCulture);

        internal static string labelMoveStudFloor => ResourceManager.GetString("labelMoveStudFloor", resourceCulture);

        internal static string labelNailersFilter => ResourceManager.GetString("labelNailersFilter", resourceCulture);

        internal static string labelNailingCommand => ResourceManager.GetString("labelNailingCommand", resourceCulture);

        internal static string labelNailsLayout => ResourceManager.GetString("labelNailsLayout", resourceCulture);

        internal static string labelNailsSpacingRounding => ResourceManager.GetString("labelNailsSpacingRounding", resourceCulture);

        internal static string labelNearestReference => ResourceManager.GetString("labelNearestReference", resourceCulture);

        internal static string labelNominalSheathingWidth => ResourceManager.GetString("labelNominalSheathingWidth", resourceCulture);

        /// <summary>
        /// Consumers should not treat a null result from this getter as the meaning of this text.
        /// Null comes back only when no entry named "labelNone" is found in the resources the
        /// lookup can reach.
        /// </summary>
        internal static string labelNone => ResourceManager.GetString("labelNone", resourceCulture);

        internal static string labelNotAssigned => ResourceManager.GetString("labelNotAssigned", resourceCulture);

        internal static string labelNote => ResourceManager.GetString("labelNote", resourceCulture);

        internal static string labelNotes => ResourceManager.GetString("labelNotes", resourceCulture);

        internal static string labelNotesWithDimensionConnectionLines => ResourceManager.GetString("labelNotesWithDimensionConnectionLines", resourceCulture);

        internal static string labelNotesWithWithoutUnderlines => ResourceManager.GetString("labelNotesWithWithoutUnderlines", resourceCulture);

        internal static string labelNotFound => ResourceManager.GetString("labelNotFound", resourceCulture);

        /// <summary>
        /// Key and property share the same spelling, so the pairing holds only while both are
        /// edited together. The returned text comes from the resource entry, not from this
        /// identifier.
        /// </summary>
        internal static string labelNumeringOptions => ResourceManager.GetString("labelNumeringOptions", resourceCulture);

        internal static string labelOfConnectedElementsonBeam => ResourceManager.GetString("labelOfConnectedElementsonBeam", resourceCulture);

        internal static string labelOffset => ResourceManager.GetString("labelOffset", resourceCulture);

        /// <summary>
        /// The key is "labelon" with a lower-case "on", as written. "labelOnDiagonalSideFaces" and
        /// the other "labelOn..." keys are separate entries, and this getter reads only this one.
        /// </summary>
        internal static string labelon => ResourceManager.GetString("labelon", resourceCulture);

        /// <summary>
        /// "labelonConnectedElement" follows the same lower-case form as "labelon". The literal
        /// must keep that exact casing so that it still matches its resource entry.
        /// </summary>
        internal static string labelonConnectedElement => ResourceManager.GetString("labelonConnectedElement", resourceCulture);

        internal static string labelOnDiagonalSideFaces => ResourceManager.GetString("labelOnDiagonalSideFaces", resourceCulture);

        internal static string labelOneBar => ResourceManager.GetString("labelOneBar", resourceCulture);

        internal static string labelOneStep => ResourceManager.GetString("labelOneStep", resourceCulture);

        internal static string labelOnFrontFaces => ResourceManager.GetString("labelOnFrontFaces", resourceCulture);

        internal static string labelOnHorizontalSideFaces => ResourceManager.GetString("labelOnHorizontalSideFaces", resourceCulture);

        internal static string labelOnVerticalSideFaces => ResourceManager.GetString("labelOnVerticalSideFaces", resourceCulture);

        internal static string labelOpenFaceEdge => ResourceManager.GetString("labelOpenFaceEdge", resourceCulture);

        internal static string labelOpeningsCutsSettings => ResourceManager.GetString("labelOpeningsCutsSettings", resourceCulture);

        internal static string labelOptimizeExportedFile => ResourceManager.GetString("labelOptimizeExportedFile", resourceCulture);

        /// <summary>
        /// Each shape label (I, L, O) reads its own key. Adding a new shape caption means adding
        /// both a property like this one and a matching resource entry, since nothing here
        /// enumerates keys automatically.
        /// </summary>
        internal static string labelOShape => ResourceManager.GetString("labelOShape", resourceCulture);

        internal static string labelOther => ResourceManager.GetString("labelOther", resourceCulture);

        internal static string labelOtherElementsSplitsThisNogging => ResourceManager.GetString("labelOtherElementsSplitsThisNogging", resourceCulture);

        internal static string labelPaperSpace => ResourceManager.GetString("labelPaperSpace", resourceCulture);

        internal static string labelParallelInView => ResourceManager.GetString("labelParallelInView", resourceCulture);

        internal static string labelParallelToStud => ResourceManager.GetString("labelParallelToStud", resourceCulture);

        internal static string labelParameterForMarking => ResourceManager.GetString("labelParameterForMarking", resourceCulture);

        internal static string labelParameterName => ResourceManager.GetString("labelParameterName", resourceCulture);

        internal static string labelParameterNameEqual => ResourceManager.GetString("labelParameterNameEqual", resourceCulture);

        internal static string labelPartJoins => ResourceManager.GetString("labelPartJoins", resourceCulture);

        internal static string labelPartsFilter => ResourceManager.GetString("labelPartsFilter", resourceCulture);

        internal static string labelPerpendicularToStud => ResourceManager.GetString("labelPerpendicularToStud", resourceCulture);

        internal static string labelPlacementControl => ResourceManager.GetString("labelPlacementControl", resourceCulture);

        internal static string labelPlacementSide => ResourceManager.GetString("labelPlacementSide", resourceCulture);

        internal static string labelPlaceOnOppositeSide => ResourceManager.GetString("labelPlaceOnOppositeSide", resourceCulture);

        internal static string labelPlaceSpotDimensionsInFrontView => ResourceManager.GetString("labelPlaceSpotDimensionsInFrontView", resourceCulture);

        internal static string labelPlate => ResourceManager.GetString("labelPlate", resourceCulture);

        internal static string labelPlateFilters => ResourceManager.GetString("labelPlateFilters", resourceCulture);

        internal static string labelPlates => ResourceManager.GetString("labelPlates", resourceCulture);

        /// <summary>
        /// Prompt texts go through the same path as labels. The getter does not show any dialog; it
        /// only returns the sentence for the culture held in resourceCulture.
        /// </summary>
        internal static string labelPleaseChooseCategory => ResourceManager.GetString("labelPleaseChooseCategory", resourceCulture);

        internal static string labelPleaseSelectShopDrawingConfiguration => ResourceManager.GetString("labelPleaseSelectShopDrawingConfiguration", resourceCulture);

        internal static string labelPleaseSelectSmartDetailsConfiguration => ResourceManager.GetString("labelPleaseSelectSmartDetailsConfiguration", resourceCulture);

        internal static string labelPleaseSelectSmartDetailsConfigurationGroup => ResourceManager.GetString("labelPleaseSelectSmartDetailsConfigurationGroup", resourceCulture);

        internal static string labelPointBasedFaceOrHostedFilter => ResourceManager.GetString("labelPointBasedFaceOrHostedFilter", resourceCulture);

        internal static string labelPredefinedLayoutName => ResourceManager.GetString("labelPredefinedLayoutName", resourceCulture);

        internal static string labelPrefix => ResourceManager.GetString("labelPrefix", resourceCulture);

        internal static string labelPrint => ResourceManager.GetString("labelPrint", resourceCulture);

        internal static string labelPrintBeamMark => ResourceManager.GetString("labelPrintBeamMark", resourceCulture);

        internal static string labelPrintBeamPositionLines => ResourceManager.GetString("labelPrintBeamPositionLines", resourceCulture);

        internal static string labelPrintBeamPositionMark => ResourceManager.GetString("labelPrintBeamPositionMark", resourceCulture);

        internal static string labelPrintPositionMarks => ResourceManager.GetString("labelPrintPositionMarks", resourceCulture);

        internal static string labelProject => ResourceManager.GetString("labelProject", resourceCulture);

        internal static string labelPutDimensionsOnRebarBarPlane => ResourceManager.GetString("labelPutDimensionsOnRebarBarPlane", resourceCulture);

        internal static string labelQuantity => ResourceManager.GetString("labelQuantity", resourceCulture);

        internal static string labelReadLayoutFromDatabase => ResourceManager.GetString("labelReadLayoutFromDatabase", resourceCulture);

        internal static string labelRebarCenter => ResourceManager.GetString("labelRebarCenter", resourceCulture);

        internal static string labelRebarHideInView => ResourceManager.GetString("labelRebarHideInView", resourceCulture);

        /// <summary>
        /// The three presentation keys (All, FirstLast, Middle) are looked up independently.
        /// Callers that build a choice list from them receive null for any entry that is absent, so
        /// the list would contain a null item.
        /// </summary>
        internal static string labelRebarPresentationAll => ResourceManager.GetString("labelRebarPresentationAll", resourceCulture);

        internal static string labelRebarPresentationFirstLast => ResourceManager.GetString("labelRebarPresentationFirstLast", resourceCulture);

        internal static string labelRebarPresentationMiddle => ResourceManager.GetString("labelRebarPresentationMiddle", resourceCulture);

        internal static string labelRebarSetPresentation => ResourceManager.GetString("labelRebarSetPresentation", resourceCulture);

        internal static string labelRebarViewAsSolid => ResourceManager.GetString("labelRebarViewAsSolid", resourceCulture);

        internal static string labelRebarViewUnobscured => ResourceManager.GetString("labelRebarViewUnobscured", resourceCulture);

        internal static string labelRebarVisibility => ResourceManager.GetString("labelRebarVisibility", resourceCulture);

        internal static string labelRectangularCutsSmallerThan => ResourceManager.GetString("labelRectangularCutsSmallerThan", resourceCulture);

        internal static string labelRefPlaneNameContains => ResourceManager.GetString("labelRefPlaneNameContains", resourceCulture);

        internal static string labelReinforcementCategoriesAndTypes => ResourceManager.GetString("labelReinforcementCategoriesAndTypes", resourceCulture);

        internal static string labelRelativeToLength => ResourceManager.GetString("labelRelativeToLength", resourceCulture);

        internal static string labelRemoveTab => ResourceManager.GetString("labelRemoveTab", resourceCulture);

        /// <summary>
        /// Because the property is internal and static, any class in the same assembly can read it
        /// without creating an instance, and every such read shares the same ResourceManager and
        /// resourceCulture.
        /// </summary>
        internal static string labelReportSummary => ResourceManager.GetString("labelReportSummary", resourceCulture);

        internal static string labelReviewWarnings => ResourceManager.GetString("labelReviewWarnings", resourceCulture);

        internal static string labelRidgeElevation => ResourceManager.GetString("labelRidgeElevation", resourceCulture);

        internal static string labelRightEdge => ResourceManager.GetString("labelRightEdge", resourceCulture);

        internal static string labelRightRefPlane => ResourceManager.GetString("labelRightRefPlane", resourceCulture);

        internal static string labelRightSideOfVerticalNailers => ResourceManager.GetString("labelRightSideOfVerticalNailers", resourceCulture);

        internal static string labelRotatedBeamsForConnectedElementsAreEvaluated => ResourceManager.GetString("labelRotatedBeamsForConnectedElementsAreEvaluated", resourceCulture);

        internal static string labelRotatePlateByHostFace => ResourceManager.GetString("labelRotatePlateByHostFace", resourceCulture);

        internal static string labelRotation => ResourceManager.GetString("labelRotation", resourceCulture);

        internal static string labelRuleActive => ResourceManager.GetString("labelRuleActive", resourceCulture);

        /// <summary>
        /// The key "labelSdimRefPlanes" keeps its mixed casing exactly. Only the resource entry
        /// with that name is read; nothing in this getter interprets the abbreviation.
        /// </summary>
        internal static string labelSdimRefPlanes => ResourceManager.GetString("labelSdimRefPlanes", resourceCulture);

        internal static string labelSDJoinIntoSystem => ResourceManager.GetString("labelSDJoinIntoSystem", resourceCulture);

        internal static string labelSearchDirection => ResourceManager.GetString("labelSearchDirection", resourceCulture);

        internal static string labelSearchForNearestDirection => ResourceManager.GetString("labelSearchForNearestDirection", resourceCulture);

        internal static string labelSearchingCategory => ResourceManager.GetString("labelSearchingCategory", resourceCulture);

        internal static string labelSearchingDistance => ResourceManager.GetString("labelSearchingDistance", resourceCulture);

        internal static string labelSecondaryFrameElementsAs => ResourceManager.GetString("labelSecondaryFrameElementsAs", resourceCulture);

        internal static string labelSecondRowOverlapDistance => ResourceManager.GetString("labelSecondRowOverlapDistance", resourceCulture);

        internal static string labelSectionView => ResourceManager.GetString("labelSectionView", resourceCulture);

        internal static string labelSelectAll => ResourceManager.GetString("labelSelectAll", resourceCulture);

        internal static string labelSelectCategory => ResourceManager.GetString("labelSelectCategory", resourceCulture);

        /// <summary>
        /// "labelSelectCategory1" is distinct from "labelSelectCategory". Each property returns its
        /// own entry, so the two can differ even though their names differ only by the trailing
        /// digit.
        /// </summary>
        internal static string labelSelectCategory1 => ResourceManager.GetString("labelSelectCategory1", resourceCulture);

        internal static string labelSelectedElements => ResourceManager.GetString("labelSelectedElements", resourceCulture);

        internal static string labelSelectedFamily => ResourceManager.GetString("labelSelectedFamily", resourceCulture);

        internal static string labelSelectFamily => ResourceManager.GetString("labelSelectFamily", resourceCulture);

        internal static string labelSelectSmartAssembliesConfigurationFilesLocation => ResourceManager.GetString("labelSelectSmartAssembliesConfigurationFilesLocation", resourceCulture);

        internal static string labelSelectWhereToStoreFramingConfigFiles => ResourceManager.GetString("labelSelectWhereToStoreFramingConfigFiles", resourceCulture);

        internal static string labelSeparateJoinedOpeningPreassemblies => ResourceManager.GetString("labelSeparateJoinedOpeningPreassemblies", resourceCulture);

        internal static string labelSharedNestedElementsAsMainElement => ResourceManager.GetString("labelSharedNestedElementsAsMainElement", resourceCulture);

        /// <summary>
        /// The paired options ("AsMainElement" and "AsSeparate") supply caption text only. Which
        /// option is in effect is decided by whatever code reads these captions, not by these
        /// getters.
        /// </summary>
        internal static string labelSharedNestedElementsAsSeparate => ResourceManager.GetString("labelSharedNestedElementsAsSeparate", resourceCulture);

        internal static string labelSharedParametersFile => ResourceManager.GetString("labelSharedParametersFile", resourceCulture);

        internal static string labelSheathingBottomOffset => ResourceManager.GetString("labelSheathingBottomOffset", resourceCulture);

        internal static string labelSheathingBottomSlopedOffset => ResourceManager.GetString("labelSheathingBottomSlopedOffset", resourceCulture);

        internal static string labelSheathingTopOffset => ResourceManager.GetString("labelSheathingTopOffset", resourceCulture);

        internal static string labelSheathingTopSlopedOffset => ResourceManager.GetString("labelSheathingTopSlopedOffset", resourceCulture);

        /// <summary>
        /// When resourceCulture is null, the System.Resources lookup uses the current UI culture of
        /// the calling thread. The same property can then return different text on threads with
        /// different UI cultures.
        /// </summary>
        internal static string labelSheetNumber => ResourceManager.GetString("labelSheetNumber", resourceCulture);

        internal static string labelShortDimension => ResourceManager.GetString("labelShortDimension", resourceCulture);

        internal static string labelShortenAtStud => ResourceManager.GetString("labelShortenAtStud", resourceCulture);

        internal static string labelShortenAtStudFloor => ResourceManager.GetString("labelShortenAtStudFloor", resourceCulture);

        /// <summary>
        /// The longest key in this list follows the same rule as every other. The full literal must
        /// equal the resource entry name, and the text is returned unchanged, or null if no
        /// matching entry exists.
        /// </summary>
        internal static string labelShowOnlyNodesWithInsertDetailsSmartDetailsTreeItems => ResourceManager.GetString("labelShowOnlyNodesWithInsertDetailsSmartDetailsTreeItems", resourceCulture);
    }
}
