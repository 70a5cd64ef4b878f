/*
 * Holds the serialized default framing settings for an opening, and turns them into editable rule
 * parameter lists and back again. Flat per-member fields such as type names, UIDs, widths, depths
 * and rotations are read from XML but never written. Lazy getters seed the layered type
 * collections from those fields, and the Custom* connection objects are seeded in turn from the
 * collections. For the header the chain is flat fields, then HeaderLayeredTypes, HeaderTypes,
 * TopSupportHeaderTypes and finally CustommHeaderType. CreateRuleParametersBASE fills a parameter
 * list from these defaults or from a placed FrameOpening, and the matching
 * UpdateFromRuleParametersBASE overload writes the edits back by looking each parameter up by its
 * Name.
 */
using Ac.Gui;
using Ac.Mui;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LayeredTypes = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using Mui = Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read the derived DefaultOpeningFrameInfo and
    /// FrameInfoOpeningConfig where this base type is declared. Without it, serializing an instance
    /// of either subclass through a base-typed member throws. Public fields and public read/write
    /// properties without XmlIgnore become XML content. ShouldSerialize* methods at the end of the
    /// class keep a set of them from being written.
    /// </summary>
    [XmlInclude(typeof(DefaultOpeningFrameInfo))]
    [XmlInclude(typeof(FrameInfoOpeningConfig))]
    public class DefaultOpeningFrameInfoBase : IRuleParameterExtendedProvider, System.ComponentModel.INotifyPropertyChanged
    {
        public bool IsPreassembled = false;

        /// <summary>
        /// These preassembly flags are plain public fields, so XmlSerializer saves them.
        /// TopBottomTrimmerIsPreassembled seeds both CustomTopTrimmerType and
        /// CustomBottomTrimmerType on their first get. It is also round-tripped through the
        /// "TopBottomTrimmerIsPreassembled" rule parameter.
        /// </summary>
        public bool IsOpeningElementPreassembled = false;
        public bool TopBottomTrimmerIsPreassembled = false;
        private OriginalTypeInfoNotFoundInCurrentProject _originallyKingStudInfoNotFoundInProject;

        /// <summary>
        /// Has no initializer, so a fresh instance holds the enum member whose value is zero until
        /// XML or code sets it.
        /// </summary>
        public OpeningHeaderType HeaderType { get; set; }

        /// <summary>
        /// Runtime-only lookup result, excluded from XML, so it is always null or default again
        /// after a load.
        /// </summary>
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyKingStudInfoNotFoundInProject { get => _originallyKingStudInfoNotFoundInProject; set => _originallyKingStudInfoNotFoundInProject = value; }

        [XmlIgnore]
        public bool IsEmptyAndInitalizedFromDefaultConstructor;
        /// <summary>
        /// Backing store for RuleParametersB. It stays null until CreateRuleParameters replaces it
        /// with a freshly built list.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParametersB;

        /// <summary>
        /// The callback that PropertyChangedMy forwards to. It is a public field excluded from XML,
        /// so after a load it is null and change notices from parameter lists are dropped until
        /// someone assigns it.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// The parameter list this object edits through CreateRuleParameters and
        /// UpdateFromRuleParameters. It is not serialized, so it only exists for the lifetime of
        /// the editing session.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParametersB { get => _ruleParametersB; set => _ruleParametersB = value; }
      
        /// <summary>
        /// Initialized here so that reads and writes of TopOffset, BottomOffset, LeftOffset and
        /// RightOffset never dereference null on a freshly constructed instance. Deserialization
        /// replaces it with the stored offsets.
        /// </summary>
        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();

        public bool HeaderRotateBySlope { get; set; } = true;

        /// <summary>
        /// Default top support header configuration. Its enum name becomes the ValueString of the
        /// "openingTopSupportHeaderType" parameter and is parsed back on update.
        /// </summary>
        public OpeningHeaderType TopSupportHeaderType { get; set; } = OpeningHeaderType.L0Y0X0Y1Z;

        public bool SillRotateBySlope { get; set; } = true;

        /// <summary>
        /// Trimmer placement and the two counts here go into the first SerializedTrimmerItem that
        /// the TrimmerLayeredTypes getter builds. The further items it builds get zero counts.
        /// </summary>
        public TrimmerType TrimmerType { get; set; } = TrimmerType.BottomFrameToHeader;

        public int TrimmerStudCount { get; set; } = 1;

        public int TrimmerRowCount { get; set; } = 1;
        /// <summary>
        /// Top and bottom trimmer stud counts are captured when CustomTopTrimmerType and
        /// CustomBottomTrimmerType are first built. They also appear as the "TopTrimmerStudCount"
        /// and "BottomTrimmerStudCount" rule parameters.
        /// </summary>
        public int TopTrimmerStudCount { get; set; } = 1;
        public int BottomTrimmerStudCount { get; set; } = 1;

        /// <summary>
        /// Default group name. It is returned by GroupName, used as the TAG fallback and set as the
        /// Group of the rotate-180 parameters.
        /// </summary>
        private string _groupName = "Openings";

        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Starts as INVALID and is only changed through StudsType. It is excluded from XML, so it
        /// resets to INVALID on every load.
        /// </summary>
        private StudType _studsType = StudType.INVALID;
        
        /// <summary>
        /// Starts with an empty Types list. The TopTrimmerLayeredTypes getter treats an empty list
        /// as the signal to seed it from the first trimmer entry.
        /// </summary>
        private LayeredTypes.TopBottomTrimmerLayeredTypes<LayeredTypes.SerializedTypeByDepthAndCount> _topTrimmerLayeredTypes = new LayeredTypes.TopBottomTrimmerLayeredTypes<LayeredTypes.SerializedTypeByDepthAndCount>();

        /// <summary>
        /// Flat type names are public fields, so XmlSerializer reads them when present. Their
        /// ShouldSerialize methods return false, so they are never written. An empty string means
        /// no name was stored, and it is copied as-is into the layered entries the getters build.
        /// </summary>
        public string SillTypeName = "";
        public string SillTypeFamilyName = "";
        public string HeaderTypeName = "";
        public string HeaderTypeFamilyName = "";
        public string KingTypeName = "";
        public string TrimmerTypeName = "";
        public string KingTypeFamilyName = "";
        public string TrimmerTypeFamilyName = "";

        /// <summary>
        /// Type UIDs follow the same read-but-never-written rule as the names above. They travel
        /// into every layered entry seeded from them.
        /// </summary>
        public string SillTypeUID = "";
        public string HeaderTypeUID = "";
        public string KingStudTypeUID = "";
        public string TrimmerStudTypeUID = "";
        /// <summary>
        /// Starts empty so that the HeaderLayeredTypes getter builds its three entries from the
        /// flat header fields on first access.
        /// </summary>
        private LayeredTypes.LayeredTypes _headerLayeredTypesOldForMigrationPurposes = new LayeredTypes.LayeredTypes();
        /// <summary>
        /// Each of these layered collections starts with an empty Types list. Its property getter
        /// fills it on first read, and keeps it as-is once it holds any entry.
        /// </summary>
        private LayeredTypes.HeaderLayeredTypes<LayeredTypes.SerializedTypeByDepth> _headerTypes = new LayeredTypes.HeaderLayeredTypes<LayeredTypes.SerializedTypeByDepth>();
        private LayeredTypes.HeaderLayeredTypes<LayeredTypes.SerializedTypeByDepth> _topSupportHeaderTypes = new LayeredTypes.HeaderLayeredTypes<LayeredTypes.SerializedTypeByDepth>();
        private LayeredTypes.TrimmerLayeredTypes<LayeredTypes.SerializedTrimmerItem> _trimmerLayeredTypes = new LayeredTypes.TrimmerLayeredTypes<LayeredTypes.SerializedTrimmerItem>();
        private LayeredTypes.SillLayeredTypes<LayeredTypes.SerializedTypeByDepth> _sillLayeredTypes = new LayeredTypes.SillLayeredTypes<LayeredTypes.SerializedTypeByDepth>();

        /// <summary>
        /// Cripple defaults. A spacing of 2 with distribution by spacing enabled, and a count of 1
        /// for both top and bottom.
        /// </summary>
        public double TopCrippleStudSpacing { get; set; } = 2d;


        public bool TopCrippleDistributeBySpacing { get; set; } = true;

        public int TopCrippleStudCount { get; set; } = 1;

        public int BottomCrippleStudCount { get; set; } = 1;

        public bool BottomCrippleDistributeBySpacing { get; set; } = true;

        public double BottomCrippleStudSpacing { get; set; } = 2d;

        /// <summary>
        /// Passed, together with KingStudSpacing, into CustomKingType when that object is first
        /// built.
        /// </summary>
        public int KingStudCount { get; set; } = 1;

        /// <summary>
        /// Public parameterless constructor, needed by XmlSerializer to create instances before it
        /// fills the fields from XML. All defaults come from the field and property initializers.
        /// </summary>
        public DefaultOpeningFrameInfoBase()
        {
        }

        public bool HeaderIsSkylightLike { get; set; } = false;
        public OpeningSillType SillType { get; set; }
        public bool SillIsSkylightLike { get; set; } = false;
        public int MaterialClassHeader { get; set; }
        /// <summary>
        /// Runtime type cache excluded from XML. It stays null unless set by code outside this
        /// class.
        /// </summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes { get; set; } = null;
        /// <summary>
        /// Rotate180TopTrimmer seeds the rotation of the first top-trimmer entry. Both flags
        /// round-trip through the "ruleRotate180TopTrimmerFirst" and
        /// "ruleRotate180BottomTrimmerFirst" parameters.
        /// </summary>
        public bool Rotate180TopTrimmer { get; set; } = false;
        public bool Rotate180BottomTrimmer { get; set; } = false;

        public string GroupName { get => _groupName; set => _groupName = value; }

        /// <summary>
        /// Registered on each parameter list in CreateRuleParametersBASE, so any change in the list
        /// arrives here. It forwards the original sender and arguments to PropertyChangedHandler
        /// when one is assigned. It is virtual so a derived configuration can react before or
        /// instead of forwarding.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChangedHandler != null)
            {
                PropertyChangedHandler(sender, e);
            }

        }

        /// <summary>
        /// Declared to satisfy INotifyPropertyChanged. Parameter-list changes in this class reach
        /// listeners through PropertyChangedMy and PropertyChangedHandler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private string tag;

        /// <summary>
        /// Returns the explicit tag when one was set, otherwise GroupName. For example, with tag
        /// null and GroupName "Openings", TAG is "Openings", and assigning null brings back that
        /// fallback. It is excluded from XML, so after a load it always falls back.
        /// </summary>
        [XmlIgnore]
        public string TAG { get { if (tag != null) return tag; else return GroupName; } set { tag = value; } }

        public string DisplayName { get; set; }
        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }

        /// <summary>
        /// Backing fields for the Custom* connection objects. Each stays null until its property
        /// getter first runs and builds it from the layered types or flat fields, and it is then
        /// cached.
        /// </summary>
        private CustomConnectionBase _custommHeaderType;

        private CustomConnectionBase _custommTopSupportHeaderType;

        private CustomConnectionBase _customSillType;

        private CustomKingType _customKingType;

        private CustomTrimmerType _customTrimmerType;

        private CustomTopBottomTrimmerType _customTopTrimmerType;

        private CustomTopBottomTrimmerType _customBottomTrimmerType;

        /// <summary>
        /// Lazily builds the header connection on first read. It starts an empty
        /// CustomConnectionBase and, when TopSupportHeaderTypes has a first entry, names the
        /// configuration with EmptyConfigurationName and adds one item. The item has count 1, the
        /// standard position and depth by layer. Reading TopSupportHeaderTypes can in turn seed
        /// HeaderTypes and HeaderLayeredTypes from the flat header fields. The built object is
        /// cached, so later changes to those fields do not reach it unless the property is set to
        /// null.
        /// </summary>
        public CustomConnectionBase CustommHeaderType
        {
            get
            {
                if (_custommHeaderType == null)
                {
                    _custommHeaderType = new CustomConnectionBase();
                    var firstHeaderType = this.TopSupportHeaderTypes.Types.FirstOrDefault();
                    if (firstHeaderType != null)
                    {
                        // With no first entry this branch is skipped, and the connection is
                        // returned with no configuration name and no items.
                        _custommHeaderType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        // The type definition is given twice, once to the wrapper item and once to
                        // its JoinItemDefinition. Each is a separately constructed
                        // SerializedTypeByDepth taken from the same source entry.
                        _custommHeaderType.Definition.Items.Add(new CustomJoinItemWithType()
                        {
                            TypeDefinition = new LayeredTypes.SerializedTypeByDepth(firstHeaderType),
                            JoinItemDefinition = new ItemInJoinVm()
                            {
                                Count = 1,
                                Position = JoinItemPossition.Standart,
                                DepthByLayer = true,
                                TypeDefinition = new LayeredTypes.SerializedTypeByDepth(firstHeaderType)
                            }
                        });
                    }
                }
                return _custommHeaderType;
            }
            set => _custommHeaderType = value;
        }

        /// <summary>
        /// Builds a single header row from the flat header fields. It passes UseCoreDataHeader as
        /// the last argument, which is the same flag the HeaderTypes getter hands to each entry it
        /// builds.
        /// </summary>
        private LayeredTypes.SerializedTypeByDepth GetDefaultHeaderRow()
        {
            return new LayeredTypes.SerializedTypeByDepth(HeaderTypeFamilyName, HeaderTypeName, HeaderTypeUID,
                WidthHeader, DepthHeader, Rotate180FirstHeader, UseCoreDataHeader);
        }

        /// <summary>
        /// Same lazy pattern as CustommHeaderType. It seeds one item from the first
        /// TopSupportHeaderTypes entry and caches the result, so the first read decides its
        /// content.
        /// </summary>
        public CustomConnectionBase CustommTopSupportHeaderType
        {
            get
            {
                if (_custommTopSupportHeaderType == null)
                {
                    _custommTopSupportHeaderType = new CustomConnectionBase();
                    var firstHeaderType = this.TopSupportHeaderTypes.Types.FirstOrDefault();
                    if (firstHeaderType != null)
                    {
                        _custommTopSupportHeaderType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _custommTopSupportHeaderType.Definition.Items.Add(new CustomJoinItemWithType()
                        {
                            TypeDefinition = new LayeredTypes.SerializedTypeByDepth(firstHeaderType),
                            JoinItemDefinition = new ItemInJoinVm()
                            {
                                Count = 1,
                                Position = JoinItemPossition.Standart,
                                DepthByLayer = true,
                                TypeDefinition = new LayeredTypes.SerializedTypeByDepth(firstHeaderType)
                            }
                        });
                    }
                }
                return _custommTopSupportHeaderType;
            }
            set => _custommTopSupportHeaderType = value;
        }

        /// <summary>
        /// Lazily builds the sill connection from the first SillLayeredTypes entry, whose getter
        /// seeds three entries from the flat sill fields when empty. It then caches the result for
        /// every later read.
        /// </summary>
        public CustomConnectionBase CustomSillType
        {
            get
            {
                if (_customSillType == null)
                {
                    _customSillType = new CustomConnectionBase();
                    // SillLayeredTypes is never empty after its getter runs, so the item branch is
                    // skipped only when a stored list was set empty from outside.
                    var sillType = this.SillLayeredTypes.Types.FirstOrDefault();
                    if (sillType != null)
                    {
                        _customSillType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _customSillType.Definition.Items.Add(new CustomJoinItemWithType()
                        {
                            TypeDefinition = new LayeredTypes.SerializedTypeByDepth(sillType),
                            JoinItemDefinition = new ItemInJoinVm()
                            {
                                Count = 1,
                                Position = JoinItemPossition.Standart,
                                DepthByLayer = true,
                                TypeDefinition = new LayeredTypes.SerializedTypeByDepth(sillType)
                            }
                        });
                    }
                }
                return _customSillType;
            }
            set => _customSillType = value;
        }

        /// <summary>
        /// Built once from the flat king fields, both rotations, the core-data flag, KingStudCount
        /// and KingStudSpacing. The values are captured at that moment, so editing those properties
        /// later does not change the cached object.
        /// </summary>
        public CustomKingType CustomKingType
        {
            get
            {
                if(_customKingType == null) {
                    _customKingType = new CustomKingType(KingTypeFamilyName, KingTypeName, KingStudTypeUID,
                    WidthKing, DepthKing, Rotate180FirstKing, Rotate180SecondKing, UseCoreDataKing, KingStudCount, KingStudSpacing);
                }
                return _customKingType;
            }
            set => _customKingType = value;
        }
      

        /// <summary>
        /// Built once from the full TrimmerLayeredTypes collection, so it sees the main trimmer
        /// item and the zero-count items that the getter seeds after it.
        /// </summary>
        public CustomTrimmerType CustomTrimmerType
        {
            get
            {
                if(_customTrimmerType == null) {
                    _customTrimmerType = new CustomTrimmerType(TrimmerLayeredTypes, false);
                }
                return _customTrimmerType;
            }
            set => _customTrimmerType = value;
        }

        /// <summary>
        /// Built once from the first TopTrimmerLayeredTypes entry, TopBottomTrimmerIsPreassembled
        /// and TopTrimmerStudCount. First() cannot fail on a list seeded by the getter, but it
        /// throws InvalidOperationException if TopTrimmerLayeredTypes was set to an instance with
        /// an empty Types list.
        /// </summary>
        public CustomTopBottomTrimmerType CustomTopTrimmerType
        {
            get
            {
                if(_customTopTrimmerType == null) {
                    _customTopTrimmerType = new CustomTopBottomTrimmerType(TopTrimmerLayeredTypes.Types.First(), TopBottomTrimmerIsPreassembled, TopTrimmerStudCount );
                }
                return _customTopTrimmerType;
            }
            set => _customTopTrimmerType = value;
        }

        /// <summary>
        /// Takes its type from the same first TopTrimmerLayeredTypes entry as the top trimmer and
        /// differs only in using BottomTrimmerStudCount. Both share the preassembled flag as it
        /// stands at first read.
        /// </summary>
        public CustomTopBottomTrimmerType CustomBottomTrimmerType
        {
            get
            {
                if(_customBottomTrimmerType == null) {
                    _customBottomTrimmerType = new CustomTopBottomTrimmerType(TopTrimmerLayeredTypes.Types.First(), TopBottomTrimmerIsPreassembled, BottomTrimmerStudCount);
                }
                return _customBottomTrimmerType;
            }
            set => _customBottomTrimmerType = value;
        }

        public TopCrippleBlock TopCrippleBlock { get; set; }
        public BottomCrippleBlock BottomCrippleBlock { get; set; }

        /// <summary>
        /// Seeds a single top-trimmer entry from TrimmerLayeredTypes.Types[0], which that getter
        /// always creates when empty. The entry keeps the trimmer family, type, UID, width, depth
        /// and depth-source flag, but takes Rotate180TopTrimmer and TopTrimmerStudCount from this
        /// object. A list that already holds entries is returned untouched.
        /// </summary>
        public LayeredTypes.TopBottomTrimmerLayeredTypes<LayeredTypes.SerializedTypeByDepthAndCount> TopTrimmerLayeredTypes
        {
            get
            {
                if (_topTrimmerLayeredTypes.Types.Count == 0)
                {
                    var first = TrimmerLayeredTypes.Types[0];
                    _topTrimmerLayeredTypes.Types = new List<LayeredTypes.SerializedTypeByDepthAndCount>() {
                        new LayeredTypes.SerializedTypeByDepthAndCount(first.TypeFamilyName, first.TypeName, first.TypeUID, first.Width, first.Depth,
                    Rotate180TopTrimmer, first.IsDepthDefinedByExternalSources, TopTrimmerStudCount) };
                }
                return _topTrimmerLayeredTypes;
            }
            set => _topTrimmerLayeredTypes = value;
        }

        public double TopCrippleDiagonalOffset { get; set; }

        


        /// <summary>
        /// Resolves the header family symbol for a layer width through CustommHeaderType, so the
        /// first call can run the whole header seeding chain. Any exception, from seeding or from
        /// symbol lookup, is swallowed and turned into null, so callers must handle a null symbol.
        /// </summary>
        public FamilySymbol GetFramingSymbolHeader(Document doc, double coreLayerWidth, int index)
        {
            try
            {
                return CustommHeaderType
                    .Definition.GetFirstSymbol(doc, coreLayerWidth);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Resolves the sill symbol for a layer width from CustomSillType. Failures at either level
        /// of the try blocks end in null, and no exception reaches the caller.
        /// </summary>
        public FamilySymbol GetFramingSymbolSill(Document doc, double coreLayerWidth, int index)
        {
            try
            {
                try
                {
                    return CustomSillType.Definition.GetFirstSymbol(doc, coreLayerWidth);
                }
                catch { }
                return null;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the left-hand king definition of CustomKingType to pick the symbol for the layer
        /// width. Any failure gives null.
        /// </summary>
        public FamilySymbol GetFramingSymbolKing(Document doc, double coreLayerWidth)
        {
            try
            {
                return CustomKingType.CustomKingTypeLeft.Definition.GetFirstSymbol(doc, coreLayerWidth);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Appends the default-driven editing parameters to the given list in a fixed order. The
        /// order is header flags, top support header choice, sill choice and sill flags, trimmer
        /// counts, a hidden crippling flag, offsets, then rotate-180 flags. Booleans and integers
        /// are written with InvariantCulture, so ValueString reads "True", "False" or digits
        /// whatever the user's locale. That is the form UpdateFromRuleParametersBASE parses back.
        /// </summary>
        public void CreateRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> _ruleParametersEX, Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt)
        {
            try
            {
                //OPENING HEADER Parameters
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    _ruleParametersEX.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial((PropertyChangedEventHandler)PropertyChangedMy, (System.Action<PropertyChangedEventHandler>)(h => _ruleParametersEX.PropertyChanged -= h)));
                }
                else
                {
                    _ruleParametersEX.SetPropertyChangedEventHandler(PropertyChangedMy);
                }

                // Slope rotation and skylight-like flags are always added but only shown when
                // GLOBAL_STATE reports a floor or roof. A hidden parameter is still present, so
                // the update code can always find it by name.
                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "openingHeaderRotateByRule",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotateBySlope"),
                        ValueString = Convert.ToString(HeaderRotateBySlope,
                        System.Globalization.CultureInfo.InvariantCulture),
                        IsVisible = GLOBAL_STATE.IsFloorRoof()
                    });
                // SetDataType and the other Last() calls must come immediately after their Add,
                // because Last() refers to whichever parameter was appended most recently.
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "openingHeaderIsSkylightLikeRule",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionOpeningHeaderIsSkylightLike"),
                        ValueString = Convert.ToString(HeaderIsSkylightLike, System.Globalization.CultureInfo.InvariantCulture),
                        IsVisible = GLOBAL_STATE.IsFloorRoof()
                    });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                //Opening HEader top type
                var custommTopSupportHeaderTypeParam = new RuleParameterExtended
                {
                    Name = "openingTopSupportHeaderType",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionTopSupportHeader")
                };
                // Offers only the header configurations allowed for the top support header stud.
                // Each option is stored as enum name, description and the stud-type tag
                // "TopSupportHeaderStud".
                foreach (OpeningHeaderType item in OpeningHeaderTypeUtils.GetOpeningHeaderTypes())
                {
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(item, StudType.TopSupportHeaderStud))
                    {
                        custommTopSupportHeaderTypeParam.AddKeyValue(System.Enum.GetName
                            (typeof(OpeningHeaderType), item), OpeningHeaderTypeUtils.GetDescription(item), nameof(StudType.TopSupportHeaderStud));
                    }
                }
                // Stores the current value as its enum name. For example, TopSupportHeaderType
                // L0Y0X0Y1Z gives ValueString "L0Y0X0Y1Z", which Enum.Parse in the update methods
                // turns back into the same member.
                custommTopSupportHeaderTypeParam.ValueString = Enum.GetName(typeof(OpeningHeaderType), TopSupportHeaderType);
                custommTopSupportHeaderTypeParam.SetDataType(typeof(string));
                _ruleParametersEX.Add(custommTopSupportHeaderTypeParam);


                //SILL HEADER TYPE
                var openingSillTypeParam = new RuleParameterExtended();
                openingSillTypeParam.Name = "openingSillType";
                // The sill caption is the group prefix plus the fixed word "Sill", not a localized
                // string.
                openingSillTypeParam.Caption = groupIdent + "Sill";
                // Lists only the sill types that OpeningSillTypeUtils allows. The options carry no
                // stud-type tag, unlike the top support header list.
                foreach (OpeningSillType item in OpeningSillTypeUtils.GetOpeningSillTypes())
                {
                    if (OpeningSillTypeUtils.IsConfigurationAllowed(item))
                    {
                        openingSillTypeParam.AddKeyValue(Enum.GetName(typeof(OpeningSillType), item), OpeningHeaderTypeUtils.GetDescription(item), "");
                    }
                }
                // The current sill type is stored by enum name, so the value must name a member
                // that Enum.Parse can find when the edits are written back.
                openingSillTypeParam.ValueString = Enum.GetName(typeof(OpeningSillType), SillType);
                openingSillTypeParam.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingSillTypeParam);



                _ruleParametersEX
                        .Add(new RuleParameterExtended()
                        {
                            Name = "openingSillRotateByRule",
                            Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotateBySlope"),
                            ValueString = Convert.ToString(SillRotateBySlope,
                            System.Globalization.CultureInfo.InvariantCulture),
                            IsVisible = GLOBAL_STATE.IsFloorRoof()
                        });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                _ruleParametersEX
                        .Add(new RuleParameterExtended()
                        {
                            Name = "openingSillIsSkylightLikeRule",
                            Caption = groupIdent + Mui.Localization.GetString("globalCaptionOpeningSillIsSkylightLike"),
                            ValueString = Convert.ToString(SillIsSkylightLike, System.Globalization.CultureInfo.InvariantCulture),
                            IsVisible = GLOBAL_STATE.IsFloorRoof()
                        });
                _ruleParametersEX.Last().SetDataType(typeof(bool));



                // Stud counts are integer parameters seeded from the defaults. For example,
                // TopTrimmerStudCount 2 becomes ValueString "2".
                _ruleParametersEX
                       .Add(new RuleParameterExtended()
                       {
                           Name = "TopTrimmerStudCount",
                           Caption = groupIdent + Mui.Localization.GetString("globalCaptionTopTrimmerStudCount"),
                           ValueString = Convert.ToString(TopTrimmerStudCount, System.Globalization.CultureInfo.InvariantCulture)
                       });
                _ruleParametersEX.Last().SetDataType(typeof(int));


                _ruleParametersEX
                       .Add(new RuleParameterExtended()
                       {
                           Name = "BottomTrimmerStudCount",
                           Caption = groupIdent + Mui.Localization.GetString("globalCaptionBottomTrimmerStudCount"),
                           ValueString = Convert.ToString(BottomTrimmerStudCount, System.Globalization.CultureInfo.InvariantCulture)
                       });
                _ruleParametersEX.Last().SetDataType(typeof(int));

                // Always hidden and always seeded with false. Neither update method reads it.
                _ruleParametersEX
                     .Add(new RuleParameterExtended()
                     {
                         IsVisible = false,
                         Name = "ruleTopCripplesPlacingByVirtualHeader",
                         Caption = groupIdent + Mui.Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader"),
                         ValueString = Convert.ToString(false,
                         System.Globalization.CultureInfo.InvariantCulture)
                     });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                // A read-only, empty-valued string parameter marked as a separator. It serves as
                // the "Opening Offsets" section heading in the list.
                _ruleParametersEX
                        .Add(new RuleParameterExtended()
                        {
                            Name = "separatorOpeningOffsets",
                            Caption = "Opening Offsets",
                            ValueString = "",
                        });
                _ruleParametersEX.Last().SetDataType(typeof(string));
                _ruleParametersEX.Last().ReadOnly = true;
                _ruleParametersEX.Last().Separtator = true;

                // The four offsets are created as length parameters through CreateLength, using
                // the document, the requested lengthFormat and the stored OffsetInfo values. Their
                // names are the keys the update methods look up.
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningTopOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningTopOffset", "Opening Top Offset"), this.OffsetInfo.TopOffset, lengthFormat, true));
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningBottomOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningBottomOffset", "Opening Bottom Offset"), this.OffsetInfo.BottomOffset, lengthFormat, true));
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningLeftOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningLeftOffset", "Opening Left Offset"), this.OffsetInfo.LeftOffset, lengthFormat, true));
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningRightOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningRightOffset", "Opening Right Offset"), this.OffsetInfo.RightOffset, lengthFormat, true));
                // Attaches one shared WeakFunc wrapping Validator.ValidateDouble to all four
                // offset parameters. If a name were missing, First would throw
                // InvalidOperationException and the empty catch would skip the remaining
                // assignments while the build carries on.
                try
                {
                    WeakFunc<Document, RuleParameterExtended, string> offsetValidation = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                    _ruleParametersEX.First(x => x.Name == "OpeningTopOffset").ValidationCallback = offsetValidation;
                    _ruleParametersEX.First(x => x.Name == "OpeningBottomOffset").ValidationCallback = offsetValidation;
                    _ruleParametersEX.First(x => x.Name == "OpeningLeftOffset").ValidationCallback = offsetValidation;
                    _ruleParametersEX.First(x => x.Name == "OpeningRightOffset").ValidationCallback = offsetValidation;
                }
                catch { }

                // Second read-only separator, headed "Beam Coping", placed before the rotate-180
                // parameters.
                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    Name = "separatorCopeBeams",
                    Caption = "Beam Coping",
                    ValueString = "",
                });
                _ruleParametersEX.Last().SetDataType(typeof(string));
                _ruleParametersEX.Last().ReadOnly = true;
                _ruleParametersEX.Last().Separtator = true;

                // Rotate-180 flags take their visibility and read-only state from GLOBAL_SETTINGS
                // and are grouped under GroupName. Both king flags are written back to
                // Rotate180FirstKing and Rotate180SecondKing on update.
                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180FirstKing",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(Rotate180FirstKing, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180KingSecond",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180Second"),
                    ValueString = Convert.ToString(Rotate180SecondKing, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));




                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180TopTrimmerFirst",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(Rotate180TopTrimmer, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                // The preassembly flag is built through CreateBooleanParameter instead of an
                // object initializer. The update methods read it with UpdateBoolean, using the
                // same name.
                _ruleParametersEX
                        .Add(RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled",
                        groupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"),
                        TopBottomTrimmerIsPreassembled));



                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180BottomTrimmerFirst",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(Rotate180BottomTrimmer, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));
            }
            catch (Exception ex0)
            {
                // Any exception ends the build here without rethrowing. The list keeps whatever
                // parameters were appended before the failure, and later name lookups in the
                // update methods can then fail.
                return;
            }


        }
        /// <summary>
        /// Builds the same parameter set from a placed FrameOpening instead of the stored defaults,
        /// so the list shows that opening's current header, sill, trimmer, offset and rotation
        /// values. It also adds top and bottom cripple rotate-180 flags, which the defaults
        /// overload does not create. Parameter names match those read by the FrameOpening overload
        /// of UpdateFromRuleParametersBASE.
        /// </summary>
        public void CreateRuleParametersBASE(DataClasses.Opening.FrameOpening fOpening, ObservableCollectionEx<RuleParameterExtended> _ruleParametersEX, Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt)
        {
            try
            {
                //OPENING HEADER Parameters
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    _ruleParametersEX.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial((PropertyChangedEventHandler)PropertyChangedMy, (System.Action<PropertyChangedEventHandler>)(h => _ruleParametersEX.PropertyChanged -= h)));
                }
                else
                {
                    _ruleParametersEX.SetPropertyChangedEventHandler(PropertyChangedMy);
                }

                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "openingHeaderRotateByRule",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotateBySlope"),
                        ValueString = Convert.ToString(fOpening.OpeningHeader.RotateBySlope, System.Globalization.CultureInfo.InvariantCulture),
                        IsVisible = GLOBAL_STATE.IsFloorRoof()
                    });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "openingHeaderIsSkylightLikeRule",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionOpeningHeaderIsSkylightLike"),
                        ValueString = Convert.ToString(fOpening.OpeningHeader.IsSkylightLike, System.Globalization.CultureInfo.InvariantCulture),
                        IsVisible = GLOBAL_STATE.IsFloorRoof()
                    });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                //Opening HEader top type
                var custommTopSupportHeaderTypeParam = new RuleParameterExtended
                {
                    Name = "openingTopSupportHeaderType",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionTopSupportHeader")
                };
                foreach (OpeningHeaderType item in OpeningHeaderTypeUtils.GetOpeningHeaderTypes())
                {
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(item, StudType.TopSupportHeaderStud))
                    {
                        custommTopSupportHeaderTypeParam.AddKeyValue(System.Enum.GetName
                            (typeof(OpeningHeaderType), item), OpeningHeaderTypeUtils.GetDescription(item), nameof(StudType.TopSupportHeaderStud));
                    }
                }
                // The current value comes from the opening's TopSupportHeader. It is stored by
                // enum name so it can be parsed back into fOpening.TopSupportHeader.HeaderType.
                custommTopSupportHeaderTypeParam.ValueString = Enum.GetName(typeof(OpeningHeaderType), fOpening.TopSupportHeader.HeaderType);
                custommTopSupportHeaderTypeParam.SetDataType(typeof(string));
                _ruleParametersEX.Add(custommTopSupportHeaderTypeParam);


                //SILL HEADER TYPE
                var openingSillTypeParam = new RuleParameterExtended();
                openingSillTypeParam.Name = "openingSillType";
                openingSillTypeParam.Caption = groupIdent + "Sill";
                foreach (OpeningSillType item in OpeningSillTypeUtils.GetOpeningSillTypes())
                {
                    if (OpeningSillTypeUtils.IsConfigurationAllowed(item))
                    {
                        openingSillTypeParam.AddKeyValue(Enum.GetName(typeof(OpeningSillType), item), OpeningHeaderTypeUtils.GetDescription(item), "");
                    }
                }

                openingSillTypeParam.ValueString = Enum.GetName(typeof(OpeningSillType), fOpening.OpeningSill.SillType);
                openingSillTypeParam.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingSillTypeParam);

                //opening sill bool
                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "openingSillRotateByRule",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotateBySlope"),
                        ValueString = Convert.ToString(fOpening.OpeningSill.RotateBySlope, System.Globalization.CultureInfo.InvariantCulture),
                        IsVisible = GLOBAL_STATE.IsFloorRoof()
                    });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "openingSillIsSkylightLikeRule",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionOpeningSillIsSkylightLike"),
                        ValueString = Convert.ToString(fOpening.OpeningSill.IsSkylightLike, System.Globalization.CultureInfo.InvariantCulture),
                        IsVisible = GLOBAL_STATE.IsFloorRoof()
                    });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                // Both trimmer count parameters show the left-side count of the matching stud
                // manager.
                _ruleParametersEX
                    .Add(new RuleParameterExtended()
                    {
                        Name = "TopTrimmerStudCount",
                        Caption = groupIdent + Mui.Localization.GetString("globalCaptionTopTrimmerStudCount"),
                        ValueString = Convert.ToString(fOpening.TopTrimmerStudsManager.CountLeft, System.Globalization.CultureInfo.InvariantCulture)
                    });
                _ruleParametersEX.Last().SetDataType(typeof(int));


                // The preassembly value is taken from this settings object, not from fOpening. On
                // update it is written into fOpening.OpeningSettings.
                _ruleParametersEX
                        .Add(RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled",
                        groupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"),
                        TopBottomTrimmerIsPreassembled));


                _ruleParametersEX
                       .Add(new RuleParameterExtended()
                       {
                           Name = "BottomTrimmerStudCount",
                           Caption = groupIdent + Mui.Localization.GetString("globalCaptionBottomTrimmerStudCount"),
                           ValueString = Convert.ToString(fOpening.BottomTrimmerStudsManager.CountLeft, System.Globalization.CultureInfo.InvariantCulture)
                       });
                _ruleParametersEX.Last().SetDataType(typeof(int));

                _ruleParametersEX
                      .Add(new RuleParameterExtended()
                      {
                          IsVisible = false,
                          Name = "ruleTopCripplesPlacingByVirtualHeader",
                          Caption = groupIdent + Mui.Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader"),
                          ValueString = Convert.ToString(false,
                          System.Globalization.CultureInfo.InvariantCulture)
                      });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                _ruleParametersEX
                        .Add(new RuleParameterExtended()
                        {
                            Name = "separatorOpeningOffsets",
                            Caption = "Opening Offsets",
                            ValueString = "",
                        });

                _ruleParametersEX.Last().SetDataType(typeof(string));
                _ruleParametersEX.Last().ReadOnly = true;
                _ruleParametersEX.Last().Separtator = true;

                // Offsets come from the opening's own OffsetInfo. They are length parameters
                // formatted for the document with lengthFormat.
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningTopOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningTopOffset", "Opening Top Offset"), fOpening.OpeningInfo.OffsetInfo.TopOffset, lengthFormat, true));
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningBottomOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningBottomOffset", "Opening Bottom Offset"), fOpening.OpeningInfo.OffsetInfo.BottomOffset, lengthFormat, true));
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningLeftOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningLeftOffset", "Opening Left Offset"), fOpening.OpeningInfo.OffsetInfo.LeftOffset, lengthFormat, true));
                _ruleParametersEX.Add(RuleParameterExtended.CreateLength
                    (doc, "OpeningRightOffset", groupIdent + Mui.Localization.GetString("globalCaptionOpeningRightOffset", "Opening Right Offset"), fOpening.OpeningInfo.OffsetInfo.RightOffset, lengthFormat, true));
                // Shares one ValidateDouble callback across the four offsets. A missing name is
                // caught and ends only these assignments.
                try
                {
                    WeakFunc<Document, RuleParameterExtended, string> offsetValidation = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                    _ruleParametersEX.First(x => x.Name == "OpeningTopOffset").ValidationCallback = offsetValidation;
                    _ruleParametersEX.First(x => x.Name == "OpeningBottomOffset").ValidationCallback = offsetValidation;
                    _ruleParametersEX.First(x => x.Name == "OpeningLeftOffset").ValidationCallback = offsetValidation;
                    _ruleParametersEX.First(x => x.Name == "OpeningRightOffset").ValidationCallback = offsetValidation;
                }
                catch { }
                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    Name = "separatorCopeBeams",
                    Caption = "Beam Coping",
                    ValueString = "",
                });
                _ruleParametersEX.Last().SetDataType(typeof(string));
                _ruleParametersEX.Last().ReadOnly = true;
                _ruleParametersEX.Last().Separtator = true;

                // King and trimmer rotate flags read Rotate180First and Rotate180Second from the
                // opening's stud managers. The update method writes them back to the same
                // managers.
                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180FirstKing",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(fOpening.KingStudsManager.Rotate180First, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180KingSecond",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180Second"),
                    ValueString = Convert.ToString(fOpening.KingStudsManager.Rotate180Second, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));




                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180TopTrimmerFirst",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(fOpening.TopTrimmerStudsManager.Rotate180First, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180BottomTrimmerFirst",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(fOpening.BottomTrimmerStudsManager.Rotate180First, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));

                // Cripple rotate flags exist only in this overload. The FrameOpening update looks
                // up "ruleRotate180TopCrippleFirst" and "ruleRotate180BottomCrippleFirst", so it
                // needs a list built here.
                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180TopCrippleFirst",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(fOpening.TopCrippleStudsManager.Rotate180First, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));


                _ruleParametersEX.Add(new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Group = GroupName,
                    Name = "ruleRotate180BottomCrippleFirst",
                    Caption = groupIdent + Mui.Localization.GetString("globalCaptionRotate180"),
                    ValueString = Convert.ToString(fOpening.BottomCrippleStudsManager.Rotate180First, System.Globalization.CultureInfo.InvariantCulture)
                });
                _ruleParametersEX.Last().SetDataType(typeof(bool));
            }
            catch (Exception ex0)
            {
                // As in the defaults overload, a failure returns quietly and leaves a partly built
                // list.
                return;
            }


        }

        /// <summary>
        /// Replaces RuleParametersB with a new list on every call, so any previous list and the
        /// handler hooked to it are no longer referenced by this object.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt)
        {
            _ruleParametersB = new ObservableCollectionEx<RuleParameterExtended>();
            CreateRuleParametersBASE(_ruleParametersB, doc, lengthFormat, groupIdent, ct, mt);
        }

        /// <summary>
        /// Writes the edits from RuleParametersB back into this object. RuleParametersB is only
        /// filled by CreateRuleParameters, so that call must come first.
        /// </summary>
        public virtual void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParametersBASE(this.RuleParametersB, doc);
        }

        /// <summary>
        /// Copies edited values from a list built by the defaults overload back into this object,
        /// finding each parameter by Name. Enum values are parsed from their names, booleans and
        /// integers from their stored strings, and lengths are converted using the document. The
        /// current values are passed as defaults for counts and offsets.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc)
        {
            // Runs first and outside any try. Find returns null when no parameter has this name,
            // which makes the call throw NullReferenceException, and Enum.Parse throws
            // ArgumentException for a name that is not an OpeningSillType member. Either way the
            // exception reaches the caller before any other field changes.
            SillType = (OpeningSillType)
                        Enum.Parse(typeof(OpeningSillType),
                        ruleParametersEX.ToList().Find(x => x.Name == "openingSillType").GetValueString());
            // The four slope and skylight flags are read together inside a try. An exception keeps
            // the flags already assigned, skips the rest and lets the update continue.
            try
            {
                HeaderIsSkylightLike = ruleParametersEX.FindParameter("openingHeaderIsSkylightLikeRule").GetValueBoolean();
                HeaderRotateBySlope = ruleParametersEX.FindParameter("openingHeaderRotateByRule").GetValueBoolean();
                SillIsSkylightLike = ruleParametersEX.FindParameter("openingSillIsSkylightLikeRule").GetValueBoolean();
                SillRotateBySlope = ruleParametersEX.FindParameter("openingSillRotateByRule").GetValueBoolean();
            }
            catch
            {
            }

            // Parsed the same way as the sill type, from the enum name stored when the list was
            // built.
            TopSupportHeaderType = (OpeningHeaderType)
                       Enum.Parse(typeof(OpeningHeaderType),
                       ruleParametersEX.ToList().Find(x => x.Name == "openingTopSupportHeaderType").GetValueString());

            // Reads each integer with the current count passed in as the default.
            TopTrimmerStudCount = ruleParametersEX.ToList().Find(x => x.Name == "TopTrimmerStudCount").GetValueInteger(TopTrimmerStudCount);
            BottomTrimmerStudCount = ruleParametersEX.ToList().Find(x => x.Name == "BottomTrimmerStudCount").GetValueInteger(BottomTrimmerStudCount);

            // Each offset is converted back into a length double with the document, and the
            // current offset is passed in as the default. The offsets are written into the
            // existing OffsetInfo instance rather than a new one.
            OffsetInfo.TopOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningTopOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.TopOffset);
            OffsetInfo.BottomOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningBottomOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.BottomOffset);
            OffsetInfo.LeftOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningLeftOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.LeftOffset);
            OffsetInfo.RightOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningRightOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.RightOffset);

            // Rotation flags are found by name with no try. A missing parameter makes Find return
            // null, and the call on it throws.
            Rotate180FirstKing = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180FirstKing").GetValueBoolean();
            Rotate180SecondKing = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180KingSecond").GetValueBoolean();


            Rotate180TopTrimmer = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();

            Rotate180BottomTrimmer = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();

            // UpdateBoolean receives the current flag and returns the value to keep, which is
            // assigned back to the field.
            TopBottomTrimmerIsPreassembled = ruleParametersEX.UpdateBoolean("TopBottomTrimmerIsPreassembled", TopBottomTrimmerIsPreassembled);

        }

        /// <summary>
        /// Writes edits from a list built by the FrameOpening overload into that opening, its stud
        /// managers and its OpeningSettings. Nothing here is wrapped in a try, so a failed lookup
        /// or parse stops the method and leaves the assignments made before it in place. The
        /// trimmer manager is refreshed through TrimmerVM between the sill and the offsets.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(DataClasses.Opening.FrameOpening fOpening, ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, TotalFrame frame)
        {
            // The top support header type is parsed from the enum name and is the first value
            // changed on the opening.
            fOpening.TopSupportHeader.HeaderType = (OpeningHeaderType)
                       Enum.Parse(typeof(OpeningHeaderType),
                       ruleParametersEX.ToList().Find(x => x.Name == "openingTopSupportHeaderType").GetValueString());


            fOpening.OpeningHeader.IsSkylightLike = ruleParametersEX.FindParameter("openingHeaderIsSkylightLikeRule").GetValueBoolean();
            fOpening.OpeningHeader.RotateBySlope = ruleParametersEX.FindParameter("openingHeaderRotateByRule").GetValueBoolean();
            fOpening.OpeningSill.IsSkylightLike = ruleParametersEX.FindParameter("openingSillIsSkylightLikeRule").GetValueBoolean();
            fOpening.OpeningSill.RotateBySlope = ruleParametersEX.FindParameter("openingSillRotateByRule").GetValueBoolean();
            fOpening.OpeningSill.SillType = (OpeningSillType)
                       Enum.Parse(typeof(OpeningSillType),
                       ruleParametersEX.ToList().Find(x => x.Name == "openingSillType").GetValueString());

            // Refreshes the opening's trimmer manager from its CustomTrimmerType with the document
            // and frame. The cast throws InvalidCastException if fOpening.TrimmerStudsManager is
            // not a SingleTrimmerStudManager.
            TrimmerVM.UpdateTrimmerManager((SingleTrimmerStudManager)fOpening.TrimmerStudsManager, fOpening.OpeningSettings.CustomTrimmerType, doc, frame, false, false);

            // Writes each offset to the opening, with this settings object's offset passed as the
            // default, not the opening's current value.
            fOpening.OpeningInfo.OffsetInfo.TopOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningTopOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.TopOffset);
            fOpening.OpeningInfo.OffsetInfo.BottomOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningBottomOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.BottomOffset);
            fOpening.OpeningInfo.OffsetInfo.LeftOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningLeftOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.LeftOffset);
            fOpening.OpeningInfo.OffsetInfo.RightOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningRightOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, OffsetInfo.RightOffset);
            // Sets the left bottom cripple count with BottomCrippleStudCount as the default. The
            // next line then copies it to the right side, so both sides always match. For example,
            // a value of 3 gives CountLeft 3 and CountRight 3.
            fOpening.BottomCrippleStudsManager.CountLeft = ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleStudCount_Rule").
                GetValueInteger(BottomCrippleStudCount);
            fOpening.BottomCrippleStudsManager.CountRight = fOpening.BottomCrippleStudsManager.CountLeft;

            // Each rotate flag goes back into the stud manager it was read from when the list was
            // built.
            fOpening.KingStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180FirstKing").GetValueBoolean();
            fOpening.KingStudsManager.Rotate180Second = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180KingSecond").GetValueBoolean();

            fOpening.TopTrimmerStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();

            fOpening.BottomTrimmerStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();

            fOpening.TopCrippleStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopCrippleFirst").GetValueBoolean();

            fOpening.BottomCrippleStudsManager.Rotate180First = ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomCrippleFirst").GetValueBoolean();

            // Stores the preassembly flag on the opening's settings and passes that object's
            // current value to UpdateBoolean.
            fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled = ruleParametersEX.UpdateBoolean("TopBottomTrimmerIsPreassembled", fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled);


        }

        /// <summary>
        /// Returns null when CustomTopTrimmerType has no Left or Left has no Definition, because of
        /// the null-conditional chain. Otherwise it resolves the first symbol for the layer width
        /// from the left definition. Unlike the other symbol getters, exceptions from the lookup
        /// are not caught.
        /// </summary>
        public FamilySymbol GetTopTrimmerSymbol(Document doc, double currentLayerWidth)
        {
            return CustomTopTrimmerType?.Left?.Definition?.GetFirstSymbol(doc, currentLayerWidth);
        }

        /// <summary>
        /// The material classes, core-data flags, per-member rotations, widths and depths below are
        /// public properties. XmlSerializer reads them when present, but their ShouldSerialize
        /// methods keep them from being written. They only feed the lazy layered-type and Custom*
        /// getters.
        /// </summary>
        public int MaterialClassSill { get; set; }
        public int MaterialClassKing { get; set; }
        public int MaterialClassTrimmer { get; set; }

        public bool UseCoreDataSill { get; set; }
        public bool UseCoreDataHeader { get; set; }
        public bool UseCoreDataKing { get; set; }
        public bool UseCoreDataTrimmer { get; set; }

        public bool Rotate180FirstHeader { get; set; }
        public bool Rotate180SecondHeader { get; set; }
        public bool Rotate180FirstSill { get; set; }
        public bool Rotate180SecondSill { get; set; }

        public bool Rotate180FirstKing { get; set; }
        public bool Rotate180SecondKing { get; set; }
        public bool Rotate180Trimmer { get; set; }




        public double WidthHeader { get; set; }
        public double WidthSill { get; set; }


        public double DepthHeader { get; set; }
        public double DepthSill { get; set; }

        public double WidthKing { get; set; }
        public double DepthKing { get; set; }


        public double DepthTrimmer { get; set; }
        public double WidthTrimmer { get; set; }




        /// <summary>
        /// Seeds three header entries from the flat header fields on first read when empty. The
        /// entries use Rotate180FirstHeader, Rotate180SecondHeader and Rotate180FirstHeader again.
        /// For example, first true and second false give rotations true, false, true. All three
        /// share the same family, type, UID, width and depth.
        /// </summary>
        public LayeredTypes.LayeredTypes HeaderLayeredTypes
        {
            get
            {
                if (_headerLayeredTypesOldForMigrationPurposes.Types.Count == 0)
                {
                    var header = new LayeredTypes.SerializedType(HeaderTypeFamilyName, HeaderTypeName, HeaderTypeUID, WidthHeader, DepthHeader, Rotate180FirstHeader);

                    _headerLayeredTypesOldForMigrationPurposes.Types = new List<LayeredTypes.SerializedType>();
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(header);
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(new LayeredTypes.SerializedType(header.TypeFamilyName, header.TypeName, header.TypeUID, header.Width, header.Depth,
                        Rotate180SecondHeader));
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(new LayeredTypes.SerializedType(header.TypeFamilyName, header.TypeName, header.TypeUID, header.Width, header.Depth,
                        Rotate180FirstHeader));
                }
                return _headerLayeredTypesOldForMigrationPurposes;
            }
            set => _headerLayeredTypesOldForMigrationPurposes = value;
        }

        /// <summary>
        /// Converts the first three HeaderLayeredTypes entries into depth-aware entries carrying
        /// UseCoreDataHeader. It indexes 0 to 2 directly, so it needs at least three entries and
        /// throws ArgumentOutOfRangeException if a stored list holds fewer.
        /// </summary>
        public LayeredTypes.HeaderLayeredTypes<LayeredTypes.SerializedTypeByDepth> HeaderTypes
        {
            get
            {
                if (_headerTypes.Types.Count == 0)
                {
                    var types = HeaderLayeredTypes.Types;
                    var one = new LayeredTypes.SerializedTypeByDepth(types[0].TypeFamilyName, types[0].TypeName, types[0].TypeUID, types[0].Width, types[0].Depth,
                        types[0].Rotate180, UseCoreDataHeader);

                    var two = new LayeredTypes.SerializedTypeByDepth(types[1].TypeFamilyName, types[1].TypeName, types[1].TypeUID, types[1].Width, types[1].Depth,
                        types[1].Rotate180, UseCoreDataHeader);

                    var three = new LayeredTypes.SerializedTypeByDepth(types[2].TypeFamilyName, types[2].TypeName, types[2].TypeUID, types[2].Width, types[2].Depth,
                        types[2].Rotate180, UseCoreDataHeader);

                    _headerTypes.Types = new List<LayeredTypes.SerializedTypeByDepth>() { one, two, three };

                }
                return _headerTypes;
            }
            set => _headerTypes = value;
        }

        /// <summary>
        /// Builds three top support header entries from the first three HeaderTypes entries through
        /// the copy constructor. Reading it can trigger both earlier seeding steps, and it has the
        /// same three-entry requirement.
        /// </summary>
        public LayeredTypes.HeaderLayeredTypes<LayeredTypes.SerializedTypeByDepth> TopSupportHeaderTypes
        {
            get
            {
                if (_topSupportHeaderTypes.Types.Count == 0)
                {
                    var types = HeaderTypes.Types;
                    var one = new LayeredTypes.SerializedTypeByDepth(types[0]);
                    var two = new LayeredTypes.SerializedTypeByDepth(types[1]);
                    var three = new LayeredTypes.SerializedTypeByDepth(types[2]);

                    _topSupportHeaderTypes.Types = new List<LayeredTypes.SerializedTypeByDepth>() { one, two, three };

                }
                return _topSupportHeaderTypes;
            }
            set => _topSupportHeaderTypes = value;
        }


        /// <summary>
        /// Seeds the main trimmer item from the flat trimmer fields, including TrimmerType,
        /// TrimmerStudCount and TrimmerRowCount, on first read when empty.
        /// </summary>
        public LayeredTypes.TrimmerLayeredTypes<LayeredTypes.SerializedTrimmerItem> TrimmerLayeredTypes
        {
            get
            {
                if (_trimmerLayeredTypes.Types.Count == 0)
                {
                    var trimmer = new LayeredTypes.SerializedTrimmerItem(TrimmerTypeFamilyName, TrimmerTypeName, TrimmerStudTypeUID, WidthTrimmer,
                        DepthTrimmer, Rotate180Trimmer, TrimmerType, TrimmerStudCount, TrimmerRowCount, UseCoreDataTrimmer);

                    _trimmerLayeredTypes.Types = new List<LayeredTypes.SerializedTrimmerItem>();
                    _trimmerLayeredTypes.Types.Add(trimmer);

                    // Adds one item per further trimmer manager, starting at index 1. Each is a
                    // copy of the main item's type, size, rotation, position and depth source with
                    // stud and row counts of zero. For example, a CountOfTrimmerManagers of 3
                    // gives the main item plus two zero-count items.
                    for (int trimmerIndex = 1; trimmerIndex < MainTrimmerStudManager.CountOfTrimmerManagers; trimmerIndex++)
                    {
                        var newT = new LayeredTypes.SerializedTrimmerItem(trimmer.TypeFamilyName, trimmer.TypeName, trimmer.TypeUID, trimmer.Width, trimmer.Depth,
                        trimmer.Rotate180, trimmer.TrimmerPosition, 0, 0, trimmer.IsDepthDefinedByExternalSources);

                        _trimmerLayeredTypes.Types.Add(newT);
                    }
                }
                return _trimmerLayeredTypes;
            }
            set => _trimmerLayeredTypes = value;
        }

        public LayeredTypes.SillLayeredTypes<LayeredTypes.SerializedTypeByDepth> SillLayeredTypes
        {
            get
            {
                // Seeds three sill entries from the flat sill fields. The second uses
                // Rotate180SecondSill, and the third repeats the first entry's rotation. All three
                // share family, type, UID, width, depth and depth source.
                if (_sillLayeredTypes.Types.Count == 0)
                {
                    var one = new LayeredTypes.SerializedTypeByDepth(SillTypeFamilyName, SillTypeName, SillTypeUID, WidthSill, DepthSill, Rotate180FirstSill, UseCoreDataSill);

                    _sillLayeredTypes.Types = new List<LayeredTypes.SerializedTypeByDepth>();
                    _sillLayeredTypes.Types.Add(one);
                    _sillLayeredTypes.Types.Add(new LayeredTypes.SerializedTypeByDepth(one.TypeFamilyName, one.TypeName, one.TypeUID, one.Width, one.Depth, Rotate180SecondSill,
                        one.IsDepthDefinedByExternalSources));
                    _sillLayeredTypes.Types.Add(new LayeredTypes.SerializedTypeByDepth(one.TypeFamilyName, one.TypeName, one.TypeUID, one.Width, one.Depth, one.Rotate180,
                        one.IsDepthDefinedByExternalSources));
                }
                return _sillLayeredTypes;
            }
            set => _sillLayeredTypes = value;
        }

      
        
        /// <summary>
        /// Top cripple panel type and spacing mode are plain serialized settings. This class stores
        /// them but never reads them itself.
        /// </summary>
        public LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CrippleType TopCriplePanelType { get; set; }

        public bool DiagonalPlacingTopCripple { get; set; } = false;


        public bool UseTrimmerFamilyForTopCripples { get; set; } = false;
        public DataClasses.Opening.CrippleSpacingType CripleSpacingType { get; set; }

        public bool UseTrimmerFamilyForBottomCripples { get; set; } = false;

        public bool Rotate180TopCripple { get; set; } = false;
        public bool Rotate180BottomCripple { get; set; } = false;

        /// <summary>
        /// No initializer, so it starts at 0 until XML or code sets it. It is copied into
        /// CustomKingType when that object is first built.
        /// </summary>
        public double KingStudSpacing { get; set; }

        /// <summary>
        /// XmlSerializer calls a public ShouldSerialize&lt;Member&gt; method before writing that
        /// member and skips it when the method returns false. Every method in this block returns
        /// false, so these flat settings can be read from XML but are never written back.
        /// EditorBrowsable Never hides them from IntelliSense.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassSill()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassKing()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassTrimmer()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataSill()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataHeader()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataKing()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataTrimmer()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeRotate180FirstHeader()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondHeader()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstSill()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondSill()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeRotate180FirstKing()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondKing()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180Trimmer()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeWidthHeader()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthSill()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeDepthHeader()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthSill()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthKing()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeDepthKing()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthTrimmer()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthTrimmer()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeSillTypeName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeFamilyName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeFamilyName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingTypeName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeTrimmerTypeName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingTypeFamilyName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerTypeFamilyName()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeSillTypeUID()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeUID()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]

        public bool ShouldSerializeKingStudTypeUID()
        {
            return false;
        }
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerStudTypeUID()
        {
            return false;
        }

        /// <summary>
        /// The layered collections are also never written. After a save and reload they start
        /// empty, and their getters rebuild them from whatever flat fields were read.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderLayeredTypes()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypes()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeTopSupportHeaderTypes()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerLayeredTypes()
        {
            return false;
        }

        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillLayeredTypes()
        {
            return false;
        }
    }
}
