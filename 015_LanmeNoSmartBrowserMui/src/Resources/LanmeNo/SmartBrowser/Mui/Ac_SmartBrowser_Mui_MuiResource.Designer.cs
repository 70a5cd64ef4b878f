namespace LanmeNo.SmartBrowser.Mui.Resources.LanmeNo.SmartBrowser.Mui {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Ac_SmartBrowser_Mui_MuiResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Ac_SmartBrowser_Mui_MuiResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanmeNo.SmartBrowser.Mui.Resources.LanmeNo.SmartBrowser.Mui.LanmeNo.SmartBrowser." +
                            "Mui.MuiResource", typeof(Ac_SmartBrowser_Mui_MuiResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string buttonAboutSeller {
            get {
                return ResourceManager.GetString("buttonAboutSeller", resourceCulture);
            }
        }
        
        internal static string buttonAdd {
            get {
                return ResourceManager.GetString("buttonAdd", resourceCulture);
            }
        }
        
        internal static string buttonAddItem {
            get {
                return ResourceManager.GetString("buttonAddItem", resourceCulture);
            }
        }
        
        internal static string buttonAddLocation {
            get {
                return ResourceManager.GetString("buttonAddLocation", resourceCulture);
            }
        }
        
        internal static string buttonAddRemove {
            get {
                return ResourceManager.GetString("buttonAddRemove", resourceCulture);
            }
        }
        
        internal static string buttonApply {
            get {
                return ResourceManager.GetString("buttonApply", resourceCulture);
            }
        }
        
        internal static string buttonBack {
            get {
                return ResourceManager.GetString("buttonBack", resourceCulture);
            }
        }
        
        internal static string buttonBrowserPNGDWF {
            get {
                return ResourceManager.GetString("buttonBrowserPNGDWF", resourceCulture);
            }
        }
        
        internal static string buttonBuy {
            get {
                return ResourceManager.GetString("buttonBuy", resourceCulture);
            }
        }
        
        internal static string buttonBuyIt {
            get {
                return ResourceManager.GetString("buttonBuyIt", resourceCulture);
            }
        }
        
        internal static string buttonCancel {
            get {
                return ResourceManager.GetString("buttonCancel", resourceCulture);
            }
        }
        
        internal static string buttonChange {
            get {
                return ResourceManager.GetString("buttonChange", resourceCulture);
            }
        }
        
        internal static string buttonChooseTypesToLoadFromFamily {
            get {
                return ResourceManager.GetString("buttonChooseTypesToLoadFromFamily", resourceCulture);
            }
        }
        
        internal static string buttonClear {
            get {
                return ResourceManager.GetString("buttonClear", resourceCulture);
            }
        }
        
        internal static string buttonClose {
            get {
                return ResourceManager.GetString("buttonClose", resourceCulture);
            }
        }
        
        internal static string buttonCollapseAll {
            get {
                return ResourceManager.GetString("buttonCollapseAll", resourceCulture);
            }
        }
        
        internal static string buttonConfigureFilter {
            get {
                return ResourceManager.GetString("buttonConfigureFilter", resourceCulture);
            }
        }
        
        internal static string buttonConnect {
            get {
                return ResourceManager.GetString("buttonConnect", resourceCulture);
            }
        }
        
        internal static string buttonCreate {
            get {
                return ResourceManager.GetString("buttonCreate", resourceCulture);
            }
        }
        
        internal static string buttonDelete {
            get {
                return ResourceManager.GetString("buttonDelete", resourceCulture);
            }
        }
        
        internal static string buttonDirectory {
            get {
                return ResourceManager.GetString("buttonDirectory", resourceCulture);
            }
        }
        
        internal static string buttonDownload {
            get {
                return ResourceManager.GetString("buttonDownload", resourceCulture);
            }
        }
        
        internal static string buttonEdit {
            get {
                return ResourceManager.GetString("buttonEdit", resourceCulture);
            }
        }
        
        internal static string buttonEditFamily {
            get {
                return ResourceManager.GetString("buttonEditFamily", resourceCulture);
            }
        }
        
        internal static string buttonExpandAll {
            get {
                return ResourceManager.GetString("buttonExpandAll", resourceCulture);
            }
        }
        
        internal static string buttonFamiliesCloudConnect {
            get {
                return ResourceManager.GetString("buttonFamiliesCloudConnect", resourceCulture);
            }
        }
        
        internal static string buttonFamiliesDirectoryBrowse {
            get {
                return ResourceManager.GetString("buttonFamiliesDirectoryBrowse", resourceCulture);
            }
        }
        
        internal static string buttonFilterUntagged {
            get {
                return ResourceManager.GetString("buttonFilterUntagged", resourceCulture);
            }
        }
        
        internal static string buttonGoToLocation {
            get {
                return ResourceManager.GetString("buttonGoToLocation", resourceCulture);
            }
        }
        
        internal static string buttonLoad {
            get {
                return ResourceManager.GetString("buttonLoad", resourceCulture);
            }
        }
        
        internal static string buttonLoadFamily {
            get {
                return ResourceManager.GetString("buttonLoadFamily", resourceCulture);
            }
        }
        
        internal static string buttonLoadSelectedFamilies {
            get {
                return ResourceManager.GetString("buttonLoadSelectedFamilies", resourceCulture);
            }
        }
        
        internal static string buttonLoadSelectedFamilyTypes {
            get {
                return ResourceManager.GetString("buttonLoadSelectedFamilyTypes", resourceCulture);
            }
        }
        
        internal static string buttonLoadSelectedTypes {
            get {
                return ResourceManager.GetString("buttonLoadSelectedTypes", resourceCulture);
            }
        }
        
        internal static string buttonLoadType {
            get {
                return ResourceManager.GetString("buttonLoadType", resourceCulture);
            }
        }
        
        internal static string buttonLogin {
            get {
                return ResourceManager.GetString("buttonLogin", resourceCulture);
            }
        }
        
        internal static string buttonMakeBuckUp {
            get {
                return ResourceManager.GetString("buttonMakeBuckUp", resourceCulture);
            }
        }
        
        internal static string buttonModificationNotes {
            get {
                return ResourceManager.GetString("buttonModificationNotes", resourceCulture);
            }
        }
        
        internal static string buttonMoveDown {
            get {
                return ResourceManager.GetString("buttonMoveDown", resourceCulture);
            }
        }
        
        internal static string buttonMoveUp {
            get {
                return ResourceManager.GetString("buttonMoveUp", resourceCulture);
            }
        }
        
        internal static string buttonNext {
            get {
                return ResourceManager.GetString("buttonNext", resourceCulture);
            }
        }
        
        internal static string buttonOk {
            get {
                return ResourceManager.GetString("buttonOk", resourceCulture);
            }
        }
        
        internal static string buttonOptions {
            get {
                return ResourceManager.GetString("buttonOptions", resourceCulture);
            }
        }
        
        internal static string buttonOptionsTooltip {
            get {
                return ResourceManager.GetString("buttonOptionsTooltip", resourceCulture);
            }
        }
        
        internal static string buttonPaste {
            get {
                return ResourceManager.GetString("buttonPaste", resourceCulture);
            }
        }
        
        internal static string buttonPreview3d {
            get {
                return ResourceManager.GetString("buttonPreview3d", resourceCulture);
            }
        }
        
        internal static string buttonReadMore {
            get {
                return ResourceManager.GetString("buttonReadMore", resourceCulture);
            }
        }
        
        internal static string buttonReload {
            get {
                return ResourceManager.GetString("buttonReload", resourceCulture);
            }
        }
        
        internal static string buttonRemove {
            get {
                return ResourceManager.GetString("buttonRemove", resourceCulture);
            }
        }
        
        internal static string buttonRemoveItem {
            get {
                return ResourceManager.GetString("buttonRemoveItem", resourceCulture);
            }
        }
        
        internal static string buttonRemovePath {
            get {
                return ResourceManager.GetString("buttonRemovePath", resourceCulture);
            }
        }
        
        internal static string buttonRename {
            get {
                return ResourceManager.GetString("buttonRename", resourceCulture);
            }
        }
        
        internal static string buttonResetFilter {
            get {
                return ResourceManager.GetString("buttonResetFilter", resourceCulture);
            }
        }
        
        internal static string buttonSave {
            get {
                return ResourceManager.GetString("buttonSave", resourceCulture);
            }
        }
        
        internal static string buttonSaveAndClose {
            get {
                return ResourceManager.GetString("buttonSaveAndClose", resourceCulture);
            }
        }
        
        internal static string buttonSaveAs {
            get {
                return ResourceManager.GetString("buttonSaveAs", resourceCulture);
            }
        }
        
        internal static string buttonSearch {
            get {
                return ResourceManager.GetString("buttonSearch", resourceCulture);
            }
        }
        
        internal static string buttonSelectExisting {
            get {
                return ResourceManager.GetString("buttonSelectExisting", resourceCulture);
            }
        }
        
        internal static string buttonSelectImage {
            get {
                return ResourceManager.GetString("buttonSelectImage", resourceCulture);
            }
        }
        
        internal static string buttonSelectNewImage {
            get {
                return ResourceManager.GetString("buttonSelectNewImage", resourceCulture);
            }
        }
        
        internal static string buttonSelectParameters {
            get {
                return ResourceManager.GetString("buttonSelectParameters", resourceCulture);
            }
        }
        
        internal static string buttonSell {
            get {
                return ResourceManager.GetString("buttonSell", resourceCulture);
            }
        }
        
        internal static string buttonShare {
            get {
                return ResourceManager.GetString("buttonShare", resourceCulture);
            }
        }
        
        internal static string buttonSharedParametersConfiguration {
            get {
                return ResourceManager.GetString("buttonSharedParametersConfiguration", resourceCulture);
            }
        }
        
        internal static string buttonShowEdit {
            get {
                return ResourceManager.GetString("buttonShowEdit", resourceCulture);
            }
        }
        
        internal static string buttonShowEditCompany {
            get {
                return ResourceManager.GetString("buttonShowEditCompany", resourceCulture);
            }
        }
        
        internal static string buttonShowHistory {
            get {
                return ResourceManager.GetString("buttonShowHistory", resourceCulture);
            }
        }
        
        internal static string buttonSortMarkLibraryElements {
            get {
                return ResourceManager.GetString("buttonSortMarkLibraryElements", resourceCulture);
            }
        }
        
        internal static string buttonStart {
            get {
                return ResourceManager.GetString("buttonStart", resourceCulture);
            }
        }
        
        internal static string buttonStartCheck {
            get {
                return ResourceManager.GetString("buttonStartCheck", resourceCulture);
            }
        }
        
        internal static string buttonStartSB {
            get {
                return ResourceManager.GetString("buttonStartSB", resourceCulture);
            }
        }
        
        internal static string buttonSubcategoriesConfiguration {
            get {
                return ResourceManager.GetString("buttonSubcategoriesConfiguration", resourceCulture);
            }
        }
        
        internal static string buttonUpdate {
            get {
                return ResourceManager.GetString("buttonUpdate", resourceCulture);
            }
        }
        
        internal static string buttonUpgradeToPro {
            get {
                return ResourceManager.GetString("buttonUpgradeToPro", resourceCulture);
            }
        }
        
        internal static string buttonXMLLoadConfiguration {
            get {
                return ResourceManager.GetString("buttonXMLLoadConfiguration", resourceCulture);
            }
        }
        
        internal static string buttonZoomIn {
            get {
                return ResourceManager.GetString("buttonZoomIn", resourceCulture);
            }
        }
        
        internal static string buttonZoomOut {
            get {
                return ResourceManager.GetString("buttonZoomOut", resourceCulture);
            }
        }
        
        internal static string CategoryName_ParameterName {
            get {
                return ResourceManager.GetString("CategoryName_ParameterName", resourceCulture);
            }
        }
        
        internal static string cButtonAddImage {
            get {
                return ResourceManager.GetString("cButtonAddImage", resourceCulture);
            }
        }
        
        internal static string cButtonMakeNewImage {
            get {
                return ResourceManager.GetString("cButtonMakeNewImage", resourceCulture);
            }
        }
        
        internal static string CButtonSelectDWFX {
            get {
                return ResourceManager.GetString("CButtonSelectDWFX", resourceCulture);
            }
        }
        
        internal static string cellValueNewSubcategryName {
            get {
                return ResourceManager.GetString("cellValueNewSubcategryName", resourceCulture);
            }
        }
        
        internal static string checkBoxAllowFreeUsersAccessLibrary {
            get {
                return ResourceManager.GetString("checkBoxAllowFreeUsersAccessLibrary", resourceCulture);
            }
        }
        
        internal static string checkBoxAllowFreeUsersToPerformLibraryModifications {
            get {
                return ResourceManager.GetString("checkBoxAllowFreeUsersToPerformLibraryModifications", resourceCulture);
            }
        }
        
        internal static string checkBoxAllowOthersToPerformLibraryModifications {
            get {
                return ResourceManager.GetString("checkBoxAllowOthersToPerformLibraryModifications", resourceCulture);
            }
        }
        
        internal static string checkBoxAllowSharingOfTheLibrary {
            get {
                return ResourceManager.GetString("checkBoxAllowSharingOfTheLibrary", resourceCulture);
            }
        }
        
        internal static string checkBoxAllowSharingOfTheList {
            get {
                return ResourceManager.GetString("checkBoxAllowSharingOfTheList", resourceCulture);
            }
        }
        
        internal static string checkBoxCheckForNewTypes {
            get {
                return ResourceManager.GetString("checkBoxCheckForNewTypes", resourceCulture);
            }
        }
        
        internal static string checkBoxCheckInstanceParameters {
            get {
                return ResourceManager.GetString("checkBoxCheckInstanceParameters", resourceCulture);
            }
        }
        
        internal static string checkBoxCreateDWFX {
            get {
                return ResourceManager.GetString("checkBoxCreateDWFX", resourceCulture);
            }
        }
        
        internal static string checkBoxCreateDWFX2 {
            get {
                return ResourceManager.GetString("checkBoxCreateDWFX2", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteAllDWFFiles {
            get {
                return ResourceManager.GetString("checkBoxDeleteAllDWFFiles", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteAllFamilyBackupFiles {
            get {
                return ResourceManager.GetString("checkBoxDeleteAllFamilyBackupFiles", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteAllLibraryElements {
            get {
                return ResourceManager.GetString("checkBoxDeleteAllLibraryElements", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteAllPNGFiles {
            get {
                return ResourceManager.GetString("checkBoxDeleteAllPNGFiles", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteAllProjectBackupFiles {
            get {
                return ResourceManager.GetString("checkBoxDeleteAllProjectBackupFiles", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteBackUps {
            get {
                return ResourceManager.GetString("checkBoxDeleteBackUps", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteMainLibraryXMLFile {
            get {
                return ResourceManager.GetString("checkBoxDeleteMainLibraryXMLFile", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteModificationFiles {
            get {
                return ResourceManager.GetString("checkBoxDeleteModificationFiles", resourceCulture);
            }
        }
        
        internal static string checkBoxDeleteNotUsedItems {
            get {
                return ResourceManager.GetString("checkBoxDeleteNotUsedItems", resourceCulture);
            }
        }
        
        internal static string checkBoxExportDWFX {
            get {
                return ResourceManager.GetString("checkBoxExportDWFX", resourceCulture);
            }
        }
        
        internal static string checkBoxFillPatterns {
            get {
                return ResourceManager.GetString("checkBoxFillPatterns", resourceCulture);
            }
        }
        
        internal static string checkBoxFreeModel {
            get {
                return ResourceManager.GetString("checkBoxFreeModel", resourceCulture);
            }
        }
        
        internal static string checkBoxInstanse {
            get {
                return ResourceManager.GetString("checkBoxInstanse", resourceCulture);
            }
        }
        
        internal static string checkBoxIsShared {
            get {
                return ResourceManager.GetString("checkBoxIsShared", resourceCulture);
            }
        }
        
        internal static string checkBoxLinePatterns {
            get {
                return ResourceManager.GetString("checkBoxLinePatterns", resourceCulture);
            }
        }
        
        internal static string checkBoxLoginAsGuest {
            get {
                return ResourceManager.GetString("checkBoxLoginAsGuest", resourceCulture);
            }
        }
        
        internal static string checkBoxMaterials {
            get {
                return ResourceManager.GetString("checkBoxMaterials", resourceCulture);
            }
        }
        
        internal static string checkBoxOverWriteParameterValues {
            get {
                return ResourceManager.GetString("checkBoxOverWriteParameterValues", resourceCulture);
            }
        }
        
        internal static string checkBoxRememberMe {
            get {
                return ResourceManager.GetString("checkBoxRememberMe", resourceCulture);
            }
        }
        
        internal static string checkBoxSearchAll {
            get {
                return ResourceManager.GetString("checkBoxSearchAll", resourceCulture);
            }
        }
        
        internal static string checkBoxShowAllCategories {
            get {
                return ResourceManager.GetString("checkBoxShowAllCategories", resourceCulture);
            }
        }
        
        internal static string checkBoxShowCgTrader {
            get {
                return ResourceManager.GetString("checkBoxShowCgTrader", resourceCulture);
            }
        }
        
        internal static string checkBoxShowElementParameters {
            get {
                return ResourceManager.GetString("checkBoxShowElementParameters", resourceCulture);
            }
        }
        
        internal static string checkBoxSubCategories {
            get {
                return ResourceManager.GetString("checkBoxSubCategories", resourceCulture);
            }
        }
        
        internal static string checkBoxUpdate3DDWF {
            get {
                return ResourceManager.GetString("checkBoxUpdate3DDWF", resourceCulture);
            }
        }
        
        internal static string checkBoxUpdateLibraryFile {
            get {
                return ResourceManager.GetString("checkBoxUpdateLibraryFile", resourceCulture);
            }
        }
        
        internal static string checkBoxUpdateThumbnails {
            get {
                return ResourceManager.GetString("checkBoxUpdateThumbnails", resourceCulture);
            }
        }
        
        internal static string CleanSettingsForm {
            get {
                return ResourceManager.GetString("CleanSettingsForm", resourceCulture);
            }
        }
        
        internal static string column_Date {
            get {
                return ResourceManager.GetString("column_Date", resourceCulture);
            }
        }
        
        internal static string column_ModificationRunDate {
            get {
                return ResourceManager.GetString("column_ModificationRunDate", resourceCulture);
            }
        }
        
        internal static string column_Name {
            get {
                return ResourceManager.GetString("column_Name", resourceCulture);
            }
        }
        
        internal static string column_OriginalFileName {
            get {
                return ResourceManager.GetString("column_OriginalFileName", resourceCulture);
            }
        }
        
        internal static string columnHeaderFormula {
            get {
                return ResourceManager.GetString("columnHeaderFormula", resourceCulture);
            }
        }
        
        internal static string columnHeaderName {
            get {
                return ResourceManager.GetString("columnHeaderName", resourceCulture);
            }
        }
        
        internal static string columnHeaderParameterFormula {
            get {
                return ResourceManager.GetString("columnHeaderParameterFormula", resourceCulture);
            }
        }
        
        internal static string columnHeaderParameterGroup {
            get {
                return ResourceManager.GetString("columnHeaderParameterGroup", resourceCulture);
            }
        }
        
        internal static string columnHeaderParameterName {
            get {
                return ResourceManager.GetString("columnHeaderParameterName", resourceCulture);
            }
        }
        
        internal static string columnHeaderParameterType {
            get {
                return ResourceManager.GetString("columnHeaderParameterType", resourceCulture);
            }
        }
        
        internal static string columnHeaderParameterUnits {
            get {
                return ResourceManager.GetString("columnHeaderParameterUnits", resourceCulture);
            }
        }
        
        internal static string columnHeaderParameterValue {
            get {
                return ResourceManager.GetString("columnHeaderParameterValue", resourceCulture);
            }
        }
        
        internal static string columnHeaderSeller {
            get {
                return ResourceManager.GetString("columnHeaderSeller", resourceCulture);
            }
        }
        
        internal static string columnHeaderVersion {
            get {
                return ResourceManager.GetString("columnHeaderVersion", resourceCulture);
            }
        }
        
        internal static string comboBoxItemAllCategories {
            get {
                return ResourceManager.GetString("comboBoxItemAllCategories", resourceCulture);
            }
        }
        
        internal static string comboBoxItemBimTreeManager {
            get {
                return ResourceManager.GetString("comboBoxItemBimTreeManager", resourceCulture);
            }
        }
        
        internal static string comboBoxItemCutOpeningPro {
            get {
                return ResourceManager.GetString("comboBoxItemCutOpeningPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemExistingParameter {
            get {
                return ResourceManager.GetString("comboBoxItemExistingParameter", resourceCulture);
            }
        }
        
        internal static string comboBoxItemFastDocumentation {
            get {
                return ResourceManager.GetString("comboBoxItemFastDocumentation", resourceCulture);
            }
        }
        
        internal static string comboBoxItemMEPEngineeringPro {
            get {
                return ResourceManager.GetString("comboBoxItemMEPEngineeringPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemNewParameter {
            get {
                return ResourceManager.GetString("comboBoxItemNewParameter", resourceCulture);
            }
        }
        
        internal static string comboBoxItemOriginal {
            get {
                return ResourceManager.GetString("comboBoxItemOriginal", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchBeginsWith {
            get {
                return ResourceManager.GetString("comboBoxItemSearchBeginsWith", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchContains {
            get {
                return ResourceManager.GetString("comboBoxItemSearchContains", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchDoesNotBeginWith {
            get {
                return ResourceManager.GetString("comboBoxItemSearchDoesNotBeginWith", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchDoesNotContain {
            get {
                return ResourceManager.GetString("comboBoxItemSearchDoesNotContain", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchDoesNotEndWith {
            get {
                return ResourceManager.GetString("comboBoxItemSearchDoesNotEndWith", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchDoesNotEqual {
            get {
                return ResourceManager.GetString("comboBoxItemSearchDoesNotEqual", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchEndsWith {
            get {
                return ResourceManager.GetString("comboBoxItemSearchEndsWith", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchEquals {
            get {
                return ResourceManager.GetString("comboBoxItemSearchEquals", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchFamilyName {
            get {
                return ResourceManager.GetString("comboBoxItemSearchFamilyName", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchFamilyType {
            get {
                return ResourceManager.GetString("comboBoxItemSearchFamilyType", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchIsGreaterThan {
            get {
                return ResourceManager.GetString("comboBoxItemSearchIsGreaterThan", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchIsGreaterThanOrEqualsTo {
            get {
                return ResourceManager.GetString("comboBoxItemSearchIsGreaterThanOrEqualsTo", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchIsLessThan {
            get {
                return ResourceManager.GetString("comboBoxItemSearchIsLessThan", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchIsLessThanOrEqualsTo {
            get {
                return ResourceManager.GetString("comboBoxItemSearchIsLessThanOrEqualsTo", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchParameterName {
            get {
                return ResourceManager.GetString("comboBoxItemSearchParameterName", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchParameterValue {
            get {
                return ResourceManager.GetString("comboBoxItemSearchParameterValue", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSearchPrice {
            get {
                return ResourceManager.GetString("comboBoxItemSearchPrice", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartAssemblies {
            get {
                return ResourceManager.GetString("comboBoxItemSmartAssemblies", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartBrowserPro {
            get {
                return ResourceManager.GetString("comboBoxItemSmartBrowserPro", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSmartModelling {
            get {
                return ResourceManager.GetString("comboBoxItemSmartModelling", resourceCulture);
            }
        }
        
        internal static string comboBoxItemSustainableDesign {
            get {
                return ResourceManager.GetString("comboBoxItemSustainableDesign", resourceCulture);
            }
        }
        
        internal static string comboBoxItemWoodFraming {
            get {
                return ResourceManager.GetString("comboBoxItemWoodFraming", resourceCulture);
            }
        }
        
        internal static string commandAbout {
            get {
                return ResourceManager.GetString("commandAbout", resourceCulture);
            }
        }
        
        internal static string commandCreateSharedParameters {
            get {
                return ResourceManager.GetString("commandCreateSharedParameters", resourceCulture);
            }
        }
        
        internal static string commandCreateSharedParametersTooltip {
            get {
                return ResourceManager.GetString("commandCreateSharedParametersTooltip", resourceCulture);
            }
        }
        
        internal static string commandCreateSubCategory {
            get {
                return ResourceManager.GetString("commandCreateSubCategory", resourceCulture);
            }
        }
        
        internal static string commandCreateSubCategoryTooltip {
            get {
                return ResourceManager.GetString("commandCreateSubCategoryTooltip", resourceCulture);
            }
        }
        
        internal static string commandCreateXmlDataFile {
            get {
                return ResourceManager.GetString("commandCreateXmlDataFile", resourceCulture);
            }
        }
        
        internal static string commandExportImageForSell {
            get {
                return ResourceManager.GetString("commandExportImageForSell", resourceCulture);
            }
        }
        
        internal static string commandFamilyBrowser {
            get {
                return ResourceManager.GetString("commandFamilyBrowser", resourceCulture);
            }
        }
        
        internal static string commandGeneralConfiguration {
            get {
                return ResourceManager.GetString("commandGeneralConfiguration", resourceCulture);
            }
        }
        
        internal static string commandHelp {
            get {
                return ResourceManager.GetString("commandHelp", resourceCulture);
            }
        }

        internal static string commandInternalFamilyBrowser {
            get {
                return ResourceManager.GetString("commandInternalFamilyBrowser", resourceCulture);
            }
        }

        internal static string CommandLogin {
            get {
                return ResourceManager.GetString("CommandLogin", resourceCulture);
            }
        }
        
        internal static string CommandLogout {
            get {
                return ResourceManager.GetString("CommandLogout", resourceCulture);
            }
        }
        
        internal static string CommandModifyFamilies {
            get {
                return ResourceManager.GetString("CommandModifyFamilies", resourceCulture);
            }
        }
        
        internal static string CommandModifyFamiliesTooltip {
            get {
                return ResourceManager.GetString("CommandModifyFamiliesTooltip", resourceCulture);
            }
        }
        
        internal static string CommandOpenAndModifyFamilies {
            get {
                return ResourceManager.GetString("CommandOpenAndModifyFamilies", resourceCulture);
            }
        }
        
        internal static string CommandOpenAndModifyFamiliesTooltip {
            get {
                return ResourceManager.GetString("CommandOpenAndModifyFamiliesTooltip", resourceCulture);
            }
        }
        
        internal static string commandProjectFamilyBrowser {
            get {
                return ResourceManager.GetString("commandProjectFamilyBrowser", resourceCulture);
            }
        }
        
        internal static string commandProjectFamilyBrowserRibbon {
            get {
                return ResourceManager.GetString("commandProjectFamilyBrowserRibbon", resourceCulture);
            }
        }
        
        internal static string commandProjectFamilyBrowserTooltip {
            get {
                return ResourceManager.GetString("commandProjectFamilyBrowserTooltip", resourceCulture);
            }
        }
        
        internal static string commandProjectFamilyBrowserTooltipLong {
            get {
                return ResourceManager.GetString("commandProjectFamilyBrowserTooltipLong", resourceCulture);
            }
        }
        
        internal static string commandPurgeFamily {
            get {
                return ResourceManager.GetString("commandPurgeFamily", resourceCulture);
            }
        }
        
        internal static string commandSubCategoriesDataLoadConfiguration {
            get {
                return ResourceManager.GetString("commandSubCategoriesDataLoadConfiguration", resourceCulture);
            }
        }
        
        internal static string commandSubCategoriesDataLoadConfigurationTooltip {
            get {
                return ResourceManager.GetString("commandSubCategoriesDataLoadConfigurationTooltip", resourceCulture);
            }
        }
        
        internal static string CommandTransferUnits {
            get {
                return ResourceManager.GetString("CommandTransferUnits", resourceCulture);
            }
        }
        
        internal static string CommandTransferUnitsTooltip {
            get {
                return ResourceManager.GetString("CommandTransferUnitsTooltip", resourceCulture);
            }
        }
        
        internal static string CommandTransferUnitsTooltipLong {
            get {
                return ResourceManager.GetString("CommandTransferUnitsTooltipLong", resourceCulture);
            }
        }
        
        internal static string commandUpdate {
            get {
                return ResourceManager.GetString("commandUpdate", resourceCulture);
            }
        }
        
        internal static string CommandUpdateFamiliesFromLibrary {
            get {
                return ResourceManager.GetString("CommandUpdateFamiliesFromLibrary", resourceCulture);
            }
        }
        
        internal static string CommandUpdateFamiliesFromLibrarySplit {
            get {
                return ResourceManager.GetString("CommandUpdateFamiliesFromLibrarySplit", resourceCulture);
            }
        }
        
        internal static string CommandUpdateFamiliesFromLibraryTooltip {
            get {
                return ResourceManager.GetString("CommandUpdateFamiliesFromLibraryTooltip", resourceCulture);
            }
        }
        
        internal static string CommandUpdateFamiliesFromLibraryTooltipLong {
            get {
                return ResourceManager.GetString("CommandUpdateFamiliesFromLibraryTooltipLong", resourceCulture);
            }
        }
        
        internal static string commandUpdateFamily {
            get {
                return ResourceManager.GetString("commandUpdateFamily", resourceCulture);
            }
        }
        
        internal static string CommandUpgradeFamilies {
            get {
                return ResourceManager.GetString("CommandUpgradeFamilies", resourceCulture);
            }
        }
        
        internal static string CommandUpgradeFamiliesTooltip {
            get {
                return ResourceManager.GetString("CommandUpgradeFamiliesTooltip", resourceCulture);
            }
        }
        
        internal static string CommandUpgradeFamiliesTooltipLong {
            get {
                return ResourceManager.GetString("CommandUpgradeFamiliesTooltipLong", resourceCulture);
            }
        }
        
        internal static string CommandUpgradeProjects {
            get {
                return ResourceManager.GetString("CommandUpgradeProjects", resourceCulture);
            }
        }
        
        internal static string CommandUpgradeProjectsTooltip {
            get {
                return ResourceManager.GetString("CommandUpgradeProjectsTooltip", resourceCulture);
            }
        }
        
        internal static string CommandUpgradeProjectsTooltipLong {
            get {
                return ResourceManager.GetString("CommandUpgradeProjectsTooltipLong", resourceCulture);
            }
        }
        
        internal static string ConfigureTreeForm {
            get {
                return ResourceManager.GetString("ConfigureTreeForm", resourceCulture);
            }
        }
        
        internal static string ConfigureTreeFormTooltip {
            get {
                return ResourceManager.GetString("ConfigureTreeFormTooltip", resourceCulture);
            }
        }
        
        internal static string DdwfForm {
            get {
                return ResourceManager.GetString("DdwfForm", resourceCulture);
            }
        }
        
        internal static string FamilyLoadAndSearchForm {
            get {
                return ResourceManager.GetString("FamilyLoadAndSearchForm", resourceCulture);
            }
        }
        
        internal static string FormAddParameter {
            get {
                return ResourceManager.GetString("FormAddParameter", resourceCulture);
            }
        }
        
        internal static string FormCGTraderInformation {
            get {
                return ResourceManager.GetString("FormCGTraderInformation", resourceCulture);
            }
        }
        
        internal static string FormEnterModificationName {
            get {
                return ResourceManager.GetString("FormEnterModificationName", resourceCulture);
            }
        }
        
        internal static string FormJobHistory {
            get {
                return ResourceManager.GetString("FormJobHistory", resourceCulture);
            }
        }
        
        internal static string FormJobStoringInformation {
            get {
                return ResourceManager.GetString("FormJobStoringInformation", resourceCulture);
            }
        }
        
        internal static string FormModifyFamilies {
            get {
                return ResourceManager.GetString("FormModifyFamilies", resourceCulture);
            }
        }
        
        internal static string FormNamingConfiguration {
            get {
                return ResourceManager.GetString("FormNamingConfiguration", resourceCulture);
            }
        }
        
        internal static string FormReloadFamilies {
            get {
                return ResourceManager.GetString("FormReloadFamilies", resourceCulture);
            }
        }
        
        internal static string FormSelectFamiliesForReoload {
            get {
                return ResourceManager.GetString("FormSelectFamiliesForReoload", resourceCulture);
            }
        }
        
        internal static string FormSelectItem {
            get {
                return ResourceManager.GetString("FormSelectItem", resourceCulture);
            }
        }
        
        internal static string FormSharedParameterReplaceSettings {
            get {
                return ResourceManager.GetString("FormSharedParameterReplaceSettings", resourceCulture);
            }
        }
        
        internal static string FormXMLInformation {
            get {
                return ResourceManager.GetString("FormXMLInformation", resourceCulture);
            }
        }
        
        internal static string GeneralConfigurationForm {
            get {
                return ResourceManager.GetString("GeneralConfigurationForm", resourceCulture);
            }
        }
        
        internal static string globalCaptionCatalogFamilies {
            get {
                return ResourceManager.GetString("globalCaptionCatalogFamilies", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategory {
            get {
                return ResourceManager.GetString("globalCaptionCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategoryName {
            get {
                return ResourceManager.GetString("globalCaptionCategoryName", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionDefaultConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionDescription {
            get {
                return ResourceManager.GetString("globalCaptionDescription", resourceCulture);
            }
        }
        
        internal static string globalCaptionDigits {
            get {
                return ResourceManager.GetString("globalCaptionDigits", resourceCulture);
            }
        }
        
        internal static string globalCaptionDirectory {
            get {
                return ResourceManager.GetString("globalCaptionDirectory", resourceCulture);
            }
        }
        
        internal static string globalCaptionFileName {
            get {
                return ResourceManager.GetString("globalCaptionFileName", resourceCulture);
            }
        }
        
        internal static string globalCaptionFolder {
            get {
                return ResourceManager.GetString("globalCaptionFolder", resourceCulture);
            }
        }
        
        internal static string globalCaptionGroup {
            get {
                return ResourceManager.GetString("globalCaptionGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsertType {
            get {
                return ResourceManager.GetString("globalCaptionInsertType", resourceCulture);
            }
        }
        
        internal static string globalCaptionIsCuttable {
            get {
                return ResourceManager.GetString("globalCaptionIsCuttable", resourceCulture);
            }
        }
        
        internal static string globalCaptionIsInstance {
            get {
                return ResourceManager.GetString("globalCaptionIsInstance", resourceCulture);
            }
        }
        
        internal static string globalCaptionLetters {
            get {
                return ResourceManager.GetString("globalCaptionLetters", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineColor {
            get {
                return ResourceManager.GetString("globalCaptionLineColor", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineWeight {
            get {
                return ResourceManager.GetString("globalCaptionLineWeight", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineWeightForCut {
            get {
                return ResourceManager.GetString("globalCaptionLineWeightForCut", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaterial {
            get {
                return ResourceManager.GetString("globalCaptionMaterial", resourceCulture);
            }
        }
        
        internal static string globalCaptionOmniClassTitle {
            get {
                return ResourceManager.GetString("globalCaptionOmniClassTitle", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterByConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionParameterByConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterGroup {
            get {
                return ResourceManager.GetString("globalCaptionParameterGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterName {
            get {
                return ResourceManager.GetString("globalCaptionParameterName", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterType {
            get {
                return ResourceManager.GetString("globalCaptionParameterType", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterTypeFamilyType {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeFamilyType", resourceCulture);
            }
        }
        
        internal static string globalCaptionParameterTypeOther {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeOther", resourceCulture);
            }
        }
        
        internal static string globalCaptionPleaseSelectConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionPrefix {
            get {
                return ResourceManager.GetString("globalCaptionPrefix", resourceCulture);
            }
        }
        
        internal static string globalCaptionProceedingData {
            get {
                return ResourceManager.GetString("globalCaptionProceedingData", resourceCulture);
            }
        }
        
        internal static string globalCaptionReadFiles {
            get {
                return ResourceManager.GetString("globalCaptionReadFiles", resourceCulture);
            }
        }
        
        internal static string globalCaptionSavedJobs {
            get {
                return ResourceManager.GetString("globalCaptionSavedJobs", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectCategories {
            get {
                return ResourceManager.GetString("globalCaptionSelectCategories", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectCategory {
            get {
                return ResourceManager.GetString("globalCaptionSelectCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelected {
            get {
                return ResourceManager.GetString("globalCaptionSelected", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectParameterToEnterValue {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameterToEnterValue", resourceCulture);
            }
        }
        
        internal static string globalCaptionSelectWhereToCopy {
            get {
                return ResourceManager.GetString("globalCaptionSelectWhereToCopy", resourceCulture);
            }
        }
        
        internal static string globalCaptionSmartBrowser {
            get {
                return ResourceManager.GetString("globalCaptionSmartBrowser", resourceCulture);
            }
        }
        
        internal static string globalCaptionStartNr {
            get {
                return ResourceManager.GetString("globalCaptionStartNr", resourceCulture);
            }
        }
        
        internal static string globalCaptionSubCategoryName {
            get {
                return ResourceManager.GetString("globalCaptionSubCategoryName", resourceCulture);
            }
        }
        
        internal static string globalCaptionSuffix {
            get {
                return ResourceManager.GetString("globalCaptionSuffix", resourceCulture);
            }
        }
        
        internal static string globalCaptionTypeName {
            get {
                return ResourceManager.GetString("globalCaptionTypeName", resourceCulture);
            }
        }
        
        internal static string globalCaptionUndifiend {
            get {
                return ResourceManager.GetString("globalCaptionUndifiend", resourceCulture);
            }
        }
        
        internal static string globalCaptionUnits {
            get {
                return ResourceManager.GetString("globalCaptionUnits", resourceCulture);
            }
        }
        
        internal static string globalCaptionUnitSystem {
            get {
                return ResourceManager.GetString("globalCaptionUnitSystem", resourceCulture);
            }
        }
        
        internal static string globalCaptionVersion {
            get {
                return ResourceManager.GetString("globalCaptionVersion", resourceCulture);
            }
        }
        
        internal static string groupBoxAvailableLibraries {
            get {
                return ResourceManager.GetString("groupBoxAvailableLibraries", resourceCulture);
            }
        }
        
        internal static string groupBoxBrowserDataStorageLocation {
            get {
                return ResourceManager.GetString("groupBoxBrowserDataStorageLocation", resourceCulture);
            }
        }
        
        internal static string groupBoxCompanyStorageLocation {
            get {
                return ResourceManager.GetString("groupBoxCompanyStorageLocation", resourceCulture);
            }
        }
        
        internal static string groupBoxConfigurations {
            get {
                return ResourceManager.GetString("groupBoxConfigurations", resourceCulture);
            }
        }
        
        internal static string groupBoxCurrentConfiguration {
            get {
                return ResourceManager.GetString("groupBoxCurrentConfiguration", resourceCulture);
            }
        }
        
        internal static string groupBoxDeleteOptions {
            get {
                return ResourceManager.GetString("groupBoxDeleteOptions", resourceCulture);
            }
        }
        
        internal static string groupBoxDwfxFile {
            get {
                return ResourceManager.GetString("groupBoxDwfxFile", resourceCulture);
            }
        }
        
        internal static string groupBoxImagePreview {
            get {
                return ResourceManager.GetString("groupBoxImagePreview", resourceCulture);
            }
        }
        
        internal static string groupBoxLogin {
            get {
                return ResourceManager.GetString("groupBoxLogin", resourceCulture);
            }
        }
        
        internal static string groupBoxMainInformation {
            get {
                return ResourceManager.GetString("groupBoxMainInformation", resourceCulture);
            }
        }
        
        internal static string groupBoxNewFolderoAdd {
            get {
                return ResourceManager.GetString("groupBoxNewFolderoAdd", resourceCulture);
            }
        }
        
        internal static string groupBoxNote {
            get {
                return ResourceManager.GetString("groupBoxNote", resourceCulture);
            }
        }
        
        internal static string groupBoxPurgeCategories {
            get {
                return ResourceManager.GetString("groupBoxPurgeCategories", resourceCulture);
            }
        }
        
        internal static string groupBoxSynchronizeData {
            get {
                return ResourceManager.GetString("groupBoxSynchronizeData", resourceCulture);
            }
        }
        
        internal static string groupBoxThumbnailAndDwfxLocation {
            get {
                return ResourceManager.GetString("groupBoxThumbnailAndDwfxLocation", resourceCulture);
            }
        }
        
        internal static string groupBoxXMLController {
            get {
                return ResourceManager.GetString("groupBoxXMLController", resourceCulture);
            }
        }
        
        internal static string groupFamilyBrowsers {
            get {
                return ResourceManager.GetString("groupFamilyBrowsers", resourceCulture);
            }
        }
        
        internal static string ImagePreviewForm {
            get {
                return ResourceManager.GetString("ImagePreviewForm", resourceCulture);
            }
        }
        
        internal static string InternalFamilyLoadAndSearchForm {
            get {
                return ResourceManager.GetString("InternalFamilyLoadAndSearchForm", resourceCulture);
            }
        }
        
        internal static string labelAboutText {
            get {
                return ResourceManager.GetString("labelAboutText", resourceCulture);
            }
        }
        
        internal static string labelAddedDaysAgo {
            get {
                return ResourceManager.GetString("labelAddedDaysAgo", resourceCulture);
            }
        }
        
        internal static string labelAddedHoursAgo {
            get {
                return ResourceManager.GetString("labelAddedHoursAgo", resourceCulture);
            }
        }
        
        internal static string labelAddedMinuteAgo {
            get {
                return ResourceManager.GetString("labelAddedMinuteAgo", resourceCulture);
            }
        }
        
        internal static string labelAdditionalnformation {
            get {
                return ResourceManager.GetString("labelAdditionalnformation", resourceCulture);
            }
        }
        
        internal static string labelAddNewFolders {
            get {
                return ResourceManager.GetString("labelAddNewFolders", resourceCulture);
            }
        }
        
        internal static string labelAddRemoveFolders {
            get {
                return ResourceManager.GetString("labelAddRemoveFolders", resourceCulture);
            }
        }
        
        internal static string labelPelreliaCloudAccesabilityCanBeChangedLater {
            get {
                return ResourceManager.GetString("labelPelreliaCloudAccesabilityCanBeChangedLater", resourceCulture);
            }
        }
        
        internal static string labelPelreliaCloudUrl {
            get {
                return ResourceManager.GetString("labelPelreliaCloudUrl", resourceCulture);
            }
        }
        
        internal static string labelAgreement {
            get {
                return ResourceManager.GetString("labelAgreement", resourceCulture);
            }
        }
        
        internal static string labelAllElementsAndSupportingFilesWillBeLoadedCloud {
            get {
                return ResourceManager.GetString("labelAllElementsAndSupportingFilesWillBeLoadedCloud", resourceCulture);
            }
        }
        
        internal static string labelAllElementsAndSupportingFilesWillBeLoadedLocal {
            get {
                return ResourceManager.GetString("labelAllElementsAndSupportingFilesWillBeLoadedLocal", resourceCulture);
            }
        }
        
        internal static string labelAllSubfoldersAreAddedWithTheSelectedFolder {
            get {
                return ResourceManager.GetString("labelAllSubfoldersAreAddedWithTheSelectedFolder", resourceCulture);
            }
        }
        
        internal static string labelAnd {
            get {
                return ResourceManager.GetString("labelAnd", resourceCulture);
            }
        }
        
        internal static string labelAscending {
            get {
                return ResourceManager.GetString("labelAscending", resourceCulture);
            }
        }
        
        internal static string labelCategory {
            get {
                return ResourceManager.GetString("labelCategory", resourceCulture);
            }
        }
        
        internal static string labelCGSuported {
            get {
                return ResourceManager.GetString("labelCGSuported", resourceCulture);
            }
        }
        
        internal static string labelChangedBuiltInParameterType {
            get {
                return ResourceManager.GetString("labelChangedBuiltInParameterType", resourceCulture);
            }
        }
        
        internal static string labelChangedInstanceType {
            get {
                return ResourceManager.GetString("labelChangedInstanceType", resourceCulture);
            }
        }
        
        internal static string labelChangedParameterGroup {
            get {
                return ResourceManager.GetString("labelChangedParameterGroup", resourceCulture);
            }
        }
        
        internal static string labelChangedParameterType {
            get {
                return ResourceManager.GetString("labelChangedParameterType", resourceCulture);
            }
        }
        
        internal static string labelChangedValue {
            get {
                return ResourceManager.GetString("labelChangedValue", resourceCulture);
            }
        }
        
        internal static string labelChooseDefaultDownloadPath {
            get {
                return ResourceManager.GetString("labelChooseDefaultDownloadPath", resourceCulture);
            }
        }
        
        internal static string labelChooseElementsToBeUpdated {
            get {
                return ResourceManager.GetString("labelChooseElementsToBeUpdated", resourceCulture);
            }
        }
        
        internal static string labelChooseElementsToDelete {
            get {
                return ResourceManager.GetString("labelChooseElementsToDelete", resourceCulture);
            }
        }
        
        internal static string labelChoosePermissionsLibrary {
            get {
                return ResourceManager.GetString("labelChoosePermissionsLibrary", resourceCulture);
            }
        }
        
        internal static string labelCloud {
            get {
                return ResourceManager.GetString("labelCloud", resourceCulture);
            }
        }
        
        internal static string labelCollectingMaterials {
            get {
                return ResourceManager.GetString("labelCollectingMaterials", resourceCulture);
            }
        }
        
        internal static string labelCompanyName {
            get {
                return ResourceManager.GetString("labelCompanyName", resourceCulture);
            }
        }
        
        internal static string labelConfigureFiltering {
            get {
                return ResourceManager.GetString("labelConfigureFiltering", resourceCulture);
            }
        }
        
        internal static string labelConfigureGrouping {
            get {
                return ResourceManager.GetString("labelConfigureGrouping", resourceCulture);
            }
        }
        
        internal static string labelConfigureNumbering {
            get {
                return ResourceManager.GetString("labelConfigureNumbering", resourceCulture);
            }
        }
        
        internal static string labelConfigureSorting {
            get {
                return ResourceManager.GetString("labelConfigureSorting", resourceCulture);
            }
        }
        
        internal static string labelConfigureSortMark {
            get {
                return ResourceManager.GetString("labelConfigureSortMark", resourceCulture);
            }
        }
        
        internal static string labelConfigureYourLibrary {
            get {
                return ResourceManager.GetString("labelConfigureYourLibrary", resourceCulture);
            }
        }
        
        internal static string labelConnectedFolders {
            get {
                return ResourceManager.GetString("labelConnectedFolders", resourceCulture);
            }
        }
        
        internal static string labelConnectExistingLibrary {
            get {
                return ResourceManager.GetString("labelConnectExistingLibrary", resourceCulture);
            }
        }
        
        internal static string labelConnectFromCloud {
            get {
                return ResourceManager.GetString("labelConnectFromCloud", resourceCulture);
            }
        }
        
        internal static string labelConnectFromLocalDrive {
            get {
                return ResourceManager.GetString("labelConnectFromLocalDrive", resourceCulture);
            }
        }
        
        internal static string labelCost {
            get {
                return ResourceManager.GetString("labelCost", resourceCulture);
            }
        }
        
        internal static string labelCount {
            get {
                return ResourceManager.GetString("labelCount", resourceCulture);
            }
        }
        
        internal static string labelCreateAndShareNewLibrary {
            get {
                return ResourceManager.GetString("labelCreateAndShareNewLibrary", resourceCulture);
            }
        }
        
        internal static string labelCreateFromExistingSharedFile {
            get {
                return ResourceManager.GetString("labelCreateFromExistingSharedFile", resourceCulture);
            }
        }
        
        internal static string labelCreateInCloud {
            get {
                return ResourceManager.GetString("labelCreateInCloud", resourceCulture);
            }
        }
        
        internal static string labelCreateModify {
            get {
                return ResourceManager.GetString("labelCreateModify", resourceCulture);
            }
        }
        
        internal static string labelCreateNew {
            get {
                return ResourceManager.GetString("labelCreateNew", resourceCulture);
            }
        }
        
        internal static string labelCreateNewLibrary {
            get {
                return ResourceManager.GetString("labelCreateNewLibrary", resourceCulture);
            }
        }
        
        internal static string labelCreateNewParameter {
            get {
                return ResourceManager.GetString("labelCreateNewParameter", resourceCulture);
            }
        }
        
        internal static string labelCreateOnLocalDrive {
            get {
                return ResourceManager.GetString("labelCreateOnLocalDrive", resourceCulture);
            }
        }
        
        internal static string labelCreateOnNetworkDrive {
            get {
                return ResourceManager.GetString("labelCreateOnNetworkDrive", resourceCulture);
            }
        }
        
        internal static string labelCreatesMissing3DDWFFiles {
            get {
                return ResourceManager.GetString("labelCreatesMissing3DDWFFiles", resourceCulture);
            }
        }
        
        internal static string labelDateCreated {
            get {
                return ResourceManager.GetString("labelDateCreated", resourceCulture);
            }
        }
        
        internal static string labelDateModified {
            get {
                return ResourceManager.GetString("labelDateModified", resourceCulture);
            }
        }
        
        internal static string labelDefinedByFormula {
            get {
                return ResourceManager.GetString("labelDefinedByFormula", resourceCulture);
            }
        }
        
        internal static string labelDeleteBackups {
            get {
                return ResourceManager.GetString("labelDeleteBackups", resourceCulture);
            }
        }
        
        internal static string labelDeletedParameter {
            get {
                return ResourceManager.GetString("labelDeletedParameter", resourceCulture);
            }
        }
        
        internal static string labelDeleteFamilyBackups {
            get {
                return ResourceManager.GetString("labelDeleteFamilyBackups", resourceCulture);
            }
        }
        
        internal static string labelDeleteLibrary {
            get {
                return ResourceManager.GetString("labelDeleteLibrary", resourceCulture);
            }
        }
        
        internal static string labelDeleteLibraryOrItsComponents {
            get {
                return ResourceManager.GetString("labelDeleteLibraryOrItsComponents", resourceCulture);
            }
        }
        
        internal static string labelDescending {
            get {
                return ResourceManager.GetString("labelDescending", resourceCulture);
            }
        }
        
        internal static string labelDescription {
            get {
                return ResourceManager.GetString("labelDescription", resourceCulture);
            }
        }
        
        internal static string labelDescriptionEnter {
            get {
                return ResourceManager.GetString("labelDescriptionEnter", resourceCulture);
            }
        }
        
        internal static string labelDownloadLibrary {
            get {
                return ResourceManager.GetString("labelDownloadLibrary", resourceCulture);
            }
        }
        
        internal static string labelDownloadLibraryOrComponents {
            get {
                return ResourceManager.GetString("labelDownloadLibraryOrComponents", resourceCulture);
            }
        }
        
        internal static string labelDownloadWholeLibrary {
            get {
                return ResourceManager.GetString("labelDownloadWholeLibrary", resourceCulture);
            }
        }
        
        internal static string labelDoYouWantToSynchronize {
            get {
                return ResourceManager.GetString("labelDoYouWantToSynchronize", resourceCulture);
            }
        }
        
        internal static string labelEditLibraryInformation {
            get {
                return ResourceManager.GetString("labelEditLibraryInformation", resourceCulture);
            }
        }
        
        internal static string labelEditWhoCanViewModifyChosenLibrary {
            get {
                return ResourceManager.GetString("labelEditWhoCanViewModifyChosenLibrary", resourceCulture);
            }
        }
        
        internal static string labelEmail {
            get {
                return ResourceManager.GetString("labelEmail", resourceCulture);
            }
        }
        
        internal static string labelEnterModificationName {
            get {
                return ResourceManager.GetString("labelEnterModificationName", resourceCulture);
            }
        }
        
        internal static string labelErrorLibraryWithThisNameExist {
            get {
                return ResourceManager.GetString("labelErrorLibraryWithThisNameExist", resourceCulture);
            }
        }
        
        internal static string labelErrorLocationDoesNotExist {
            get {
                return ResourceManager.GetString("labelErrorLocationDoesNotExist", resourceCulture);
            }
        }
        
        internal static string labelFamilies {
            get {
                return ResourceManager.GetString("labelFamilies", resourceCulture);
            }
        }
        
        internal static string labelFamiliesByCategories {
            get {
                return ResourceManager.GetString("labelFamiliesByCategories", resourceCulture);
            }
        }
        
        internal static string labelFamiliesByVersion {
            get {
                return ResourceManager.GetString("labelFamiliesByVersion", resourceCulture);
            }
        }
        
        internal static string labelFamily {
            get {
                return ResourceManager.GetString("labelFamily", resourceCulture);
            }
        }
        
        internal static string labelFamilyBrowser {
            get {
                return ResourceManager.GetString("labelFamilyBrowser", resourceCulture);
            }
        }
        
        internal static string labelFamilyParameter {
            get {
                return ResourceManager.GetString("labelFamilyParameter", resourceCulture);
            }
        }

        internal static string labelFeatureNR8 {
            get {
                return ResourceManager.GetString("labelFeatureNR8", resourceCulture);
            }
        }

        internal static string labelFeatureNR9 {
            get {
                return ResourceManager.GetString("labelFeatureNR9", resourceCulture);
            }
        }

        internal static string labelFeaturesofComparableProducts {
            get {
                return ResourceManager.GetString("labelFeaturesofComparableProducts", resourceCulture);
            }
        }
        
        internal static string labelFile {
            get {
                return ResourceManager.GetString("labelFile", resourceCulture);
            }
        }
        
        internal static string labelFileLocation {
            get {
                return ResourceManager.GetString("labelFileLocation", resourceCulture);
            }
        }
        
        internal static string labelFileSize {
            get {
                return ResourceManager.GetString("labelFileSize", resourceCulture);
            }
        }
        
        internal static string labelFilter {
            get {
                return ResourceManager.GetString("labelFilter", resourceCulture);
            }
        }
        
        internal static string labelFilterBy {
            get {
                return ResourceManager.GetString("labelFilterBy", resourceCulture);
            }
        }
        
        internal static string labelFiltering {
            get {
                return ResourceManager.GetString("labelFiltering", resourceCulture);
            }
        }
        
        internal static string labelFolderForThumbnailsAnd3DDWFFiles {
            get {
                return ResourceManager.GetString("labelFolderForThumbnailsAnd3DDWFFiles", resourceCulture);
            }
        }
        
        internal static string labelFoldersConnectedTo {
            get {
                return ResourceManager.GetString("labelFoldersConnectedTo", resourceCulture);
            }
        }
        
        internal static string labelFoldersOfElementsLoaded {
            get {
                return ResourceManager.GetString("labelFoldersOfElementsLoaded", resourceCulture);
            }
        }
        
        internal static string labelFoldersToConnectTo {
            get {
                return ResourceManager.GetString("labelFoldersToConnectTo", resourceCulture);
            }
        }
        
        internal static string labelForCreateExplanation {
            get {
                return ResourceManager.GetString("labelForCreateExplanation", resourceCulture);
            }
        }
        
        internal static string labelForLibraryInformationExplanation {
            get {
                return ResourceManager.GetString("labelForLibraryInformationExplanation", resourceCulture);
            }
        }
        
        internal static string labelForLoadExplanation {
            get {
                return ResourceManager.GetString("labelForLoadExplanation", resourceCulture);
            }
        }
        
        internal static string labelForManageSelectedExplanation {
            get {
                return ResourceManager.GetString("labelForManageSelectedExplanation", resourceCulture);
            }
        }
        
        internal static string labelForUpdateWithoutAdditionalSettings {
            get {
                return ResourceManager.GetString("labelForUpdateWithoutAdditionalSettings", resourceCulture);
            }
        }
        
        internal static string labelFreeUsersWillBeAbleToPerform {
            get {
                return ResourceManager.GetString("labelFreeUsersWillBeAbleToPerform", resourceCulture);
            }
        }
        
        internal static string labelGetStarted {
            get {
                return ResourceManager.GetString("labelGetStarted", resourceCulture);
            }
        }
        
        internal static string labelGoToSettingsAndManageYourLibraries {
            get {
                return ResourceManager.GetString("labelGoToSettingsAndManageYourLibraries", resourceCulture);
            }
        }
        
        internal static string labelGrouping {
            get {
                return ResourceManager.GetString("labelGrouping", resourceCulture);
            }
        }
        
        internal static string labelGroupingTabDescription {
            get {
                return ResourceManager.GetString("labelGroupingTabDescription", resourceCulture);
            }
        }
        
        internal static string labelHelp {
            get {
                return ResourceManager.GetString("labelHelp", resourceCulture);
            }
        }
        
        internal static string labelHostType {
            get {
                return ResourceManager.GetString("labelHostType", resourceCulture);
            }
        }
        
        internal static string labelInstanceParameter {
            get {
                return ResourceManager.GetString("labelInstanceParameter", resourceCulture);
            }
        }
        
        internal static string labelItemsCount {
            get {
                return ResourceManager.GetString("labelItemsCount", resourceCulture);
            }
        }
        
        internal static string labelJobHistory {
            get {
                return ResourceManager.GetString("labelJobHistory", resourceCulture);
            }
        }
        
        internal static string labelKeyWords {
            get {
                return ResourceManager.GetString("labelKeyWords", resourceCulture);
            }
        }
        
        internal static string labelLibraryAccessControl {
            get {
                return ResourceManager.GetString("labelLibraryAccessControl", resourceCulture);
            }
        }
        
        internal static string labelLibraryAlreadyExists {
            get {
                return ResourceManager.GetString("labelLibraryAlreadyExists", resourceCulture);
            }
        }
        
        internal static string labelLibraryInformation {
            get {
                return ResourceManager.GetString("labelLibraryInformation", resourceCulture);
            }
        }
        
        internal static string labelLibraryName {
            get {
                return ResourceManager.GetString("labelLibraryName", resourceCulture);
            }
        }
        
        internal static string labelLibraryNameAlreadyExists {
            get {
                return ResourceManager.GetString("labelLibraryNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string labelLibraryNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("labelLibraryNameCannotBeEmpty", resourceCulture);
            }
        }
        
        internal static string labelLibrarySize {
            get {
                return ResourceManager.GetString("labelLibrarySize", resourceCulture);
            }
        }
        
        internal static string labelLibraryThumbnail {
            get {
                return ResourceManager.GetString("labelLibraryThumbnail", resourceCulture);
            }
        }
        
        internal static string labelLoadedElementsFromFolders {
            get {
                return ResourceManager.GetString("labelLoadedElementsFromFolders", resourceCulture);
            }
        }
        
        internal static string labelLoading {
            get {
                return ResourceManager.GetString("labelLoading", resourceCulture);
            }
        }
        
        internal static string labelLocal {
            get {
                return ResourceManager.GetString("labelLocal", resourceCulture);
            }
        }
        
        internal static string labelLocalLibraries {
            get {
                return ResourceManager.GetString("labelLocalLibraries", resourceCulture);
            }
        }
        
        internal static string labelLocationForTheSBLibraryFile {
            get {
                return ResourceManager.GetString("labelLocationForTheSBLibraryFile", resourceCulture);
            }
        }
        
        internal static string labelLock {
            get {
                return ResourceManager.GetString("labelLock", resourceCulture);
            }
        }
        
        internal static string labelLogin {
            get {
                return ResourceManager.GetString("labelLogin", resourceCulture);
            }
        }
        
        internal static string labelMainLibraryFileLocation {
            get {
                return ResourceManager.GetString("labelMainLibraryFileLocation", resourceCulture);
            }
        }
        
        internal static string labelManageConnectedFolders {
            get {
                return ResourceManager.GetString("labelManageConnectedFolders", resourceCulture);
            }
        }
        
        internal static string labelManageLibrary {
            get {
                return ResourceManager.GetString("labelManageLibrary", resourceCulture);
            }
        }
        
        internal static string labelManageSelectedLibrary {
            get {
                return ResourceManager.GetString("labelManageSelectedLibrary", resourceCulture);
            }
        }
        
        internal static string labelManufacturer {
            get {
                return ResourceManager.GetString("labelManufacturer", resourceCulture);
            }
        }
        
        internal static string labelMessage {
            get {
                return ResourceManager.GetString("labelMessage", resourceCulture);
            }
        }
        
        internal static string labelModifiedDaysAgo {
            get {
                return ResourceManager.GetString("labelModifiedDaysAgo", resourceCulture);
            }
        }
        
        internal static string labelModifiedHoursAgo {
            get {
                return ResourceManager.GetString("labelModifiedHoursAgo", resourceCulture);
            }
        }
        
        internal static string labelModifiedMinutesAgo {
            get {
                return ResourceManager.GetString("labelModifiedMinutesAgo", resourceCulture);
            }
        }
        
        internal static string labelModifiedParameter {
            get {
                return ResourceManager.GetString("labelModifiedParameter", resourceCulture);
            }
        }
        
        internal static string labelNetwork {
            get {
                return ResourceManager.GetString("labelNetwork", resourceCulture);
            }
        }
        
        internal static string labelNewDate {
            get {
                return ResourceManager.GetString("labelNewDate", resourceCulture);
            }
        }
        
        internal static string labelNewLibraryName {
            get {
                return ResourceManager.GetString("labelNewLibraryName", resourceCulture);
            }
        }
        
        internal static string labelNewMember {
            get {
                return ResourceManager.GetString("labelNewMember", resourceCulture);
            }
        }
        
        internal static string labelNewParameter {
            get {
                return ResourceManager.GetString("labelNewParameter", resourceCulture);
            }
        }
        
        internal static string labelNewSharedParameter {
            get {
                return ResourceManager.GetString("labelNewSharedParameter", resourceCulture);
            }
        }
        
        internal static string labelNewType {
            get {
                return ResourceManager.GetString("labelNewType", resourceCulture);
            }
        }
        
        internal static string labelNone {
            get {
                return ResourceManager.GetString("labelNone", resourceCulture);
            }
        }
        
        internal static string labelNoParameter {
            get {
                return ResourceManager.GetString("labelNoParameter", resourceCulture);
            }
        }
        
        internal static string labelNumbering {
            get {
                return ResourceManager.GetString("labelNumbering", resourceCulture);
            }
        }
        
        internal static string labelNumberingElements {
            get {
                return ResourceManager.GetString("labelNumberingElements", resourceCulture);
            }
        }
        
        internal static string labelNumberingTabDescription {
            get {
                return ResourceManager.GetString("labelNumberingTabDescription", resourceCulture);
            }
        }
        
        internal static string labelNumberOfBackups {
            get {
                return ResourceManager.GetString("labelNumberOfBackups", resourceCulture);
            }
        }
        
        internal static string labelNumberOfElements {
            get {
                return ResourceManager.GetString("labelNumberOfElements", resourceCulture);
            }
        }
        
        internal static string labelOtherUsersWillBeAbleToLoad {
            get {
                return ResourceManager.GetString("labelOtherUsersWillBeAbleToLoad", resourceCulture);
            }
        }
        
        internal static string labelOtherUsersWillBeAbleToLoadibrary {
            get {
                return ResourceManager.GetString("labelOtherUsersWillBeAbleToLoadibrary", resourceCulture);
            }
        }
        
        internal static string labelOtherUsersWillBeAbleToPerform {
            get {
                return ResourceManager.GetString("labelOtherUsersWillBeAbleToPerform", resourceCulture);
            }
        }
        
        internal static string labelParameterGroup {
            get {
                return ResourceManager.GetString("labelParameterGroup", resourceCulture);
            }
        }
        
        internal static string labelParameterName {
            get {
                return ResourceManager.GetString("labelParameterName", resourceCulture);
            }
        }
        
        internal static string labelParameters {
            get {
                return ResourceManager.GetString("labelParameters", resourceCulture);
            }
        }
        
        internal static string labelParameterType {
            get {
                return ResourceManager.GetString("labelParameterType", resourceCulture);
            }
        }
        
        internal static string labelPassword {
            get {
                return ResourceManager.GetString("labelPassword", resourceCulture);
            }
        }
        
        internal static string labelPersonCreated {
            get {
                return ResourceManager.GetString("labelPersonCreated", resourceCulture);
            }
        }
        
        internal static string labelPersonModified {
            get {
                return ResourceManager.GetString("labelPersonModified", resourceCulture);
            }
        }
        
        internal static string labelPublicLibraries {
            get {
                return ResourceManager.GetString("labelPublicLibraries", resourceCulture);
            }
        }
        
        internal static string labelQuickHide {
            get {
                return ResourceManager.GetString("labelQuickHide", resourceCulture);
            }
        }
        
        internal static string labelQuickSearch {
            get {
                return ResourceManager.GetString("labelQuickSearch", resourceCulture);
            }
        }
        
        internal static string labelQuickUpdate {
            get {
                return ResourceManager.GetString("labelQuickUpdate", resourceCulture);
            }
        }
        
        internal static string labelRegister {
            get {
                return ResourceManager.GetString("labelRegister", resourceCulture);
            }
        }
        
        internal static string labelRemoveLibraryFromCloud {
            get {
                return ResourceManager.GetString("labelRemoveLibraryFromCloud", resourceCulture);
            }
        }
        
        internal static string labelRemovePublicLibrary {
            get {
                return ResourceManager.GetString("labelRemovePublicLibrary", resourceCulture);
            }
        }
        
        internal static string labelRemoveSelectedLibrary {
            get {
                return ResourceManager.GetString("labelRemoveSelectedLibrary", resourceCulture);
            }
        }
        
        internal static string labelRemoveSelectedLibraryFromSmartBrowserList {
            get {
                return ResourceManager.GetString("labelRemoveSelectedLibraryFromSmartBrowserList", resourceCulture);
            }
        }
        
        internal static string labelRemoveSelectedPublicLibraryFromSmartBrowser {
            get {
                return ResourceManager.GetString("labelRemoveSelectedPublicLibraryFromSmartBrowser", resourceCulture);
            }
        }
        
        internal static string labelSampleFormula {
            get {
                return ResourceManager.GetString("labelSampleFormula", resourceCulture);
            }
        }
        
        internal static string labelSaveDirectory {
            get {
                return ResourceManager.GetString("labelSaveDirectory", resourceCulture);
            }
        }
        
        internal static string labelSearch {
            get {
                return ResourceManager.GetString("labelSearch", resourceCulture);
            }
        }
        
        internal static string labelSections {
            get {
                return ResourceManager.GetString("labelSections", resourceCulture);
            }
        }
        
        internal static string labelSelectDWFXFile {
            get {
                return ResourceManager.GetString("labelSelectDWFXFile", resourceCulture);
            }
        }
        
        internal static string labelSelectedCategory {
            get {
                return ResourceManager.GetString("labelSelectedCategory", resourceCulture);
            }
        }
        
        internal static string labelSelectedFolderDoesNotContainAnyElements {
            get {
                return ResourceManager.GetString("labelSelectedFolderDoesNotContainAnyElements", resourceCulture);
            }
        }
        
        internal static string labelSelectFamilyFile {
            get {
                return ResourceManager.GetString("labelSelectFamilyFile", resourceCulture);
            }
        }
        
        internal static string labelSelectItem {
            get {
                return ResourceManager.GetString("labelSelectItem", resourceCulture);
            }
        }
        
        internal static string labelSelectLibraryFile {
            get {
                return ResourceManager.GetString("labelSelectLibraryFile", resourceCulture);
            }
        }
        
        internal static string labelSelectPurgeCategories {
            get {
                return ResourceManager.GetString("labelSelectPurgeCategories", resourceCulture);
            }
        }
        
        internal static string labelSelectView {
            get {
                return ResourceManager.GetString("labelSelectView", resourceCulture);
            }
        }
        
        internal static string labelSellerStatus {
            get {
                return ResourceManager.GetString("labelSellerStatus", resourceCulture);
            }
        }
        
        internal static string labelSharedParameter {
            get {
                return ResourceManager.GetString("labelSharedParameter", resourceCulture);
            }
        }
        
        internal static string labelShortDescription {
            get {
                return ResourceManager.GetString("labelShortDescription", resourceCulture);
            }
        }
        
        internal static string labelShowEditLibraryDescription {
            get {
                return ResourceManager.GetString("labelShowEditLibraryDescription", resourceCulture);
            }
        }
        
        internal static string labelSize {
            get {
                return ResourceManager.GetString("labelSize", resourceCulture);
            }
        }
        
        internal static string labelSizeOfBackups {
            get {
                return ResourceManager.GetString("labelSizeOfBackups", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowser {
            get {
                return ResourceManager.GetString("labelSmartBrowser", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserAnalysis {
            get {
                return ResourceManager.GetString("labelSmartBrowserAnalysis", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserDistributor {
            get {
                return ResourceManager.GetString("labelSmartBrowserDistributor", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserFree {
            get {
                return ResourceManager.GetString("labelSmartBrowserFree", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserFreeUsersWillBeAbleToLoadAndUseLibrary {
            get {
                return ResourceManager.GetString("labelSmartBrowserFreeUsersWillBeAbleToLoadAndUseLibrary", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserLibraryManager {
            get {
                return ResourceManager.GetString("labelSmartBrowserLibraryManager", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserPower {
            get {
                return ResourceManager.GetString("labelSmartBrowserPower", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserPro {
            get {
                return ResourceManager.GetString("labelSmartBrowserPro", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserSimple {
            get {
                return ResourceManager.GetString("labelSmartBrowserSimple", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserWillCreateSeparateLibrary {
            get {
                return ResourceManager.GetString("labelSmartBrowserWillCreateSeparateLibrary", resourceCulture);
            }
        }
        
        internal static string labelSmartBrowserWillCreateSeparateLibraryLocal {
            get {
                return ResourceManager.GetString("labelSmartBrowserWillCreateSeparateLibraryLocal", resourceCulture);
            }
        }
        
        internal static string labelSmartSelect {
            get {
                return ResourceManager.GetString("labelSmartSelect", resourceCulture);
            }
        }
        
        internal static string labelSortAndMarkElements {
            get {
                return ResourceManager.GetString("labelSortAndMarkElements", resourceCulture);
            }
        }
        
        internal static string labelSorting {
            get {
                return ResourceManager.GetString("labelSorting", resourceCulture);
            }
        }
        
        internal static string labelSortingTabDescription {
            get {
                return ResourceManager.GetString("labelSortingTabDescription", resourceCulture);
            }
        }
        
        internal static string labelSortMark {
            get {
                return ResourceManager.GetString("labelSortMark", resourceCulture);
            }
        }
        
        internal static string labelSortMarkTabDescription {
            get {
                return ResourceManager.GetString("labelSortMarkTabDescription", resourceCulture);
            }
        }
        
        internal static string labelSortOrder {
            get {
                return ResourceManager.GetString("labelSortOrder", resourceCulture);
            }
        }
        
        internal static string labelStopSharingLibrary {
            get {
                return ResourceManager.GetString("labelStopSharingLibrary", resourceCulture);
            }
        }
        
        internal static string labelStorageLocationForAllLibraryFiles {
            get {
                return ResourceManager.GetString("labelStorageLocationForAllLibraryFiles", resourceCulture);
            }
        }
        
        internal static string labelStorageLocationForThePreviewImagesCloud {
            get {
                return ResourceManager.GetString("labelStorageLocationForThePreviewImagesCloud", resourceCulture);
            }
        }
        
        internal static string labelStorageLocationForThePreviewImagesLocal {
            get {
                return ResourceManager.GetString("labelStorageLocationForThePreviewImagesLocal", resourceCulture);
            }
        }
        
        internal static string labelTags {
            get {
                return ResourceManager.GetString("labelTags", resourceCulture);
            }
        }
        
        internal static string labelTagsAppliedToSelection {
            get {
                return ResourceManager.GetString("labelTagsAppliedToSelection", resourceCulture);
            }
        }
        
        internal static string labelTagsInLibrary {
            get {
                return ResourceManager.GetString("labelTagsInLibrary", resourceCulture);
            }
        }
        
        internal static string labelThumbnailAnd3DDWFFilesFolder {
            get {
                return ResourceManager.GetString("labelThumbnailAnd3DDWFFilesFolder", resourceCulture);
            }
        }
        
        internal static string labelToControlYourLibraryFurther {
            get {
                return ResourceManager.GetString("labelToControlYourLibraryFurther", resourceCulture);
            }
        }
        
        internal static string labelTopFamiliesBySize {
            get {
                return ResourceManager.GetString("labelTopFamiliesBySize", resourceCulture);
            }
        }
        
        internal static string labelToStartYourSmartBrowserExperience {
            get {
                return ResourceManager.GetString("labelToStartYourSmartBrowserExperience", resourceCulture);
            }
        }
        
        internal static string labelTotal {
            get {
                return ResourceManager.GetString("labelTotal", resourceCulture);
            }
        }
        
        internal static string labelTrustedVendor {
            get {
                return ResourceManager.GetString("labelTrustedVendor", resourceCulture);
            }
        }
        
        internal static string labelType {
            get {
                return ResourceManager.GetString("labelType", resourceCulture);
            }
        }
        
        internal static string labelTypeParameter {
            get {
                return ResourceManager.GetString("labelTypeParameter", resourceCulture);
            }
        }
        
        internal static string labelUndefined {
            get {
                return ResourceManager.GetString("labelUndefined", resourceCulture);
            }
        }
        
        internal static string labelUnLock {
            get {
                return ResourceManager.GetString("labelUnLock", resourceCulture);
            }
        }
        
        internal static string labelUpdateLibrary {
            get {
                return ResourceManager.GetString("labelUpdateLibrary", resourceCulture);
            }
        }

        internal static string labelUpdatesCurrentPNG3DDWFFiles {
            get {
                return ResourceManager.GetString("labelUpdatesCurrentPNG3DDWFFiles", resourceCulture);
            }
        }

        internal static string labelUpdateSelectedLibraryAndItsComponents {
            get {
                return ResourceManager.GetString("labelUpdateSelectedLibraryAndItsComponents", resourceCulture);
            }
        }
        
        internal static string labelUsedInGrouping {
            get {
                return ResourceManager.GetString("labelUsedInGrouping", resourceCulture);
            }
        }
        
        internal static string labelUserName {
            get {
                return ResourceManager.GetString("labelUserName", resourceCulture);
            }
        }
        
        internal static string labelUserProducts {
            get {
                return ResourceManager.GetString("labelUserProducts", resourceCulture);
            }
        }
        
        internal static string labelUserProfile {
            get {
                return ResourceManager.GetString("labelUserProfile", resourceCulture);
            }
        }
        
        internal static string labelViewConnectedFolders {
            get {
                return ResourceManager.GetString("labelViewConnectedFolders", resourceCulture);
            }
        }
        
        internal static string labelWerecomend {
            get {
                return ResourceManager.GetString("labelWerecomend", resourceCulture);
            }
        }
        
        internal static string labelWorkspace {
            get {
                return ResourceManager.GetString("labelWorkspace", resourceCulture);
            }
        }
        
        internal static string labelWriteLibaryName {
            get {
                return ResourceManager.GetString("labelWriteLibaryName", resourceCulture);
            }
        }
        
        internal static string labelXMLDescription {
            get {
                return ResourceManager.GetString("labelXMLDescription", resourceCulture);
            }
        }
        
        internal static string LineColor_ParameterName {
            get {
                return ResourceManager.GetString("LineColor_ParameterName", resourceCulture);
            }
        }
        
        internal static string LineWeight_ParameterName {
            get {
                return ResourceManager.GetString("LineWeight_ParameterName", resourceCulture);
            }
        }
        
        internal static string linkLabelAgreement {
            get {
                return ResourceManager.GetString("linkLabelAgreement", resourceCulture);
            }
        }
        
        internal static string linkLabelFreeTrainingWeninar {
            get {
                return ResourceManager.GetString("linkLabelFreeTrainingWeninar", resourceCulture);
            }
        }
        
        internal static string linkLabelRegister {
            get {
                return ResourceManager.GetString("linkLabelRegister", resourceCulture);
            }
        }
        
        internal static string linkLabelSBProYouTube {
            get {
                return ResourceManager.GetString("linkLabelSBProYouTube", resourceCulture);
            }
        }
        
        internal static string linkLabelVideoTutorial {
            get {
                return ResourceManager.GetString("linkLabelVideoTutorial", resourceCulture);
            }
        }
        
        internal static string LoadSettingsForm {
            get {
                return ResourceManager.GetString("LoadSettingsForm", resourceCulture);
            }
        }
        
        internal static string Material_ParameterName {
            get {
                return ResourceManager.GetString("Material_ParameterName", resourceCulture);
            }
        }
        
        internal static string MaterialSelectionWindow {
            get {
                return ResourceManager.GetString("MaterialSelectionWindow", resourceCulture);
            }
        }
        
        internal static string menuAddClassification {
            get {
                return ResourceManager.GetString("menuAddClassification", resourceCulture);
            }
        }
        
        internal static string menuItemAdd {
            get {
                return ResourceManager.GetString("menuItemAdd", resourceCulture);
            }
        }
        
        internal static string menuItemAddFamiliesForModifyTree {
            get {
                return ResourceManager.GetString("menuItemAddFamiliesForModifyTree", resourceCulture);
            }
        }
        
        internal static string menuItemAddFormula {
            get {
                return ResourceManager.GetString("menuItemAddFormula", resourceCulture);
            }
        }
        
        internal static string menuItemAddNewType {
            get {
                return ResourceManager.GetString("menuItemAddNewType", resourceCulture);
            }
        }
        
        internal static string menuItemAddSelectedParameters {
            get {
                return ResourceManager.GetString("menuItemAddSelectedParameters", resourceCulture);
            }
        }
        
        internal static string menuItemAddSubCategories {
            get {
                return ResourceManager.GetString("menuItemAddSubCategories", resourceCulture);
            }
        }
        
        internal static string menuItemChangeFormula {
            get {
                return ResourceManager.GetString("menuItemChangeFormula", resourceCulture);
            }
        }
        
        internal static string menuItemChangeParameterTypeAndGroup {
            get {
                return ResourceManager.GetString("menuItemChangeParameterTypeAndGroup", resourceCulture);
            }
        }
        
        internal static string menuItemChangeValue {
            get {
                return ResourceManager.GetString("menuItemChangeValue", resourceCulture);
            }
        }
        
        internal static string menuItemConvertToSharedParameters {
            get {
                return ResourceManager.GetString("menuItemConvertToSharedParameters", resourceCulture);
            }
        }
        
        internal static string menuItemCopyValue {
            get {
                return ResourceManager.GetString("menuItemCopyValue", resourceCulture);
            }
        }
        
        internal static string menuItemCreateFamilyParameters {
            get {
                return ResourceManager.GetString("menuItemCreateFamilyParameters", resourceCulture);
            }
        }
        
        internal static string menuItemCreateSharedParameters {
            get {
                return ResourceManager.GetString("menuItemCreateSharedParameters", resourceCulture);
            }
        }
        
        internal static string menuItemDeleteDirectoryFromXMLToolStripMenuItem {
            get {
                return ResourceManager.GetString("menuItemDeleteDirectoryFromXMLToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string menuItemDeleteFamily {
            get {
                return ResourceManager.GetString("menuItemDeleteFamily", resourceCulture);
            }
        }
        
        internal static string menuItemDeleteParameter {
            get {
                return ResourceManager.GetString("menuItemDeleteParameter", resourceCulture);
            }
        }
        
        internal static string menuItemDeleteType {
            get {
                return ResourceManager.GetString("menuItemDeleteType", resourceCulture);
            }
        }
        
        internal static string menuItemDetails {
            get {
                return ResourceManager.GetString("menuItemDetails", resourceCulture);
            }
        }
        
        internal static string menuItemFavorite {
            get {
                return ResourceManager.GetString("menuItemFavorite", resourceCulture);
            }
        }
        
        internal static string menuItemFile {
            get {
                return ResourceManager.GetString("menuItemFile", resourceCulture);
            }
        }
        
        internal static string menuItemHighestPrice {
            get {
                return ResourceManager.GetString("menuItemHighestPrice", resourceCulture);
            }
        }

        internal static string menuItemLockParameter {
            get {
                return ResourceManager.GetString("menuItemLockParameter", resourceCulture);
            }
        }

        internal static string menuItemLowestPrice {
            get {
                return ResourceManager.GetString("menuItemLowestPrice", resourceCulture);
            }
        }

        internal static string menuItemModifyCategory {
            get {
                return ResourceManager.GetString("menuItemModifyCategory", resourceCulture);
            }
        }

        internal static string menuItemOpen {
            get {
                return ResourceManager.GetString("menuItemOpen", resourceCulture);
            }
        }
        
        internal static string menuItemOpenTemplateDirectory {
            get {
                return ResourceManager.GetString("menuItemOpenTemplateDirectory", resourceCulture);
            }
        }
        
        internal static string menuItemRemoveFavorite {
            get {
                return ResourceManager.GetString("menuItemRemoveFavorite", resourceCulture);
            }
        }
        
        internal static string menuItemRemoveFormula {
            get {
                return ResourceManager.GetString("menuItemRemoveFormula", resourceCulture);
            }
        }
        
        internal static string menuItemRenameFamilyName {
            get {
                return ResourceManager.GetString("menuItemRenameFamilyName", resourceCulture);
            }
        }
        
        internal static string menuItemRenameParameters {
            get {
                return ResourceManager.GetString("menuItemRenameParameters", resourceCulture);
            }
        }
        
        internal static string menuItemRenameTypeName {
            get {
                return ResourceManager.GetString("menuItemRenameTypeName", resourceCulture);
            }
        }
        
        internal static string menuItemRenameTypeNameByConfiguration {
            get {
                return ResourceManager.GetString("menuItemRenameTypeNameByConfiguration", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceWithFamily {
            get {
                return ResourceManager.GetString("menuItemReplaceWithFamily", resourceCulture);
            }
        }
        
        internal static string menuItemReplaceWithShared {
            get {
                return ResourceManager.GetString("menuItemReplaceWithShared", resourceCulture);
            }
        }
        
        internal static string menuItemSave {
            get {
                return ResourceManager.GetString("menuItemSave", resourceCulture);
            }
        }
        
        internal static string menuItemSaveView {
            get {
                return ResourceManager.GetString("menuItemSaveView", resourceCulture);
            }
        }
        
        internal static string menuItemSetTooltip {
            get {
                return ResourceManager.GetString("menuItemSetTooltip", resourceCulture);
            }
        }
        
        internal static string menuItemSortByPrice {
            get {
                return ResourceManager.GetString("menuItemSortByPrice", resourceCulture);
            }
        }
        
        internal static string menuItemSortMarkLibraryElements {
            get {
                return ResourceManager.GetString("menuItemSortMarkLibraryElements", resourceCulture);
            }
        }
        
        internal static string menuItemTooltip {
            get {
                return ResourceManager.GetString("menuItemTooltip", resourceCulture);
            }
        }
        
        internal static string menuItemView {
            get {
                return ResourceManager.GetString("menuItemView", resourceCulture);
            }
        }
        
        internal static string menuItemViewLargeThumbnails {
            get {
                return ResourceManager.GetString("menuItemViewLargeThumbnails", resourceCulture);
            }
        }
        
        internal static string menuItemViewList {
            get {
                return ResourceManager.GetString("menuItemViewList", resourceCulture);
            }
        }
        
        internal static string menuItemViewMediumThumbnails {
            get {
                return ResourceManager.GetString("menuItemViewMediumThumbnails", resourceCulture);
            }
        }
        
        internal static string menuItemViewSmallThumbnails {
            get {
                return ResourceManager.GetString("menuItemViewSmallThumbnails", resourceCulture);
            }
        }
        
        internal static string menuItemViewThumbnails {
            get {
                return ResourceManager.GetString("menuItemViewThumbnails", resourceCulture);
            }
        }
        
        internal static string message000 {
            get {
                return ResourceManager.GetString("message000", resourceCulture);
            }
        }
        
        internal static string message002 {
            get {
                return ResourceManager.GetString("message002", resourceCulture);
            }
        }
        
        internal static string message003 {
            get {
                return ResourceManager.GetString("message003", resourceCulture);
            }
        }
        
        internal static string message004 {
            get {
                return ResourceManager.GetString("message004", resourceCulture);
            }
        }
        
        internal static string message005 {
            get {
                return ResourceManager.GetString("message005", resourceCulture);
            }
        }
        
        internal static string message005original {
            get {
                return ResourceManager.GetString("message005original", resourceCulture);
            }
        }
        
        internal static string messageAddedFamilyParameters {
            get {
                return ResourceManager.GetString("messageAddedFamilyParameters", resourceCulture);
            }
        }
        
        internal static string messageAddednewFamiliestoLibrary {
            get {
                return ResourceManager.GetString("messageAddednewFamiliestoLibrary", resourceCulture);
            }
        }
        
        internal static string messageAddedSelectedParameter {
            get {
                return ResourceManager.GetString("messageAddedSelectedParameter", resourceCulture);
            }
        }
        
        internal static string messageAddedSharedParameters {
            get {
                return ResourceManager.GetString("messageAddedSharedParameters", resourceCulture);
            }
        }
        
        internal static string messageAddedTypes {
            get {
                return ResourceManager.GetString("messageAddedTypes", resourceCulture);
            }
        }
        
        internal static string messageAddingSubcategories {
            get {
                return ResourceManager.GetString("messageAddingSubcategories", resourceCulture);
            }
        }
        
        internal static string messageAddSubcategoriesFor {
            get {
                return ResourceManager.GetString("messageAddSubcategoriesFor", resourceCulture);
            }
        }
        
        internal static string messageAllElementsWereFilteredOut {
            get {
                return ResourceManager.GetString("messageAllElementsWereFilteredOut", resourceCulture);
            }
        }
        
        internal static string messageAlreadyOpen {
            get {
                return ResourceManager.GetString("messageAlreadyOpen", resourceCulture);
            }
        }
        
        internal static string messageAreYourSureYouWantToClearFormulas {
            get {
                return ResourceManager.GetString("messageAreYourSureYouWantToClearFormulas", resourceCulture);
            }
        }
        
        internal static string messageAreYouSure {
            get {
                return ResourceManager.GetString("messageAreYouSure", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureDelete {
            get {
                return ResourceManager.GetString("messageAreYouSureDelete", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureDeleteSavedJobs {
            get {
                return ResourceManager.GetString("messageAreYouSureDeleteSavedJobs", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureToDelete {
            get {
                return ResourceManager.GetString("messageAreYouSureToDelete", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureToDeleteAllDWFFileFromPath {
            get {
                return ResourceManager.GetString("messageAreYouSureToDeleteAllDWFFileFromPath", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureToDeleteAllPNGFileFromPath {
            get {
                return ResourceManager.GetString("messageAreYouSureToDeleteAllPNGFileFromPath", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureToPermanentlyDeleteTagFromLibrary {
            get {
                return ResourceManager.GetString("messageAreYouSureToPermanentlyDeleteTagFromLibrary", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureWantToDeleteAllLibraryModificationFiles {
            get {
                return ResourceManager.GetString("messageAreYouSureWantToDeleteAllLibraryModificationFiles", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureWantToDeleteXmlFilePermanently {
            get {
                return ResourceManager.GetString("messageAreYouSureWantToDeleteXmlFilePermanently", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureYouWantToMakeBackup {
            get {
                return ResourceManager.GetString("messageAreYouSureYouWantToMakeBackup", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureYouWantToRemoveFromCloud {
            get {
                return ResourceManager.GetString("messageAreYouSureYouWantToRemoveFromCloud", resourceCulture);
            }
        }
        
        internal static string messageAreYouSureYouWantToStartTheUpdate {
            get {
                return ResourceManager.GetString("messageAreYouSureYouWantToStartTheUpdate", resourceCulture);
            }
        }
        
        internal static string messageAssigningData {
            get {
                return ResourceManager.GetString("messageAssigningData", resourceCulture);
            }
        }
        
        internal static string messageAttachAtLeasOneImage {
            get {
                return ResourceManager.GetString("messageAttachAtLeasOneImage", resourceCulture);
            }
        }
        
        internal static string messageAttemptedtoaccess {
            get {
                return ResourceManager.GetString("messageAttemptedtoaccess", resourceCulture);
            }
        }
        
        internal static string messageBackupFileCreated {
            get {
                return ResourceManager.GetString("messageBackupFileCreated", resourceCulture);
            }
        }
        
        internal static string messageBased {
            get {
                return ResourceManager.GetString("messageBased", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionConfirm {
            get {
                return ResourceManager.GetString("messageBoxCaptionConfirm", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionDeleting {
            get {
                return ResourceManager.GetString("messageBoxCaptionDeleting", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionError {
            get {
                return ResourceManager.GetString("messageBoxCaptionError", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionInformation {
            get {
                return ResourceManager.GetString("messageBoxCaptionInformation", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionPreparingContent {
            get {
                return ResourceManager.GetString("messageBoxCaptionPreparingContent", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionResavingFiles {
            get {
                return ResourceManager.GetString("messageBoxCaptionResavingFiles", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionSmartBrowser {
            get {
                return ResourceManager.GetString("messageBoxCaptionSmartBrowser", resourceCulture);
            }
        }
        
        internal static string messageBoxCaptionWarning {
            get {
                return ResourceManager.GetString("messageBoxCaptionWarning", resourceCulture);
            }
        }
        
        internal static string messageCanNotDeleteAllTypes {
            get {
                return ResourceManager.GetString("messageCanNotDeleteAllTypes", resourceCulture);
            }
        }
        
        internal static string messageCategoryIsNotCuttable {
            get {
                return ResourceManager.GetString("messageCategoryIsNotCuttable", resourceCulture);
            }
        }
        
        internal static string messageCategoryNotFoundInFile {
            get {
                return ResourceManager.GetString("messageCategoryNotFoundInFile", resourceCulture);
            }
        }
        
        internal static string messageCategoryWasNotFoundInTxtFile {
            get {
                return ResourceManager.GetString("messageCategoryWasNotFoundInTxtFile", resourceCulture);
            }
        }
        
        internal static string messageChangedTooltips {
            get {
                return ResourceManager.GetString("messageChangedTooltips", resourceCulture);
            }
        }
        
        internal static string messageCleanFamilyFail {
            get {
                return ResourceManager.GetString("messageCleanFamilyFail", resourceCulture);
            }
        }
        
        internal static string messageCloudLibrariesUpdatedSuccessfully {
            get {
                return ResourceManager.GetString("messageCloudLibrariesUpdatedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageCollectingMaterialsFromFamily {
            get {
                return ResourceManager.GetString("messageCollectingMaterialsFromFamily", resourceCulture);
            }
        }
        
        internal static string messageConfiguration001 {
            get {
                return ResourceManager.GetString("messageConfiguration001", resourceCulture);
            }
        }
        
        internal static string messageConnectionToCloudUnsuccessful {
            get {
                return ResourceManager.GetString("messageConnectionToCloudUnsuccessful", resourceCulture);
            }
        }
        
        internal static string messageCouldNotDeserializeXMLFile {
            get {
                return ResourceManager.GetString("messageCouldNotDeserializeXMLFile", resourceCulture);
            }
        }
        
        internal static string messageCreateBuckUpFile {
            get {
                return ResourceManager.GetString("messageCreateBuckUpFile", resourceCulture);
            }
        }
        
        internal static string messageCreatedParameters {
            get {
                return ResourceManager.GetString("messageCreatedParameters", resourceCulture);
            }
        }
        
        internal static string messageCreatedSubCategories {
            get {
                return ResourceManager.GetString("messageCreatedSubCategories", resourceCulture);
            }
        }
        
        internal static string messageCreateParametersOnlyInFamilyDoc {
            get {
                return ResourceManager.GetString("messageCreateParametersOnlyInFamilyDoc", resourceCulture);
            }
        }
        
        internal static string messageCreateSubOnlyInFamilyDoc {
            get {
                return ResourceManager.GetString("messageCreateSubOnlyInFamilyDoc", resourceCulture);
            }
        }
        
        internal static string messageCreatingDWFX {
            get {
                return ResourceManager.GetString("messageCreatingDWFX", resourceCulture);
            }
        }
        
        internal static string messageCreatingPNG {
            get {
                return ResourceManager.GetString("messageCreatingPNG", resourceCulture);
            }
        }
        
        internal static string messageDataFileContainsDublicatedNames {
            get {
                return ResourceManager.GetString("messageDataFileContainsDublicatedNames", resourceCulture);
            }
        }
        
        internal static string messageDeleteBuckUpFiles {
            get {
                return ResourceManager.GetString("messageDeleteBuckUpFiles", resourceCulture);
            }
        }
        
        internal static string messageDeletedFamily {
            get {
                return ResourceManager.GetString("messageDeletedFamily", resourceCulture);
            }
        }
        
        internal static string messageDeletedFiles {
            get {
                return ResourceManager.GetString("messageDeletedFiles", resourceCulture);
            }
        }
        
        internal static string messageDeletedParameters {
            get {
                return ResourceManager.GetString("messageDeletedParameters", resourceCulture);
            }
        }
        
        internal static string messageDeletedTypes {
            get {
                return ResourceManager.GetString("messageDeletedTypes", resourceCulture);
            }
        }
        
        internal static string messageDeletingNotUsetEntry {
            get {
                return ResourceManager.GetString("messageDeletingNotUsetEntry", resourceCulture);
            }
        }
        
        internal static string messageDirectoryNotExist {
            get {
                return ResourceManager.GetString("messageDirectoryNotExist", resourceCulture);
            }
        }
        
        internal static string messageDiscardChanges {
            get {
                return ResourceManager.GetString("messageDiscardChanges", resourceCulture);
            }
        }
        
        internal static string messageDone {
            get {
                return ResourceManager.GetString("messageDone", resourceCulture);
            }
        }
        
        internal static string messageDownloading {
            get {
                return ResourceManager.GetString("messageDownloading", resourceCulture);
            }
        }
        
        internal static string messageDownloadingRFA {
            get {
                return ResourceManager.GetString("messageDownloadingRFA", resourceCulture);
            }
        }
        
        internal static string messageDoYouWantToRemoveFromListLocal {
            get {
                return ResourceManager.GetString("messageDoYouWantToRemoveFromListLocal", resourceCulture);
            }
        }
        
        internal static string messageDoYouWantToSeeLogFile {
            get {
                return ResourceManager.GetString("messageDoYouWantToSeeLogFile", resourceCulture);
            }
        }
        
        internal static string messageDWFFilesDeletedSuccessfully {
            get {
                return ResourceManager.GetString("messageDWFFilesDeletedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageDWFFilesNotFound {
            get {
                return ResourceManager.GetString("messageDWFFilesNotFound", resourceCulture);
            }
        }
        
        internal static string messageElementAdded {
            get {
                return ResourceManager.GetString("messageElementAdded", resourceCulture);
            }
        }
        
        internal static string messageElementCannotBePlacedByMouse {
            get {
                return ResourceManager.GetString("messageElementCannotBePlacedByMouse", resourceCulture);
            }
        }
        
        internal static string messageElementsAddedSuccessfully {
            get {
                return ResourceManager.GetString("messageElementsAddedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageElementsAlreadyIsAdded {
            get {
                return ResourceManager.GetString("messageElementsAlreadyIsAdded", resourceCulture);
            }
        }
        
        internal static string messageElementsinLibrary {
            get {
                return ResourceManager.GetString("messageElementsinLibrary", resourceCulture);
            }
        }
        
        internal static string messageElementsModifiedSuccessfully {
            get {
                return ResourceManager.GetString("messageElementsModifiedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageElementsOfCategoryRenumbered {
            get {
                return ResourceManager.GetString("messageElementsOfCategoryRenumbered", resourceCulture);
            }
        }
        
        internal static string messageElementsWereAddedSuccessfully {
            get {
                return ResourceManager.GetString("messageElementsWereAddedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageElementsWereUpdatedSuccessfully {
            get {
                return ResourceManager.GetString("messageElementsWereUpdatedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageEmptyName {
            get {
                return ResourceManager.GetString("messageEmptyName", resourceCulture);
            }
        }
        
        internal static string messageEnterConfigurationName {
            get {
                return ResourceManager.GetString("messageEnterConfigurationName", resourceCulture);
            }
        }
        
        internal static string messageEnterParameterName {
            get {
                return ResourceManager.GetString("messageEnterParameterName", resourceCulture);
            }
        }
        
        internal static string messageEnterPassword {
            get {
                return ResourceManager.GetString("messageEnterPassword", resourceCulture);
            }
        }
        
        internal static string messageEnterProductName {
            get {
                return ResourceManager.GetString("messageEnterProductName", resourceCulture);
            }
        }
        
        internal static string messageEnterValue {
            get {
                return ResourceManager.GetString("messageEnterValue", resourceCulture);
            }
        }
        
        internal static string messageFailedToCopyFile {
            get {
                return ResourceManager.GetString("messageFailedToCopyFile", resourceCulture);
            }
        }
        
        internal static string messageFailedToDeleteFile {
            get {
                return ResourceManager.GetString("messageFailedToDeleteFile", resourceCulture);
            }
        }
        
        internal static string messageFailedToLoadFamily {
            get {
                return ResourceManager.GetString("messageFailedToLoadFamily", resourceCulture);
            }
        }
        
        internal static string messageFailedToOpen {
            get {
                return ResourceManager.GetString("messageFailedToOpen", resourceCulture);
            }
        }
        
        internal static string messageFailedToUpladProduct {
            get {
                return ResourceManager.GetString("messageFailedToUpladProduct", resourceCulture);
            }
        }
        
        internal static string messageFailureResolveFail {
            get {
                return ResourceManager.GetString("messageFailureResolveFail", resourceCulture);
            }
        }
        
        internal static string messageFamiliesForReloadFound {
            get {
                return ResourceManager.GetString("messageFamiliesForReloadFound", resourceCulture);
            }
        }
        
        internal static string messageFamilyCategoryChanged {
            get {
                return ResourceManager.GetString("messageFamilyCategoryChanged", resourceCulture);
            }
        }
        
        internal static string messageFamilyCategoryChangeError {
            get {
                return ResourceManager.GetString("messageFamilyCategoryChangeError", resourceCulture);
            }
        }
        
        internal static string messageFamilyCategoryChangeNotFound {
            get {
                return ResourceManager.GetString("messageFamilyCategoryChangeNotFound", resourceCulture);
            }
        }
        
        internal static string messageFamilyDeleteError {
            get {
                return ResourceManager.GetString("messageFamilyDeleteError", resourceCulture);
            }
        }
        
        internal static string messageFamilyFilesNotFound {
            get {
                return ResourceManager.GetString("messageFamilyFilesNotFound", resourceCulture);
            }
        }
        
        internal static string messageFamilyParameterCreationError {
            get {
                return ResourceManager.GetString("messageFamilyParameterCreationError", resourceCulture);
            }
        }
        
        internal static string messageFamilyRenamed {
            get {
                return ResourceManager.GetString("messageFamilyRenamed", resourceCulture);
            }
        }
        
        internal static string messageFamilyRenameError {
            get {
                return ResourceManager.GetString("messageFamilyRenameError", resourceCulture);
            }
        }
        
        internal static string messageFamilyTypeNotFound {
            get {
                return ResourceManager.GetString("messageFamilyTypeNotFound", resourceCulture);
            }
        }
        
        internal static string messageFileDeleted {
            get {
                return ResourceManager.GetString("messageFileDeleted", resourceCulture);
            }
        }
        
        internal static string messageFileDoesNotContainAnyValidDirectoryWithFamilies {
            get {
                return ResourceManager.GetString("messageFileDoesNotContainAnyValidDirectoryWithFamilies", resourceCulture);
            }
        }
        
        internal static string messageFileDoesNotExist {
            get {
                return ResourceManager.GetString("messageFileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string messageFileIsEmpty {
            get {
                return ResourceManager.GetString("messageFileIsEmpty", resourceCulture);
            }
        }
        
        internal static string messageFileIsLocked {
            get {
                return ResourceManager.GetString("messageFileIsLocked", resourceCulture);
            }
        }
        
        internal static string messageFileIsReadOnly {
            get {
                return ResourceManager.GetString("messageFileIsReadOnly", resourceCulture);
            }
        }
        
        internal static string messageFileMoveError {
            get {
                return ResourceManager.GetString("messageFileMoveError", resourceCulture);
            }
        }
        
        internal static string messageFileNotDeleted {
            get {
                return ResourceManager.GetString("messageFileNotDeleted", resourceCulture);
            }
        }
        
        internal static string messageFileNotFound {
            get {
                return ResourceManager.GetString("messageFileNotFound", resourceCulture);
            }
        }
        
        internal static string messageFilesNotFound {
            get {
                return ResourceManager.GetString("messageFilesNotFound", resourceCulture);
            }
        }
        
        internal static string messageFileUploaded {
            get {
                return ResourceManager.GetString("messageFileUploaded", resourceCulture);
            }
        }
        
        internal static string messageFileUploadFail {
            get {
                return ResourceManager.GetString("messageFileUploadFail", resourceCulture);
            }
        }
        
        internal static string messageFolderContainsOnlyBackups {
            get {
                return ResourceManager.GetString("messageFolderContainsOnlyBackups", resourceCulture);
            }
        }
        
        internal static string messageFolderIsAlreadyAdded {
            get {
                return ResourceManager.GetString("messageFolderIsAlreadyAdded", resourceCulture);
            }
        }
        
        internal static string messageFolderNotFound {
            get {
                return ResourceManager.GetString("messageFolderNotFound", resourceCulture);
            }
        }
        
        internal static string messageImageIsTooSmall {
            get {
                return ResourceManager.GetString("messageImageIsTooSmall", resourceCulture);
            }
        }
        
        internal static string messageImageList {
            get {
                return ResourceManager.GetString("messageImageList", resourceCulture);
            }
        }
        
        internal static string messageImageSize {
            get {
                return ResourceManager.GetString("messageImageSize", resourceCulture);
            }
        }
        
        internal static string messageImageTooSmall {
            get {
                return ResourceManager.GetString("messageImageTooSmall", resourceCulture);
            }
        }
        
        internal static string messageInvalidCredentials {
            get {
                return ResourceManager.GetString("messageInvalidCredentials", resourceCulture);
            }
        }
        
        internal static string messageInvalidPreviewId {
            get {
                return ResourceManager.GetString("messageInvalidPreviewId", resourceCulture);
            }
        }
        
        internal static string messageIsCorrupt {
            get {
                return ResourceManager.GetString("messageIsCorrupt", resourceCulture);
            }
        }
        
        internal static string messageJobAlreadyExists {
            get {
                return ResourceManager.GetString("messageJobAlreadyExists", resourceCulture);
            }
        }
        
        internal static string messageJobHistoryNotFound {
            get {
                return ResourceManager.GetString("messageJobHistoryNotFound", resourceCulture);
            }
        }
        
        internal static string messageLaunchSynchronization {
            get {
                return ResourceManager.GetString("messageLaunchSynchronization", resourceCulture);
            }
        }
        
        internal static string messageLibraryIsAlreadyAvailble {
            get {
                return ResourceManager.GetString("messageLibraryIsAlreadyAvailble", resourceCulture);
            }
        }
        
        internal static string messageLibraryIsUpToDate {
            get {
                return ResourceManager.GetString("messageLibraryIsUpToDate", resourceCulture);
            }
        }
        
        internal static string messageLoadcancelled {
            get {
                return ResourceManager.GetString("messageLoadcancelled", resourceCulture);
            }
        }
        
        internal static string messageLoadedFamily {
            get {
                return ResourceManager.GetString("messageLoadedFamily", resourceCulture);
            }
        }
        
        internal static string messageLoadingData {
            get {
                return ResourceManager.GetString("messageLoadingData", resourceCulture);
            }
        }
        
        internal static string messageLogFile {
            get {
                return ResourceManager.GetString("messageLogFile", resourceCulture);
            }
        }
        
        internal static string messageLogFileShowError {
            get {
                return ResourceManager.GetString("messageLogFileShowError", resourceCulture);
            }
        }
        
        internal static string messageMakeBuckUp {
            get {
                return ResourceManager.GetString("messageMakeBuckUp", resourceCulture);
            }
        }
        
        internal static string messageMaterialDoesNotExist {
            get {
                return ResourceManager.GetString("messageMaterialDoesNotExist", resourceCulture);
            }
        }
        
        internal static string messageMaterialFileNotFound {
            get {
                return ResourceManager.GetString("messageMaterialFileNotFound", resourceCulture);
            }
        }
        
        internal static string messageMaterialNotFound {
            get {
                return ResourceManager.GetString("messageMaterialNotFound", resourceCulture);
            }
        }
        
        internal static string messageModificationsDoesNotExistForThisLibrary {
            get {
                return ResourceManager.GetString("messageModificationsDoesNotExistForThisLibrary", resourceCulture);
            }
        }
        
        internal static string messageModifiedFamiliesinLibrary {
            get {
                return ResourceManager.GetString("messageModifiedFamiliesinLibrary", resourceCulture);
            }
        }
        
        internal static string messageModifiedParameters {
            get {
                return ResourceManager.GetString("messageModifiedParameters", resourceCulture);
            }
        }
        
        internal static string messageNewFilesFound {
            get {
                return ResourceManager.GetString("messageNewFilesFound", resourceCulture);
            }
        }
        
        internal static string messageNoCommonParameters {
            get {
                return ResourceManager.GetString("messageNoCommonParameters", resourceCulture);
            }
        }
        
        internal static string messageNoData {
            get {
                return ResourceManager.GetString("messageNoData", resourceCulture);
            }
        }
        
        internal static string messageNoDifferentFamiliesWereFound {
            get {
                return ResourceManager.GetString("messageNoDifferentFamiliesWereFound", resourceCulture);
            }
        }
        
        internal static string messageNoDWFX {
            get {
                return ResourceManager.GetString("messageNoDWFX", resourceCulture);
            }
        }
        
        internal static string messageNoElementsInViewToAnalyze {
            get {
                return ResourceManager.GetString("messageNoElementsInViewToAnalyze", resourceCulture);
            }
        }
        
        internal static string messageNoFamily {
            get {
                return ResourceManager.GetString("messageNoFamily", resourceCulture);
            }
        }
        
        internal static string messageNoFamilyFile {
            get {
                return ResourceManager.GetString("messageNoFamilyFile", resourceCulture);
            }
        }
        
        internal static string messageNoFile {
            get {
                return ResourceManager.GetString("messageNoFile", resourceCulture);
            }
        }
        
        internal static string messageNoFiltersWereFound {
            get {
                return ResourceManager.GetString("messageNoFiltersWereFound", resourceCulture);
            }
        }
        
        internal static string messageNoPermissions {
            get {
                return ResourceManager.GetString("messageNoPermissions", resourceCulture);
            }
        }
        
        internal static string messageNoPermissionsForSave {
            get {
                return ResourceManager.GetString("messageNoPermissionsForSave", resourceCulture);
            }
        }
        
        internal static string messageNoSavedJobs {
            get {
                return ResourceManager.GetString("messageNoSavedJobs", resourceCulture);
            }
        }
        
        internal static string messageNotASharedParameterFile {
            get {
                return ResourceManager.GetString("messageNotASharedParameterFile", resourceCulture);
            }
        }
        
        internal static string messageNotExistingFilesFound {
            get {
                return ResourceManager.GetString("messageNotExistingFilesFound", resourceCulture);
            }
        }
        
        internal static string messageNotFoundFile {
            get {
                return ResourceManager.GetString("messageNotFoundFile", resourceCulture);
            }
        }
        
        internal static string messageNotSameType {
            get {
                return ResourceManager.GetString("messageNotSameType", resourceCulture);
            }
        }
        
        internal static string messageNoTypeWasSetAsDeleted {
            get {
                return ResourceManager.GetString("messageNoTypeWasSetAsDeleted", resourceCulture);
            }
        }
        
        internal static string messageOldVersion {
            get {
                return ResourceManager.GetString("messageOldVersion", resourceCulture);
            }
        }
        
        internal static string messageOldVersionSynchronize {
            get {
                return ResourceManager.GetString("messageOldVersionSynchronize", resourceCulture);
            }
        }
        
        internal static string messageOnlyCloudLibraryCanBeAddedToFavorites {
            get {
                return ResourceManager.GetString("messageOnlyCloudLibraryCanBeAddedToFavorites", resourceCulture);
            }
        }
        
        internal static string messageOnlyCloudLibraryCanBeDownloaded {
            get {
                return ResourceManager.GetString("messageOnlyCloudLibraryCanBeDownloaded", resourceCulture);
            }
        }
        
        internal static string messageOpeningFile {
            get {
                return ResourceManager.GetString("messageOpeningFile", resourceCulture);
            }
        }
        
        internal static string messageOriginalFileNotFound {
            get {
                return ResourceManager.GetString("messageOriginalFileNotFound", resourceCulture);
            }
        }
        
        internal static string messageOverwirteParameterValues {
            get {
                return ResourceManager.GetString("messageOverwirteParameterValues", resourceCulture);
            }
        }
        
        internal static string messageParameterCannotBeCreated {
            get {
                return ResourceManager.GetString("messageParameterCannotBeCreated", resourceCulture);
            }
        }
        
        internal static string messageParameterCouldNotBeReplacedWithFamilyParameter {
            get {
                return ResourceManager.GetString("messageParameterCouldNotBeReplacedWithFamilyParameter", resourceCulture);
            }
        }
        
        internal static string messageParameterCouldNotBeReplacedWithSharedParameter {
            get {
                return ResourceManager.GetString("messageParameterCouldNotBeReplacedWithSharedParameter", resourceCulture);
            }
        }
        
        internal static string messageParameterDeleteError {
            get {
                return ResourceManager.GetString("messageParameterDeleteError", resourceCulture);
            }
        }
        
        internal static string messageParameterLockError {
            get {
                return ResourceManager.GetString("messageParameterLockError", resourceCulture);
            }
        }
        
        internal static string messageParameterModificationError {
            get {
                return ResourceManager.GetString("messageParameterModificationError", resourceCulture);
            }
        }
        
        internal static string messageParameterNotFound {
            get {
                return ResourceManager.GetString("messageParameterNotFound", resourceCulture);
            }
        }
        
        internal static string messageParameterRenameError {
            get {
                return ResourceManager.GetString("messageParameterRenameError", resourceCulture);
            }
        }
        
        internal static string messageParameterSetError {
            get {
                return ResourceManager.GetString("messageParameterSetError", resourceCulture);
            }
        }
        
        internal static string messageParametersFormulaAdded {
            get {
                return ResourceManager.GetString("messageParametersFormulaAdded", resourceCulture);
            }
        }
        
        internal static string messageParametersFormulaChanged {
            get {
                return ResourceManager.GetString("messageParametersFormulaChanged", resourceCulture);
            }
        }
        
        internal static string messageParametersFormulaRemoved {
            get {
                return ResourceManager.GetString("messageParametersFormulaRemoved", resourceCulture);
            }
        }
        
        internal static string messageParametersValuesChanged {
            get {
                return ResourceManager.GetString("messageParametersValuesChanged", resourceCulture);
            }
        }
        
        internal static string messageParametersWhereNotAdded {
            get {
                return ResourceManager.GetString("messageParametersWhereNotAdded", resourceCulture);
            }
        }
        
        internal static string messageParametersWhereNotRenamed {
            get {
                return ResourceManager.GetString("messageParametersWhereNotRenamed", resourceCulture);
            }
        }
        
        internal static string messageParametersWhereNotSetAsDeleted {
            get {
                return ResourceManager.GetString("messageParametersWhereNotSetAsDeleted", resourceCulture);
            }
        }
        
        internal static string messageParameterTooltipChangeError {
            get {
                return ResourceManager.GetString("messageParameterTooltipChangeError", resourceCulture);
            }
        }
        
        internal static string messagePastitsend {
            get {
                return ResourceManager.GetString("messagePastitsend", resourceCulture);
            }
        }
        
        internal static string messagePleaseConfigureYourLibrary {
            get {
                return ResourceManager.GetString("messagePleaseConfigureYourLibrary", resourceCulture);
            }
        }
        
        internal static string messagePleaseDefineFile {
            get {
                return ResourceManager.GetString("messagePleaseDefineFile", resourceCulture);
            }
        }
        
        internal static string messagePleaseDefineFileName {
            get {
                return ResourceManager.GetString("messagePleaseDefineFileName", resourceCulture);
            }
        }
        
        internal static string messagePleaseEnterCloudLibraryName {
            get {
                return ResourceManager.GetString("messagePleaseEnterCloudLibraryName", resourceCulture);
            }
        }
        
        internal static string messagePleaseEnterDescription {
            get {
                return ResourceManager.GetString("messagePleaseEnterDescription", resourceCulture);
            }
        }
        
        internal static string messagePleaseEnterLibraryName {
            get {
                return ResourceManager.GetString("messagePleaseEnterLibraryName", resourceCulture);
            }
        }
        
        internal static string messagePleaseEnterName {
            get {
                return ResourceManager.GetString("messagePleaseEnterName", resourceCulture);
            }
        }
        
        internal static string messagePleaseFillAllfields {
            get {
                return ResourceManager.GetString("messagePleaseFillAllfields", resourceCulture);
            }
        }
        
        internal static string messagePleaseInstalDesignReview {
            get {
                return ResourceManager.GetString("messagePleaseInstalDesignReview", resourceCulture);
            }
        }
        
        internal static string messagePleaseRunXmlConfiguration {
            get {
                return ResourceManager.GetString("messagePleaseRunXmlConfiguration", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectCloudLocation {
            get {
                return ResourceManager.GetString("messagePleaseSelectCloudLocation", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectCommonLibraryLocation {
            get {
                return ResourceManager.GetString("messagePleaseSelectCommonLibraryLocation", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectDirectoryForReading {
            get {
                return ResourceManager.GetString("messagePleaseSelectDirectoryForReading", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectDirectoryForThumbnailsAnd3DDwf {
            get {
                return ResourceManager.GetString("messagePleaseSelectDirectoryForThumbnailsAnd3DDwf", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectLibraryLocation {
            get {
                return ResourceManager.GetString("messagePleaseSelectLibraryLocation", resourceCulture);
            }
        }
        
        internal static string messagePleaseWriteFeedback {
            get {
                return ResourceManager.GetString("messagePleaseWriteFeedback", resourceCulture);
            }
        }
        
        internal static string messagePNGDWFWillNotBeSaved {
            get {
                return ResourceManager.GetString("messagePNGDWFWillNotBeSaved", resourceCulture);
            }
        }
        
        internal static string messagePNGFilesDeletedSuccessfully {
            get {
                return ResourceManager.GetString("messagePNGFilesDeletedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messagePNGFilesNotFound {
            get {
                return ResourceManager.GetString("messagePNGFilesNotFound", resourceCulture);
            }
        }

        internal static string messageProjectFamilyBrowser {
            get {
                return ResourceManager.GetString("messageProjectFamilyBrowser", resourceCulture);
            }
        }
        
        internal static string messagePurgeProgress {
            get {
                return ResourceManager.GetString("messagePurgeProgress", resourceCulture);
            }
        }
        
        internal static string messageQuestionReplaceWithFamilyParameter {
            get {
                return ResourceManager.GetString("messageQuestionReplaceWithFamilyParameter", resourceCulture);
            }
        }
        
        internal static string messageQuestionReplaceWithSharedParameter {
            get {
                return ResourceManager.GetString("messageQuestionReplaceWithSharedParameter", resourceCulture);
            }
        }
        
        internal static string messageReadingData {
            get {
                return ResourceManager.GetString("messageReadingData", resourceCulture);
            }
        }
        
        internal static string messageReadingLoadableElements {
            get {
                return ResourceManager.GetString("messageReadingLoadableElements", resourceCulture);
            }
        }
        
        internal static string messageReadingSystemElements {
            get {
                return ResourceManager.GetString("messageReadingSystemElements", resourceCulture);
            }
        }
        
        internal static string messageReloadedFamiliesCount {
            get {
                return ResourceManager.GetString("messageReloadedFamiliesCount", resourceCulture);
            }
        }
        
        internal static string messageRemovedElementsFromLibrary {
            get {
                return ResourceManager.GetString("messageRemovedElementsFromLibrary", resourceCulture);
            }
        }
        
        internal static string messageRemovedNonexistentFamiliesfromLibrary {
            get {
                return ResourceManager.GetString("messageRemovedNonexistentFamiliesfromLibrary", resourceCulture);
            }
        }
        
        internal static string messageRemoveLastTagFromLibrary {
            get {
                return ResourceManager.GetString("messageRemoveLastTagFromLibrary", resourceCulture);
            }
        }
        
        internal static string messageRenamedParameters {
            get {
                return ResourceManager.GetString("messageRenamedParameters", resourceCulture);
            }
        }
        
        internal static string messageRenamedTypes {
            get {
                return ResourceManager.GetString("messageRenamedTypes", resourceCulture);
            }
        }
        
        internal static string messageResavedFiles {
            get {
                return ResourceManager.GetString("messageResavedFiles", resourceCulture);
            }
        }
        
        internal static string messageResavedFilesUpgraded {
            get {
                return ResourceManager.GetString("messageResavedFilesUpgraded", resourceCulture);
            }
        }
        
        internal static string messageRunBrowserOptions {
            get {
                return ResourceManager.GetString("messageRunBrowserOptions", resourceCulture);
            }
        }
        
        internal static string messageSaveChanges {
            get {
                return ResourceManager.GetString("messageSaveChanges", resourceCulture);
            }
        }
        
        internal static string messageSavedInLaterVersion {
            get {
                return ResourceManager.GetString("messageSavedInLaterVersion", resourceCulture);
            }
        }
        
        internal static string messageSaveError {
            get {
                return ResourceManager.GetString("messageSaveError", resourceCulture);
            }
        }
        
        internal static string messageSavingData {
            get {
                return ResourceManager.GetString("messageSavingData", resourceCulture);
            }
        }
        
        internal static string messageSearchForSameFamilies {
            get {
                return ResourceManager.GetString("messageSearchForSameFamilies", resourceCulture);
            }
        }
        
        internal static string messageSelectAnotherFolder {
            get {
                return ResourceManager.GetString("messageSelectAnotherFolder", resourceCulture);
            }
        }
        
        internal static string messageSelectAnotherFolderForReading {
            get {
                return ResourceManager.GetString("messageSelectAnotherFolderForReading", resourceCulture);
            }
        }
        
        internal static string messageSelectedLibraryIsCloud {
            get {
                return ResourceManager.GetString("messageSelectedLibraryIsCloud", resourceCulture);
            }
        }
        
        internal static string messageSelectedLibraryIsLocal {
            get {
                return ResourceManager.GetString("messageSelectedLibraryIsLocal", resourceCulture);
            }
        }
        
        internal static string messageSelectFamily {
            get {
                return ResourceManager.GetString("messageSelectFamily", resourceCulture);
            }
        }
        
        internal static string messageSelectFolder {
            get {
                return ResourceManager.GetString("messageSelectFolder", resourceCulture);
            }
        }
        
        internal static string messageSelectFolderForTranferTo {
            get {
                return ResourceManager.GetString("messageSelectFolderForTranferTo", resourceCulture);
            }
        }
        
        internal static string messageSelectNewDirectoryForReading {
            get {
                return ResourceManager.GetString("messageSelectNewDirectoryForReading", resourceCulture);
            }
        }
        
        internal static string messageSelectTemplateFamilyForUnitsTransfer {
            get {
                return ResourceManager.GetString("messageSelectTemplateFamilyForUnitsTransfer", resourceCulture);
            }
        }
        
        internal static string messageSellFormUp {
            get {
                return ResourceManager.GetString("messageSellFormUp", resourceCulture);
            }
        }
        
        internal static string messageSerializationError {
            get {
                return ResourceManager.GetString("messageSerializationError", resourceCulture);
            }
        }
        
        internal static string messageSettingFormula {
            get {
                return ResourceManager.GetString("messageSettingFormula", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterCreationError {
            get {
                return ResourceManager.GetString("messageSharedParameterCreationError", resourceCulture);
            }
        }
        
        internal static string messageSharedParameterCreationNotEnouthData {
            get {
                return ResourceManager.GetString("messageSharedParameterCreationNotEnouthData", resourceCulture);
            }
        }
        
        internal static string messageSharedParametersCreated {
            get {
                return ResourceManager.GetString("messageSharedParametersCreated", resourceCulture);
            }
        }
        
        internal static string messageSharedParametersExist {
            get {
                return ResourceManager.GetString("messageSharedParametersExist", resourceCulture);
            }
        }
        
        internal static string messageSkipMessage {
            get {
                return ResourceManager.GetString("messageSkipMessage", resourceCulture);
            }
        }
        
        internal static string messageSomethingWentWrong {
            get {
                return ResourceManager.GetString("messageSomethingWentWrong", resourceCulture);
            }
        }
        
        internal static string messageSubcategoriesCreated {
            get {
                return ResourceManager.GetString("messageSubcategoriesCreated", resourceCulture);
            }
        }
        
        internal static string messageSubcategoryAlreadyExists {
            get {
                return ResourceManager.GetString("messageSubcategoryAlreadyExists", resourceCulture);
            }
        }
        
        internal static string messageSuccessfullyDeletedAllModificationFilesForLibrary {
            get {
                return ResourceManager.GetString("messageSuccessfullyDeletedAllModificationFilesForLibrary", resourceCulture);
            }
        }
        
        internal static string messageSuccessfullyDeletedLibrary {
            get {
                return ResourceManager.GetString("messageSuccessfullyDeletedLibrary", resourceCulture);
            }
        }
        
        internal static string messageSuppressingRevitMessage {
            get {
                return ResourceManager.GetString("messageSuppressingRevitMessage", resourceCulture);
            }
        }
        
        internal static string messageSystemElementsWereCreatedSuccessfully {
            get {
                return ResourceManager.GetString("messageSystemElementsWereCreatedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageSystemElementsWereUpdatedSuccessfully {
            get {
                return ResourceManager.GetString("messageSystemElementsWereUpdatedSuccessfully", resourceCulture);
            }
        }
        
        internal static string messageSystemFamiliesFailedToOpen {
            get {
                return ResourceManager.GetString("messageSystemFamiliesFailedToOpen", resourceCulture);
            }
        }
        
        internal static string messageTemplateFileDoesNotExist {
            get {
                return ResourceManager.GetString("messageTemplateFileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string messageToBigLineWeight {
            get {
                return ResourceManager.GetString("messageToBigLineWeight", resourceCulture);
            }
        }
        
        internal static string messageTooltipsWhereNotChanged {
            get {
                return ResourceManager.GetString("messageTooltipsWhereNotChanged", resourceCulture);
            }
        }
        
        internal static string messageTransferedUnits {
            get {
                return ResourceManager.GetString("messageTransferedUnits", resourceCulture);
            }
        }
        
        internal static string messageTransferingUnitsFromFile {
            get {
                return ResourceManager.GetString("messageTransferingUnitsFromFile", resourceCulture);
            }
        }
        
        internal static string messageTransferingUnitsToFile {
            get {
                return ResourceManager.GetString("messageTransferingUnitsToFile", resourceCulture);
            }
        }
        
        internal static string messageTypeAdditionError {
            get {
                return ResourceManager.GetString("messageTypeAdditionError", resourceCulture);
            }
        }
        
        internal static string messageTypeDeleteError {
            get {
                return ResourceManager.GetString("messageTypeDeleteError", resourceCulture);
            }
        }
        
        internal static string messageTypeNameExists {
            get {
                return ResourceManager.GetString("messageTypeNameExists", resourceCulture);
            }
        }
        
        internal static string messageTypeRenameError {
            get {
                return ResourceManager.GetString("messageTypeRenameError", resourceCulture);
            }
        }
        
        internal static string messageUnexpectedError {
            get {
                return ResourceManager.GetString("messageUnexpectedError", resourceCulture);
            }
        }
        
        internal static string messageUnexpecterErrorOccurred {
            get {
                return ResourceManager.GetString("messageUnexpecterErrorOccurred", resourceCulture);
            }
        }
        
        internal static string messageUpdatedFilesFound {
            get {
                return ResourceManager.GetString("messageUpdatedFilesFound", resourceCulture);
            }
        }
        
        internal static string messageUpdatingFamilyParameters {
            get {
                return ResourceManager.GetString("messageUpdatingFamilyParameters", resourceCulture);
            }
        }
        
        internal static string messageUploadingFile {
            get {
                return ResourceManager.GetString("messageUploadingFile", resourceCulture);
            }
        }
        
        internal static string messageUploadingFiles {
            get {
                return ResourceManager.GetString("messageUploadingFiles", resourceCulture);
            }
        }
        
        internal static string messageUplodingData {
            get {
                return ResourceManager.GetString("messageUplodingData", resourceCulture);
            }
        }
        
        internal static string messageUserHasBeenLoggedOut {
            get {
                return ResourceManager.GetString("messageUserHasBeenLoggedOut", resourceCulture);
            }
        }
        
        internal static string messageValidFileName {
            get {
                return ResourceManager.GetString("messageValidFileName", resourceCulture);
            }
        }
        
        internal static string messageValidSymbols {
            get {
                return ResourceManager.GetString("messageValidSymbols", resourceCulture);
            }
        }
        
        internal static string messageWrongFileStructure {
            get {
                return ResourceManager.GetString("messageWrongFileStructure", resourceCulture);
            }
        }
        
        internal static string messageXmlFamiliesWereNotFound {
            get {
                return ResourceManager.GetString("messageXmlFamiliesWereNotFound", resourceCulture);
            }
        }
        
        internal static string messsageCategoryIsNotCuttable {
            get {
                return ResourceManager.GetString("messsageCategoryIsNotCuttable", resourceCulture);
            }
        }

        internal static string ProjectFamilyBrowserForm {
            get {
                return ResourceManager.GetString("ProjectFamilyBrowserForm", resourceCulture);
            }
        }
        
        internal static string radioButtonCompanyConfiguration {
            get {
                return ResourceManager.GetString("radioButtonCompanyConfiguration", resourceCulture);
            }
        }
        
        internal static string radioButtonUserConfiguration {
            get {
                return ResourceManager.GetString("radioButtonUserConfiguration", resourceCulture);
            }
        }
        
        internal static string richTextBoxSBProDescription {
            get {
                return ResourceManager.GetString("richTextBoxSBProDescription", resourceCulture);
            }
        }
        
        internal static string Selected_ParameterName {
            get {
                return ResourceManager.GetString("Selected_ParameterName", resourceCulture);
            }
        }

        internal static string SellerInformation {
            get {
                return ResourceManager.GetString("SellerInformation", resourceCulture);
            }
        }

        internal static string SellForm {
            get {
                return ResourceManager.GetString("SellForm", resourceCulture);
            }
        }
        
        internal static string SharedParameterCreationManagerForm {
            get {
                return ResourceManager.GetString("SharedParameterCreationManagerForm", resourceCulture);
            }
        }
        
        internal static string SharedParametersLocationForm {
            get {
                return ResourceManager.GetString("SharedParametersLocationForm", resourceCulture);
            }
        }
        
        internal static string SubCategoryDataForm {
            get {
                return ResourceManager.GetString("SubCategoryDataForm", resourceCulture);
            }
        }
        
        internal static string SubCategoryName_ParameterName {
            get {
                return ResourceManager.GetString("SubCategoryName_ParameterName", resourceCulture);
            }
        }
        
        internal static string tabNameLoadableFamilies {
            get {
                return ResourceManager.GetString("tabNameLoadableFamilies", resourceCulture);
            }
        }
        
        internal static string tabNameSystemFamilies {
            get {
                return ResourceManager.GetString("tabNameSystemFamilies", resourceCulture);
            }
        }
        
        internal static string tabPageBIMSolutions {
            get {
                return ResourceManager.GetString("tabPageBIMSolutions", resourceCulture);
            }
        }
        
        internal static string tabPageCompany {
            get {
                return ResourceManager.GetString("tabPageCompany", resourceCulture);
            }
        }
        
        internal static string tabPageHowtoUse {
            get {
                return ResourceManager.GetString("tabPageHowtoUse", resourceCulture);
            }
        }
        
        internal static string tabPageSmartBorwserPro {
            get {
                return ResourceManager.GetString("tabPageSmartBorwserPro", resourceCulture);
            }
        }
        
        internal static string tabPageSmartBrowser {
            get {
                return ResourceManager.GetString("tabPageSmartBrowser", resourceCulture);
            }
        }
        
        internal static string tabPageTools4Revit {
            get {
                return ResourceManager.GetString("tabPageTools4Revit", resourceCulture);
            }
        }
        
        internal static string tabPageUser {
            get {
                return ResourceManager.GetString("tabPageUser", resourceCulture);
            }
        }
        
        internal static string titlePelreliaCloudLogin {
            get {
                return ResourceManager.GetString("titlePelreliaCloudLogin", resourceCulture);
            }
        }
        
        internal static string titleSmartBrowserLogin {
            get {
                return ResourceManager.GetString("titleSmartBrowserLogin", resourceCulture);
            }
        }
        
        internal static string toolStripButtonPreviewImage {
            get {
                return ResourceManager.GetString("toolStripButtonPreviewImage", resourceCulture);
            }
        }
        
        internal static string toolTipAddToFavorite {
            get {
                return ResourceManager.GetString("toolTipAddToFavorite", resourceCulture);
            }
        }
        
        internal static string toolTipAdvancedSearch {
            get {
                return ResourceManager.GetString("toolTipAdvancedSearch", resourceCulture);
            }
        }
        
        internal static string toolTipBrowserOptions {
            get {
                return ResourceManager.GetString("toolTipBrowserOptions", resourceCulture);
            }
        }
        
        internal static string toolTipBrowserOrganization {
            get {
                return ResourceManager.GetString("toolTipBrowserOrganization", resourceCulture);
            }
        }
        
        internal static string toolTipClickToGoBack {
            get {
                return ResourceManager.GetString("toolTipClickToGoBack", resourceCulture);
            }
        }
        
        internal static string toolTipDescriptionStartReading {
            get {
                return ResourceManager.GetString("toolTipDescriptionStartReading", resourceCulture);
            }
        }
        
        internal static string toolTipDescriptionStartReading0 {
            get {
                return ResourceManager.GetString("toolTipDescriptionStartReading0", resourceCulture);
            }
        }
        
        internal static string toolTipDescriptionStartReading1 {
            get {
                return ResourceManager.GetString("toolTipDescriptionStartReading1", resourceCulture);
            }
        }
        
        internal static string toolTipDescriptionStartReading2 {
            get {
                return ResourceManager.GetString("toolTipDescriptionStartReading2", resourceCulture);
            }
        }
        
        internal static string toolTipDescriptionStartReading3 {
            get {
                return ResourceManager.GetString("toolTipDescriptionStartReading3", resourceCulture);
            }
        }
        
        internal static string toolTipFamiliesInTheTreeStructure {
            get {
                return ResourceManager.GetString("toolTipFamiliesInTheTreeStructure", resourceCulture);
            }
        }
        
        internal static string tooltipLoginToPelreliaCloud {
            get {
                return ResourceManager.GetString("tooltipLoginToPelreliaCloud", resourceCulture);
            }
        }
        
        internal static string tooltipLogoutToPelreliaCloud {
            get {
                return ResourceManager.GetString("tooltipLogoutToPelreliaCloud", resourceCulture);
            }
        }
        
        internal static string toolTipOpenAutodeskDesignReview {
            get {
                return ResourceManager.GetString("toolTipOpenAutodeskDesignReview", resourceCulture);
            }
        }
        
        internal static string tooltipRemoveFromFavorite {
            get {
                return ResourceManager.GetString("tooltipRemoveFromFavorite", resourceCulture);
            }
        }
        
        internal static string toolTipTitleStartReadingDescription {
            get {
                return ResourceManager.GetString("toolTipTitleStartReadingDescription", resourceCulture);
            }
        }
        
        internal static string toolTipViewAnalysis {
            get {
                return ResourceManager.GetString("toolTipViewAnalysis", resourceCulture);
            }
        }
        
        internal static string transLoadSystemElement {
            get {
                return ResourceManager.GetString("transLoadSystemElement", resourceCulture);
            }
        }
        
        internal static string XMLLoadSettingsForm {
            get {
                return ResourceManager.GetString("XMLLoadSettingsForm", resourceCulture);
            }
        }
        
        internal static string XmlManagerForm {
            get {
                return ResourceManager.GetString("XmlManagerForm", resourceCulture);
            }
        }
    }
}
