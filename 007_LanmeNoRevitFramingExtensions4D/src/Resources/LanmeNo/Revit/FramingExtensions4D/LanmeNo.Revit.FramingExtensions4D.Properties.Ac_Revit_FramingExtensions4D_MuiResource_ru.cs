/*
 * Exposes a set of localized text strings as read-only static string properties, each of which
 * looks up one fixed key through ResourceManager using resourceCulture. The getters keep no state
 * of their own and cache nothing, so every property read repeats the lookup. The text returned
 * therefore follows whatever ResourceManager and resourceCulture hold at the moment of the call.
 * In every getter the key literal is the property's own name, so the properties give callers
 * compile-checked names for entries in the resource data instead of raw key strings.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Resources.LanmeNo.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource_ru {
        
        /// <summary>
        /// The key literal is what the lookup uses, not the property name. Renaming the property
        /// alone leaves the lookup working. Changing only the literal makes the getter ask for a
        /// different entry name.
        /// </summary>
        internal static string globalCaptionTConnectionInnerSheating {
            get {
                // The lookup result is returned with no null check and no fallback text. If the
                // lookup yields nothing for this key, callers receive that result directly and
                // must handle it themselves.
                return ResourceManager.GetString("globalCaptionTConnectionInnerSheating", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionTemplateFile and globalCaptionTemplateFileGeneric are separate keys. This
        /// getter never reads the Generic entry, so editing the text of either one leaves the other
        /// as it is.
        /// </summary>
        internal static string globalCaptionTemplateFile {
            get {
                // resourceCulture is evaluated each time the getter runs, not captured once. A
                // change to it before this call changes which culture the lookup is asked for.
                return ResourceManager.GetString("globalCaptionTemplateFile", resourceCulture);
            }
        }
        
        internal static string globalCaptionTemplateFileGeneric {
            get {
                return ResourceManager.GetString("globalCaptionTemplateFileGeneric", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup runs again on every access. A caller that shows this caption repeatedly, for
        /// example in a loop over many elements, repeats the lookup each time unless it keeps the
        /// returned string itself.
        /// </summary>
        internal static string globalCaptionThinLongOpeningOnlyWithCripples {
            get {
                return ResourceManager.GetString("globalCaptionThinLongOpeningOnlyWithCripples", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter takes no arguments and reads no model state. Its result depends only on the
        /// resource data and on resourceCulture.
        /// </summary>
        internal static string globalCaptionThirdLayer {
            get {
                return ResourceManager.GetString("globalCaptionThirdLayer", resourceCulture);
            }
        }
        
        /// <summary>
        /// No value is passed in or formatted here. The getter returns the stored text for the key
        /// as it is, and any number shown beside it has to be combined with that text by the
        /// caller.
        /// </summary>
        internal static string globalCaptionTiltAngle {
            get {
                return ResourceManager.GetString("globalCaptionTiltAngle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Many keys below start with globalCaptionTop, but the lookup uses the whole literal as
        /// one name. This getter therefore returns only the entry named exactly globalCaptionTop,
        /// never a longer one sharing the prefix.
        /// </summary>
        internal static string globalCaptionTop {
            get {
                return ResourceManager.GetString("globalCaptionTop", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscores are ordinary characters of the key literal and are passed to the lookup
        /// exactly as written, like every other character in it.
        /// </summary>
        internal static string globalCaptionTop_Plate_N {
            get {
                return ResourceManager.GetString("globalCaptionTop_Plate_N", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopAndBottomByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionTopAndBottomByIntersectionPointBased", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Self-suffixed key is its own entry. Neither this getter nor the one before it
        /// derives its text from the other, so the two can differ freely in the resource data.
        /// </summary>
        internal static string globalCaptionTopAndBottomByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionTopAndBottomByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionTopBottom and the TopAndBottom keys above are different literals. A caller
        /// that picks the wrong property gets the other entry's text with no error, because each
        /// lookup succeeds or fails on its own.
        /// </summary>
        internal static string globalCaptionTopBottom {
            get {
                return ResourceManager.GetString("globalCaptionTopBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopBottomOwnFaces {
            get {
                return ResourceManager.GetString("globalCaptionTopBottomOwnFaces", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopByIntersectionPointBased {
            get {
                return ResourceManager.GetString("globalCaptionTopByIntersectionPointBased", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopByIntersectionPointBasedSelf {
            get {
                return ResourceManager.GetString("globalCaptionTopByIntersectionPointBasedSelf", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopByOwnFaces {
            get {
                return ResourceManager.GetString("globalCaptionTopByOwnFaces", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Horizontal and Sloped variants form a pair of separate keys. Showing both to a user
        /// costs two lookups, one through each getter.
        /// </summary>
        internal static string globalCaptionTopCoverOnlyOnHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionTopCoverOnlyOnHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCoverOnlyOnSloped {
            get {
                return ResourceManager.GetString("globalCaptionTopCoverOnlyOnSloped", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCoverPlate {
            get {
                return ResourceManager.GetString("globalCaptionTopCoverPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCripple {
            get {
                return ResourceManager.GetString("globalCaptionTopCripple", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TopCripple getters from here on share only a prefix, and each maps to exactly one
        /// entry. Adding another caption to this series takes both a new resource entry and a new
        /// getter whose literal matches it.
        /// </summary>
        internal static string globalCaptionTopCrippleDiagonalOffsetTop {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleDiagonalOffsetTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCrippleDistributeBySpacing {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleDistributeBySpacing", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionTopCrippleNumberOfStuds and globalCaptionTopCrippleStudCount are distinct
        /// keys. This class does not link them, so callers choose between them by property, and the
        /// texts can differ.
        /// </summary>
        internal static string globalCaptionTopCrippleNumberOfStuds {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleNumberOfStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCripplePlaceDiagonal {
            get {
                return ResourceManager.GetString("globalCaptionTopCripplePlaceDiagonal", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCripples {
            get {
                return ResourceManager.GetString("globalCaptionTopCripples", resourceCulture);
            }
        }
        
        /// <summary>
        /// The length of the key has no effect on the lookup; the whole literal is passed as a
        /// single name.
        /// </summary>
        internal static string globalCaptionTopCripplesPlacingByVirtualHeader {
            get {
                return ResourceManager.GetString("globalCaptionTopCripplesPlacingByVirtualHeader", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCrippleStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopCrippleStudSpacing {
            get {
                return ResourceManager.GetString("globalCaptionTopCrippleStudSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopFace {
            get {
                return ResourceManager.GetString("globalCaptionTopFace", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Floor-suffixed getter right after this one reads its own entry. Nothing here falls
        /// back from globalCaptionTopFaceAndFrontEdgeFloor to this key when that entry is missing.
        /// </summary>
        internal static string globalCaptionTopFaceAndFrontEdge {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceAndFrontEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopFaceAndFrontEdgeFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceAndFrontEdgeFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Rear pair mirrors the Front pair above: two keys each, with a Floor variant, and
        /// four lookups in all if every one is shown.
        /// </summary>
        internal static string globalCaptionTopFaceAndRearEdge {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceAndRearEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopFaceAndRearEdgeFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceAndRearEdgeFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ExteriorEdge and InteriorEdge getters differ only in their literal. Swapping the two
        /// properties at a call site is not caught by the compiler, since both return string.
        /// </summary>
        internal static string globalCaptionTopFaceExteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceExteriorEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopFaceFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopFaceInteriorEdge {
            get {
                return ResourceManager.GetString("globalCaptionTopFaceInteriorEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopFlange {
            get {
                return ResourceManager.GetString("globalCaptionTopFlange", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopOffset {
            get {
                return ResourceManager.GetString("globalCaptionTopOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopOtherFaces {
            get {
                return ResourceManager.GetString("globalCaptionTopOtherFaces", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter and the four after it all carry the TopPlate prefix. Each reads a single
        /// entry, and none of them combines or reuses another's text.
        /// </summary>
        internal static string globalCaptionTopPlate {
            get {
                return ResourceManager.GetString("globalCaptionTopPlate", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopPlateAllowOnlyHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateAllowOnlyHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopPlateAllowOnlySloped {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateAllowOnlySloped", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopPlateFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopPlateLog {
            get {
                return ResourceManager.GetString("globalCaptionTopPlateLog", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionTopRidgeStuds and its Floor variant are looked up separately. A change to
        /// one resource entry shows up only through its own getter.
        /// </summary>
        internal static string globalCaptionTopRidgeStuds {
            get {
                return ResourceManager.GetString("globalCaptionTopRidgeStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopRidgeStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionTopRidgeStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopSlopedOffset {
            get {
                return ResourceManager.GetString("globalCaptionTopSlopedOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopSupport {
            get {
                return ResourceManager.GetString("globalCaptionTopSupport", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionTopSupportHeader is not built by joining globalCaptionTopSupport with other
        /// text. It has a literal of its own and an entry of its own.
        /// </summary>
        internal static string globalCaptionTopSupportHeader {
            get {
                return ResourceManager.GetString("globalCaptionTopSupportHeader", resourceCulture);
            }
        }
        
        internal static string globalCaptionTopTrimmer {
            get {
                return ResourceManager.GetString("globalCaptionTopTrimmer", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionTopTrimmerStudCount and globalCaptionTrimmerStudCount further down are
        /// different keys, even though one name contains the other.
        /// </summary>
        internal static string globalCaptionTopTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTopTrimmerStudCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimmer {
            get {
                return ResourceManager.GetString("globalCaptionTrimmer", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimmerPosition {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerPosition", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimmerRowCount {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerRowCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimmerStudCount {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCount", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Left and Right stud-count captions are two entries, next to the plain
        /// globalCaptionTrimmerStudCount. No getter here takes a side as a parameter, so callers
        /// pick the property for the side they need.
        /// </summary>
        internal static string globalCaptionTrimmerStudCountLeft {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCountLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimmerStudCountRight {
            get {
                return ResourceManager.GetString("globalCaptionTrimmerStudCountRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionTrimming {
            get {
                return ResourceManager.GetString("globalCaptionTrimming", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this caption switches nothing on. The getter has no side effect beyond the
        /// lookup itself.
        /// </summary>
        internal static string globalCaptionTurnOnDynamicSmartAssembliesUpdate {
            get {
                return ResourceManager.GetString("globalCaptionTurnOnDynamicSmartAssembliesUpdate", resourceCulture);
            }
        }
        
        internal static string globalCaptionTwoSided {
            get {
                return ResourceManager.GetString("globalCaptionTwoSided", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionType and the numbered keys globalCaptionType1 to globalCaptionType3 are
        /// four separate entries. The digit is part of the literal, not an index, and no getter
        /// here accepts a number to choose among them.
        /// </summary>
        internal static string globalCaptionType {
            get {
                return ResourceManager.GetString("globalCaptionType", resourceCulture);
            }
        }
        
        internal static string globalCaptionType1 {
            get {
                return ResourceManager.GetString("globalCaptionType1", resourceCulture);
            }
        }
        
        internal static string globalCaptionType2 {
            get {
                return ResourceManager.GetString("globalCaptionType2", resourceCulture);
            }
        }
        
        internal static string globalCaptionType3 {
            get {
                return ResourceManager.GetString("globalCaptionType3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Vertical type keys carry their own numbering, 1 and 2. It is independent of
        /// globalCaptionType1 and globalCaptionType2 above, since each literal is distinct.
        /// </summary>
        internal static string globalCaptionTypeVertical1 {
            get {
                return ResourceManager.GetString("globalCaptionTypeVertical1", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeVertical2 {
            get {
                return ResourceManager.GetString("globalCaptionTypeVertical2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four WDJoin getters, numbered 1 to 4, follow. Choosing one from a runtime number needs
        /// caller-side mapping such as a switch, because the class offers no indexed access.
        /// </summary>
        internal static string globalCaptionTypeWDJoin1 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin1", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeWDJoin2 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin2", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeWDJoin3 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin3", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeWDJoin4 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWDJoin4", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WWJoin series repeats the WDJoin numbering but shares no entries with it. For
        /// example, globalCaptionTypeWWJoin1 and globalCaptionTypeWDJoin1 are looked up under
        /// different literals.
        /// </summary>
        internal static string globalCaptionTypeWWJoin1 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin1", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeWWJoin2 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin2", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeWWJoin3 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin3", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeWWJoin4 {
            get {
                return ResourceManager.GetString("globalCaptionTypeWWJoin4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four getters cover this caption: the base key plus the Floor, Roof and Tooltip variants.
        /// Each is its own entry, and the Tooltip text is not assembled from the base text here.
        /// </summary>
        internal static string globalCaptionUnhideWallFrames {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFrames", resourceCulture);
            }
        }
        
        internal static string globalCaptionUnhideWallFramesFloor {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFramesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionUnhideWallFramesRoof {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFramesRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionUnhideWallFramesTooltip {
            get {
                return ResourceManager.GetString("globalCaptionUnhideWallFramesTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returning this caption performs no update of any kind. The getter only reads text, so
        /// calling it in any order relative to model changes has no effect on them.
        /// </summary>
        internal static string globalCaptionUpdateBeforeModify {
            get {
                return ResourceManager.GetString("globalCaptionUpdateBeforeModify", resourceCulture);
            }
        }
        
        internal static string globalCaptionUpdateDetailsPositions {
            get {
                return ResourceManager.GetString("globalCaptionUpdateDetailsPositions", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the Use-prefixed getters after it, this returns display text only. Any setting the
        /// text refers to lives outside this class and is not read or written here.
        /// </summary>
        internal static string globalCaptionUseAddDetailsCommand {
            get {
                return ResourceManager.GetString("globalCaptionUseAddDetailsCommand", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseBracing {
            get {
                return ResourceManager.GetString("globalCaptionUseBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseBridging {
            get {
                return ResourceManager.GetString("globalCaptionUseBridging", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each Use-prefixed key is independent. Removing one getter affects only callers of that
        /// property, provided its resource entry is no longer needed elsewhere.
        /// </summary>
        internal static string globalCaptionUseCutOpenings {
            get {
                return ResourceManager.GetString("globalCaptionUseCutOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseForNextConflict {
            get {
                return ResourceManager.GetString("globalCaptionUseForNextConflict", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseMainTypesForBracing {
            get {
                return ResourceManager.GetString("globalCaptionUseMainTypesForBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseNoggings {
            get {
                return ResourceManager.GetString("globalCaptionUseNoggings", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseOffsetForTopPlate {
            get {
                return ResourceManager.GetString("globalCaptionUseOffsetForTopPlate", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionUseShortNailers and its Floor variant, plus globalCaptionUseShortNoggings
        /// after them, are three separate lookups with no shared text.
        /// </summary>
        internal static string globalCaptionUseShortNailers {
            get {
                return ResourceManager.GetString("globalCaptionUseShortNailers", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseShortNailersFloor {
            get {
                return ResourceManager.GetString("globalCaptionUseShortNailersFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseShortNoggings {
            get {
                return ResourceManager.GetString("globalCaptionUseShortNoggings", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal must stay character for character equal to the entry name in the resource
        /// data. Adjusting its spelling in code alone would make the lookup ask for a name the data
        /// does not hold.
        /// </summary>
        internal static string globalCaptionUseShortUpateWerePossible {
            get {
                return ResourceManager.GetString("globalCaptionUseShortUpateWerePossible", resourceCulture);
            }
        }
        
        internal static string globalCaptionUseTopJustificationForAllBeams {
            get {
                return ResourceManager.GetString("globalCaptionUseTopJustificationForAllBeams", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is long but is still one opaque name to the lookup. No part of it is parsed, and
        /// nothing is split on capital letters.
        /// </summary>
        internal static string globalCaptionUseTrimmerFamilyForTopCripples {
            get {
                return ResourceManager.GetString("globalCaptionUseTrimmerFamilyForTopCripples", resourceCulture);
            }
        }
        
        /// <summary>
        /// The letters right after the prefix are part of the key exactly as written. The entry in
        /// the resource data must carry the same letters for this getter to find its text.
        /// </summary>
        internal static string globalCaptionutomaticallyRotateStuds {
            get {
                return ResourceManager.GetString("globalCaptionutomaticallyRotateStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionValleyType {
            get {
                return ResourceManager.GetString("globalCaptionValleyType", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionVConnectedWall and its SecondLayer variant are separate entries. The
        /// getters pass no layer value, so the layer is fixed by which property the caller reads.
        /// </summary>
        internal static string globalCaptionVConnectedWall {
            get {
                return ResourceManager.GetString("globalCaptionVConnectedWall", resourceCulture);
            }
        }
        
        internal static string globalCaptionVConnectedWallSecondLayer {
            get {
                return ResourceManager.GetString("globalCaptionVConnectedWallSecondLayer", resourceCulture);
            }
        }
        
        internal static string globalCaptionVConnectionTree {
            get {
                return ResourceManager.GetString("globalCaptionVConnectionTree", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three VertHoleOffsetFrom getters, the plain one and the Element and Floor variants,
        /// each read one entry. Their texts can differ in any way the resource data sets.
        /// </summary>
        internal static string globalCaptionVertHoleOffsetFrom {
            get {
                return ResourceManager.GetString("globalCaptionVertHoleOffsetFrom", resourceCulture);
            }
        }
        
        internal static string globalCaptionVertHoleOffsetFromElement {
            get {
                return ResourceManager.GetString("globalCaptionVertHoleOffsetFromElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionVertHoleOffsetFromFloor {
            get {
                return ResourceManager.GetString("globalCaptionVertHoleOffsetFromFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionVertical {
            get {
                return ResourceManager.GetString("globalCaptionVertical", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Floor variant below mirrors this key with its own entry. Keeping wall and floor
        /// wording in step means editing both entries, since neither getter reads the other.
        /// </summary>
        internal static string globalCaptionVerticalFreeNoggingSecondaryFrame {
            get {
                return ResourceManager.GetString("globalCaptionVerticalFreeNoggingSecondaryFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalFreeNoggingSecondaryFrameFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalFreeNoggingSecondaryFrameFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with every getter here, the literal is sent unchanged. A search for this caption by a
        /// differently spelled name would not find the property.
        /// </summary>
        internal static string globalCaptionVerticallDivisionProfile {
            get {
                return ResourceManager.GetString("globalCaptionVerticallDivisionProfile", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalNogging {
            get {
                return ResourceManager.GetString("globalCaptionVerticalNogging", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalNoggingFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalOffsetBrace {
            get {
                return ResourceManager.GetString("globalCaptionVerticalOffsetBrace", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalOffsetBraceFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalOffsetBraceFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionVerticalSheating and globalCaptionVerticalSiding are adjacent but unrelated
        /// lookups, each tied to its own literal.
        /// </summary>
        internal static string globalCaptionVerticalSheating {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSheating", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalSiding {
            get {
                return ResourceManager.GetString("globalCaptionVerticalSiding", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalStud {
            get {
                return ResourceManager.GetString("globalCaptionVerticalStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionVerticalStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionVerticalStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// ViewName and ViewType are caption texts only. The getters take no view and read no view
        /// data; they only return the stored strings.
        /// </summary>
        internal static string globalCaptionViewName {
            get {
                return ResourceManager.GetString("globalCaptionViewName", resourceCulture);
            }
        }
        
        internal static string globalCaptionViewType {
            get {
                return ResourceManager.GetString("globalCaptionViewType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four VJoin getters combine External or Internal with an F or L suffix. Each of the
        /// four combinations has its own literal and entry, and there is no parameterised form.
        /// </summary>
        internal static string globalCaptionVJoinExternalF {
            get {
                return ResourceManager.GetString("globalCaptionVJoinExternalF", resourceCulture);
            }
        }
        
        internal static string globalCaptionVJoinExternalL {
            get {
                return ResourceManager.GetString("globalCaptionVJoinExternalL", resourceCulture);
            }
        }
        
        internal static string globalCaptionVJoinInternalF {
            get {
                return ResourceManager.GetString("globalCaptionVJoinInternalF", resourceCulture);
            }
        }
        
        internal static string globalCaptionVJoinInternalL {
            get {
                return ResourceManager.GetString("globalCaptionVJoinInternalL", resourceCulture);
            }
        }
        
        internal static string globalCaptionWall {
            get {
                return ResourceManager.GetString("globalCaptionWall", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WallEndOffset getters come as four keys, Bottom, L, R and Top. Each returns its own
        /// text, and no single getter covers more than one of them.
        /// </summary>
        internal static string globalCaptionWallEndOffsetBottom {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetL {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetL", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetR {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetR", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallEndOffsetTop {
            get {
                return ResourceManager.GetString("globalCaptionWallEndOffsetTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallFramingParametersFloor {
            get {
                return ResourceManager.GetString("globalCaptionWallFramingParametersFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionWalls {
            get {
                return ResourceManager.GetString("globalCaptionWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionWallWidth {
            get {
                return ResourceManager.GetString("globalCaptionWallWidth", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionWidth, globalCaptionWidthOfJoin and globalCaptionWidthOfOpenings are three
        /// distinct entries. The longer keys do not extend or reuse the shorter one's text.
        /// </summary>
        internal static string globalCaptionWidth {
            get {
                return ResourceManager.GetString("globalCaptionWidth", resourceCulture);
            }
        }
        
        internal static string globalCaptionWidthOfJoin {
            get {
                return ResourceManager.GetString("globalCaptionWidthOfJoin", resourceCulture);
            }
        }
        
        internal static string globalCaptionWidthOfOpenings {
            get {
                return ResourceManager.GetString("globalCaptionWidthOfOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalCaptionWindowFraming and globalCaptionWindowFramingParameters are separate
        /// entries, and the second is not formed by appending to the first.
        /// </summary>
        internal static string globalCaptionWindowFraming {
            get {
                return ResourceManager.GetString("globalCaptionWindowFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionWindowFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionWindowFramingParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionWindows {
            get {
                return ResourceManager.GetString("globalCaptionWindows", resourceCulture);
            }
        }
        
        internal static string globalCaptionWindowWindowJoinFraming {
            get {
                return ResourceManager.GetString("globalCaptionWindowWindowJoinFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionWoodenDetails {
            get {
                return ResourceManager.GetString("globalCaptionWoodenDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionWoodenDetailsFiltering {
            get {
                return ResourceManager.GetString("globalCaptionWoodenDetailsFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        /// However long, the key is still passed whole. Words inside it such as Left and Right are
        /// not interpreted by this getter.
        /// </summary>
        internal static string globalCaptionWriteLeftRightToRightSideRotateType {
            get {
                return ResourceManager.GetString("globalCaptionWriteLeftRightToRightSideRotateType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value returned is text only. It carries no boolean meaning in this code, and
        /// comparing it against other strings would depend on the culture in use.
        /// </summary>
        internal static string globalCaptionYes {
            get {
                return ResourceManager.GetString("globalCaptionYes", resourceCulture);
            }
        }
        
        /// <summary>
        /// These two keys start with globalCapton rather than globalCaption. The lookup uses that
        /// prefix as written, so a search for captions by the globalCaption prefix would miss both.
        /// </summary>
        internal static string globalCaptonMidDistanceBetweenStuds {
            get {
                return ResourceManager.GetString("globalCaptonMidDistanceBetweenStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptonMidDistanceBetweenStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptonMidDistanceBetweenStudsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here on the keys drop the Caption part of the prefix. The getters work the same
        /// way; only the literal changes.
        /// </summary>
        internal static string globalCornerBracePlacementType {
            get {
                return ResourceManager.GetString("globalCornerBracePlacementType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Five CutTopBottomPlate getters follow: the plain key plus the Floor, Setting,
        /// SettingFloor and Inverse variants. Each is looked up under its own literal.
        /// </summary>
        internal static string globalCutTopBottomPlate {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlate", resourceCulture);
            }
        }
        
        internal static string globalCutTopBottomPlateFloor {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlateFloor", resourceCulture);
            }
        }
        
        internal static string globalCutTopBottomPlateSetting {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlateSetting", resourceCulture);
            }
        }
        
        internal static string globalCutTopBottomPlateSettingFloor {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlateSettingFloor", resourceCulture);
            }
        }
        
        internal static string globalCutTopBottomPlatesInverse {
            get {
                return ResourceManager.GetString("globalCutTopBottomPlatesInverse", resourceCulture);
            }
        }
        
        internal static string globalExternalSide {
            get {
                return ResourceManager.GetString("globalExternalSide", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text for this key comes entirely from the resource data. The getter inspects no
        /// joins or location points and returns the same text whatever the model holds.
        /// </summary>
        internal static string globalJoinsAreToOwnLocationPoint {
            get {
                return ResourceManager.GetString("globalJoinsAreToOwnLocationPoint", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the only globalLabel-prefixed key here. The different prefix changes nothing
        /// about how it is read; it goes through the same single lookup.
        /// </summary>
        internal static string globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth {
            get {
                return ResourceManager.GetString("globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message getters return text the same way the captions do. Whether that text holds
        /// placeholders is decided by the resource entry, and none of these getters fills any in.
        /// </summary>
        internal static string globalMessageAddingDetails {
            get {
                return ResourceManager.GetString("globalMessageAddingDetails", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Multi variant is a separate entry from globalMessageAddingDetails. Callers choose
        /// between the two; the getter does not pick a form based on any count.
        /// </summary>
        internal static string globalMessageAddingDetailsMulti {
            get {
                return ResourceManager.GetString("globalMessageAddingDetailsMulti", resourceCulture);
            }
        }
        
        /// <summary>
        /// globalMessageAssemblyNameAlreadyExists and its Floor variant are two lookups. The
        /// getters do not check whether any name exists; they only return the message text.
        /// </summary>
        internal static string globalMessageAssemblyNameAlreadyExists {
            get {
                return ResourceManager.GetString("globalMessageAssemblyNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string globalMessageAssemblyNameAlreadyExistsFloor {
            get {
                return ResourceManager.GetString("globalMessageAssemblyNameAlreadyExistsFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageCantDissalignCripples {
            get {
                return ResourceManager.GetString("globalMessageCantDissalignCripples", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal is used exactly as written. Keeping it equal to the entry name in the
        /// resource data is what lets this getter find its text.
        /// </summary>
        internal static string globalMessageConfigurationNameFromPatrameterIsInvalid {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNameFromPatrameterIsInvalid", resourceCulture);
            }
        }
        
        internal static string globalMessageConfigurationNoLongerExists {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNoLongerExists", resourceCulture);
            }
        }
        
        internal static string globalMessageConfigurationNoLongerExistsFloor {
            get {
                return ResourceManager.GetString("globalMessageConfigurationNoLongerExistsFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageCopyingTo {
            get {
                return ResourceManager.GetString("globalMessageCopyingTo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Goup spelling is part of both this key and globalMessageDeletingFromGoup. Each
        /// literal must match its own entry exactly.
        /// </summary>
        internal static string globalMessageCopyingToGoup {
            get {
                return ResourceManager.GetString("globalMessageCopyingToGoup", resourceCulture);
            }
        }
        
        internal static string globalMessageDeletingFrames {
            get {
                return ResourceManager.GetString("globalMessageDeletingFrames", resourceCulture);
            }
        }
        
        internal static string globalMessageDeletingFromGoup {
            get {
                return ResourceManager.GetString("globalMessageDeletingFromGoup", resourceCulture);
            }
        }
        
        internal static string globalMessageElIntersectsBoxResolveType {
            get {
                return ResourceManager.GetString("globalMessageElIntersectsBoxResolveType", resourceCulture);
            }
        }
        
        internal static string globalMessageElIntersectsBoxResolveTypeFloor {
            get {
                return ResourceManager.GetString("globalMessageElIntersectsBoxResolveTypeFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageFramesAreNotParallel {
            get {
                return ResourceManager.GetString("globalMessageFramesAreNotParallel", resourceCulture);
            }
        }
        
        internal static string globalMessageFramingAssemblyNameIsOccupied {
            get {
                return ResourceManager.GetString("globalMessageFramingAssemblyNameIsOccupied", resourceCulture);
            }
        }
        
        /// <summary>
        /// Six getters share this stem: the base key plus Floor, Roof, Tooltip, TooltipFloor and
        /// TooltipRoof. Each of the six reads its own entry with no fallback between them.
        /// </summary>
        internal static string globalMessageGroupInstanceAffectIdentity {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentity", resourceCulture);
            }
        }
        
        internal static string globalMessageGroupInstanceAffectIdentityFloor {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageGroupInstanceAffectIdentityRoof {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityRoof", resourceCulture);
            }
        }
        
        internal static string globalMessageGroupInstanceAffectIdentityTooltip {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityTooltip", resourceCulture);
            }
        }
        
        internal static string globalMessageGroupInstanceAffectIdentityTooltipFloor {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityTooltipFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageGroupInstanceAffectIdentityTooltipRoof {
            get {
                return ResourceManager.GetString("globalMessageGroupInstanceAffectIdentityTooltipRoof", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returning this message does not test group membership. The getter only supplies text
        /// that callers show after making that check themselves.
        /// </summary>
        internal static string globalMessageHosIsNotInGroup {
            get {
                return ResourceManager.GetString("globalMessageHosIsNotInGroup", resourceCulture);
            }
        }
        
        internal static string globalMessageHostAlreadyContainsFrameInLayer {
            get {
                return ResourceManager.GetString("globalMessageHostAlreadyContainsFrameInLayer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is fixed per culture by the resource data. The getter takes no frames or
        /// assemblies, so the same string comes back on every call with an unchanged
        /// resourceCulture.
        /// </summary>
        internal static string globalMessageIdenticalFramesDoesNotWorkWithSecondaryAssembly {
            get {
                return ResourceManager.GetString("globalMessageIdenticalFramesDoesNotWorkWithSecondaryAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Floor variant after this is its own entry. A change to one message leaves the other
        /// unchanged.
        /// </summary>
        internal static string globalMessageLayerFramingIsDisabled {
            get {
                return ResourceManager.GetString("globalMessageLayerFramingIsDisabled", resourceCulture);
            }
        }
        
        internal static string globalMessageLayerFramingIsDisabledFloor {
            get {
                return ResourceManager.GetString("globalMessageLayerFramingIsDisabledFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageLayerHasNoConfigurationAssigned {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoConfigurationAssigned", resourceCulture);
            }
        }
        
        internal static string globalMessageLayerHasNoConfigurationAssignedFloor {
            get {
                return ResourceManager.GetString("globalMessageLayerHasNoConfigurationAssignedFloor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The prefix here is globalMessag followed directly by ElementMark. The lookup sends that
        /// literal unchanged, so the resource entry must use the same letters.
        /// </summary>
        internal static string globalMessagElementMark {
            get {
                return ResourceManager.GetString("globalMessagElementMark", resourceCulture);
            }
        }
        
        /// <summary>
        /// Base, Floor and Roof variants of this message close the class. Like every getter here,
        /// each performs one lookup per read and returns the result unchanged.
        /// </summary>
        internal static string globalMessageModelGroupsAffectsHostIdentity {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentity", resourceCulture);
            }
        }
        
        internal static string globalMessageModelGroupsAffectsHostIdentityFloor {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageModelGroupsAffectsHostIdentityRoof {
            get {
                return ResourceManager.GetString("globalMessageModelGroupsAffectsHostIdentityRoof", resourceCulture);
            }
        }
    }
}
