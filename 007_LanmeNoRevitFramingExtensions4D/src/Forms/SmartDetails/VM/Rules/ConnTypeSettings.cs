using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using LanmeNo.BimCore.Filtering;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Derives from Tabs.TypeElementData, whose OnPropertyChanged and virtual PropertyChangedMY
    /// this class uses for all its notifications.
    /// </summary>
    public class ConnTypeSettings : Tabs.TypeElementData
    {
        private ConnectionType _connectionType;
        private LTJoinsConnectionSubtype _ltJoinsConnectionSubtypeFilter;
        private ConnectionDirection _connectionDirection;
        /// <summary>
        /// A new rule connects to structural framing unless loaded data says otherwise.
        /// </summary>
        private ConnectToCategory _connectToCategory = ConnectToCategory.StructuralFraming;
        private double _minimalSearchingDistance;
        /// <summary>
        /// A new rule starts with a minimal searching distance of 0 and a maximal one of 1.
        /// </summary>
        private double _maximalSearchingDistance = 1;
        /// <summary>
        /// DisplayName is XmlIgnore, so every deserialized rule shows this default until code sets
        /// another value.
        /// </summary>
        private string displayName = "Layout Correction";
        private bool isEnabledMaximalGap = true;
        private bool _enabledGroupBox;
        private bool _isEnabled;
        private bool _enabledIntersectionFamilyAndType;
        private bool _isEnabledIntersectionFamily = true;

        /// <summary>
        /// Legacy filter from which HostFilter is built on its first read when no HostFilter was
        /// loaded or assigned.
        /// </summary>
        public ConnectionFamilyTypeFilter Filter { get; set; } = new();
        private string _familyTypeName = string.Empty;
        private string _familyName = string.Empty;
        private string _familySymboUID = "";
        private bool _useOnlyIntersectionFamilyNotType;
        /// <summary>
        /// -1 marks that no type is picked; FamilySymbolId turns it into an ElementId so it can be
        /// compared with ElementId.InvalidElementId.
        /// </summary>
        private long _familySymbolID = -1;
        /// <summary>
        /// -1 cast to BuiltInCategory is the sentinel for no single category; every category check
        /// in this class compares against it.
        /// </summary>
        private BuiltInCategory _category = (BuiltInCategory)(-1);
        private string _name = "";
        private DocumentsType _searchConnectedElementInDocument;
        private CutConnectedElementWithDetailType _cutConnectedElementWithDetailType;
        private RecursiveFilterSetModel _hostFilter;
        /// <summary>
        /// Public numeric mirror of _category, refreshed each time the CategoryId getter runs.
        /// </summary>
        public long CategoryID = -1;
        private List<BuiltInCategory> _categories;
        public SearchingRuleClass SearchingRuleClass;

        #region DllImports

        /// <summary>
        /// Frees a GDI object; used to release the HBITMAP created for the type preview image.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        #endregion

        public bool PlaceDetailsByConnectedElementDirection { get; set; } = false;

        public bool PlaceDetailOnOppositeSideWhenLButt { get; set; } = false;

        /// <summary>
        /// Builds the list lazily on its first read and moves a single Category loaded from older
        /// data into it, then resets Category to the -1 sentinel so the value lives only in the
        /// list. Example: a deserialized Category of OST_Walls with no list gives [OST_Walls] and
        /// Category -1.
        /// </summary>
        public List<BuiltInCategory> Categories
        {
            get
            {
                if (_categories == null)
                {
                    _categories = new List<BuiltInCategory>();
                    if (Category != (BuiltInCategory)(-1))
                    {
                        _categories.Add(Category);
                        Category = (BuiltInCategory)(-1);
                    }
                }

                return _categories;
            }
            set
            {
                // Assigning a new list refreshes the categories view model and the single-category
                // flags that depend on its count.
                _categories = value;
                _categoriesVm?.Refresh();
                OnPropertyChanged("Categories");
                OnPropertyChanged("IsSingleCategoryWithPickableFamilySymbolTypes");
                OnPropertyChanged("IsSingleCategoryWithPickableAnyTypes");
            }
        }




        private bool _doNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection;

        public bool DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection
        {
            get => _doNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection;
            set
            {
                _doNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection = value;
                OnPropertyChanged("CheckIntersectionToConnectionElementFromFoundPointInSearchDirection");
            }
        }


        public ConnectionDirection ConnectionDirection
        {

            get
            {
                // Reading normalizes any start-or-end direction variation to its simple form and
                // stores it back, so after the first read only simple directions remain in the
                // field.
                if (_connectionDirection.IsStartOrEndConnectionVariation())
                {
                    _connectionDirection = _connectionDirection.ConvertToSimpleConnectionFromStartOrEndConnection();
                }
                return _connectionDirection;
            }
            set => _connectionDirection = value;
        }

        /// <summary>
        /// UI entry point for the direction; unlike ConnectionDirection it also tells the
        /// searching-rule combo box to recompute its choices.
        /// </summary>
        [XmlIgnore]
        public ConnectionDirection ConnectionDirectionUI
        {
            get => ConnectionDirection;
            set
            {
                ConnectionDirection = value;
                SearchingRuleClassComboBoxVm.OnConnectionDirectionChanged();
            }
        }

        public ConnectionType ConnectionType
        {
            get => _connectionType;
            set => _connectionType = value;
        }

        /// <summary>
        /// Each GetCategoryTooltip_* helper returns its suffix only when the categories view
        /// model's BicOfConfiguration is one of the listed categories, otherwise an empty string;
        /// SearchingRuleClassTooltipKey concatenates them.
        /// </summary>
        [XmlIgnore]
        private string GetCategoryTooltip_W
        {
            get
            {
                if (_categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Walls)
                    return "_W";
                return "";
            }
        }

        [XmlIgnore]
        private string GetCategoryTooltip_P
        {
            get
            {
                if (_categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Parts)
                    return "_P";
                return "";
            }
        }

        /// <summary>
        /// True for walls or for parts, so this one suffix covers both categories in the keys that
        /// use it.
        /// </summary>
        [XmlIgnore]
        private string GetCategoryTooltip_W_P
        {
            get
            {
                if (_categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Walls || _categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Parts)
                    return "_W_P";
                return "";
            }
        }

        [XmlIgnore]
        private string GetCategoryTooltip_F_R_StrFound
        {
            get
            {
                if (
                    _categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Floors
                    ||
                    _categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Roofs
                    ||
                    _categoriesVm.BicOfConfiguration == BuiltInCategory.OST_StructuralFoundation
                    )
                    return "_F_R_StrFound";
                return "";
            }
        }

        [XmlIgnore]
        private string GetCategoryTooltip_StrFr
        {
            get
            {
                if (_categoriesVm.BicOfConfiguration == BuiltInCategory.OST_StructuralFraming)
                    return "_StrFr";
                return "";
            }
        }

        [XmlIgnore]
        private string GetCategoryTooltip_Col
        {
            get
            {
                if (_categoriesVm.BicOfConfiguration == BuiltInCategory.OST_Columns || _categoriesVm.BicOfConfiguration == BuiltInCategory.OST_StructuralColumns)
                    return "_Col";
                return "";
            }
        }

        [XmlIgnore] private SearchingRuleClassComboBoxVm _searchingRuleClassComboBoxVm;
        [XmlIgnore]
        public SearchingRuleClassComboBoxVm SearchingRuleClassComboBoxVm
        {
            // Created on first use and bound to this rule.
            get => _searchingRuleClassComboBoxVm ??= new SearchingRuleClassComboBoxVm(this);
        }

        /// <summary>
        /// Builds a localization key from the connection type plus the category suffixes that
        /// apply; within each case the helpers test disjoint categories, so at most one suffix is
        /// non-empty. Example: Vertical with OST_Walls gives TopAndBottomVirtualIntersection_W_P.
        /// </summary>
        [XmlIgnore]
        public string SearchingRuleClassTooltipKey
        {
            get
            {
                switch (_connectionType)
                {
                    case ConnectionType.Vertical:
                        return "TopAndBottomVirtualIntersection" + GetCategoryTooltip_W_P + GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_StrFr;
                    case ConnectionType.Horizontal:
                        // Floors, roofs, structural foundations and parts switch Horizontal to the
                        // combined key. Example: OST_Floors gives
                        // StartEndVirtualIntersection_OR_LeftAndRightVirtualIntersection_F_R_StrFound,
                        // while OST_Columns gives LeftAndRightVirtualIntersection_Col.
                        if (String.IsNullOrEmpty(GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_P))
                            return "LeftAndRightVirtualIntersection" + GetCategoryTooltip_Col + GetCategoryTooltip_StrFr;
                        else
                            return "StartEndVirtualIntersection_OR_LeftAndRightVirtualIntersection" + GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_P;
                    case ConnectionType.VerticalConnections:
                        return "TAndBConnections" + GetCategoryTooltip_W_P + GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_StrFr + GetCategoryTooltip_Col;
                    case ConnectionType.HorizontalConnections:
                        return "LAndRConnections" + GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_StrFr + GetCategoryTooltip_Col + GetCategoryTooltip_W;
                    case ConnectionType.StrFramingJoins:
                        return "StructuralFramingJoins" + GetCategoryTooltip_StrFr;
                    case ConnectionType.TopAndBottomFaces:
                        return "TAndBElementFaces" + GetCategoryTooltip_StrFr + GetCategoryTooltip_W_P;
                    case ConnectionType.StartAndEndFaces:
                        return "StartAndEndElementFaces" + GetCategoryTooltip_StrFr + GetCategoryTooltip_W_P;
                    case ConnectionType.HorizontalRealIntersection:
                        return "LeftAndRightRealIntersection" + GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_StrFr + GetCategoryTooltip_Col + GetCategoryTooltip_P + GetCategoryTooltip_W;
                    case ConnectionType.PartJoins:
                        return "PartJoins" + GetCategoryTooltip_P;
                    case ConnectionType.StrColumnToStrFramingJoins:
                        return "ColumnAndFramingJoins" + GetCategoryTooltip_Col;
                    case ConnectionType.StartEndVirtualIntersection:
                        {
                            // Same split as Horizontal: floors, roofs, foundations and parts share
                            // the combined key, walls get StartEndVirtualIntersection_W and other
                            // categories the bare key.
                            if (String.IsNullOrEmpty(GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_P))
                                return "StartEndVirtualIntersection" + GetCategoryTooltip_W;
                            else
                                return "StartEndVirtualIntersection_OR_LeftAndRightVirtualIntersection" + GetCategoryTooltip_F_R_StrFound + GetCategoryTooltip_P;
                        }
                    case ConnectionType.WallJoins:
                        return "WallJoins" + GetCategoryTooltip_W;
                    case ConnectionType.StartEndConnections:
                        return "StartEndConnections"+ GetCategoryTooltip_W;
                    // Types not listed and both NoIntersection types fall back to the generic
                    // combo-box key.
                    default:
                        return "cbSearchingRuleClass1";
                    case ConnectionType.VerticalNoIntersection:
                    case ConnectionType.HorizontalNoIntersection:
                        return "cbSearchingRuleClass1";
                }
            }
        }          
        
        /// <summary>
        /// UI setter for the type: writes the field directly, raises ConnectionType (the name
        /// PropertyChangedMY reacts to by recomputing enablement and validating), refreshes the
        /// category list and available directions, and finally lets the searching-rule combo box
        /// recompute.
        /// </summary>
        [XmlIgnore]
        public ConnectionType ConnectionTypeUi
        {
            get => _connectionType;
            set
            {
                _connectionType = value;
                OnPropertyChanged("SearchingRuleClassTooltipKey");

                OnPropertyChanged("ConnectionType");
                CategoriesVm.Refresh();
                ConnectionDirectionsVm?.AvailableDirectionsChanged();
                OnPropertyChanged("IsSingleCategory");
                OnPropertyChanged("EnabledIntersectionFamilyAndType");
                OnPropertyChanged("IsSingleCategoryWithPickableFamilySymbolTypes");
                OnPropertyChanged("IsSingleCategoryWithPickableAnyTypes");
                SearchingRuleClassComboBoxVm.OnConnectionDirectionChanged();
            }
        }
        /// <summary>
        /// A disabled rule counts as single-category; an enabled one only when its type joins
        /// within one category.
        /// </summary>
        [XmlIgnore]
        public bool IsSingleCategory => !IsEnabled || ConnectionType.IsSingleCategoryJoins();


        /// <summary>
        /// Runs when the child ConnectionDirections raises Directions; refreshes every binding that
        /// depends on the chosen directions, including the category list.
        /// </summary>
        private void OnConnectionDirectionsChanged()
        {
            OnPropertyChanged("ConnectionDirection");
            OnPropertyChanged("ConnectionDirectionUI");
            OnPropertyChanged("EnabledConnectionFamilyBrowser");
            OnPropertyChanged("EnabledWallJoinsSubType");
            OnPropertyChanged("EnabledAdditionalChecks");
            OnPropertyChanged("EnabledPlaceDetailOnOppositeSideWhenLButt");
            CategoriesVm.Refresh();
        }

        /// <summary>
        /// Sets the direction from code and has the directions view model recompute which
        /// directions are offered; it raises no ConnectionDirection notification itself.
        /// </summary>
        public void OverrideConnectionDirection(Forms.SmartDetails.WorkShop.ConnectionDirection newValue)
        {
            ConnectionDirection = newValue;
            ConnectionDirectionsVm.AvailableDirectionsChanged();
        }

        private ConnectionDirections _connectionDirections;

        public ConnectionDirections ConnectionDirections
        {
            get
            {
                // Created through the setter, so the new object also gets the change subscription
                // and a matching view model.
                if (_connectionDirections == null)
                {
                    ConnectionDirections = new ConnectionDirections(ConnectionDirection);
                }
                return _connectionDirections;
            }
            set
            {
                _connectionDirections = value;
                // Assigning null leaves the existing view model and subscription as they were.
                if (_connectionDirections != null)
                {
                    // notify when child properties are changed
                    _connectionDirections.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(PropertyChangedMY, h => { _connectionDirections.PropertyChanged -= h; });
                    // The view model is rebuilt for the new directions object, keeping the
                    // category of the previous view model, or the -1 sentinel when there was none.
                    _connectionDirectionsVm = new ConnectionDirectionViewModel(this, _connectionDirectionsVm?.GetBuiltInCategory() ?? (BuiltInCategory)(-1));
                    OnPropertyChanged("ConnectionDirectionsVm");
                }
            }
        }

        private ConnectionDirectionViewModel _connectionDirectionsVm;

        public ConnectionDirectionViewModel ConnectionDirectionsVm
        {
            // Lazy default with the -1 sentinel category, used until the ConnectionDirections
            // setter replaces it.
            get => _connectionDirectionsVm ??= new ConnectionDirectionViewModel(this, (BuiltInCategory)(-1));
        }

        public ConnectToCategory ConnectToCategory
        {
            get => _connectToCategory;
            // PropertyChangedMY also reacts to this name by resetting the gap and family-picking
            // flags for the current type.
            set
            {
                _connectToCategory = value;
                OnPropertyChanged("ConnectToCategory");
                OnPropertyChanged("LabelMaximalSearchingDistance");
            }
        }

        public double MinimalSearchingDistance
        {
            get => _minimalSearchingDistance;
            set
            {
                _minimalSearchingDistance = value;
                OnPropertyChanged("MinimalSearchingDistance");
            }
        }

        public double MaximalSearchingDistance
        {
            get => _maximalSearchingDistance;
            set
            {
                _maximalSearchingDistance = value;
                OnPropertyChanged("MaximalSearchingDistance");
            }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get => displayName;
            set => displayName = value;
        }

        [XmlIgnore]
        public string LabelMinimalSearchingDistance
        {
            get => GetLabelMinimalSearchingDistance();
        }

        [XmlIgnore]
        public string LabelMinSearchingDistance
        {
            get => GetLabelMinSearchingDistance();
        }

        /// <summary>
        /// For the two face types the first distance field is labelled with the max-gap key, for
        /// all other types with the min key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLabelMinSearchingDistance()
        {
            if (ConnectionType == ConnectionType.TopAndBottomFaces || ConnectionType == ConnectionType.StartAndEndFaces)
            {
                return Ac.Mui.Localization.GetString("labelMaxGap");
            }

            return Ac.Mui.Localization.GetString("labelMin");
        }

        [XmlIgnore]
        public string LabelMaxSearchingDistance
        {
            get => GetLabelMaxSearchingDistance();
        }

        /// <summary>
        /// For the two face types the second distance field is labelled with the
        /// minimal-solid-depth key, for all other types with the max key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLabelMaxSearchingDistance()
        {
            if (ConnectionType == ConnectionType.TopAndBottomFaces || ConnectionType == ConnectionType.StartAndEndFaces)
            {
                return Ac.Mui.Localization.GetString("labelMinSolidDepth");
            }

            return Ac.Mui.Localization.GetString("labelMax");
        }

        /// <summary>
        /// Caption above the distance pair: the min/max gap caption for face connections, the
        /// searching-distance caption otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLabelMinimalSearchingDistance()
        {
            if (ConnectionType.IsFacesConnection())
            {
                return Ac.Mui.Localization.GetString("globalCaptionMinMaxGap");
            }

            return Ac.Mui.Localization.GetString("globalCaptionSearchingDistanceMinMax");
        }

        /// <summary>
        /// Unlike the other labels this one returns fixed English text, chosen by
        /// IsFacesConnection.
        /// </summary>
        [XmlIgnore]
        public string LabelMaximalSearchingDistance
        {
            get
            {
                if (ConnectionType.IsFacesConnection())
                {
                    return "Min Solid Depth";
                }

                return "Max Distance";
            }
        }

        /// <summary>
        /// PropertyChangedMY turns this on for face types and off for other types.
        /// </summary>
        public bool IsEnabledMaximalGap
        {
            get => isEnabledMaximalGap;
            set
            {
                isEnabledMaximalGap = value;
                OnPropertyChanged("IsEnabledMaximalGap");
            }
        }

        [XmlIgnore]
        public bool EnabledGroupBox
        {
            get => _enabledGroupBox;
            set
            {
                _enabledGroupBox = value;
                OnPropertyChanged("EnabledGroupBox");
            }
        }

        [XmlIgnore]
        public bool IsEnabled
        {
            get => _isEnabled;
            // Also raises EnabledConnectionDirection because that flag is derived from IsEnabled.
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
                OnPropertyChanged("EnabledConnectionDirection");
            }
        }

        /// <summary>
        /// Direction is editable only for an enabled rule whose type is not a face connection; the
        /// setter writes the same field as IsEnabled.
        /// </summary>
        [XmlIgnore]
        public bool EnabledConnectionDirection
        {
            get => IsEnabled && !ConnectionType.IsFacesConnection();
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }


        [XmlIgnore]
        public bool EnabledWallJoinsSubType
        {
            get => IsEnabled && ConnectionType == ConnectionType.WallJoins;
        }


        /// <summary>
        /// True only for an enabled rule with exactly one category that
        /// SmartDetailSupportedCategories reports as family based; reading Categories may first
        /// move a legacy Category into the list.
        /// </summary>
        [XmlIgnore]
        public bool IsSingleCategoryWithPickableFamilySymbolTypes
        {
            get
            {
                return IsEnabled &&
                       Categories.Count == 1 &&
                       SmartDetailSupportedCategories.IsFamilyBasedCategory(Categories.FirstOrDefault(), false);
            }
        }

        /// <summary>
        /// Same as above without the family-based check: an enabled rule with exactly one category
        /// of any kind.
        /// </summary>
        [XmlIgnore]
        public bool IsSingleCategoryWithPickableAnyTypes
        {
            get { return IsEnabled && Categories.Count == 1;}
            
        }

        /// <summary>
        /// The getter derives the value from the connection type alone: a valid type that is not
        /// one of the two face types. The stored field is not read here, so assigning this property
        /// mainly raises the dependent enablement notifications.
        /// </summary>
        public bool EnabledIntersectionFamilyAndType
        {
            get => ConnectionType.IsValidConnection() && ConnectionType != ConnectionType.TopAndBottomFaces && ConnectionType != ConnectionType.StartAndEndFaces;
            set
            {
                _enabledIntersectionFamilyAndType = value;
                OnPropertyChanged("EnabledIntersectionFamilyAndType");
                OnPropertyChanged("EnabledIntersectionCategory");
                OnPropertyChanged("VisibleConnectionDirection");
                OnPropertyChanged("EnabledPlaceDetailOnOppositeSideWhenLButt");
                OnPropertyChanged("EnabledSearchInProject");
                OnPropertyChanged("EnabledAdditionalChecks");
            }
        }

        [XmlIgnore]
        public bool EnabledSearchInProject
        {
            get => EnabledIntersectionFamilyAndType;
        }

        /// <summary>
        /// Direction stays visible for face types even though family and type picking is off for
        /// them.
        /// </summary>
        [XmlIgnore]
        public bool VisibleConnectionDirection => EnabledIntersectionFamilyAndType || ConnectionType.IsFacesConnection();

        [XmlIgnore]
        public bool EnabledIntersectionCategory
        {
            // Off for LT joins even when family and type picking is on; EnabledAdditionalChecks
            // uses the same rule.
            get => EnabledIntersectionFamilyAndType && !ConnectionType.IsLtJoins();

        }

        [XmlIgnore]
        public bool EnabledConnectionFamilyBrowser
        {
            // Depends only on the single category held in _category, not on the Categories list.
            get => SmartDetailsGlobalSettings.IsFamilyInstanceCategorie(CategoryId);

        }

        [XmlIgnore]
        public bool EnabledAdditionalChecks
        {
            get => EnabledIntersectionFamilyAndType && !ConnectionType.IsLtJoins();

        }

        public string FamilyTypeName
        {
            get => _familyTypeName;
            set => _familyTypeName = value;
        }

        public string FamilyName
        {
            get => _familyName;
            set => _familyName = value;
        }

        public string FamilySymboUID
        {
            get => _familySymboUID;
            set
            {
                _familySymboUID = value;
                OnPropertyChanged("FamilySymboUID");
            }
        }

        public long FamilySymbolID
        {
            get => _familySymbolID;
            set
            {
                _familySymbolID = value;
                OnPropertyChanged("FamilySymbolID");
            }
        }

        public bool RefreshSource { get; set; } = false;
        [XmlIgnore]
        public ElementId FamilySymbolId
        {
            get => FamilySymbolID.Create();
            set
            {
                _familySymbolID = value != null ? value.IntOrLong() : -1;
                UpdateTypeInfo(Tabs.DetailSettings.doc);
            }
        }

        /// <summary>
        /// Resolves the stored id and copies UID, family name and type name from the element it
        /// finds.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                // An invalid id clears the UID and both names.
                if (this.FamilySymbolId == ElementId.InvalidElementId)
                {
                    FamilySymboUID = "";
                    FamilyName = string.Empty;
                    FamilyTypeName = string.Empty;
                }
                // Looks in the document and its linked documents, so types from links resolve as
                // well.
                var familyType = CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, this.FamilySymbolId);
                if (familyType is FamilySymbol)
                {
                    var f = familyType as FamilySymbol;
                    if (f != null)
                    {
                        FamilySymboUID = f.UniqueId;
                        FamilyName = f.Family.Name;
                        FamilyTypeName = f.Name;
                    }
                }

                // FamilySymbol derives from ElementType in the Revit API, so this block also runs
                // for family symbols and its values are the ones kept.
                if (familyType is ElementType)
                {
                    var t = familyType as ElementType;
                    FamilySymboUID = t.UniqueId; 
                    FamilyName = t.FamilyName;
                    FamilyTypeName = t.Name; 
                }
                // Raised only when no exception occurred; failures are swallowed and leave the
                // fields as far as they were set.
                OnPropertyChanged("FamilySymbolID");
            }
            catch
            {
                // ignored
            }
        }
        [XmlIgnore]
        public ElementId CategoryId
        {
            get
            {
                // Builds the id from the stored category and updates the public CategoryID mirror
                // on every read.
                ElementId CategoryId = ((long)_category).Create();
                CategoryID = CategoryId.IntOrLong();
                return CategoryId;
            }

            set
            {
                // Acts only when the numeric value changes, so assigning the same category again
                // raises nothing.
                if (value != null && ((long)this._category) != value.IntOrLong())
                {
                    _category = (BuiltInCategory)value.IntOrLong();
                    try
                    {
                        // The display name comes from the shared document's category table; a
                        // missing document or an unknown category leaves the previous name.
                        if ((long)_category != -1)
                            _name = Tabs.DetailSettings.doc.Settings.Categories[_category].Name;
                        else
                            _name = "";
                    }
                    catch { }
                    OnPropertyChanged("CategoryId");
                }
            }
        }
        /// <summary>
        /// Uses XmlSerializer's ShouldSerialize pattern: Category is never written, while a value
        /// found in existing data is still read and later moved into Categories by the Categories
        /// getter.
        /// </summary>
        public bool ShouldSerializeCategory()
        {
            return false;
        }
        public BuiltInCategory Category
        {
            get => _category;

            set
            {
                // Setting a real category replaces the whole list with that one category; setting
                // -1 leaves the list alone, which the Categories getter relies on when it clears
                // Category after moving it. No change notification is raised here.
                _category = value;
                if ((long)_category != -1)
                {
                    _categories = new List<BuiltInCategory> { _category };
                }
            
                try
                {
                    if (Tabs.DetailSettings.doc != null)
                    {
                        if ((long)_category != -1)
                        {
                            _name = Tabs.DetailSettings.doc.Settings.Categories[_category].Name;
                        }
                        else
                            _name = "";
                    }
                }
                catch { }
            }
        }


        public bool UseOnlyIntersectionFamilyNotType
        {
            get => _useOnlyIntersectionFamilyNotType;
            set
            {
                _useOnlyIntersectionFamilyNotType = value;
                OnPropertyChanged("UseOnlyIntersectionFamilyNotType");
            }
        }

        public RecursiveFilterSetModel HostFilter
        {
            get
            {
                // Built on first read from the legacy Filter; once it exists, later changes to
                // Filter do not rebuild it.
                return _hostFilter ??= LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter((IFilters)Filter);
            }
            set => _hostFilter = value;
        }

        public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

        private double _startOffsetLimit;

        public double StartOffsetLimit
        {
            get => _startOffsetLimit;
            set
            {
                _startOffsetLimit = value;
                OnPropertyChanged("StartOffsetLimit");
            }
        }

        private double _endOffsetLimit;

        public double EndOffsetLimit
        {
            get => _endOffsetLimit;
            set
            {
                _endOffsetLimit = value;
                OnPropertyChanged("EndOffsetLimit");
            }
        }

        public CutConnectedElementWithDetailType CutConnectedElementWithDetailType
        {
            get => _cutConnectedElementWithDetailType;
            set
            {
                _cutConnectedElementWithDetailType = value;
                OnPropertyChanged("CutConnectedElementWithDetailType");
            }
        }

        public DocumentsType SearchConnectedElementInDocument
        {
            get
            {
                // LT joins always search the current document; the stored value is kept and
                // returns if the type changes.
                if (ConnectionType.IsLtJoins())
                    return DocumentsType.CurrentDocument;
                return _searchConnectedElementInDocument;
            }
            set
            {
                _searchConnectedElementInDocument = value;
                OnPropertyChanged("SearchConnectedElementInDocument");
            }
        }

        private SearchForCategoriesViewModel _categoriesVm;

        [XmlIgnore]
        public SearchForCategoriesViewModel CategoriesVm
        {
            // Created with the -1 sentinel category when none was assigned.
            get => _categoriesVm ??= new SearchForCategoriesViewModel(this, (BuiltInCategory)(-1));
            set => _categoriesVm = value;
        }

        public override void PropertyChangedMY(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs the base handler first, then reacts by property name; the checks are
            // independent ifs, and any exception in this handler is swallowed.
            base.PropertyChangedMY(sender, e);

            string property = e.PropertyName;

            try
            {
                if (property == "Directions")
                {
                    OnConnectionDirectionsChanged();
                }

                if (property == "ConnectionType")
                {
                    // An invalid type disables the rule, the gap field and family and type
                    // picking.
                    if (!ConnectionType.IsValidConnection())
                    {
                        IsEnabled = false;
                        IsEnabledMaximalGap = false;
                        EnabledIntersectionFamilyAndType = false;
                    }
                    else
                    {
                        // Own nested connections get the same flags as other valid types but leave
                        // the rule disabled.
                        var isNestedOwnConnection = ConnectionType == ConnectionType.HorizontalOwnNestedConnections || ConnectionType == ConnectionType.VerticalOwnNestedConnections;
                        IsEnabled = !isNestedOwnConnection;
                        
                        // Face types use the gap field and have no family picking; all other valid
                        // types get the reverse.
                        if (ConnectionType == ConnectionType.TopAndBottomFaces || ConnectionType == ConnectionType.StartAndEndFaces)
                        {
                            EnabledIntersectionFamilyAndType = false;
                            IsEnabledMaximalGap = true;

                        }
                        else
                        {
                            EnabledIntersectionFamilyAndType = true;
                            IsEnabledMaximalGap = false;
                        }
                    }

                    // validator rules
                    new ConnTypeSettingsValidator().Validate(this);

                    // The direction getter may normalize the value and the labels depend on the
                    // type, so they are refreshed after validation.
                    OnPropertyChanged("ConnectionDirection");
                    OnPropertyChanged("ConnectionDirectionUI");
                    OnPropertyChanged("LabelMaximalSearchingDistance");
                    OnPropertyChanged("LabelMinSearchingDistance");
                    OnPropertyChanged("LabelMaxSearchingDistance");
                }

                if (property == "CategoryId")
                {
                    // A new category invalidates any picked type; assigning InvalidElementId also
                    // clears its UID and names through UpdateTypeInfo.
                    FamilySymbolId = ElementId.InvalidElementId;

                    EnabledIntersectionFamilyAndType = true;
                    // Face types override the default of allowing family and type picking and turn
                    // the gap field on.
                    if (ConnectionType == ConnectionType.TopAndBottomFaces || ConnectionType == ConnectionType.StartAndEndFaces)
                    {
                        EnabledIntersectionFamilyAndType = false;
                        IsEnabledMaximalGap = true;
                    }
                }

                if (property == "Categories")
                {
                    // A picked type applies only to exactly one category, so it is cleared for an
                    // empty list or several categories.
                    if (Categories.Count != 1)
                    {
                        FamilySymbolId = ElementId.InvalidElementId;
                    }
                }

                if (property == "ConnectToCategory")
                {
                    if (ConnectionType == ConnectionType.TopAndBottomFaces || ConnectionType == ConnectionType.StartAndEndFaces)
                    {
                        // Face types also raise Location besides keeping the gap on and picking
                        // off.
                        OnPropertyChanged("Location");
                        IsEnabledMaximalGap = true;
                        EnabledIntersectionFamilyAndType = false;
                    }
                    else
                    {
                        IsEnabledMaximalGap = false;
                        if (ConnectionType.IsValidConnection())
                        {
                            EnabledIntersectionFamilyAndType = true;
                        }
                        else
                        {
                            EnabledIntersectionFamilyAndType = false;
                        }
                    }

                    OnPropertyChanged("ConnectionDirection");
                    OnPropertyChanged("ConnectionDirectionUI");
                }

                if (property == "FamilySymbolID")
                {
                    // Shows a 128 by 128 preview of the picked type when the shared document is
                    // set and the id resolves to an ElementType; if it resolves to anything else,
                    // the previous image stays.
                    if (FamilySymbolId != ElementId.InvalidElementId)
                    {
                        if (Tabs.DetailSettings.doc != null)
                        {
                            var elem = CollectorUtils.GetElement(Tabs.DetailSettings.doc, FamilySymbolId) as ElementType;
                            if (elem != null)
                            {
                                using Bitmap bmp = elem.GetPreviewImage(new Size(128, 128));
                                if (bmp != null)
                                {
                                    // GetHbitmap creates a GDI bitmap owned by the caller; the
                                    // finally block frees it with DeleteObject after the WPF
                                    // BitmapSource is made from it, even if that step throws.
                                    var ip = bmp.GetHbitmap();
                                    try
                                    {
                                        TypePreviewImage =
                                            System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip,
                                                IntPtr.Zero,
                                                System.Windows.Int32Rect.Empty,
                                                BitmapSizeOptions.FromWidthAndHeight(128, 128));
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            DeleteObject(ip);
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    // Revit returned no preview, so the image is cleared.
                                    TypePreviewImage = null;
                                }
                            }
                        }
                        else
                        {
                            TypePreviewImage = null;
                        }
                    }
                    else
                    {
                        TypePreviewImage = null;
                    }
                }
            }
            catch { }
        }

        private ImageSource _typePreviewImage;

        [XmlIgnore]
        public ImageSource TypePreviewImage
        {
            get => _typePreviewImage;
            set
            {
                _typePreviewImage = value;
                OnPropertyChanged("TypePreviewImage");
            }
        }

        public LTJoinsConnectionSubtype LtJoinsConnectionSubtypeFilter
        {
            get => _ltJoinsConnectionSubtypeFilter;
            set
            {
                _ltJoinsConnectionSubtypeFilter = value;
                OnPropertyChanged("LtJoinsConnectionSubtypeFilter");
            }
        }
        
        /// <summary>
        /// Gathers the parameter-based filters available for this rule's categories, using a
        /// DocumentContainer built from the running UI application.
        /// </summary>
        public List<Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(UIApplication UiApplication)
        {
            var docH = new DocumentContainer(UiApplication, false, true);
            var la = GetCategories();
            return CollectFrameElementAvailableFilters(docH,la.ToList());
        }

        /// <summary>
        /// Static variant for an explicit category list; it passes the list to
        /// AvailableFiltersByParamInfoFromCategoriesProvider together with a
        /// CategoryNotTypeElementsFilterProvider and an EmptyFilter.
        /// </summary>
        public static List<Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(DocumentContainer docH, List<BuiltInCategory> parametersOfElementCategories)
        {
            return new AvailableFiltersByParamInfoFromCategoriesProvider(docH,
                new LanmeNo.BimCore.Services.ElementFilterProviders.CategoryNotTypeElementsFilterProvider(false, null),
                new LanmeNo.Common.Filtering.Implementations.EmptyFilter<Element>()).Provide(parametersOfElementCategories);
        }
        
        /// <summary>
        /// Returns the rule's own categories when there are any, otherwise every category in the
        /// global smart-details connection list. Example: Categories [OST_Walls] gives {OST_Walls},
        /// an empty list gives the whole global set; duplicates collapse in the set.
        /// </summary>
        public HashSet<BuiltInCategory> GetCategories()
        {
            var categories = new HashSet<BuiltInCategory>(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories());
            if (Categories.Any())
                categories = new HashSet<BuiltInCategory>(Categories);
            return categories;
        }
    }
}
