namespace LanmeNo.Revit.Extentions.Resources.LanmeNo.Revit.Extentions {
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        /// <summary>
        ///   The message053.
        /// </summary>
        internal static string message053 {
            get {
                return ResourceManager.GetString("message053", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The message054.
        /// </summary>
        internal static string message054 {
            get {
                return ResourceManager.GetString("message054", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The message055.
        /// </summary>
        internal static string message055 {
            get {
                return ResourceManager.GetString("message055", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The message056.
        /// </summary>
        internal static string message056 {
            get {
                return ResourceManager.GetString("message056", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAllElementsExcludedReport.
        /// </summary>
        internal static string messageAllElementsExcludedReport {
            get {
                return ResourceManager.GetString("messageAllElementsExcludedReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAllHtmlElementsMissing.
        /// </summary>
        internal static string messageAllHtmlElementsMissing {
            get {
                return ResourceManager.GetString("messageAllHtmlElementsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAllLinesMustBeSameType.
        /// </summary>
        internal static string messageAllLinesMustBeSameType {
            get {
                return ResourceManager.GetString("messageAllLinesMustBeSameType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAllVGSubComponentsOutOfSpace.
        /// </summary>
        internal static string messageAllVGSubComponentsOutOfSpace {
            get {
                return ResourceManager.GetString("messageAllVGSubComponentsOutOfSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAlreadyOpen.
        /// </summary>
        internal static string messageAlreadyOpen {
            get {
                return ResourceManager.GetString("messageAlreadyOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAnalyzingAvailableBIMModelCategories.
        /// </summary>
        internal static string messageAnalyzingAvailableBIMModelCategories {
            get {
                return ResourceManager.GetString("messageAnalyzingAvailableBIMModelCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageApplicationDoesNotSupprotParameter.
        /// </summary>
        internal static string messageApplicationDoesNotSupprotParameter {
            get {
                return ResourceManager.GetString("messageApplicationDoesNotSupprotParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAreaBoundaryLinesHaveBeenAdded.
        /// </summary>
        internal static string messageAreaBoundaryLinesHaveBeenAdded {
            get {
                return ResourceManager.GetString("messageAreaBoundaryLinesHaveBeenAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAreaPlanMustBeSelected.
        /// </summary>
        internal static string messageAreaPlanMustBeSelected {
            get {
                return ResourceManager.GetString("messageAreaPlanMustBeSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageAssemblyLockedWidthHeight.
        /// </summary>
        internal static string messageAssemblyLockedWidthHeight {
            get {
                return ResourceManager.GetString("messageAssemblyLockedWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBadToolTipsLine.
        /// </summary>
        internal static string messageBadToolTipsLine {
            get {
                return ResourceManager.GetString("messageBadToolTipsLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionAssemblyLockedWidthHeight.
        /// </summary>
        internal static string messageBoxCaptionAssemblyLockedWidthHeight {
            get {
                return ResourceManager.GetString("messageBoxCaptionAssemblyLockedWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionCurrtainWallDoesNotHaveHostError.
        /// </summary>
        internal static string messageBoxCaptionCurrtainWallDoesNotHaveHostError {
            get {
                return ResourceManager.GetString("messageBoxCaptionCurrtainWallDoesNotHaveHostError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionDeletingElements.
        /// </summary>
        internal static string messageBoxCaptionDeletingElements {
            get {
                return ResourceManager.GetString("messageBoxCaptionDeletingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionDrawingTable.
        /// </summary>
        internal static string messageBoxCaptionDrawingTable {
            get {
                return ResourceManager.GetString("messageBoxCaptionDrawingTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionExplodeWallMaterialNotFound.
        /// </summary>
        internal static string messageBoxCaptionExplodeWallMaterialNotFound {
            get {
                return ResourceManager.GetString("messageBoxCaptionExplodeWallMaterialNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionExplodeWallNoSingleLayerWallFound.
        /// </summary>
        internal static string messageBoxCaptionExplodeWallNoSingleLayerWallFound {
            get {
                return ResourceManager.GetString("messageBoxCaptionExplodeWallNoSingleLayerWallFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionMessage.
        /// </summary>
        internal static string messageBoxCaptionMessage {
            get {
                return ResourceManager.GetString("messageBoxCaptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionTerminate.
        /// </summary>
        internal static string messageBoxCaptionTerminate {
            get {
                return ResourceManager.GetString("messageBoxCaptionTerminate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxCaptionWarning.
        /// </summary>
        internal static string messageBoxCaptionWarning {
            get {
                return ResourceManager.GetString("messageBoxCaptionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBoxMultipleCategoriesSelected.
        /// </summary>
        internal static string messageBoxMultipleCategoriesSelected {
            get {
                return ResourceManager.GetString("messageBoxMultipleCategoriesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageBuiltInCategoryWasNotFound.
        /// </summary>
        internal static string messageBuiltInCategoryWasNotFound {
            get {
                return ResourceManager.GetString("messageBuiltInCategoryWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCalculatingFormula.
        /// </summary>
        internal static string messageCalculatingFormula {
            get {
                return ResourceManager.GetString("messageCalculatingFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCannotAddElement.
        /// </summary>
        internal static string messageCannotAddElement {
            get {
                return ResourceManager.GetString("messageCannotAddElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCannotCheck.
        /// </summary>
        internal static string messageCannotCheck {
            get {
                return ResourceManager.GetString("messageCannotCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCannotInsertDuct.
        /// </summary>
        internal static string messageCannotInsertDuct {
            get {
                return ResourceManager.GetString("messageCannotInsertDuct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCannotInsertPipe.
        /// </summary>
        internal static string messageCannotInsertPipe {
            get {
                return ResourceManager.GetString("messageCannotInsertPipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCannotLoadConfigurationData.
        /// </summary>
        internal static string messageCannotLoadConfigurationData {
            get {
                return ResourceManager.GetString("messageCannotLoadConfigurationData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCantConvertIfcGeometryToComplicated.
        /// </summary>
        internal static string messageCantConvertIfcGeometryToComplicated {
            get {
                return ResourceManager.GetString("messageCantConvertIfcGeometryToComplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCantEditFamily.
        /// </summary>
        internal static string messageCantEditFamily {
            get {
                return ResourceManager.GetString("messageCantEditFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCantSetLocationPoint.
        /// </summary>
        internal static string messageCantSetLocationPoint {
            get {
                return ResourceManager.GetString("messageCantSetLocationPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCategoriesNotSupported.
        /// </summary>
        internal static string messageCategoriesNotSupported {
            get {
                return ResourceManager.GetString("messageCategoriesNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCategoryFromFileNotFound.
        /// </summary>
        internal static string messageCategoryFromFileNotFound {
            get {
                return ResourceManager.GetString("messageCategoryFromFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCloseFile.
        /// </summary>
        internal static string messageCloseFile {
            get {
                return ResourceManager.GetString("messageCloseFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCollectingAvailableParameters.
        /// </summary>
        internal static string messageCollectingAvailableParameters {
            get {
                return ResourceManager.GetString("messageCollectingAvailableParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCollectingBimDataFromModel.
        /// </summary>
        internal static string messageCollectingBimDataFromModel {
            get {
                return ResourceManager.GetString("messageCollectingBimDataFromModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCollectingBimDataFromSelection.
        /// </summary>
        internal static string messageCollectingBimDataFromSelection {
            get {
                return ResourceManager.GetString("messageCollectingBimDataFromSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCollectingBimElementsForCategory.
        /// </summary>
        internal static string messageCollectingBimElementsForCategory {
            get {
                return ResourceManager.GetString("messageCollectingBimElementsForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageConfiguration001.
        /// </summary>
        internal static string messageConfiguration001 {
            get {
                return ResourceManager.GetString("messageConfiguration001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCopyFromScheduleSuccssesfull.
        /// </summary>
        internal static string messageCopyFromScheduleSuccssesfull {
            get {
                return ResourceManager.GetString("messageCopyFromScheduleSuccssesfull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCouldNotCalculateFormula.
        /// </summary>
        internal static string messageCouldNotCalculateFormula {
            get {
                return ResourceManager.GetString("messageCouldNotCalculateFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCouldNotFindPreviousFamilySymbol.
        /// </summary>
        internal static string messageCouldNotFindPreviousFamilySymbol {
            get {
                return ResourceManager.GetString("messageCouldNotFindPreviousFamilySymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCreatedSharedParameter.
        /// </summary>
        internal static string messageCreatedSharedParameter {
            get {
                return ResourceManager.GetString("messageCreatedSharedParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCreateNewSharedParameterSM.
        /// </summary>
        internal static string messageCreateNewSharedParameterSM {
            get {
                return ResourceManager.GetString("messageCreateNewSharedParameterSM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCurrtainWallDoesNotHaveHost.
        /// </summary>
        internal static string messageCurrtainWallDoesNotHaveHost {
            get {
                return ResourceManager.GetString("messageCurrtainWallDoesNotHaveHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageCutElementOffsetConfigNotFound.
        /// </summary>
        internal static string messageCutElementOffsetConfigNotFound {
            get {
                return ResourceManager.GetString("messageCutElementOffsetConfigNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDamperInsertNoSplit.
        /// </summary>
        internal static string messageDamperInsertNoSplit {
            get {
                return ResourceManager.GetString("messageDamperInsertNoSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDamperInsertUnexpectedError.
        /// </summary>
        internal static string messageDamperInsertUnexpectedError {
            get {
                return ResourceManager.GetString("messageDamperInsertUnexpectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDamperNoTwoConnectors.
        /// </summary>
        internal static string messageDamperNoTwoConnectors {
            get {
                return ResourceManager.GetString("messageDamperNoTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDataFileContainsDublicatedNames.
        /// </summary>
        internal static string messageDataFileContainsDublicatedNames {
            get {
                return ResourceManager.GetString("messageDataFileContainsDublicatedNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDeleteElements.
        /// </summary>
        internal static string messageDeleteElements {
            get {
                return ResourceManager.GetString("messageDeleteElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDeleteSharedParameteeRerun.
        /// </summary>
        internal static string messageDeleteSharedParameteeRerun {
            get {
                return ResourceManager.GetString("messageDeleteSharedParameteeRerun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDeleteSharedParameter.
        /// </summary>
        internal static string messageDeleteSharedParameter {
            get {
                return ResourceManager.GetString("messageDeleteSharedParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDeletingElement.
        /// </summary>
        internal static string messageDeletingElement {
            get {
                return ResourceManager.GetString("messageDeletingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDoesNotMeetInterferenceRequirements.
        /// </summary>
        internal static string messageDoesNotMeetInterferenceRequirements {
            get {
                return ResourceManager.GetString("messageDoesNotMeetInterferenceRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDragDropIsDisabledInFamilyDocument.
        /// </summary>
        internal static string messageDragDropIsDisabledInFamilyDocument {
            get {
                return ResourceManager.GetString("messageDragDropIsDisabledInFamilyDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDublicatedRow.
        /// </summary>
        internal static string messageDublicatedRow {
            get {
                return ResourceManager.GetString("messageDublicatedRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDuctSizeMustBeInInches.
        /// </summary>
        internal static string messageDuctSizeMustBeInInches {
            get {
                return ResourceManager.GetString("messageDuctSizeMustBeInInches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDuctSizeMustBeInMilimeters.
        /// </summary>
        internal static string messageDuctSizeMustBeInMilimeters {
            get {
                return ResourceManager.GetString("messageDuctSizeMustBeInMilimeters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageDuctTypeNotFound.
        /// </summary>
        internal static string messageDuctTypeNotFound {
            get {
                return ResourceManager.GetString("messageDuctTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementDoesNotContainSolids.
        /// </summary>
        internal static string messageElementDoesNotContainSolids {
            get {
                return ResourceManager.GetString("messageElementDoesNotContainSolids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementIsInvalidForTypeChange.
        /// </summary>
        internal static string messageElementIsInvalidForTypeChange {
            get {
                return ResourceManager.GetString("messageElementIsInvalidForTypeChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementNotFound.
        /// </summary>
        internal static string messageElementNotFound {
            get {
                return ResourceManager.GetString("messageElementNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementOffsetIsOutOfSpace.
        /// </summary>
        internal static string messageElementOffsetIsOutOfSpace {
            get {
                return ResourceManager.GetString("messageElementOffsetIsOutOfSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementsOfCategoryFailedToProceed.
        /// </summary>
        internal static string messageElementsOfCategoryFailedToProceed {
            get {
                return ResourceManager.GetString("messageElementsOfCategoryFailedToProceed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementsOfCategoryProceeded.
        /// </summary>
        internal static string messageElementsOfCategoryProceeded {
            get {
                return ResourceManager.GetString("messageElementsOfCategoryProceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementSolidCountToBig.
        /// </summary>
        internal static string messageElementSolidCountToBig {
            get {
                return ResourceManager.GetString("messageElementSolidCountToBig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementWithoutSolids.
        /// </summary>
        internal static string messageElementWithoutSolids {
            get {
                return ResourceManager.GetString("messageElementWithoutSolids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageElementWithouUnitWeight.
        /// </summary>
        internal static string messageElementWithouUnitWeight {
            get {
                return ResourceManager.GetString("messageElementWithouUnitWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEmptyName.
        /// </summary>
        internal static string messageEmptyName {
            get {
                return ResourceManager.GetString("messageEmptyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterConfigurationName.
        /// </summary>
        internal static string messageEnterConfigurationName {
            get {
                return ResourceManager.GetString("messageEnterConfigurationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterDraftingName.
        /// </summary>
        internal static string messageEnterDraftingName {
            get {
                return ResourceManager.GetString("messageEnterDraftingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterDraftingNameUnique.
        /// </summary>
        internal static string messageEnterDraftingNameUnique {
            get {
                return ResourceManager.GetString("messageEnterDraftingNameUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterNewZoneName.
        /// </summary>
        internal static string messageEnterNewZoneName {
            get {
                return ResourceManager.GetString("messageEnterNewZoneName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterScheduleName.
        /// </summary>
        internal static string messageEnterScheduleName {
            get {
                return ResourceManager.GetString("messageEnterScheduleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterTypeNamingNameValue.
        /// </summary>
        internal static string messageEnterTypeNamingNameValue {
            get {
                return ResourceManager.GetString("messageEnterTypeNamingNameValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageEnterTypeNamingSeparatorValue.
        /// </summary>
        internal static string messageEnterTypeNamingSeparatorValue {
            get {
                return ResourceManager.GetString("messageEnterTypeNamingSeparatorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageErrorWhileCalculatingGravityCenter.
        /// </summary>
        internal static string messageErrorWhileCalculatingGravityCenter {
            get {
                return ResourceManager.GetString("messageErrorWhileCalculatingGravityCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageErrorWhileInsertingGravityCenter.
        /// </summary>
        internal static string messageErrorWhileInsertingGravityCenter {
            get {
                return ResourceManager.GetString("messageErrorWhileInsertingGravityCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageESC2Finish.
        /// </summary>
        internal static string messageESC2Finish {
            get {
                return ResourceManager.GetString("messageESC2Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageExcludedElemenetsFoundReport.
        /// </summary>
        internal static string messageExcludedElemenetsFoundReport {
            get {
                return ResourceManager.GetString("messageExcludedElemenetsFoundReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageExistingSharedParameter.
        /// </summary>
        internal static string messageExistingSharedParameter {
            get {
                return ResourceManager.GetString("messageExistingSharedParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageExplodeWallMaterialNotFound.
        /// </summary>
        internal static string messageExplodeWallMaterialNotFound {
            get {
                return ResourceManager.GetString("messageExplodeWallMaterialNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageExplodeWallNoSingleLayerWallFound.
        /// </summary>
        internal static string messageExplodeWallNoSingleLayerWallFound {
            get {
                return ResourceManager.GetString("messageExplodeWallNoSingleLayerWallFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFactorOfDistanceGtZero.
        /// </summary>
        internal static string messageFactorOfDistanceGtZero {
            get {
                return ResourceManager.GetString("messageFactorOfDistanceGtZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFailedToConvertStringToInt.
        /// </summary>
        internal static string messageFailedToConvertStringToInt {
            get {
                return ResourceManager.GetString("messageFailedToConvertStringToInt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFailedToOpenConfiguration.
        /// </summary>
        internal static string messageFailedToOpenConfiguration {
            get {
                return ResourceManager.GetString("messageFailedToOpenConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFamilyEditIsInPlace.
        /// </summary>
        internal static string messageFamilyEditIsInPlace {
            get {
                return ResourceManager.GetString("messageFamilyEditIsInPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFamilyHasNoFacingFlipControls.
        /// </summary>
        internal static string messageFamilyHasNoFacingFlipControls {
            get {
                return ResourceManager.GetString("messageFamilyHasNoFacingFlipControls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFamilyInstanceCantHaveTypeAssigned.
        /// </summary>
        internal static string messageFamilyInstanceCantHaveTypeAssigned {
            get {
                return ResourceManager.GetString("messageFamilyInstanceCantHaveTypeAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFamilyIsNotEditable.
        /// </summary>
        internal static string messageFamilyIsNotEditable {
            get {
                return ResourceManager.GetString("messageFamilyIsNotEditable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFamilySymbolWasNotRetrieved.
        /// </summary>
        internal static string messageFamilySymbolWasNotRetrieved {
            get {
                return ResourceManager.GetString("messageFamilySymbolWasNotRetrieved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFileDataCountNotSameAsHeaders.
        /// </summary>
        internal static string messageFileDataCountNotSameAsHeaders {
            get {
                return ResourceManager.GetString("messageFileDataCountNotSameAsHeaders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFileNameFormating.
        /// </summary>
        internal static string messageFileNameFormating {
            get {
                return ResourceManager.GetString("messageFileNameFormating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFileNotFoud.
        /// </summary>
        internal static string messageFileNotFoud {
            get {
                return ResourceManager.GetString("messageFileNotFoud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFilesForNormativeNotFound.
        /// </summary>
        internal static string messageFilesForNormativeNotFound {
            get {
                return ResourceManager.GetString("messageFilesForNormativeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFormulaCouldNotBeCalculated.
        /// </summary>
        internal static string messageFormulaCouldNotBeCalculated {
            get {
                return ResourceManager.GetString("messageFormulaCouldNotBeCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageFormulaHasInvalidMembers.
        /// </summary>
        internal static string messageFormulaHasInvalidMembers {
            get {
                return ResourceManager.GetString("messageFormulaHasInvalidMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageGravityCenterNotCalculated.
        /// </summary>
        internal static string messageGravityCenterNotCalculated {
            get {
                return ResourceManager.GetString("messageGravityCenterNotCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageHostIsFaceWall.
        /// </summary>
        internal static string messageHostIsFaceWall {
            get {
                return ResourceManager.GetString("messageHostIsFaceWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageHostNotFoundForFaceBased.
        /// </summary>
        internal static string messageHostNotFoundForFaceBased {
            get {
                return ResourceManager.GetString("messageHostNotFoundForFaceBased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInsertedGravityPoints.
        /// </summary>
        internal static string messageInsertedGravityPoints {
            get {
                return ResourceManager.GetString("messageInsertedGravityPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInstanceInvalidForTypeFormula.
        /// </summary>
        internal static string messageInstanceInvalidForTypeFormula {
            get {
                return ResourceManager.GetString("messageInstanceInvalidForTypeFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInterferenceCheckDataHasInvalidElementsPro.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidElementsPro {
            get {
                return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidElementsPro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInterferenceCheckDataHasInvalidHosts.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidHosts {
            get {
                return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInterferenceCheckDataHasInvalidHostsPro.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidHostsPro {
            get {
                return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidHostsPro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageIntersectingCylindrical.
        /// </summary>
        internal static string messageIntersectingCylindrical {
            get {
                return ResourceManager.GetString("messageIntersectingCylindrical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageIntersectingHorizontalHostNotVertical.
        /// </summary>
        internal static string messageIntersectingHorizontalHostNotVertical {
            get {
                return ResourceManager.GetString("messageIntersectingHorizontalHostNotVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageIntersectingIntersectingRuledFace.
        /// </summary>
        internal static string messageIntersectingIntersectingRuledFace {
            get {
                return ResourceManager.GetString("messageIntersectingIntersectingRuledFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageIntersectionNotFoundForLocationLine.
        /// </summary>
        internal static string messageIntersectionNotFoundForLocationLine {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInvalidElementsForElementChangeFound.
        /// </summary>
        internal static string messageInvalidElementsForElementChangeFound {
            get {
                return ResourceManager.GetString("messageInvalidElementsForElementChangeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageInvalidValue.
        /// </summary>
        internal static string messageInvalidValue {
            get {
                return ResourceManager.GetString("messageInvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageLoadFilterError.
        /// </summary>
        internal static string messageLoadFilterError {
            get {
                return ResourceManager.GetString("messageLoadFilterError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMarkingElements.
        /// </summary>
        internal static string messageMarkingElements {
            get {
                return ResourceManager.GetString("messageMarkingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMaterialNotFound.
        /// </summary>
        internal static string messageMaterialNotFound {
            get {
                return ResourceManager.GetString("messageMaterialNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMepCurveSplitToShort.
        /// </summary>
        internal static string messageMepCurveSplitToShort {
            get {
                return ResourceManager.GetString("messageMepCurveSplitToShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns.
        /// </summary>
        internal static string messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns {
            get {
                return ResourceManager.GetString("messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMissingCategories.
        /// </summary>
        internal static string messageMissingCategories {
            get {
                return ResourceManager.GetString("messageMissingCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMissingParametersRoomsCategory.
        /// </summary>
        internal static string messageMissingParametersRoomsCategory {
            get {
                return ResourceManager.GetString("messageMissingParametersRoomsCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageModelCurvesMustBeInTheSameLevelAsAreaPlan.
        /// </summary>
        internal static string messageModelCurvesMustBeInTheSameLevelAsAreaPlan {
            get {
                return ResourceManager.GetString("messageModelCurvesMustBeInTheSameLevelAsAreaPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMultipleCategoriesSelected.
        /// </summary>
        internal static string messageMultipleCategoriesSelected {
            get {
                return ResourceManager.GetString("messageMultipleCategoriesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMultiScheduleNoElements.
        /// </summary>
        internal static string messageMultiScheduleNoElements {
            get {
                return ResourceManager.GetString("messageMultiScheduleNoElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMustBePositiveNumber.
        /// </summary>
        internal static string messageMustBePositiveNumber {
            get {
                return ResourceManager.GetString("messageMustBePositiveNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageMustContainWord.
        /// </summary>
        internal static string messageMustContainWord {
            get {
                return ResourceManager.GetString("messageMustContainWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNameContainsInvalidCharacters.
        /// </summary>
        internal static string messageNameContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("messageNameContainsInvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNamesUseOtherGrids.
        /// </summary>
        internal static string messageNamesUseOtherGrids {
            get {
                return ResourceManager.GetString("messageNamesUseOtherGrids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoActiveDocument.
        /// </summary>
        internal static string messageNoActiveDocument {
            get {
                return ResourceManager.GetString("messageNoActiveDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoApropriateElements.
        /// </summary>
        internal static string messageNoApropriateElements {
            get {
                return ResourceManager.GetString("messageNoApropriateElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoCeilingFound.
        /// </summary>
        internal static string messageNoCeilingFound {
            get {
                return ResourceManager.GetString("messageNoCeilingFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoCommonParametersInSelectedElements.
        /// </summary>
        internal static string messageNoCommonParametersInSelectedElements {
            get {
                return ResourceManager.GetString("messageNoCommonParametersInSelectedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoDataToProcess.
        /// </summary>
        internal static string messageNoDataToProcess {
            get {
                return ResourceManager.GetString("messageNoDataToProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoDesignPoint.
        /// </summary>
        internal static string messageNoDesignPoint {
            get {
                return ResourceManager.GetString("messageNoDesignPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoElementsInserted.
        /// </summary>
        internal static string messageNoElementsInserted {
            get {
                return ResourceManager.GetString("messageNoElementsInserted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoFloorFound.
        /// </summary>
        internal static string messageNoFloorFound {
            get {
                return ResourceManager.GetString("messageNoFloorFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoGravityPoint.
        /// </summary>
        internal static string messageNoGravityPoint {
            get {
                return ResourceManager.GetString("messageNoGravityPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoInstanceAreaParamTypeForRoomsCategory.
        /// </summary>
        internal static string messageNoInstanceAreaParamTypeForRoomsCategory {
            get {
                return ResourceManager.GetString("messageNoInstanceAreaParamTypeForRoomsCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoInterference.
        /// </summary>
        internal static string messageNoInterference {
            get {
                return ResourceManager.GetString("messageNoInterference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoInterferenceSettings.
        /// </summary>
        internal static string messageNoInterferenceSettings {
            get {
                return ResourceManager.GetString("messageNoInterferenceSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoLinesSelected.
        /// </summary>
        internal static string messageNoLinesSelected {
            get {
                return ResourceManager.GetString("messageNoLinesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoMoreThan200Parameters.
        /// </summary>
        internal static string messageNoMoreThan200Parameters {
            get {
                return ResourceManager.GetString("messageNoMoreThan200Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoMoreThan200Rows.
        /// </summary>
        internal static string messageNoMoreThan200Rows {
            get {
                return ResourceManager.GetString("messageNoMoreThan200Rows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoMoreThan200RowsPerPage.
        /// </summary>
        internal static string messageNoMoreThan200RowsPerPage {
            get {
                return ResourceManager.GetString("messageNoMoreThan200RowsPerPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoParametersForCreation.
        /// </summary>
        internal static string messageNoParametersForCreation {
            get {
                return ResourceManager.GetString("messageNoParametersForCreation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoPointBasedGenericSymbols.
        /// </summary>
        internal static string messageNoPointBasedGenericSymbols {
            get {
                return ResourceManager.GetString("messageNoPointBasedGenericSymbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoRelatedElements.
        /// </summary>
        internal static string messageNoRelatedElements {
            get {
                return ResourceManager.GetString("messageNoRelatedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoRoofFound.
        /// </summary>
        internal static string messageNoRoofFound {
            get {
                return ResourceManager.GetString("messageNoRoofFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoRoomParameterForArea.
        /// </summary>
        internal static string messageNoRoomParameterForArea {
            get {
                return ResourceManager.GetString("messageNoRoomParameterForArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoRoomParameterForFloorAltitude.
        /// </summary>
        internal static string messageNoRoomParameterForFloorAltitude {
            get {
                return ResourceManager.GetString("messageNoRoomParameterForFloorAltitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoRoomParameterForFloorRoughAltitude.
        /// </summary>
        internal static string messageNoRoomParameterForFloorRoughAltitude {
            get {
                return ResourceManager.GetString("messageNoRoomParameterForFloorRoughAltitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoRules.
        /// </summary>
        internal static string messageNoRules {
            get {
                return ResourceManager.GetString("messageNoRules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoScheduleSavedConf.
        /// </summary>
        internal static string messageNoScheduleSavedConf {
            get {
                return ResourceManager.GetString("messageNoScheduleSavedConf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoSelectedElementsInTable.
        /// </summary>
        internal static string messageNoSelectedElementsInTable {
            get {
                return ResourceManager.GetString("messageNoSelectedElementsInTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoSpaceFound.
        /// </summary>
        internal static string messageNoSpaceFound {
            get {
                return ResourceManager.GetString("messageNoSpaceFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotAllowedConfigurationNames.
        /// </summary>
        internal static string messageNotAllowedConfigurationNames {
            get {
                return ResourceManager.GetString("messageNotAllowedConfigurationNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotASharedParameterFile.
        /// </summary>
        internal static string messageNotASharedParameterFile {
            get {
                return ResourceManager.GetString("messageNotASharedParameterFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotDouble.
        /// </summary>
        internal static string messageNotDouble {
            get {
                return ResourceManager.GetString("messageNotDouble", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotLoadedTypes.
        /// </summary>
        internal static string messageNotLoadedTypes {
            get {
                return ResourceManager.GetString("messageNotLoadedTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotSameNumber.
        /// </summary>
        internal static string messageNotSameNumber {
            get {
                return ResourceManager.GetString("messageNotSameNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotSameType.
        /// </summary>
        internal static string messageNotSameType {
            get {
                return ResourceManager.GetString("messageNotSameType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotSupportedCuttingElement.
        /// </summary>
        internal static string messageNotSupportedCuttingElement {
            get {
                return ResourceManager.GetString("messageNotSupportedCuttingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotSupportedHost.
        /// </summary>
        internal static string messageNotSupportedHost {
            get {
                return ResourceManager.GetString("messageNotSupportedHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNotSupprtedCategories.
        /// </summary>
        internal static string messageNotSupprtedCategories {
            get {
                return ResourceManager.GetString("messageNotSupprtedCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoVirtualGroupsInProject.
        /// </summary>
        internal static string messageNoVirtualGroupsInProject {
            get {
                return ResourceManager.GetString("messageNoVirtualGroupsInProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageNoWallFound.
        /// </summary>
        internal static string messageNoWallFound {
            get {
                return ResourceManager.GetString("messageNoWallFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageOffsetInterferenceJoinOpeningsSettingsNotFound.
        /// </summary>
        internal static string messageOffsetInterferenceJoinOpeningsSettingsNotFound {
            get {
                return ResourceManager.GetString("messageOffsetInterferenceJoinOpeningsSettingsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageOmniClassFileNotFoundPleaseSelect.
        /// </summary>
        internal static string messageOmniClassFileNotFoundPleaseSelect {
            get {
                return ResourceManager.GetString("messageOmniClassFileNotFoundPleaseSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageOpeingIsToSmallByConfiguration.
        /// </summary>
        internal static string messageOpeingIsToSmallByConfiguration {
            get {
                return ResourceManager.GetString("messageOpeingIsToSmallByConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageOpenedVariousFiles.
        /// </summary>
        internal static string messageOpenedVariousFiles {
            get {
                return ResourceManager.GetString("messageOpenedVariousFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageParallelToLocationLine.
        /// </summary>
        internal static string messageParallelToLocationLine {
            get {
                return ResourceManager.GetString("messageParallelToLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageParameterDoesNotExist.
        /// </summary>
        internal static string messageParameterDoesNotExist {
            get {
                return ResourceManager.GetString("messageParameterDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageParameterForElementNotFound.
        /// </summary>
        internal static string messageParameterForElementNotFound {
            get {
                return ResourceManager.GetString("messageParameterForElementNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageParameterNotCreated.
        /// </summary>
        internal static string messageParameterNotCreated {
            get {
                return ResourceManager.GetString("messageParameterNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePickAWall.
        /// </summary>
        internal static string messagePickAWall {
            get {
                return ResourceManager.GetString("messagePickAWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePipeSizeMustBeInInches.
        /// </summary>
        internal static string messagePipeSizeMustBeInInches {
            get {
                return ResourceManager.GetString("messagePipeSizeMustBeInInches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePipeSizeMustBeInMilimeters.
        /// </summary>
        internal static string messagePipeSizeMustBeInMilimeters {
            get {
                return ResourceManager.GetString("messagePipeSizeMustBeInMilimeters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePipeTypeNotFound.
        /// </summary>
        internal static string messagePipeTypeNotFound {
            get {
                return ResourceManager.GetString("messagePipeTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseEnterName.
        /// </summary>
        internal static string messagePleaseEnterName {
            get {
                return ResourceManager.GetString("messagePleaseEnterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseMapParameter.
        /// </summary>
        internal static string messagePleaseMapParameter {
            get {
                return ResourceManager.GetString("messagePleaseMapParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectedModelCurvesAreNotContinuous.
        /// </summary>
        internal static string messagePleaseSelectedModelCurvesAreNotContinuous {
            get {
                return ResourceManager.GetString("messagePleaseSelectedModelCurvesAreNotContinuous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectElementInSpace.
        /// </summary>
        internal static string messagePleaseSelectElementInSpace {
            get {
                return ResourceManager.GetString("messagePleaseSelectElementInSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectElements.
        /// </summary>
        internal static string messagePleaseSelectElements {
            get {
                return ResourceManager.GetString("messagePleaseSelectElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectGroup.
        /// </summary>
        internal static string messagePleaseSelectGroup {
            get {
                return ResourceManager.GetString("messagePleaseSelectGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectOneDataRow.
        /// </summary>
        internal static string messagePleaseSelectOneDataRow {
            get {
                return ResourceManager.GetString("messagePleaseSelectOneDataRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectOnlyOneCartegory.
        /// </summary>
        internal static string messagePleaseSelectOnlyOneCartegory {
            get {
                return ResourceManager.GetString("messagePleaseSelectOnlyOneCartegory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectOnlyOneRow.
        /// </summary>
        internal static string messagePleaseSelectOnlyOneRow {
            get {
                return ResourceManager.GetString("messagePleaseSelectOnlyOneRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectParameterGroup.
        /// </summary>
        internal static string messagePleaseSelectParameterGroup {
            get {
                return ResourceManager.GetString("messagePleaseSelectParameterGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePleaseSelectParameterType.
        /// </summary>
        internal static string messagePleaseSelectParameterType {
            get {
                return ResourceManager.GetString("messagePleaseSelectParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePreparingData.
        /// </summary>
        internal static string messagePreparingData {
            get {
                return ResourceManager.GetString("messagePreparingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageProblematicElementsFound.
        /// </summary>
        internal static string messageProblematicElementsFound {
            get {
                return ResourceManager.GetString("messageProblematicElementsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageProcessingData.
        /// </summary>
        internal static string messageProcessingData {
            get {
                return ResourceManager.GetString("messageProcessingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messageProjectInfoDataNotAccessible.
        /// </summary>
        internal static string messageProjectInfoDataNotAccessible {
            get {
                return ResourceManager.GetString("messageProjectInfoDataNotAccessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The messagePseudoMarks.
        /// </summary>
        internal static string messagePseudoMarks {
            get {
                return ResourceManager.GetString("messagePseudoMarks", resourceCulture);
            }
        }

        internal static string messageRangePipeNotRecognized {
            get {
                return ResourceManager.GetString("messageRangePipeNotRecognized", resourceCulture);
            }
        }
    }
}
